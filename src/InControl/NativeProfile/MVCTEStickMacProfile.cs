/*
 * Profile for the MVC TE stick with two matchers under different vendor IDs, so two distinct ID
 * pairs share this one profile.
 */
namespace InControl.NativeProfile
{
	public class MVCTEStickMacProfile : Xbox360DriverMacProfile
	{
		public MVCTEStickMacProfile()
		{
			Name = "MVC TE stick";
			Meta = "MVC TE stick on PC/Mac";

			Matchers = new[] {
				new NativeInputDeviceMatcher
				{
					VendorID  = 0x1bcd,    // 7085
					ProductID = 0xF039,    // 61497
				},
				new NativeInputDeviceMatcher
				{
					VendorID  = 0x0738,    // 1848
					ProductID = 0xB738,    // 46904
				}
			};
		}
	}
}
