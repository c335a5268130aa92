using UnityEngine;

/// <summary>
/// Picks random places an entity can stand on within a range: anywhere around it, toward or away
/// from a point, or around a point. Places outside the entity's home area are skipped. Returns
/// Vector3.zero when ten tries find nothing.
/// </summary>
public static class RandomPositionGenerator
{
	public static Vector3 Calc(EntityAlive _entity, int _xzDist, int _yDist)
	{
		return find(_entity, _entity.GetPosition(), _xzDist, _yDist, Vector3.zero);
	}

	public static Vector3 CalcTowards(EntityAlive _entity, float _xzDist, int _yDist, Vector3 _target)
	{
		return find(_entity, _entity.GetPosition(), (int)_xzDist, _yDist, _target - _entity.GetPosition());
	}

	public static Vector3 CalcAway(EntityAlive _entity, int _xzDist, int _yDist, Vector3 _awayFrom)
	{
		return find(_entity, _entity.GetPosition(), _xzDist, _yDist, _entity.GetPosition() - _awayFrom);
	}

	public static Vector3 CalcNear(EntityAlive _entity, Vector3 _target, int _xzDist, int _yDist)
	{
		return find(_entity, _target, _xzDist, _yDist, Vector3.zero);
	}

	/// <summary>
	/// A non-zero _direction keeps the offsets on its side.
	/// </summary>
	private static Vector3 find(EntityAlive _entity, Vector3 _center, int _xzDist, int _yDist, Vector3 _direction)
	{
		System.Random rand = _entity.GetRandom();
		Vector3i c = World.worldToBlockPos(_center + new Vector3(0f, 0.1f, 0f));
		for (int i = 0; i < 10; i++)
		{
			int dx = rand.Next(2 * _xzDist + 1) - _xzDist;
			int dz = rand.Next(2 * _xzDist + 1) - _xzDist;
			if (_direction != Vector3.zero && dx * _direction.x + dz * _direction.z < 0f)
			{
				continue;
			}
			int x = c.x + dx;
			int z = c.z + dz;
			for (int y = c.y + _yDist; y >= c.y - _yDist; y--)
			{
				if (_entity.isWithinHomeDistance(x, y, z) && Legacy.PathFinderThread.IsWalkable(_entity.world, x, y, z, false, false))
				{
					return new Vector3(x + 0.5f, y, z + 0.5f);
				}
			}
		}
		return Vector3.zero;
	}
}
