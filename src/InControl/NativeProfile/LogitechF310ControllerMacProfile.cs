/*
 * Profile for the Logitech F310; its product 0xc21d sits next to 0xc21e (F510) and 0xc21f (F710)
 * under the same vendor.
 */
namespace InControl.NativeProfile
{
	public class LogitechF310ControllerMacProfile : Xbox360DriverMacProfile
	{
		public LogitechF310ControllerMacProfile()
		{
			Name = "Logitech F310 Controller";
			Meta = "Logitech F310 Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x046d,
					ProductID = 0xc21d,
				}
			};
		}
	}
}
