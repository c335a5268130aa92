/*
 * Another Xbox360DriverMacProfile subclass, giving only a name, an " on Mac" Meta string and one
 * vendor and product matcher.
 */
namespace InControl.NativeProfile
{
	public class MadCatzSF4FightStickTEMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzSF4FightStickTEMacProfile()
		{
			Name = "MadCatz SF4 Fight Stick TE";
			Meta = "MadCatz SF4 Fight Stick TE on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0x4738
				}
			};
		}
	}
}
