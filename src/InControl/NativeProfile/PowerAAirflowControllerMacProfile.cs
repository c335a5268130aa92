/*
 * Subclass of Xbox360DriverMacProfile giving a display name, an " on Mac" Meta string and one
 * matcher under vendor 0x15E4.
 */
namespace InControl.NativeProfile
{
	public class PowerAAirflowControllerMacProfile : Xbox360DriverMacProfile
	{
		public PowerAAirflowControllerMacProfile()
		{
			Name = "Power A Airflow Controller";
			Meta = "Power A Airflow Controller on Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x15E4,
					ProductID = 0x3F0A
				}
			};
		}
	}
}
