using System.Collections.Generic;
using InControl;

public partial class PlayerInputManager
{
	/// <summary>
	/// The attached controllers that the engine reads by joystick number.
	/// </summary>
	public static IEnumerable<UnityInputDevice> Joysticks
	{
		get
		{
			foreach (InputDevice device in InputManager.Devices)
			{
				if (device is UnityInputDevice)
				{
					yield return (UnityInputDevice)device;
				}
			}
		}
	}
}
