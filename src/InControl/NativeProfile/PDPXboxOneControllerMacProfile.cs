/*
 * XboxOneDriverMacProfile subclass that sets a name, an " on Mac" Meta string and a single matcher
 * with product 0x13A.
 */
namespace InControl.NativeProfile
{
	public class PDPXboxOneControllerMacProfile : XboxOneDriverMacProfile
	{
		public PDPXboxOneControllerMacProfile()
		{
			Name = "PDP Xbox One Controller";
			Meta = "PDP Xbox One Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0x13A
				}
			};
		}
	}
}
