/*
 * Go to the nearest place (prefab) whose name contains ID ("*" or empty for any). The point is
 * asked from the server, which answers through NetPackageQuestGotoPoint; a local game finds it
 * itself. The objective is complete once the player is within Value metres (5 by default) of the
 * place's edge.
 */
using UnityEngine;

public class ObjectiveGoto : BaseObjective
{
	private Vector3 point;

	private float pointOffset = -1f;

	private bool hasPoint;

	public override void SetupObjective()
	{
		Description = string.Format("{0} {1}", Localization.Get("ObjectiveGoto_keyword", Localization.QuestPrefix), string.IsNullOrEmpty(ID) ? "*" : ID);
	}

	public override string StatusText
	{
		get
		{
			if (Complete || !hasPoint || OwnerQuest.OwnerPlayer == null)
			{
				return base.StatusText;
			}
			return string.Format("{0}m", Mathf.RoundToInt(distanceLeft(OwnerQuest.OwnerPlayer.GetPosition())));
		}
	}

	public override void AddHooks()
	{
		QuestEventManager.Current.AddObjectiveToBeUpdated(this);
		EntityPlayer player = OwnerQuest.OwnerPlayer;
		if (hasPoint || player == null)
		{
			return;
		}
		string filter = string.IsNullOrEmpty(ID) ? "*" : ID;
		if (player.world.IsRemote())
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageQuestGotoPoint(player.entityId, filter, OwnerQuest.ID), false);
			return;
		}
		float offset;
		Vector2 pos = player.world.GetDynamicPrefabDecorator().GetClosestPOIToWorldPos(out offset, new Vector2(player.position.x, player.position.z), filter, -1);
		if (offset >= 0f)
		{
			FinalizePoint(offset, (int)pos.x, (int)player.position.y, (int)pos.y);
		}
	}

	public override void RemoveHooks()
	{
		QuestEventManager.Current.RemoveObjectiveToBeUpdated(this);
	}

	/// <summary>
	/// The place to go to, with its half size.
	/// </summary>
	public void FinalizePoint(float _offset, int _x, int _y, int _z)
	{
		point = new Vector3(_x, _y, _z);
		pointOffset = Mathf.Max(_offset, 0f);
		hasPoint = true;
		OwnerQuest.Position = point;
		OwnerQuest.HasPosition = true;
		onValueChanged();
	}

	public override void Update(float _updateTime)
	{
		EntityPlayer player = OwnerQuest.OwnerPlayer;
		if (!hasPoint || player == null || !CanProgress)
		{
			return;
		}
		if (distanceLeft(player.GetPosition()) <= 0f)
		{
			RemoveHooks();
			Complete = true;
		}
	}

	private float distanceLeft(Vector3 _pos)
	{
		float radius = string.IsNullOrEmpty(Value) ? 5f : Utils.ParseFloat(Value);
		Vector2 d = new Vector2(_pos.x - point.x, _pos.z - point.z);
		return Mathf.Max(0f, d.magnitude - pointOffset - radius);
	}

	public override BaseObjective Clone()
	{
		ObjectiveGoto objective = new ObjectiveGoto();
		CopyValues(objective);
		return objective;
	}
}
