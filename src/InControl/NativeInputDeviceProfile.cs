// Stands in for InControl's NativeInputDeviceProfile (kept in src/ beside InputControlMapping): the base of the native profiles, naming a device and mapping its buttons and axes to controls.
namespace InControl
{
	/// <summary>
	/// Describes one native device profile: its name, the platforms it applies to, its matchers,
	/// and the arrays that map native button and axis indexes to controls, which derived profiles
	/// fill in their constructors. The protected static helpers build those mappings, and the stick
	/// helpers split one native axis into two mappings, one per direction, each reading one half of
	/// the axis into a target range of zero to one.
	/// </summary>
	public class NativeInputDeviceProfile
	{
		public string Name;
		public string Meta;
		/// <summary>
		/// The arrays start empty rather than null, so a profile that sets only some of them still
		/// leaves the others usable.
		/// </summary>
		public string[] IncludePlatforms = new string[0];
		public NativeInputDeviceMatcher[] Matchers = new NativeInputDeviceMatcher[0];
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

		protected static InputControlSource Button(int _index)
		{
			return new NativeButtonSource(_index);
		}

		protected static InputControlSource Analog(int _index)
		{
			return new NativeAnalogSource(_index);
		}

		/// <summary>
		/// Both halves of an axis get a TargetRange of zero to one, so only the SourceRange tells
		/// which half is read; for example, an axis at -0.7 lies inside ZeroToMinusOne (left) and
		/// outside ZeroToOne (right).
		/// </summary>
		static InputControlMapping StickMapping(string _handle, InputControlType _target, int _analog, InputRange _sourceRange)
		{
			return new InputControlMapping
			{
				Handle = _handle,
				Target = _target,
				Source = Analog(_analog),
				SourceRange = _sourceRange,
				TargetRange = InputRange.ZeroToOne
			};
		}

		protected static InputControlMapping LeftStickLeftMapping(int _analog)
		{
			return StickMapping("Left Stick Left", InputControlType.LeftStickLeft, _analog, InputRange.ZeroToMinusOne);
		}

		protected static InputControlMapping LeftStickRightMapping(int _analog)
		{
			return StickMapping("Left Stick Right", InputControlType.LeftStickRight, _analog, InputRange.ZeroToOne);
		}

		/// <summary>
		/// For axes that read positive when the stick is pushed up.
		/// </summary>
		protected static InputControlMapping LeftStickUpMapping2(int _analog)
		{
			return StickMapping("Left Stick Up", InputControlType.LeftStickUp, _analog, InputRange.ZeroToOne);
		}

		/// <summary>
		/// Down takes the negative half of the same axis whose positive half LeftStickUpMapping2
		/// reads.
		/// </summary>
		protected static InputControlMapping LeftStickDownMapping2(int _analog)
		{
			return StickMapping("Left Stick Down", InputControlType.LeftStickDown, _analog, InputRange.ZeroToMinusOne);
		}

		protected static InputControlMapping RightStickLeftMapping(int _analog)
		{
			return StickMapping("Right Stick Left", InputControlType.RightStickLeft, _analog, InputRange.ZeroToMinusOne);
		}

		protected static InputControlMapping RightStickRightMapping(int _analog)
		{
			return StickMapping("Right Stick Right", InputControlType.RightStickRight, _analog, InputRange.ZeroToOne);
		}

		protected static InputControlMapping RightStickUpMapping2(int _analog)
		{
			return StickMapping("Right Stick Up", InputControlType.RightStickUp, _analog, InputRange.ZeroToOne);
		}

		protected static InputControlMapping RightStickDownMapping2(int _analog)
		{
			return StickMapping("Right Stick Down", InputControlType.RightStickDown, _analog, InputRange.ZeroToMinusOne);
		}
	}
}
