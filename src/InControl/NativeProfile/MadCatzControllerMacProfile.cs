/*
 * Mad Catz Controller profile with three matchers, so three distinct ID pairs across two vendors
 * all lead to this one profile.
 */
namespace InControl.NativeProfile
{
	public class MadCatzControllerMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzControllerMacProfile()
		{
			Name = "Mad Catz Controller";
			Meta = "Mad Catz Controller on PC/Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// Two of the three pairs share vendor 0x1bcd and differ only in product ID,
					// 0xf902 versus 0xf0ca.
					VendorID  = 0x0738,    // 1848
					ProductID = 0x4716,    // 18198
				},
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf902,    // 63746
				},
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf0ca,    // 61642
				}
			};
		}
	}
}
