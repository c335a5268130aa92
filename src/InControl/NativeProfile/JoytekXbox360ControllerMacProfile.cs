/*
 * Profile for a Joytek Xbox 360 controller, set up with a name, a description and a single
 * vendor/product ID matcher.
 */
namespace InControl.NativeProfile
{
	public class JoytekXbox360ControllerMacProfile : Xbox360DriverMacProfile
	{
		public JoytekXbox360ControllerMacProfile()
		{
			Name = "Joytek Xbox360 Controller";
			Meta = "Joytek Xbox360 Controller on PC/Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x162e,
					ProductID = 0xbeef,
				}
			};
		}
	}
}
