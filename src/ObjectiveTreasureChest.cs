/*
 * Find a treasure buried Value metres (50 by default) from where the player took the quest. The
 * server picks the spot (NetPackageQuestTreasurePoint; a local game picks it itself) and buries the
 * chest block named by ID there; opening the container at that spot completes the objective.
 */
using UnityEngine;

public class ObjectiveTreasureChest : BaseObjective
{
	// How far from the treasure the quest's map marker may be off.
	public const float TreasureRadiusInitial = 9f;

	private Vector3i point;

	private bool hasPoint;

	public override void SetupObjective()
	{
		Description = Localization.Get("ObjectiveTreasureChest_keyword", Localization.QuestPrefix);
	}

	private float distance
	{
		get
		{
			return string.IsNullOrEmpty(Value) ? 50f : Utils.ParseFloat(Value);
		}
	}

	public override void AddHooks()
	{
		QuestEventManager.Current.ContainerOpened += onContainerOpened;
		EntityPlayer player = OwnerQuest.OwnerPlayer;
		if (hasPoint || player == null)
		{
			return;
		}
		if (player.world.IsRemote())
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageQuestTreasurePoint(player.entityId, distance, OwnerQuest.ID), false);
			return;
		}
		for (int i = 0; i < 5 && !hasPoint; i++)
		{
			Vector3i pos = CalculateTreasurePoint(player.entityId, distance, OwnerQuest.ID);
			if (pos.y > 0)
			{
				FinalizePoint(pos.x, pos.y, pos.z);
			}
		}
	}

	public override void RemoveHooks()
	{
		QuestEventManager.Current.ContainerOpened -= onContainerOpened;
	}

	/// <summary>
	/// A spot on the ground _distance away from the player in a random direction; y is 0 where the
	/// ground there is not known (not loaded).
	/// </summary>
	public static Vector3i CalculateTreasurePoint(int _playerId, float _distance, string _questId)
	{
		World world = GameManager.Instance.World;
		Entity player = world.GetEntity(_playerId);
		if (player == null)
		{
			return new Vector3i(0, 0, 0);
		}
		float angle = Random.Range(0f, 2f * Mathf.PI);
		int x = Mathf.RoundToInt(player.position.x + Mathf.Cos(angle) * _distance);
		int z = Mathf.RoundToInt(player.position.z + Mathf.Sin(angle) * _distance);
		return new Vector3i(x, world.GetHeight(x, z), z);
	}

	public void FinalizePoint(int _x, int _y, int _z)
	{
		point = new Vector3i(_x, _y, _z);
		hasPoint = true;
		OwnerQuest.Position = point.ToVector3();
		OwnerQuest.HasPosition = true;
		World world = GameManager.Instance.World;
		if (!string.IsNullOrEmpty(ID) && !world.IsRemote() && Block.GetBlockByName(ID) != null)
		{
			world.SetBlockRPC(point, Block.GetBlockValue(ID));
		}
		onValueChanged();
	}

	private void onContainerOpened(int _entityId, Vector3i _containerLocation)
	{
		if (hasPoint && _containerLocation == point && CanProgress)
		{
			RemoveHooks();
			Complete = true;
		}
	}

	public override BaseObjective Clone()
	{
		ObjectiveTreasureChest objective = new ObjectiveTreasureChest();
		CopyValues(objective);
		return objective;
	}
}
