namespace InterfaceCommunications
{
    public class TcpConnection : IDeviceConnection
    {
        public string IP { get; set; }
        public ushort Port { get; set; }

        /// <summary>
        /// Virtual, so VirtualConnection can pin this value.
        /// </summary>
        public virtual bool UseDomainName
        {
            get;
            set;
        }

        /// <summary>
        /// Virtual, so the subclass can report a different connection type.
        /// </summary>
        public virtual DeviceConnectionType ConnectionType { get { return DeviceConnectionType.TCP; } }

        /// <summary>
        /// set by ViewModel was connection selected in configuration file
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Connection is available 
        /// VIN-i: device was scanned
        /// Others: information is taken from configuration file
        ///         set to false if a scan has been finished
        ///         for VIN-i this is meaningless because TCP IPs are regularly accessed
        /// </summary>
        public bool IsAvailable
        {
            get;
            set;
        }
    }
}
