/*
 * Sets up a profile derived from Xbox360DriverMacProfile with nine matchers spread over four
 * vendor IDs; only the name, Meta string and matcher array are defined here.
 */
namespace InControl.NativeProfile
{
	public class PDPAfterglowControllerMacProfile : Xbox360DriverMacProfile
	{
		public PDPAfterglowControllerMacProfile()
		{
			Name = "PDP Afterglow Controller";
			Meta = "PDP Afterglow Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					// Each entry pairs both IDs, so repeated product IDs are not duplicates:
					// 0xF900 appears once under vendor 0x1bad and once under 0xE6F.
					VendorID = 0xE6F,
					ProductID = 0x413
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x24C6,
					ProductID = 0xFAFC
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xF907
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x24C6,
					ProductID = 0xFAFD
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xF900
				},
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0x113
				},
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0xF900
				},
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0x213
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x12AB,
					ProductID = 0x301
				}
			};
		}
	}
}
