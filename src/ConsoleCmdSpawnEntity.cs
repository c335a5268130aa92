/*
 * Spawns a chosen entity class near a chosen player, or lists the choices. Without exactly two
 * arguments, it prints player ids and names, then numbers from 1 upward each class that allows
 * user instantiation. With two arguments, it resolves the player and walks the classes in the same
 * order with the same numbering. It spawns the first class that matches the number or the exact
 * name at a random point near that player.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSpawnEntity : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"se",
			"spawnentity"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		int entityNumber = 1;
		if (_params.Count != 2)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Available players:");
			foreach (int entityId in GameManager.Instance.World.Players.dict.Keys)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
				{
					"  ",
					entityId,
					" - ",
					GameManager.Instance.World.Players.dict[entityId].EntityName
				}));
			}
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Available entities:");
			foreach (int classId in EntityClass.list.Keys)
			{
				if (EntityClass.list[classId].bAllowUserInstantiate)
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
					{
						"  ",
						entityNumber,
						" - ",
						EntityClass.list[classId].entityClassName
					}));
					entityNumber++;
				}
			}
			return;
		}
		int playerId;
		// A numeric first argument is used directly as the entity id. Anything else is matched
		// against player names ignoring case, and playerId stays -1 when no name matches.
		if (!int.TryParse(_params[0], out playerId))
		{
			playerId = -1;
			int playerIndex = 0;
			while (playerId == -1 && playerIndex < GameManager.Instance.World.Players.list.Count)
			{
				if (GameManager.Instance.World.Players.list[playerIndex].EntityName.ToLower().Equals(_params[0].ToLower()))
				{
					playerId = GameManager.Instance.World.Players.list[playerIndex].entityId;
				}
				playerIndex++;
			}
		}
		EntityPlayer entityPlayer = null;
		if (playerId == -1 || !GameManager.Instance.World.Players.dict.TryGetValue(playerId, out entityPlayer))
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Player '" + _params[0] + "' not found.");
			return;
		}
		// A non-numeric second argument leaves -1, which never equals a list number because
		// numbering starts at 1, so only the name comparison can match.
		int requestedNumber = -1;
		bool isNumber = int.TryParse(_params[1], out requestedNumber);
		entityNumber = 1;
		foreach (int classId in EntityClass.list.Keys)
		{
			if (EntityClass.list[classId].bAllowUserInstantiate)
			{
				// If the allowed classes are A, B and C in that order, "spawnentity Bob 2" and
				// "spawnentity Bob B" both spawn B. Only allowed classes advance the counter, so
				// the numbers match the listing.
				if (entityNumber == requestedNumber || EntityClass.list[classId].entityClassName.Equals(_params[1]))
				{
					int x;
					int y;
					int z;
					if (!GameManager.Instance.World.FindRandomSpawnPointNearPlayer(entityPlayer, 15, out x, out y, out z, 10))
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Could not spawn entity this time.");
						return;
					}
					Entity entity = EntityFactory.CreateEntity(classId, new UnityEngine.Vector3(x, y, z));
					// A vehicle gets its part data filled in before it is added to the world.
					if (entity is EntityVehicle)
					{
						((EntityVehicle)entity).PopulatePartData();
					}
					GameManager.Instance.World.SpawnEntityInWorld(entity);
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Spawned entity " + EntityClass.list[classId].entityClassName);
					return;
				}
				else
				{
					entityNumber++;
				}
			}
		}
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Entity '" + _params[1] + "' not found.");
	}

	public override string GetDescription()
	{
		return "Spawns an entity to a player";
	}
}
