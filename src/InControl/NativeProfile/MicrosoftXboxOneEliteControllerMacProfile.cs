/*
 * Another XboxOneDriverMacProfile subclass; its constructor sets a name, a Meta string ending in "
 * on Mac" and one matcher with product ID 0x2e3.
 */
namespace InControl.NativeProfile
{
	public class MicrosoftXboxOneEliteControllerMacProfile : XboxOneDriverMacProfile
	{
		public MicrosoftXboxOneEliteControllerMacProfile()
		{
			Name = "Microsoft Xbox One Elite Controller";
			Meta = "Microsoft Xbox One Elite Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x2e3
				}
			};
		}
	}
}
