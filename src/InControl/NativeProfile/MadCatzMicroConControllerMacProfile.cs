/*
 * Derives from Xbox360DriverMacProfile and sets only a display name, a Meta string and one vendor
 * and product ID matcher.
 */
namespace InControl.NativeProfile
{
	public class MadCatzMicroConControllerMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzMicroConControllerMacProfile()
		{
			Name = "MadCatz Micro C.T.R.L.R™";
			Meta = "MadCatz Micro C.T.R.L.R™ on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0x4736
				}
			};
		}
	}
}
