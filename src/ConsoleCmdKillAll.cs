/*
 * Console command ka deals 99999 bullet damage to each EntityAlive whose entity class is flagged
 * as an enemy and prints its name; non-enemy entities are left alone.
 */
using System.Collections.Generic;

public class ConsoleCmdKillAll : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("ka")
		};
	}

	public override string GetDescription()
	{
		return "Kill all entities. Removes entity loot.";
	}

	public override string GetHelp()
	{
		return "Kill all entities. Removes entity loot.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		for (int i = 0; i < GameManager.Instance.World.Entities.list.Count; i++)
		{
			EntityAlive entityAlive = GameManager.Instance.World.Entities.list[i] as EntityAlive;
			// The as-cast yields null for entities that are not EntityAlive, and the bool check
			// skips those before the class table is indexed.
			if ((bool)entityAlive && EntityClass.list[entityAlive.entityClass].bIsEnemyEntity)
			{
				entityAlive.DamageEntity(new DamageSource(EnumDamageSourceType.Bullet), 99999, _criticalHit: false);
				SdtdConsole.Instance.Output("Killed " + entityAlive.EntityName);
			}
		}
	}
}
