namespace InterfaceCommunications
{
    public class UsbConnection : IDeviceConnection
    {
        /// <summary>
        /// Always USB; this class has no address fields.
        /// </summary>
        public DeviceConnectionType ConnectionType { get { return DeviceConnectionType.USB; } }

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
