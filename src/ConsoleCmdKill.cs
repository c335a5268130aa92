/*
 * Console command k kills one entity by dealing it 99999 bullet damage without a critical hit. The
 * single argument is first resolved as a connected player's name or id. Only if that fails is it
 * tried as a numeric key in the world's entity dictionary.
 */
using System.Collections.Generic;

public class ConsoleCmdKill : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("k")
		};
	}

	public override string GetDescription()
	{
		return "Kill a player. If the player is already dead, nothing happens.";
	}

	public override string GetHelp()
	{
		return "Usage:\n   1. kill Player\n   2. kill entityId\n1. Kills the specified online Player.\n2. Kills the entity with the specified ID.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count != 1)
		{
			SdtdConsole.Instance.Output("Wrong number of arguments, expected 1, found " + _params.Count + ".");
			return;
		}
		Entity entity = null;
		// Player lookup comes first, so an argument that matches a connected player wins over an
		// entity with that numeric id.
		ClientInfo clientInfoForNameOrId = ConnectionManager.Instance.GetClientInfoForNameOrId(_params[0]);
		if (clientInfoForNameOrId != null)
		{
			// The player entity is fetched from the players dictionary by the client's entity id.
			entity = GameManager.Instance.World.Players.dict[clientInfoForNameOrId.entityId];
		}
		else if (int.TryParse(_params[0], out var result) && GameManager.Instance.World.Entities.dict.ContainsKey(result))
		{
			entity = GameManager.Instance.World.Entities.dict[result];
		}
		if (entity == null)
		{
			SdtdConsole.Instance.Output("No entity found with that player name or id.");
			return;
		}
		entity.DamageEntity(new DamageSource(EnumDamageSourceType.Bullet), 99999, _criticalHit: false);
		SdtdConsole.Instance.Output("Killed " + _params[0]);
	}
}
