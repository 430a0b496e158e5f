/*
 * Names the device hardware families, plus virtual and unspecified entries.
 */
namespace InterfaceCommunications
{
    public enum DeviceHardwareType
    {
        HSL,
        HSX,
        HSC,
        VINing_1000,
        VINing_2000,
        Virtual,
        Unspecified
    }
}
