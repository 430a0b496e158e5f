namespace PriviNor.ConnectionHandling.Scan
{
    /// <summary>
    /// Properties of a VCI that a scan can acquire besides its serial number and hardware type.
    /// </summary>
    public enum MappedProperties
    {
        NAME = 0,
        FIRMWARE_VERSION = 1,
        BOOTLOADER_VERSION = 2,
        DESCRIPTION = 3
    }
}
