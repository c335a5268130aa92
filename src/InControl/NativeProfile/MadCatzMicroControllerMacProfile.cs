/*
 * Sets a name, a Meta string ending in " on Mac" and a single ID matcher on top of
 * Xbox360DriverMacProfile.
 */
namespace InControl.NativeProfile
{
	public class MadCatzMicroControllerMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzMicroControllerMacProfile()
		{
			Name = "MadCatz Micro Controller";
			Meta = "MadCatz Micro Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0x4736
				}
			};
		}
	}
}
