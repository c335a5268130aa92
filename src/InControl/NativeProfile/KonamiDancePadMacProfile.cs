/*
 * Profile for the Konami Dance Pad: a name, a description and one matcher on top of the Xbox 360
 * driver base.
 */
namespace InControl.NativeProfile
{
	public class KonamiDancePadMacProfile : Xbox360DriverMacProfile
	{
		public KonamiDancePadMacProfile()
		{
			Name = "Konami Dance Pad";
			Meta = "Konami Dance Pad on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x12ab,
					ProductID = 0x0004,
				}
			};
		}
	}
}
