/*
 * Mad Catz FPS Pro profile, with one matcher for vendor 0x1bcd and product 0xf027 on the Xbox 360
 * driver base.
 */
namespace InControl.NativeProfile
{
	public class MadCatzFPSProMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzFPSProMacProfile()
		{
			Name = "Mad Catz FPS Pro";
			Meta = "Mad Catz FPS Pro on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf027,    // 61479
				}
			};
		}
	}
}
