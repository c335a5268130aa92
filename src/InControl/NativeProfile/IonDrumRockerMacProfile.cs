/*
 * Profile for the ION Drum Rocker, with one matcher and all other settings left to the Xbox 360
 * driver base.
 */
namespace InControl.NativeProfile
{
	public class IonDrumRockerMacProfile : Xbox360DriverMacProfile
	{
		public IonDrumRockerMacProfile()
		{
			Name = "ION Drum Rocker";
			Meta = "ION Drum Rocker on PC/Mac";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x1bcd,
					ProductID = 0x0130,
				}
			};
		}
	}
}
