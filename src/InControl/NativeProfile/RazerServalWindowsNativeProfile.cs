/*
 * Describes how a Razer Serval gamepad on Windows is read as standard controls. The constructor
 * only fills in data: display strings, a platform filter, a vendor and product matcher, and two
 * tables that route numbered native buttons and analog axes to InputControlType targets. The
 * matcher decides which device gets these tables, and the tables decide which raw index feeds
 * which control. Nothing needs calling after construction, so the order of the assignments below
 * has no effect.
 */
using UnityEngine;

namespace InControl.NativeProfile
{
	// @cond nodoc
	[AutoDiscover]
	public class RazerServalWindowsNativeProfile : NativeInputDeviceProfile
	{
		public RazerServalWindowsNativeProfile()
		{
			// Name is the short display label and Meta the longer description; neither takes part
			// in matching.
			Name = "Razer Serval";
			Meta = "Razer Serval on Windows";

			IncludePlatforms = new[] {
				"Windows",
			};

			// This profile has a single matcher, so a device is picked only when both its vendor
			// and product IDs equal these values.
			Matchers = new[] {
				new NativeInputDeviceMatcher {
					VendorID = 0x1532,
					ProductID = 0x900
				}
			};

			// Button indices run 0 to 9 and then 11 and 12, so a press on native button 10 reaches
			// no control through this profile. Button 7 feeds Options while button 11 feeds Start,
			// which keeps Start and Options as separate controls on this device.
			ButtonMappings = new[] {
				new InputControlMapping {
					// Handle is the per-mapping label, Target is the control that callers read,
					// and Source is the native button index it is taken from.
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
					Target    = InputControlType.Options,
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
				},
				new InputControlMapping {
					Handle = "MiscStart",
					Target    = InputControlType.Start,
					Source    = Button( 11 )
				},
				new InputControlMapping {
					Handle = "MiscSelect",
					Target    = InputControlType.Select,
					Source    = Button( 12 )
				}
			};

			// Each physical axis appears twice, once per half: the ZeroToMinusOne entry drives the
			// control on the negative side and the ZeroToOne entry the positive side, both
			// rescaled into 0..1. For example, a raw reading of -0.6 on axis 0 lies in the
			// negative half, so RightStickUp reports 0.6 while RightStickDown stays at 0. The
			// d-pad uses axes 6 and 7, and on axis 7 up is the positive half, the opposite of the
			// sticks.
			AnalogMappings = new[] {
				new InputControlMapping {
					// Axes 0 and 1 belong to the right stick and axes 2 and 3 to the left, the
					// reverse of the Steam profile's order; axes 4 and 5 are not mapped here.
					Handle = "RightStickUp",
					Target    = InputControlType.RightStickUp,
					Source    = Analog( 0 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickDown",
					Target    = InputControlType.RightStickDown,
					Source    = Analog( 0 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickLeft",
					Target    = InputControlType.RightStickLeft,
					Source    = Analog( 1 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "RightStickRight",
					Target    = InputControlType.RightStickRight,
					Source    = Analog( 1 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickUp",
					Target    = InputControlType.LeftStickUp,
					Source    = Analog( 2 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickDown",
					Target    = InputControlType.LeftStickDown,
					Source    = Analog( 2 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickLeft",
					Target    = InputControlType.LeftStickLeft,
					Source    = Analog( 3 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "LeftStickRight",
					Target    = InputControlType.LeftStickRight,
					Source    = Analog( 3 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadLeft",
					Target    = InputControlType.DPadLeft,
					Source    = Analog( 6 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadRight",
					Target    = InputControlType.DPadRight,
					Source    = Analog( 6 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadUp",
					Target    = InputControlType.DPadUp,
					Source    = Analog( 7 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne
				},
				new InputControlMapping {
					Handle = "DPadDown",
					Target    = InputControlType.DPadDown,
					Source    = Analog( 7 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne
				}
			};
		}
	}
	// @endcond
}
