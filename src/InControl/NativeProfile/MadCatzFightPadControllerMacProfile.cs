/*
 * Mad Catz Fight Pad Controller profile with two matchers, one under vendor 0x1bcd and one under
 * 0x0738, both naming this profile.
 */
namespace InControl.NativeProfile
{
	public class MadCatzFightPadControllerMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzFightPadControllerMacProfile()
		{
			Name = "Mad Catz Fight Pad Controller";
			Meta = "Mad Catz Fight Pad Controller on PC/Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// Product 0xf028 here is distinct from the plain Fight Pad's 0xf02e, though
					// both sit under vendor 0x1bcd.
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xf028,    // 61480
				},
				new NativeInputDeviceMatcher {
					VendorID  = 0x0738,    // 1848
					ProductID = 0x4728,    // 18216
				}
			};
		}
	}
}
