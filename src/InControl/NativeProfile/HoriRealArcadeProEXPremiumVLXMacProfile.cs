/*
 * Same pattern for the Premium VLX: one matcher, vendor 0x1bcd and product 0xf506, differing from
 * the plain Pro.EX only in product ID.
 */
namespace InControl.NativeProfile
{
	public class HoriRealArcadeProEXPremiumVLXMacProfile : Xbox360DriverMacProfile
	{
		public HoriRealArcadeProEXPremiumVLXMacProfile()
		{
			Name = "Hori Real Arcade Pro.EX Premium VLX";
			Meta = "Hori Real Arcade Pro.EX Premium VLX on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,
					ProductID = 0xf506,
				}
			};
		}
	}
}
