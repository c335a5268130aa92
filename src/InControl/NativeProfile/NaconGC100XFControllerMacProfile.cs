/*
 * Derives from Xbox360DriverMacProfile and sets only a display name, a Meta string and one matcher
 * under vendor ID 0x11c9.
 */
namespace InControl.NativeProfile
{
	public class NaconGC100XFControllerMacProfile : Xbox360DriverMacProfile
	{
		public NaconGC100XFControllerMacProfile()
		{
			Name = "Nacon GC100XF Controller";
			Meta = "Nacon GC100XF Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x11c9,
					ProductID = 0x55f0
				}
			};
		}
	}
}
