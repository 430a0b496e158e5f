namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Entry of PDUAPI_IF.ModuleTypeArray: a module type id and its name.
    /// </summary>
    public class ModuleInfo
    {
        public uint Id { get; private set; }
        public string Name { get; private set; }

        public ModuleInfo(uint id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>
    /// Entry of PDUAPI_IF.ComparamArray: a ComParam id and its short name.
    /// </summary>
    public class ComParamInfo
    {
        public uint Id { get; private set; }
        public string ShortName { get; private set; }

        public ComParamInfo(uint id, string shortName)
        {
            Id = id;
            ShortName = shortName;
        }
    }

    /// <summary>
    /// Entry of PDUAPI_IF.CablePinMapArray: for a module type, which DLC pin a module pin reaches.
    /// </summary>
    public class TCablePinMapping
    {
        public uint ModuleTypeId { get; private set; }
        public string ModuleName { get; private set; }
        public uint DLCPin { get; private set; }
        public uint ModulePin { get; private set; }

        public TCablePinMapping(uint moduleTypeId, string moduleName, uint dlcPin, uint modulePin)
        {
            ModuleTypeId = moduleTypeId;
            ModuleName = moduleName;
            DLCPin = dlcPin;
            ModulePin = modulePin;
        }
    }

    /// <summary>
    /// A parameter of a unique response id entry (UridTableInfo.ParamList).
    /// </summary>
    public class ParameterInfo
    {
    }
}
