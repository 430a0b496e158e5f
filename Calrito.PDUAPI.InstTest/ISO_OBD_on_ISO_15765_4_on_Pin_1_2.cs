/*
 * Runs the CAN OBD protocol on pin 1 (HI) and pin 2 (LOW) instead of pins 6 and 14.
 */
namespace Calrito.PDUAPI.InstTest
{
	internal class ISO_OBD_on_ISO_15765_4_on_Pin_1_2 : ISO_OBD_on_ISO_15765_4
	{
		// Constructors
		public ISO_OBD_on_ISO_15765_4_on_Pin_1_2(Module module) :
			base(module, 0x00000001, 0x00000002)
		{ }

	}
}
