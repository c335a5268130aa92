// Stands in for InControl's Xbox360DriverMacProfile (kept in src/ beside NativeInputDeviceProfile): the Xbox 360 layout of the Mac controller driver, which the profiles of such pads take over with their own names and ids.
namespace InControl.NativeProfile
{
	/// <summary>
	/// Sets the mappings of a controller under the Mac driver: the profile applies only on OS X,
	/// fifteen native buttons map to the face buttons, d-pad, bumpers, stick clicks, Back, Start
	/// and Home, and six native axes map to the two sticks and the two triggers.
	/// </summary>
	public class Xbox360DriverMacProfile : NativeInputDeviceProfile
	{
		public Xbox360DriverMacProfile()
		{
			IncludePlatforms = new[] {
				"OS X"
			};

			// XboxOneDriverMacProfile replaces entries 12 and 13 (Back and Start) by index with
			// View and Menu, so reordering this array changes which buttons it swaps.
			ButtonMappings = new[] {
				Mapping( "A", InputControlType.Action1, Button( 10 ) ),
				Mapping( "B", InputControlType.Action2, Button( 11 ) ),
				Mapping( "X", InputControlType.Action3, Button( 12 ) ),
				Mapping( "Y", InputControlType.Action4, Button( 13 ) ),
				Mapping( "DPad Up", InputControlType.DPadUp, Button( 0 ) ),
				Mapping( "DPad Down", InputControlType.DPadDown, Button( 1 ) ),
				Mapping( "DPad Left", InputControlType.DPadLeft, Button( 2 ) ),
				Mapping( "DPad Right", InputControlType.DPadRight, Button( 3 ) ),
				Mapping( "Left Bumper", InputControlType.LeftBumper, Button( 8 ) ),
				Mapping( "Right Bumper", InputControlType.RightBumper, Button( 9 ) ),
				Mapping( "Left Stick Button", InputControlType.LeftStickButton, Button( 6 ) ),
				Mapping( "Right Stick Button", InputControlType.RightStickButton, Button( 7 ) ),
				Mapping( "Back", InputControlType.Back, Button( 5 ) ),
				Mapping( "Start", InputControlType.Start, Button( 4 ) ),
				Mapping( "Home", InputControlType.Home, Button( 14 ) )
			};

			// Axes 0 and 1 feed the left stick and axes 2 and 3 the right, each split into two
			// halves with up on the positive side; axes 4 and 5 are the triggers, read from zero
			// to one.
			AnalogMappings = new[] {
				LeftStickLeftMapping( 0 ),
				LeftStickRightMapping( 0 ),
				LeftStickUpMapping2( 1 ),
				LeftStickDownMapping2( 1 ),
				RightStickLeftMapping( 2 ),
				RightStickRightMapping( 2 ),
				RightStickUpMapping2( 3 ),
				RightStickDownMapping2( 3 ),
				new InputControlMapping {
					Handle = "Left Trigger",
					Target = InputControlType.LeftTrigger,
					Source = Analog( 4 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "Right Trigger",
					Target = InputControlType.RightTrigger,
					Source = Analog( 5 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				}
			};
		}

		/// <summary>
		/// Leaves both ranges at their MinusOneToOne default.
		/// </summary>
		static InputControlMapping Mapping( string _handle, InputControlType _target, InputControlSource _source )
		{
			return new InputControlMapping { Handle = _handle, Target = _target, Source = _source };
		}
	}
}
