namespace InterfaceCommunications
{
    /// <summary>
    /// Values start at 1, so the default 0 is not a named type.
    /// </summary>
    public enum ParameterType
    {
        BOOL = 1,
        INT8 = 2,
        UINT8 = 3,
        INT16 = 4,
        UINT16 = 5,
        INT32 = 6,
        UINT32 = 7,
        ENUM = 8,
        STRING = 9,
        BLOCK = 10,
        CSCRIPT = 11,
        COMMANDS = 12
    }

    /// <summary>
    /// Values are single bits, so several attributes can be combined in one value with bitwise OR.
    /// </summary>
    public enum ParameterAttribute
    {
        /// <summary>
        /// Test one flag with (Attribute &amp; flag) != 0, because a value may hold several flags
        /// at once.
        /// </summary>
        PATTRIB_DYNAMIC_CHANGEABLE = 0x01,
        PATTRIB_READ_ONLY = 0x02,
        PATTRIB_HIDDEN = 0x04,
        PATTRIB_NON_VOLATILE = 0x08,  // for setup only 
        PATTRIB_ONLY_FOR_HOST = 0x10, // only for setup, does not appear in *.spc file
        PATTRIB_ALT_DISPLAY_FORMAT = 0x20, // only for setup, does not appear in *.spc file
        PATTRIB_BS_TX_HEADER = 0x40,       // only for setup, does not appear in *.spc file
        PATTRIB_BS_TX_PREFIX = 0x80,       // only for setup, does not appear in *.spc file
        PATTRIB_BS_RX_HEADER = 0x100,      // only for setup, does not appear in *.spc file
        PATTRIB_BS_RX_PREFIX = 0x200,      // only for setup, does not appear in *.spc file
        PATTRIB_INVISIBLE = 0x400,         // general parameter attribute visibility flag
        PATTRIB_DYNAMIC_TABLE = 0x800,     // parameter value-list is created by S-Script at runtime
        PATTRIB_SAME_DEFAULT_VALUE = 0x1000, // same default value in each Bus/Channel/Function/Protocol instance
        PATTRIB_SAME_VALUELIST = 0x2000,   // same value-list in each Bus/Channel/Function/Protocol instance
    }
}
