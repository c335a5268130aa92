/*
 * F710 profile, matched by vendor 0x046d and product 0xc21f, with everything else left to
 * Xbox360DriverMacProfile.
 */
namespace InControl.NativeProfile
{
	public class LogitechF710ControllerMacProfile : Xbox360DriverMacProfile
	{
		public LogitechF710ControllerMacProfile()
		{
			Name = "Logitech F710 Controller";
			Meta = "Logitech F710 Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x046d,
					ProductID = 0xc21f,
				}
			};
		}
	}
}
