/*
 * Sets up an Xbox360DriverMacProfile subclass with a display name, its " on Mac" Meta string and
 * one matcher under vendor 0x1bad.
 */
namespace InControl.NativeProfile
{
	public class MadCatzSF4FightStickRound2TEMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzSF4FightStickRound2TEMacProfile()
		{
			Name = "MadCatz SF4 Fight Stick Round 2 TE";
			Meta = "MadCatz SF4 Fight Stick Round 2 TE on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xf038
				}
			};
		}
	}
}
