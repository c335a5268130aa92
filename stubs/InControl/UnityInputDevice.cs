// Stands in for InControl's UnityInputDevice: a controller read through the engine's joystick number.
namespace InControl
{
	public class UnityInputDevice : InputDevice
	{
		public readonly int JoystickId;

		public UnityInputDevice(string _name, int _joystickId) : base(_name)
		{
			JoystickId = _joystickId;
		}
	}
}
