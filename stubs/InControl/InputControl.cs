// Stands in for InControl's InputControl: one control of a device; no device reports input, so its value stays 0 and it is never pressed.
namespace InControl
{
	public class InputControl
	{
		public static readonly InputControl Null = new InputControl("None", InputControlType.None);

		public readonly string Handle;
		public readonly InputControlType Target;

		public InputControl(string _handle, InputControlType _target)
		{
			Handle = _handle;
			Target = _target;
		}

		public float Value
		{
			get { return 0f; }
		}

		public bool IsPressed
		{
			get { return false; }
		}

		public bool WasPressed
		{
			get { return false; }
		}

		public bool WasReleased
		{
			get { return false; }
		}

		/// <summary>
		/// Every named control of a standard controller; only None is not.
		/// </summary>
		public bool IsStandard
		{
			get { return Target != InputControlType.None; }
		}
	}
}
