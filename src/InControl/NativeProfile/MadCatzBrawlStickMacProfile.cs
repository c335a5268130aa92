/*
 * Mad Catz Brawl Stick profile: a single matcher, vendor 0x1bcd and product 0xf019, over the Xbox
 * 360 driver base.
 */
namespace InControl.NativeProfile
{
	public class MadCatzBrawlStickMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzBrawlStickMacProfile()
		{
			Name = "Mad Catz Brawl Stick";
			Meta = "Mad Catz Brawl Stick on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf019,    // 61465
				}
			};
		}
	}
}
