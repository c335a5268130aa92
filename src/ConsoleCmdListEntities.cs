/*
 * Console commands le and listents print one numbered line per loaded entity with its id,
 * position, rotation, lifetime and state, then the world's entity total.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdListEntities : ConsoleCmdAbstract
{
	public override bool IsExecuteOnClient => true;

	public override string[] GetCommands()
	{
		return new string[2]
		{
			Utils.Intern("le"),
			Utils.Intern("listents")
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		int count = 0;
		// The list is walked from the last index down while the printed number counts up from 1,
		// so entry 1 is the last entity in the list.
		for (int i = GameManager.Instance.World.Entities.list.Count - 1; i >= 0; i--)
		{
			Entity entity = GameManager.Instance.World.Entities.list[i];
			EntityAlive entityAlive = null;
			if (entity is EntityAlive)
			{
				entityAlive = (EntityAlive)entity;
			}
			// A lifetime of float.MaxValue prints as float.Max and other values print with two
			// decimals, such as 12.50; hp is added only for EntityAlive entities.
			SdtdConsole.Instance.Output(string.Concat("", ++count, ". id=", entity.entityId, ", ", entity.ToString(), ", pos=", entity.GetPosition(), ", rot=", entity.rotation, ", lifetime=", (entity.lifetime == float.MaxValue) ? "float.Max" : entity.lifetime.ToString("0.00"), ", remote=", entity.isEntityRemote, ", dead=", entity.IsDead(), ", ", (entityAlive == null) ? "" : ("hp=" + entityAlive.Health)));
		}
		SdtdConsole.Instance.Output($"Total of {GameManager.Instance.World.Entities.Count} entities in the game.");
	}

	public override string GetDescription()
	{
		return "Lists all loaded entities.";
	}
}
