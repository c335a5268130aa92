/*
 * Unlike its Hori siblings, this profile extends XboxOneDriverMacProfile; 0x0F0D is the same
 * vendor value written as 0x0f0d elsewhere.
 */
namespace InControl.NativeProfile
{
	public class HoriXboxOneControllerMacProfile : XboxOneDriverMacProfile
	{
		public HoriXboxOneControllerMacProfile()
		{
			Name = "Hori Xbox One Controller";
			Meta = "Hori Xbox One Controller on PC/Mac.";

			Matchers = new NativeInputDeviceMatcher[] {
				new NativeInputDeviceMatcher {
					VendorID  = 0x0F0D,
					ProductID = 0x0067,
				}
			};
		}
	}
}
