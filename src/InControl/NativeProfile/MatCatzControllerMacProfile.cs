/*
 * Derives from Xbox360DriverMacProfile and sets a name, a Meta string and one matcher under vendor
 * ID 0x1bad.
 */
namespace InControl.NativeProfile
{
	public class MatCatzControllerMacProfile : Xbox360DriverMacProfile
	{
		public MatCatzControllerMacProfile()
		{
			Name = "MatCatz Controller";
			Meta = "MatCatz Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xf016
				}
			};
		}
	}
}
