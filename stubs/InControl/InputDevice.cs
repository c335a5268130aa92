// Stands in for InControl's InputDevice: a controller by name and controls; no device reports input.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public class InputDevice
	{
		/// <summary>
		/// The device used when none is: known, with no controls.
		/// </summary>
		public static readonly InputDevice Null = new InputDevice("None");

		public readonly string Name;
		public readonly ReadOnlyCollection<InputControl> Controls;
		public readonly InputControl Command = new InputControl("Command", InputControlType.Command);

		public InputDevice(string _name)
		{
			Name = _name;
			Controls = new ReadOnlyCollection<InputControl>(new List<InputControl>());
		}

		/// <summary>
		/// Whether a profile describes this device; every device here is known.
		/// </summary>
		public bool IsKnown
		{
			get { return true; }
		}

		public bool IsUnknown
		{
			get { return !IsKnown; }
		}

		/// <summary>
		/// The device's control with that target, or InputControl.Null.
		/// </summary>
		public InputControl GetControl(InputControlType _target)
		{
			if (_target == InputControlType.Command)
			{
				return Command;
			}
			foreach (var control in Controls)
			{
				if (control.Target == _target)
				{
					return control;
				}
			}
			return InputControl.Null;
		}

		public bool AnyButtonIsPressed
		{
			get { return false; }
		}

		public bool AnyButtonWasPressed
		{
			get { return false; }
		}

		public bool AnyButtonWasReleased
		{
			get { return false; }
		}
	}
}
