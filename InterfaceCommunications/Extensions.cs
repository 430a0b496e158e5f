/*
 * Finds one device by serial number, either by its virtual connection at a given IP or by having
 * no virtual connection.
 */
using System.Collections.Generic;
using System.Linq;

namespace InterfaceCommunications
{
    public static class Extensions
    {
        public static IDevice FindVirtualDevice(this IEnumerable<IDevice> devices, uint serialNumber, string ip)
        {
            // SingleOrDefault gives null on no match and throws if several devices match.
            return devices.SingleOrDefault(d => d.SerialNumber == serialNumber
                && d.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual && ((VirtualConnection)c).IP == ip));
        }

        public static IDevice FindNonVirtualDevice(this IEnumerable<IDevice> devices, uint serialNumber)
        {
            // A device with no connections passes All, so it counts as non-virtual.
            return devices.SingleOrDefault(d => d.SerialNumber == serialNumber
                && d.Connections.All(c => c.ConnectionType != DeviceConnectionType.Virtual));
        }
    }
}
