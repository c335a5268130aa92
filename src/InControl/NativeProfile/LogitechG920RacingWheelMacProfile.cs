/*
 * Profile for the Logitech G920 wheel, placed on the same Xbox 360 driver base as the gamepads and
 * matched by product 0xc261.
 */
namespace InControl.NativeProfile
{
	public class LogitechG920RacingWheelMacProfile : Xbox360DriverMacProfile
	{
		public LogitechG920RacingWheelMacProfile()
		{
			Name = "Logitech G920 Racing Wheel";
			Meta = "Logitech G920 Racing Wheel on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x046d,
					ProductID = 0xc261,
				}
			};
		}
	}
}
