/*
 * Profile for the Logitech ChillStream; every Logitech profile here uses vendor 0x046d, so product
 * 0xc242 is what tells this one apart.
 */
namespace InControl.NativeProfile
{
	public class LogitechChillStreamControllerMacProfile : Xbox360DriverMacProfile
	{
		public LogitechChillStreamControllerMacProfile()
		{
			Name = "Logitech ChillStream Controller";
			Meta = "Logitech ChillStream Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x046d,
					ProductID = 0xc242,
				}
			};
		}
	}
}
