/*
 * Builds one local player's named actions and gives them keyboard and mouse defaults. Only
 * Activate also gets a controller default. The window actions are a separate set that is created
 * with this object.
 */
using InControl;

/// <summary>
/// The in-game actions of one local player (by player number): moving, activating, using the held
/// item, and the debug god and fly modes, with the window actions in GUIActions.
/// </summary>
public class PlayerActionsLocal : PlayerActionsBase
{
	public PlayerAction Forward;

	public PlayerAction Back;

	public PlayerAction Left;

	public PlayerAction Right;

	public PlayerAction Activate;

	public PlayerAction Primary;

	public PlayerAction Secondary;

	public PlayerAction God;

	public PlayerAction Fly;

	/// <summary>
	/// Fixed at construction; nothing in this class changes it.
	/// </summary>
	public readonly uint PlayerId;

	/// <summary>
	/// A separate action set, so its Activate (also E by default) is not the same action as the
	/// in-game Activate.
	/// </summary>
	public PlayerActionsGUI GUIActions = new PlayerActionsGUI();

	public PlayerActionsLocal(uint _playerId)
	{
		PlayerId = _playerId;
	}

	protected override void CreateActions()
	{
		// Each action is named by its EnumControls member's text, for example "Forward" for
		// Forward.
		Forward = CreatePlayerAction(EnumControls.Forward.ToString());
		Back = CreatePlayerAction(EnumControls.Back.ToString());
		Left = CreatePlayerAction(EnumControls.Left.ToString());
		Right = CreatePlayerAction(EnumControls.Right.ToString());
		Activate = CreatePlayerAction(EnumControls.Activate.ToString());
		Primary = CreatePlayerAction(EnumControls.Primary.ToString());
		Secondary = CreatePlayerAction(EnumControls.Secondary.ToString());
		God = CreatePlayerAction(EnumControls.God.ToString());
		Fly = CreatePlayerAction(EnumControls.Fly.ToString());
	}

	protected override void CreateDefaultKeyboardBindings()
	{
		Forward.AddDefaultBinding(Key.W);
		Back.AddDefaultBinding(Key.S);
		Left.AddDefaultBinding(Key.A);
		Right.AddDefaultBinding(Key.D);
		Activate.AddDefaultBinding(Key.E);
		Primary.AddDefaultBinding(Mouse.LeftButton);
		Secondary.AddDefaultBinding(Mouse.RightButton);
		God.AddDefaultBinding(Key.Q);
		Fly.AddDefaultBinding(Key.H);
	}

	protected override void CreateDefaultJoystickBindings()
	{
		// Movement, the use buttons, God and Fly get no controller default here.
		Activate.AddDefaultBinding(InputControlType.Action3);
	}
}
