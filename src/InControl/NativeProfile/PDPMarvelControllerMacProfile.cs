/*
 * Xbox360DriverMacProfile subclass that sets a name, an " on Mac" Meta string and one matcher
 * under vendor 0xE6F.
 */
namespace InControl.NativeProfile
{
	public class PDPMarvelControllerMacProfile : Xbox360DriverMacProfile
	{
		public PDPMarvelControllerMacProfile()
		{
			Name = "PDP Marvel Controller";
			Meta = "PDP Marvel Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0x147
				}
			};
		}
	}
}
