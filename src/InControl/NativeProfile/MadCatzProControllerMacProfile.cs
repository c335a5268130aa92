/*
 * Subclass of Xbox360DriverMacProfile that sets a name, a Meta string and a single vendor and
 * product matcher.
 */
namespace InControl.NativeProfile
{
	public class MadCatzProControllerMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzProControllerMacProfile()
		{
			Name = "MadCatz Pro Controller";
			Meta = "MadCatz Pro Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0x4726
				}
			};
		}
	}
}
