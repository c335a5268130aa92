/*
 * F510 profile; only the product ID 0xc21e and the name strings separate it from the F310 and F710
 * profiles.
 */
namespace InControl.NativeProfile
{
	public class LogitechF510ControllerMacProfile : Xbox360DriverMacProfile
	{
		public LogitechF510ControllerMacProfile()
		{
			Name = "Logitech F510 Controller";
			Meta = "Logitech F510 Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x046d,
					ProductID = 0xc21e,
				}
			};
		}
	}
}
