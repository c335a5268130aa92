/*
 * Names and describes the Hori Real Arcade Pro.EX and gives it one vendor/product ID matcher,
 * leaving all other settings to Xbox360DriverMacProfile.
 */
namespace InControl.NativeProfile
{
	public class HoriRealArcadeProEXMacProfile : Xbox360DriverMacProfile
	{
		public HoriRealArcadeProEXMacProfile()
		{
			Name = "Hori Real Arcade Pro.EX";
			Meta = "Hori Real Arcade Pro.EX on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,
					ProductID = 0xf504,
				}
			};
		}
	}
}
