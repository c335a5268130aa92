/*
 * Maps any device that reports the XInput driver type on Windows to standard controls. It does
 * this through one driver-type matcher, a button table that also carries the d-pad, and an analog
 * table that builds the sticks with inherited helper mappings. Unlike the two other profiles, it
 * carries no AutoDiscover attribute and no vendor or product IDs.
 */
namespace InControl.NativeProfile
{
	// @cond nodoc
	public class XInputWindowsNativeProfile : NativeInputDeviceProfile
	{
		public XInputWindowsNativeProfile()
		{
			Name = "XInput Controller";
			Meta = "Windows XInput Controller";

			IncludePlatforms = new[] {
				"Windows"
			};

			// Matching is on DriverType alone, so every XInput device reported on a platform
			// allowed by IncludePlatforms fits this profile, whatever its IDs.
			Matchers = new[] {
				new NativeInputDeviceMatcher {
					DriverType = NativeDeviceDriverType.XInput
				},
			};

			// Here the d-pad comes from buttons 0 to 3 rather than from an axis. Start is button
			// 4, Back is 5, the stick clicks are 6 and 7, the shoulders are 8 and 9, and the face
			// buttons are 10 to 13.
			ButtonMappings = new[] {
				new InputControlMapping {
					Handle = "A",
					Target = InputControlType.Action1,
					Source = Button( 10 )
				},
				new InputControlMapping {
					Handle = "B",
					Target = InputControlType.Action2,
					Source = Button( 11 )
				},
				new InputControlMapping {
					Handle = "X",
					Target = InputControlType.Action3,
					Source = Button( 12 )
				},
				new InputControlMapping {
					Handle = "Y",
					Target = InputControlType.Action4,
					Source = Button( 13 )
				},
				new InputControlMapping {
					Handle = "DPadUp",
					Target = InputControlType.DPadUp,
					Source = Button( 0 )
				},
				new InputControlMapping {
					Handle = "DPadDown",
					Target = InputControlType.DPadDown,
					Source = Button( 1 )
				},
				new InputControlMapping {
					Handle = "DPadLeft",
					Target = InputControlType.DPadLeft,
					Source = Button( 2 )
				},
				new InputControlMapping {
					Handle = "DPadRight",
					Target = InputControlType.DPadRight,
					Source = Button( 3 )
				},
				new InputControlMapping {
					Handle = "LeftShoulder",
					Target = InputControlType.LeftBumper,
					Source = Button( 8 )
				},
				new InputControlMapping {
					Handle = "RightShoulder",
					Target = InputControlType.RightBumper,
					Source = Button( 9 )
				},
				new InputControlMapping {
					Handle = "LeftStick",
					Target = InputControlType.LeftStickButton,
					Source = Button( 6 )
				},
				new InputControlMapping {
					Handle = "RightStick",
					Target = InputControlType.RightStickButton,
					Source = Button( 7 )
				},
				new InputControlMapping {
					Handle = "BackSelect",
					Target = InputControlType.Back,
					Source = Button( 5 )
				},
				new InputControlMapping {
					Handle = "Start",
					Target = InputControlType.Start,
					Source = Button( 4 )
				}
			};

			// The sticks come from helper mappings given axis indices 0 to 3, two helpers per axis
			// for its two halves; the vertical axes use the variants ending in 2. Each trigger has
			// its own axis, 4 and 5, and reads only its positive half, so each trigger can report
			// its own value independently of the other.
			AnalogMappings = new[]
			{
				LeftStickLeftMapping( 0 ),
				LeftStickRightMapping( 0 ),
				LeftStickUpMapping2( 1 ),
				LeftStickDownMapping2( 1 ),
				RightStickLeftMapping( 2 ),
				RightStickRightMapping( 2 ),
				RightStickUpMapping2( 3 ),
				RightStickDownMapping2( 3 ),
				new InputControlMapping {
					Handle = "LeftTrigger",
					Target    = InputControlType.LeftTrigger,
					Source    = Analog( 4 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightTrigger",
					Target    = InputControlType.RightTrigger,
					Source    = Analog( 5 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				}
			};
		}
	}
	// @endcond
}
