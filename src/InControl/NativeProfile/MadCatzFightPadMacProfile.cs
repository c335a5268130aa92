/*
 * Mad Catz Fight Pad profile; its single matcher, vendor 0x1bcd and product 0xf02e, keeps it apart
 * from the Fight Pad Controller.
 */
namespace InControl.NativeProfile
{
	public class MadCatzFightPadMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzFightPadMacProfile()
		{
			Name = "Mad Catz Fight Pad";
			Meta = "Mad Catz Fight Pad on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf02e,    // 61486
				}
			};
		}
	}
}
