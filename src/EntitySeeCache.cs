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
		if (!isInSight(_other.getHeadPosition()))
		{
			return false;
		}
		SetCanSee(_other);
		return true;
	}

	/// <summary>
	/// Within seeing distance, in the view cone and no block between the eyes and the point.
	/// </summary>
	private bool isInSight(Vector3 _pos)
	{
		Vector3 eyes = theEntity.getHeadPosition();
		Vector3 dir = _pos - eyes;
		float distance = dir.magnitude;
		if (distance > theEntity.GetSeeDistance() || !theEntity.IsInViewCone(_pos))
		{
			return false;
		}
		Ray ray = new Ray(eyes + dir.normalized * 0.2f, dir);
		return distance <= 0.2f || !Voxel.Raycast(theEntity.world, ray, distance - 0.2f, false, false);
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
