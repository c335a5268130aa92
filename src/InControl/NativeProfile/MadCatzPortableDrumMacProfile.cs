/*
 * Derives from Xbox360DriverMacProfile and supplies only its name, Meta string and one matcher
 * with product ID 0x9871.
 */
namespace InControl.NativeProfile
{
	public class MadCatzPortableDrumMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzPortableDrumMacProfile()
		{
			Name = "MadCatz Portable Drum";
			Meta = "MadCatz Portable Drum on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0x9871
				}
			};
		}
	}
}
