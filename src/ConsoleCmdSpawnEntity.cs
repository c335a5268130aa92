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
		int num = 1;
		if (_params.Count != 2)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Available players:");
			foreach (int num2 in GameManager.Instance.World.Players.dict.Keys)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
				{
					"  ",
					num2,
					" - ",
					GameManager.Instance.World.Players.dict[num2].EntityName
				}));
			}
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Available entities:");
			foreach (int num3 in EntityClass.list.Keys)
			{
				if (EntityClass.list[num3].bAllowUserInstantiate)
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
					{
						"  ",
						num,
						" - ",
						EntityClass.list[num3].entityClassName
					}));
					num++;
				}
			}
			return;
		}
		int num4;
		if (!int.TryParse(_params[0], out num4))
		{
			num4 = -1;
			int num5 = 0;
			while (num4 == -1 && num5 < GameManager.Instance.World.Players.list.Count)
			{
				if (GameManager.Instance.World.Players.list[num5].EntityName.ToLower().Equals(_params[0].ToLower()))
				{
					num4 = GameManager.Instance.World.Players.list[num5].entityId;
				}
				num5++;
			}
		}
		EntityPlayer entityPlayer = null;
		if (num4 == -1 || !GameManager.Instance.World.Players.dict.TryGetValue(num4, out entityPlayer))
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Player '" + _params[0] + "' not found.");
			return;
		}
		int num6 = -1;
		bool flag = int.TryParse(_params[1], out num6);
		num = 1;
		foreach (int num7 in EntityClass.list.Keys)
		{
			if (EntityClass.list[num7].bAllowUserInstantiate)
			{
				if (num == num6 || EntityClass.list[num7].entityClassName.Equals(_params[1]))
				{
					int num8;
					int num9;
					int num10;
					if (!GameManager.Instance.World.FindRandomSpawnPointNearPlayer(entityPlayer, 15, out num8, out num9, out num10, 10))
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Could not spawn entity this time.");
						return;
					}
					Entity entity = EntityFactory.CreateEntity(num7, new UnityEngine.Vector3((float)num8, (float)num9, (float)num10));
					if (entity is EntityVehicle)
					{
						((EntityVehicle)entity).PopulatePartData();
					}
					GameManager.Instance.World.SpawnEntityInWorld(entity);
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Spawned entity " + EntityClass.list[num7].entityClassName);
					return;
				}
				else
				{
					num++;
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
