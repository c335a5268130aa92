// Stands in for InControl's InputControlType: the controls of a standard controller.
namespace InControl
{
	public enum InputControlType
	{
		None,
		LeftStickUp,
		LeftStickDown,
		LeftStickLeft,
		LeftStickRight,
		LeftStickButton,
		RightStickUp,
		RightStickDown,
		RightStickLeft,
		RightStickRight,
		RightStickButton,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		LeftTrigger,
		RightTrigger,
		LeftBumper,
		RightBumper,
		Action1,
		Action2,
		Action3,
		Action4,
		Back,
		Start,
		Select,
		Home,
		View,
		Menu,
		Options,
		Command,
	}
}
