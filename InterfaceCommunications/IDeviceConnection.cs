/*
 * Common shape of a device connection: its kind plus selection and availability flags.
 */
namespace InterfaceCommunications
{
    public interface IDeviceConnection
    {
        DeviceConnectionType ConnectionType { get; }
        bool IsSelected { get; set; }
        bool IsAvailable { get; set; }
    }
}
