/*
 * Mad Catz COD controller profile, with a name, a description and one vendor/product matcher, and
 * the rest left to Xbox360DriverMacProfile.
 */
namespace InControl.NativeProfile
{
	public class MadCatzCODControllerMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzCODControllerMacProfile()
		{
			Name = "Mad Catz COD Controller";
			Meta = "Mad Catz COD Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf025,    // 61477
				}
			};
		}
	}
}
