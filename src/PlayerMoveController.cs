/*
 * Brings the saved control options to the players' input.
 */
using InControl;

public static class PlayerMoveController
{
	/// <summary>
	/// With controllers allowed the active players read keyboard and controller bindings;
	/// otherwise the keyboard's only.
	/// </summary>
	public static void UpdateControlsOptions()
	{
		bool allowController = GamePrefs.GetBool(EnumGamePrefs.OptionsAllowController);
		foreach (PlayerActionsLocal player in PlayerInputManager.Instance.ActivePlayers)
		{
			player.SetInputDevice(allowController ? null : InputDevice.Null);
		}
	}
}
