/*
 * Gives a profile derived from Xbox360DriverMacProfile seven matchers, all but the first using
 * vendor ID 0x45e and differing only in product ID. The constructor sets just Name, Meta (Name
 * followed by " on Mac") and the matcher array; every other member is left to the base class.
 */
namespace InControl.NativeProfile
{
	public class MicrosoftXboxControllerMacProfile : Xbox360DriverMacProfile
	{
		public MicrosoftXboxControllerMacProfile()
		{
			Name = "Microsoft Xbox Controller";
			Meta = "Microsoft Xbox Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0xffff,
					ProductID = 0xffff
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x289
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x288
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x285
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x202
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x287
				},
				new NativeInputDeviceMatcher {
					VendorID = 0x45e,
					ProductID = 0x288
				}
			};
		}
	}
}
