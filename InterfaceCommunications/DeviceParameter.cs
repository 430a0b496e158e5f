/*
 * Holds one device parameter's description and data as public fields: identifier, type, array
 * length, attribute, value range, permitted value list, defaults and current values.
 */
namespace InterfaceCommunications
{
    public class DeviceParameter
    {
        public uint PID;
        public ParameterType Type;
        public ushort ArrayLength;
        public ParameterAttribute Attribute;
        public uint MinValue;
        public uint MaxValue;
        public bool OnlyUseValuesFromList;
        public byte NrOfValueListEntries;
        public object[] ValueList;
        public object[] DefaultValueList;
        public object[] Values;
        public int Size;
    }
}
