/*
 * Uses XboxOneDriverMacProfile as its base and sets only a display name, a Meta string and one
 * matcher with product 0x15C.
 */
namespace InControl.NativeProfile
{
	public class PDPXboxOneArcadeStickMacProfile : XboxOneDriverMacProfile
	{
		public PDPXboxOneArcadeStickMacProfile()
		{
			Name = "PDP Xbox One Arcade Stick";
			Meta = "PDP Xbox One Arcade Stick on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0xE6F,
					ProductID = 0x15C
				}
			};
		}
	}
}
