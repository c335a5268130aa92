/*
 * Derives from Xbox360DriverMacProfile, setting a name, a Meta string and one matcher with product
 * ID 0xF904.
 */
namespace InControl.NativeProfile
{
	public class PDPVersusControllerMacProfile : Xbox360DriverMacProfile
	{
		public PDPVersusControllerMacProfile()
		{
			Name = "PDP Versus Controller";
			Meta = "PDP Versus Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xF904
				}
			};
		}
	}
}
