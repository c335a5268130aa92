/*
 * Derives from Xbox360DriverMacProfile and only sets a name, a Meta string and one matcher with
 * product ID 0x4718.
 */
namespace InControl.NativeProfile
{
	public class MadCatzSF4FightStickSEMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzSF4FightStickSEMacProfile()
		{
			Name = "MadCatz SF4 Fight Stick SE";
			Meta = "MadCatz SF4 Fight Stick SE on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0x4718
				}
			};
		}
	}
}
