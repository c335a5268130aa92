/*
 * Profile for the MLG Controller: one matcher, vendor 0x1bcd and product 0xf023, on the Xbox 360
 * driver base.
 */
namespace InControl.NativeProfile
{
	public class MLGControllerMacProfile : Xbox360DriverMacProfile
	{
		public MLGControllerMacProfile()
		{
			Name = "MLG Controller";
			Meta = "MLG Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,
					ProductID = 0xf023,
				}
			};
		}
	}
}
