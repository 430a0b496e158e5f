using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InterfaceCommunications.ELDAVAN
{
    /// <summary>
    /// A VCI of the ELDAVAN family (HSX, HSC, HSL, VIN|ING): as a scan found it or as the
    /// configuration keeps it.
    /// </summary>
    public class VCI : IDevice
    {
        private readonly Dictionary<string, string> interfaceInformation_ = new Dictionary<string, string>();

        public VCI()
        {
            Connections = new ObservableCollection<IDeviceConnection>();
            ApplicationSettings = new Dictionary<string, Dictionary<string, string>>();
            SpaInstanceCreation = new List<ISpaFileAssociation>();
        }

        public ObservableCollection<IDeviceConnection> Connections { get; set; }
        public string Name { get; set; }
        public bool IsVisible { get; set; }
        public uint SerialNumber { get; set; }
        public bool Available { get; set; }
        public DeviceHardwareType HardwareType { get; set; }
        public Dictionary<string, bool> ActiveApplications { get; set; }
        public Dictionary<string, Dictionary<string, string>> ApplicationSettings { get; set; }
        public string UpdateMode { get; set; }
        public DeviceFloatingVirtualInformation FloatingVirtualInformation { get; set; }
        public List<ISpaFileAssociation> SpaInstanceCreation { get; private set; }
        public string ConnectedTo { get; set; }

        /// <summary>
        /// "FirmwareVersion", "BootLoaderVersion" and "Description" as read from the VCI; null for
        /// a key that wasn't read.
        /// </summary>
        public string GetInterfaceInformation(string key)
        {
            string value;
            return interfaceInformation_.TryGetValue(key, out value) ? value : null;
        }

        public void SetInterfaceInformation(string key, string value)
        {
            interfaceInformation_[key] = value;
        }

        /// <summary>
        /// Takes over what the other device (as a newer scan found it) knows of the hardware:
        /// type, availability, who it is connected to, its connections' availability and its
        /// interface information.
        /// </summary>
        public void UpdateHardwareParameter(IDevice device)
        {
            HardwareType = device.HardwareType;
            Available = device.Available;
            ConnectedTo = device.ConnectedTo;
            foreach (IDeviceConnection connection in device.Connections)
            {
                foreach (IDeviceConnection own in Connections)
                {
                    if (own.ConnectionType == connection.ConnectionType)
                    {
                        own.IsAvailable = connection.IsAvailable;
                    }
                }
            }
            foreach (string key in new[] { "FirmwareVersion", "BootLoaderVersion", "Description" })
            {
                if (device.GetInterfaceInformation(key) != null)
                {
                    SetInterfaceInformation(key, device.GetInterfaceInformation(key));
                }
            }
        }
    }
}
