/*
 * Subclass of Xbox360DriverMacProfile whose constructor sets only a display name, a Meta string
 * and one matcher with product 0xcb29.
 */
namespace InControl.NativeProfile
{
	public class MadCatzSaitekAV8R02MacProfile : Xbox360DriverMacProfile
	{
		public MadCatzSaitekAV8R02MacProfile()
		{
			Name = "MadCatz / Saitek AV8R 02";
			Meta = "MadCatz / Saitek AV8R 02 on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0xcb29
				}
			};
		}
	}
}
