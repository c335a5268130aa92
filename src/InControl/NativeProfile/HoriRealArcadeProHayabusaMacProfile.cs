/*
 * Profile for the Real Arcade Pro.HAYABUSA, whose one matcher shares vendor 0x0f0d with the Pro.EX
 * SE and is told apart by product 0x0063.
 */
namespace InControl.NativeProfile
{
	public class HoriRealArcadeProHayabusaMacProfile : Xbox360DriverMacProfile
	{
		public HoriRealArcadeProHayabusaMacProfile()
		{
			Name = "Hori Real Arcade Pro.HAYABUSA";
			Meta = "Hori Real Arcade Pro.HAYABUSA on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x0f0d,
					ProductID = 0x0063,
				}
			};
		}
	}
}
