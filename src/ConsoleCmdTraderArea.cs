/*
 * Console command that opens or closes every trader area in the current world, closing them all
 * when no argument is given.
 */
using System.Collections.Generic;

public class ConsoleCmdTraderArea : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"ta_setClosed"
		};
	}

	public override string GetDescription()
	{
		return "Set all trader areas to open or closed.";
	}

	public override string GetHelp()
	{
		return this.GetDescription();
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		bool isClosed = true;
		if (_params.Count > 0)
		{
			// bool.Parse accepts only true or false in any letter case and throws on anything
			// else; for example, 'ta_setClosed false' reopens all areas.
			isClosed = bool.Parse(_params[0]);
		}
		for (int i = 0; i < GameManager.Instance.World.TraderAreas.Count; i++)
		{
			GameManager.Instance.World.TraderAreas[i].SetClosed(GameManager.Instance.World, isClosed, false);
		}
	}
}
