using InControl;

/// <summary>
/// The in-game actions of one local player (by player number): activating, and the debug god and
/// fly modes, with the window actions in GUIActions.
/// </summary>
public class PlayerActionsLocal : PlayerActionsBase
{
	public PlayerAction Activate;

	public PlayerAction God;

	public PlayerAction Fly;

	public readonly uint PlayerId;

	public PlayerActionsGUI GUIActions = new PlayerActionsGUI();

	public PlayerActionsLocal(uint _playerId)
	{
		PlayerId = _playerId;
	}

	protected override void CreateActions()
	{
		Activate = CreatePlayerAction(EnumControls.Activate.ToString());
		God = CreatePlayerAction(EnumControls.God.ToString());
		Fly = CreatePlayerAction(EnumControls.Fly.ToString());
	}

	protected override void CreateDefaultKeyboardBindings()
	{
		Activate.AddDefaultBinding(Key.E);
		God.AddDefaultBinding(Key.Q);
		Fly.AddDefaultBinding(Key.H);
	}

	protected override void CreateDefaultJoystickBindings()
	{
		Activate.AddDefaultBinding(InputControlType.Action3);
	}
}
