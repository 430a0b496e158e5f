namespace Calrito.PDUAPI.ConfigData
{
    /// <summary>
    /// Advised log levels for the trace mode setting of the D-API API.
    /// </summary>
    [System.Flags]
    public enum eLogMode : byte
    {
        /// <summary>
        /// This is a flags enum, so values combine: Basic | Firmware gives 34. Undefined means no
        /// flag set.
        /// </summary>
        Undefined = 0,
        None = 1,
        Basic = 2,
        Advanced = 4,
        Full = 8,
        ManuallyConfigured = 16,
        Firmware = 32
    }
}
