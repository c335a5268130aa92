/*
 * Derives from Xbox360DriverMacProfile and supplies a name, a Meta string and one matcher with
 * product ID 0xF903.
 */
namespace InControl.NativeProfile
{
	public class PDPTronControllerMacProfile : Xbox360DriverMacProfile
	{
		public PDPTronControllerMacProfile()
		{
			Name = "PDP Tron Controller";
			Meta = "PDP Tron Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xF903
				}
			};
		}
	}
}
