/*
 * Gives an Xbox360DriverMacProfile subclass four vendor and product matchers; both entries with
 * product ID 0x2A0 are distinct because one uses vendor 0xE6F and the other 0x45e.
 */
namespace InControl.NativeProfile
{
	public class MicrosoftXbox360ControllerMacProfile : Xbox360DriverMacProfile
	{
		public MicrosoftXbox360ControllerMacProfile()
		{
			Name = "Microsoft Xbox 360 Controller";
			Meta = "Microsoft Xbox 360 Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x28e
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x28f
				},
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0x2A0
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x2A0
				}
			};
		}
	}
}
