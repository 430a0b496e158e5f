/*
 * Lists the ways a device can be reached: USB, TCP or virtual.
 */
namespace InterfaceCommunications
{
    public enum DeviceConnectionType
    {
        USB,
        TCP,
        Virtual
    }
}
