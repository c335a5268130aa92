/*
 * The actions that work whoever plays and whatever window is open: the console key, and the
 * controller's submit button and d-pad that the console reads.
 */
using InControl;

public class PlayerActionsGlobal : PlayerActionsBase
{
	public PlayerAction Console;

	public PlayerAction Submit;

	public PlayerAction DPad_Up;

	public PlayerAction DPad_Down;

	public PlayerAction DPad_Left;

	public static PlayerActionsGlobal Instance { get; private set; }

	public static void Init()
	{
		Instance = new PlayerActionsGlobal();
	}

	protected override void CreateActions()
	{
		Console = CreatePlayerAction(EnumControls.Console.ToString());
		Submit = CreatePlayerAction("Submit");
		DPad_Up = CreatePlayerAction("DPad_Up");
		DPad_Down = CreatePlayerAction("DPad_Down");
		DPad_Left = CreatePlayerAction("DPad_Left");
	}

	protected override void CreateDefaultKeyboardBindings()
	{
		Console.AddDefaultBinding(Key.F1);
	}

	// The console reads the keyboard's Return and arrows itself.
	protected override void CreateDefaultJoystickBindings()
	{
		Submit.AddDefaultBinding(InputControlType.Action1);
		DPad_Up.AddDefaultBinding(InputControlType.DPadUp);
		DPad_Down.AddDefaultBinding(InputControlType.DPadDown);
		DPad_Left.AddDefaultBinding(InputControlType.DPadLeft);
	}
}
