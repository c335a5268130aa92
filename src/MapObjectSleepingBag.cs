/*
 * A player's sleeping bag on the map, keyed by the player's entity id.
 */
using UnityEngine;

public class MapObjectSleepingBag : MapObject
{
	public MapObjectSleepingBag(Vector3 _position, Entity _owner) : base(EnumMapObjectType.SleepingBag, _position, _owner.entityId, null, false)
	{
	}
}
