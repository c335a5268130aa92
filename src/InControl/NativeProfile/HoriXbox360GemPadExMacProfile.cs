/*
 * Profile for the Hori Gem Pad Ex, given a name, a description and one vendor/product pair, and
 * built on the Xbox 360 driver base profile.
 */
namespace InControl.NativeProfile
{
	public class HoriXbox360GemPadExMacProfile : Xbox360DriverMacProfile
	{
		public HoriXbox360GemPadExMacProfile()
		{
			Name = "Hori Xbox360 Gem Pad Ex";
			Meta = "Hori Xbox360 Gem Pad Ex on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x24c6,
					ProductID = 0x550d,
				}
			};
		}
	}
}
