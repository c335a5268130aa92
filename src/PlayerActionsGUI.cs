using InControl;

/// <summary>
/// A local player's actions in windows: activating the selected entry and cancelling.
/// </summary>
public class PlayerActionsGUI : PlayerActionsBase
{
	public PlayerAction Activate;

	public PlayerAction Cancel;

	protected override void CreateActions()
	{
		Activate = CreatePlayerAction("GUI" + EnumControls.Activate);
		Cancel = CreatePlayerAction("GUICancel");
	}

	protected override void CreateDefaultKeyboardBindings()
	{
		Activate.AddDefaultBinding(Key.E);
		Cancel.AddDefaultBinding(Key.Escape);
	}

	protected override void CreateDefaultJoystickBindings()
	{
		Activate.AddDefaultBinding(InputControlType.Action1);
		Cancel.AddDefaultBinding(InputControlType.Action2);
	}
}
