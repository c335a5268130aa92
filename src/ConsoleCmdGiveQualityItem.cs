/*
 * Console command ggqi drops one item of the named type at the local player's position with its
 * quality forced to a chosen value, which defaults to the maximum. It runs on the client and is
 * refused on a dedicated server, where there is no local player to drop it for.
 */
using System.Collections.Generic;

public class ConsoleCmdGiveQualityItem : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("ggqi")
		};
	}

	public override bool IsExecuteOnClient
	{
		get
		{
			return true;
		}
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (GameManager.IsDedicatedServer)
		{
			SdtdConsole.Instance.Output("Not supported on a server!");
		}
		else if (_params.Count < 1)
		{
			SdtdConsole.Instance.Output("Cmd prams is too short!!!");
		}
		else
		{
			EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
			ItemValue itemValueType = ItemClass.GetItem(_params[0]);
			// The looked-up value is rebuilt from its type alone with default parts created, so
			// the part loop below has parts to set.
			itemValueType = new ItemValue(itemValueType.type, _bCreateDefaultParts: true);
			int newQuality = Constants.cItemMaxQuality;
			// TryParse writes 0 to newQuality on failure, so the fallback restores the maximum;
			// for example a second argument of abc still gives maximum quality.
			if (_params.Count > 1 && !int.TryParse(_params[1], out newQuality))
			{
				newQuality = Constants.cItemMaxQuality;
			}
			// Items with parts get the quality on each part and not on themselves; only part-less
			// items that have quality get it directly.
			if (ItemClass.list[itemValueType.type].HasParts)
			{
				for (int i = 0; i < itemValueType.Parts.Length; i++)
				{
					ItemValue itemValue = itemValueType.Parts[i];
					itemValue.Quality = newQuality;
					itemValueType.Parts[i] = itemValue;
				}
			}
			else if (ItemClass.list[itemValueType.type].HasQuality)
			{
				itemValueType.Quality = newQuality;
			}
			ItemStack itemStack = new ItemStack(itemValueType, 1);
			// A stack of one is dropped at the player's position with zero velocity rather than
			// being put in the inventory.
			GameManager.Instance.ItemDropServer(itemStack, localPlayer.position, UnityEngine.Vector3.zero);
		}
	}

	public override string GetDescription()
	{
		return "Gives a player a quality item (where applicable):";
	}
}
