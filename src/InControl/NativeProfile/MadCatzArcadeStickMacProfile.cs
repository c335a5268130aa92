/*
 * Mad Catz Arcade Stick profile; its single matcher uses vendor 0x0738, while every other Mad Catz
 * profile here includes a 0x1bcd pair.
 */
namespace InControl.NativeProfile
{
	public class MadCatzArcadeStickMacProfile : Xbox360DriverMacProfile
	{
		public MadCatzArcadeStickMacProfile()
		{
			Name = "Mad Catz Arcade Stick";
			Meta = "Mad Catz Arcade Stick on PC/Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x0738,    // 1848
					ProductID = 0x4758,    // 18264
				}
			};
		}
	}
}
