/*
 * Profile for the Real Arcade Pro.VX-SA: a single matcher, vendor 0x1bcd with product 0xf502, on
 * the Xbox 360 driver base.
 */
namespace InControl.NativeProfile
{
	public class HoriRealArcadeProVXSAMacProfile : Xbox360DriverMacProfile
	{
		public HoriRealArcadeProVXSAMacProfile()
		{
			Name = "Hori Real Arcade Pro.VX-SA";
			Meta = "Hori Real Arcade Pro.VX-SA on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,
					ProductID = 0xf502,
				}
			};
		}
	}
}
