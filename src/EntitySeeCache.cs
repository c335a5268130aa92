using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What an entity has seen lately: a sighting (looked up by line of sight, or told by SetCanSee)
/// counts for a second, and the last time a player was seen is kept for despawning.
/// </summary>
public class EntitySeeCache
{
	private const float cSeenSeconds = 1f;

	private EntityAlive theEntity;

	private Dictionary<int, float> seenUntil = new Dictionary<int, float>();

	private float lastTimePlayerSeen;

	public EntitySeeCache(EntityAlive _entity)
	{
		theEntity = _entity;
	}

	public bool CanSee(EntityAlive _other)
	{
		if (_other == null)
		{
			return false;
		}
		float until;
		if (seenUntil.TryGetValue(_other.entityId, out until) && until >= Time.time)
		{
			return true;
		}
		if (!isInSight(_other))
		{
			return false;
		}
		SetCanSee(_other);
		return true;
	}

	/// <summary>
	/// Within seeing distance, in the view cone and nothing but the other between the eyes and its
	/// head.
	/// </summary>
	private bool isInSight(EntityAlive _other)
	{
		Vector3 pos = _other.getHeadPosition();
		Vector3 eyes = theEntity.getHeadPosition();
		Vector3 dir = pos - eyes;
		float distance = dir.magnitude;
		if (distance > theEntity.GetSeeDistance() || !theEntity.IsInViewCone(pos))
		{
			return false;
		}
		Ray ray = new Ray(eyes + dir.normalized * 0.2f, dir);
		return distance <= 0.2f || !Voxel.Raycast(theEntity.world, ray, distance - 0.2f, false, false) || Voxel.voxelRayHitInfo.transform == _other.transform;
	}

	public void SetCanSee(EntityAlive _other)
	{
		seenUntil[_other.entityId] = Time.time + cSeenSeconds;
		if (_other is EntityPlayer)
		{
			SetLastTimePlayerSeen();
		}
	}

	public void ClearIfExpired()
	{
		if (seenUntil.Count == 0)
		{
			return;
		}
		List<int> expired = null;
		foreach (KeyValuePair<int, float> pair in seenUntil)
		{
			if (pair.Value < Time.time)
			{
				(expired ?? (expired = new List<int>())).Add(pair.Key);
			}
		}
		if (expired != null)
		{
			expired.ForEach(id => seenUntil.Remove(id));
		}
	}

	public void SetLastTimePlayerSeen()
	{
		lastTimePlayerSeen = Time.time;
	}

	public float GetLastTimePlayerSeen()
	{
		return lastTimePlayerSeen;
	}
}
