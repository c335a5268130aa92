/*
 * Generic Logitech Controller profile, matched on vendor 0x046d with product 0xf301 over the Xbox
 * 360 driver base.
 */
namespace InControl.NativeProfile
{
	public class LogitechControllerMacProfile : Xbox360DriverMacProfile
	{
		public LogitechControllerMacProfile()
		{
			Name = "Logitech Controller";
			Meta = "Logitech Controller on PC/Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x046d,
					ProductID = 0xf301,
				}
			};
		}
	}
}
