using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InterfaceCommunications
{
    /// <summary>
    /// Groups the virtual id, IP mask and port kept for a device.
    /// </summary>
    public class DeviceFloatingVirtualInformation
    {
        public string VirtualId { get; set; }
        public string IPMask { get; set; }
        public ushort Port { get; set; }
    }

    public interface IDevice
    {
        /// <summary>
        /// Observable, so bound views follow connections being added or removed.
        /// </summary>
        ObservableCollection<IDeviceConnection> Connections { get; }
        string Name { get; set; }
        bool IsVisible { get; set; }
        /// <summary>
        /// Read-only; the extension lookups match devices by this number.
        /// </summary>
        uint SerialNumber { get; }
        bool Available { get; set; }
        DeviceHardwareType HardwareType { get; }
        /// <summary>
        /// Keyed by application name.
        /// </summary>
        Dictionary<string, bool> ActiveApplications { get; set; }
        /// <summary>
        /// Stores settings read from device application interface
        /// first key application name
        /// second key is setting parameter name
        /// use EXAT_ApplicationSettingGetAll and EXAT_ApplicationSettingGet to get information 
        /// </summary>
        Dictionary<string, Dictionary<string, string>> ApplicationSettings { get; set; }

        string UpdateMode { get; }
        /// <summary>
        /// contains information about determining device is a floating virtual device
        /// </summary>
        DeviceFloatingVirtualInformation FloatingVirtualInformation { get; set; }

        /// <summary>
        /// application field
        /// List with references to SPA files for which this device should process the runtime interface
        /// the device knows the hardware source and target but not the logical source and target
        /// Parent then uses the correct physical one undercutting virtual devices for software behaviors
        /// 
        /// List should contain an item for each instance
        /// Information if measurement should be started is stored once
        /// </summary>
        List<ISpaFileAssociation> SpaInstanceCreation { get; }
        /// <summary>
        /// setting by interfacecommunications
        /// name of connection
        /// </summary>
        string ConnectedTo { get; }

        /// <summary>
        /// Key and value are plain strings; the meaning of each key is set by the implementation.
        /// </summary>
        string GetInterfaceInformation(string key);
        void SetInterfaceInformation(string key, string value);
        /// <summary>
        /// Takes another device as the source of the hardware parameters.
        /// </summary>
        void UpdateHardwareParameter(IDevice device);
    }
}
