/*
 * Describes a device profile built directly on NativeInputDeviceProfile, so unlike the
 * Xbox-derived profiles it spells out its own setup: a platform filter, one matcher that also pins
 * a version number, eight button mappings and four D-pad mappings carved out of two analog axes.
 */
using UnityEngine;
using InControl;

namespace InControl.NativeProfile
{
	// @cond nodoc
	public class BuffaloClassicMacProfile : NativeInputDeviceProfile {
		public BuffaloClassicMacProfile()
		{
			Name = A.IT.CC(18099);
			Meta = A.IT.CC(18154);

			IncludePlatforms = new string[] {
				A.IT.CC(18223)
			};

			Matchers = new[] {
				new NativeInputDeviceMatcher {
					// VersionNumber adds a third condition, so a device with this vendor and
					// product but a different version does not match this entry.
					VendorID = 0x0583,
					ProductID = 0x2060,
					VersionNumber = 0x0100
				}
			};

			ButtonMappings = new[] {
				new InputControlMapping {
					// Source indices are swapped in pairs: Button(1) feeds Action1 and Button(0)
					// feeds Action2, while Button(3) feeds Action3 and Button(2) feeds Action4.
					Handle = A.IT.CC(4605),
					Target = InputControlType.Action1,
					Source = Button( 1 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(4602),
					Target = InputControlType.Action2,
					Source = Button( 0 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(4611),
					Target = InputControlType.Action3,
					Source = Button( 3 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(4608),
					Target = InputControlType.Action4,
					Source = Button( 2 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(4826),
					Target = InputControlType.LeftBumper,
					Source = Button( 4 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(4849),
					Target = InputControlType.RightBumper,
					Source = Button( 5 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(18232),
					Target = InputControlType.Select,
					Source = Button( 6 )
				},
				new InputControlMapping {
					Handle = A.IT.CC(18245),
					Target = InputControlType.Start,
					Source = Button( 7 )
				}
			};

			AnalogMappings = new[] {
				new InputControlMapping {
					// SourceRange splits each axis into two D-pad directions: an Analog(0) reading
					// of -0.6 lies in ZeroToMinusOne and is rescaled to 0.6 for DPadLeft, while
					// DPadRight, limited to ZeroToOne, stays at 0.
					Handle = A.IT.CC(4780),
					Target = InputControlType.DPadLeft,
					Source = Analog( 0 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne,
				},
				new InputControlMapping {
					Handle = A.IT.CC(4799),
					Target = InputControlType.DPadRight,
					Source = Analog( 0 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne,
				},
				new InputControlMapping {
					Handle = A.IT.CC(4746),
					Target = InputControlType.DPadUp,
					Source = Analog( 1 ),
					SourceRange = InputRange.ZeroToMinusOne,
					TargetRange = InputRange.ZeroToOne,
				},
				new InputControlMapping {
					Handle = A.IT.CC(4761),
					Target = InputControlType.DPadDown,
					Source = Analog( 1 ),
					SourceRange = InputRange.ZeroToOne,
					TargetRange = InputRange.ZeroToOne,
				}
			};
		}
	}
	// @endcond
}
