/*
 * Builds on XboxOneDriverMacProfile rather than the Xbox 360 base, setting a name, a Meta string
 * and three matchers that share vendor ID 0x45e and differ only in product ID.
 */
namespace InControl.NativeProfile
{
	public class MicrosoftXboxOneControllerMacProfile : XboxOneDriverMacProfile
	{
		public MicrosoftXboxOneControllerMacProfile()
		{
			Name = "Microsoft Xbox One Controller";
			Meta = "Microsoft Xbox One Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x2D1
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x2dd
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x2ea
				}
			};
		}
	}
}
