/*
 * Describes how a Steam controller on Windows is read as standard controls. The constructor sets
 * display strings, a Windows-only platform filter and a single vendor and product matcher. It then
 * builds one table routing ten native buttons to InputControlType targets and another that splits
 * each native axis into two half-range controls. Because the class is marked AutoDiscover and
 * holds only constructor-set data, construction is its whole job.
 */
using UnityEngine;

namespace InControl.NativeProfile
{
	// @cond nodoc
	[AutoDiscover]
	public class SteamWindowsNativeProfile : NativeInputDeviceProfile
	{
		public SteamWindowsNativeProfile()
		{
			Name = "Steam";
			Meta = "Steam on Windows";

			IncludePlatforms = new[] {
				"Windows",
			};

			// The only matcher here compares vendor and product IDs, so both must match for this
			// profile to be chosen.
			Matchers = new[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x28DE,
					ProductID = 0x11FF
				}
			};

			// Button indices are contiguous from 0 to 9, with none skipped. Unlike the Razer
			// profile, button 7 here feeds Start, and no button feeds Options, Select or the
			// Razer's extra Start.
			ButtonMappings = new[] {
				new InputControlMapping {
					// Handle labels the mapping, Target is the control that callers read, and
					// Source is the native button index.
					Handle = "A",
					Target    = InputControlType.Action1,
					Source    = Button( 0 )
				},
				new InputControlMapping {
					Handle = "B",
					Target    = InputControlType.Action2,
					Source    = Button( 1 )
				},
				new InputControlMapping {
					Handle = "X",
					Target    = InputControlType.Action3,
					Source    = Button( 2 )
				},
				new InputControlMapping {
					Handle = "Y",
					Target    = InputControlType.Action4,
					Source    = Button( 3 )
				},
				new InputControlMapping {
					Handle = "LeftShoulder",
					Target    = InputControlType.LeftBumper,
					Source    = Button( 4 )
				},
				new InputControlMapping {
					Handle = "RightShoulder",
					Target    = InputControlType.RightBumper,
					Source    = Button( 5 )
				},
				new InputControlMapping {
					Handle = "Back",
					Target    = InputControlType.Back,
					Source    = Button( 6 )
				},
				new InputControlMapping {
					Handle = "Start",
					Target    = InputControlType.Start,
					Source    = Button( 7 )
				},
				new InputControlMapping {
					Handle = "LeftSteam",
					Target    = InputControlType.LeftStickButton,
					Source    = Button( 8 )
				},
				new InputControlMapping {
					Handle = "RightStickButton",
					Target    = InputControlType.RightStickButton,
					Source    = Button( 9 )
				}
			};

			// Every axis is listed twice, as a negative half (ZeroToMinusOne) and a positive half
			// (ZeroToOne), each rescaled to 0..1. Both triggers share axis 4: LeftTrigger takes
			// the positive half and RightTrigger the negative half. A raw reading of -1 therefore
			// gives RightTrigger 1 and LeftTrigger 0, and a raw 0.5 gives LeftTrigger 0.5 and
			// RightTrigger 0. The d-pad sits on axes 5 and 6, and on axis 6 up is the positive
			// half.
			AnalogMappings = new[] {
				new InputControlMapping {
					// The left stick uses axes 0 and 1 and the right stick axes 2 and 3. On both
					// sticks, up and left are the negative halves.
					Handle = "LeftStickUp",
					Target    = InputControlType.LeftStickUp,
					Source    = Analog( 0 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickDown",
					Target    = InputControlType.LeftStickDown,
					Source    = Analog( 0 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickLeft",
					Target    = InputControlType.LeftStickLeft,
					Source    = Analog( 1 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickRight",
					Target    = InputControlType.LeftStickRight,
					Source    = Analog( 1 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickUp",
					Target    = InputControlType.RightStickUp,
					Source    = Analog( 2 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickDown",
					Target    = InputControlType.RightStickDown,
					Source    = Analog( 2 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickLeft",
					Target    = InputControlType.RightStickLeft,
					Source    = Analog( 3 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickRight",
					Target    = InputControlType.RightStickRight,
					Source    = Analog( 3 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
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
					Source    = Analog( 4 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadLeft",
					Target    = InputControlType.DPadLeft,
					Source    = Analog( 5 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadRight",
					Target    = InputControlType.DPadRight,
					Source    = Analog( 5 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadUp",
					Target    = InputControlType.DPadUp,
					Source    = Analog( 6 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadDown",
					Target    = InputControlType.DPadDown,
					Source    = Analog( 6 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				}
			};
		}
	}
	// @endcond
}
