/*
 * Profile for the Pro.EX SE; unlike the other Pro.EX profiles, its single matcher uses vendor
 * 0x0f0d rather than 0x1bcd.
 */
namespace InControl.NativeProfile
{
	public class HoriRealArcadeProEXSEMacProfile : Xbox360DriverMacProfile
	{
		public HoriRealArcadeProEXSEMacProfile()
		{
			Name = "Hori Real Arcade Pro.EX SE";
			Meta = "Hori Real Arcade Pro.EX SE on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x0f0d,
					ProductID = 0x0016,
				}
			};
		}
	}
}
