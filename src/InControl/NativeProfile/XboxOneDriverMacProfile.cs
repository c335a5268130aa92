// Stands in for InControl's XboxOneDriverMacProfile (kept in src/ beside NativeInputDeviceProfile): the Xbox 360 layout of the Mac controller driver with View and Menu for Back and Start, which the profiles of such pads take over with their own names and ids.
namespace InControl.NativeProfile
{
	public class XboxOneDriverMacProfile : Xbox360DriverMacProfile
	{
		public XboxOneDriverMacProfile()
		{
			ButtonMappings[12] = new InputControlMapping { Handle = "View", Target = InputControlType.View, Source = Button( 5 ) };
			ButtonMappings[13] = new InputControlMapping { Handle = "Menu", Target = InputControlType.Menu, Source = Button( 4 ) };
		}
	}
}
