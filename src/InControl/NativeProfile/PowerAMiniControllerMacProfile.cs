/*
 * Derives from Xbox360DriverMacProfile, setting a name, a Meta string and one matcher with product
 * ID 0x541A.
 */
namespace InControl.NativeProfile
{
	public class PowerAMiniControllerMacProfile : Xbox360DriverMacProfile
	{
		public PowerAMiniControllerMacProfile()
		{
			Name = "PowerA Mini Controller";
			Meta = "PowerA Mini Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x24C6,
					ProductID = 0x541A
				}
			};
		}
	}
}
