/*
 * Lists the module kinds known to this configuration, with zero for an unknown module and the rest
 * numbered one to twelve.
 */
namespace Calrito.PDUAPI.ConfigData
{
    public enum eModuleType
    {
        /// <summary>
        /// Zero is the enum's default value, so an unset field reads as an unknown module.
        /// </summary>
        UnkownModule = 0
        ,
        CANcard2 = 1
        ,
        CAN_AC2_PCI = 2
        ,
        CAN_PROx_PCIe = 3
        ,
        CANusb = 4
        ,
        CANpro_USB = 5
        ,
        EDICblue = 6
        ,
        EDICcard2 = 7
        ,
        EDICpci = 8
        ,
        EDICusb = 9
        ,
        EDICwlan = 10
        ,
        VAS5054 = 11
        ,
        VAS5055 = 12
    };
}
