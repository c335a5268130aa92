/*
 * Sets a name, a Meta string and one matcher with product ID 0xf738 on top of
 * Xbox360DriverMacProfile; nothing else is overridden.
 */
namespace InControl.NativeProfile
{
	public class MadCatzSSF4FightStickTEMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzSSF4FightStickTEMacProfile()
		{
			Name = "MadCatz SSF4 FightStick TE";
			Meta = "MadCatz SSF4 FightStick TE on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x738,
					ProductID = 0xf738
				}
			};
		}
	}
}
