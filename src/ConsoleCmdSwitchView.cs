/*
 * Console command that asks the local player to switch camera view and then prints whether third
 * person is now active, doing nothing when there is no local player.
 */
using System.Collections.Generic;

public class ConsoleCmdSwitchView : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"switchview",
			"sv"
		};
	}

	public override string GetDescription()
	{
		return "Switch between 1st and 3rd Person View";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (GameManager.Instance.World.GetLocalPlayer() == null)
		{
			return;
		}
		// The player is fetched again after the switch, so the printed state reflects
		// bFirstPersonView after the change; third person is reported as enabled when that flag is
		// false.
		GameManager.Instance.World.GetLocalPlayer().SwitchFirstPersonView(false);
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Third Person Camera: " + ((!GameManager.Instance.World.GetLocalPlayer().bFirstPersonView) ? "enabled" : "disabled"));
	}
}
