/*
 * Derives from Xbox360DriverMacProfile, setting a display name, a matching Meta string and one
 * matcher under vendor ID 0x1bad.
 */
namespace InControl.NativeProfile
{
	public class MadCatzSSF4ChunLiFightStickTEMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzSSF4ChunLiFightStickTEMacProfile()
		{
			Name = "MadCatz SSF4 ChunLi FightStick TE";
			Meta = "MadCatz SSF4 ChunLi FightStick TE on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1bad,
					ProductID = 0xf03d
				}
			};
		}
	}
}
