/*
 * Derives from Xbox360DriverMacProfile and sets only a display name, a Meta string and one matcher
 * under vendor ID 0x24C6.
 */
namespace InControl.NativeProfile
{
	public class POWERAFUS1ONTournamentControllerMacProfile : Xbox360DriverMacProfile
	{
		public POWERAFUS1ONTournamentControllerMacProfile()
		{
			Name = "POWERA FUS1ON Tournament Controller";
			Meta = "POWERA FUS1ON Tournament Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x24C6,
					ProductID = 0x5397
				}
			};
		}
	}
}
