/*
 * Casts rays through the blocks of the world, block by block, and through the entities' boxes (the
 * engine's colliders); the result of the last cast is in voxelRayHitInfo. A block hit is tagged
 * "Terrain" for terrain blocks and "T_Block" otherwise, an entity hit "E_BP_Body" with the entity's
 * transform.
 */
using UnityEngine;

public static class Voxel
{
	public static WorldRayHitInfo voxelRayHitInfo = new WorldRayHitInfo();

	public static bool Raycast(World _world, Ray _ray, float _distance, bool _bHitTransparent, bool _bHitNotCollidable)
	{
		return Voxel.Raycast(_world, _ray, _distance, -1, 0f);
	}

	public static bool Raycast(World _world, Ray _ray, float _distance, int _hitMask, float _radius)
	{
		return Voxel.Raycast(_world, _ray, _distance, -1, _hitMask, _radius);
	}

	/// <summary>
	/// True when a block or a living entity lies on the ray within _distance. As with the engine's
	/// colliders, an entity whose model is on the layer rays ignore (2) or that the ray starts in
	/// is passed through; the masks and the radius are not looked at.
	/// </summary>
	public static bool Raycast(World _world, Ray _ray, float _distance, int _layerMask, int _hitMask, float _radius)
	{
		WorldRayHitInfo info = Voxel.voxelRayHitInfo;
		info.Clear();
		info.ray = _ray;
		Vector3 dir = _ray.direction.normalized;
		Vector3i block = World.worldToBlockPos(_ray.origin);
		info.lastBlockPos = block;
		int[] step = new int[] { (dir.x > 0f) ? 1 : -1, (dir.y > 0f) ? 1 : -1, (dir.z > 0f) ? 1 : -1 };
		float[] origin = new float[] { _ray.origin.x, _ray.origin.y, _ray.origin.z };
		float[] d = new float[] { dir.x, dir.y, dir.z };
		int[] cell = new int[] { block.x, block.y, block.z };
		float[] tMax = new float[3];
		float[] tDelta = new float[3];
		for (int i = 0; i < 3; i++)
		{
			tDelta[i] = (d[i] == 0f) ? float.MaxValue : Mathf.Abs(1f / d[i]);
			float boundary = (step[i] > 0) ? (cell[i] + 1) : cell[i];
			tMax[i] = (d[i] == 0f) ? float.MaxValue : ((boundary - origin[i]) / d[i]);
		}
		Entity entityHit = null;
		float entityT = _distance;
		foreach (Entity e in _world.Entities.list)
		{
			float te;
			if (e is EntityAlive && ((EntityAlive)e).GetModelLayer() != 2 && Voxel.intersect(e.boundingBox, _ray.origin, dir, out te) && te <= entityT)
			{
				entityHit = e;
				entityT = te;
			}
		}
		float t = 0f;
		BlockFace face = BlockFace.None;
		while (t <= entityT)
		{
			Vector3i pos = new Vector3i(cell[0], cell[1], cell[2]);
			BlockValue bv = _world.GetBlock(pos);
			if (bv.type != 0)
			{
				Vector3 point = _ray.origin + dir * t;
				info.bHitValid = true;
				info.tag = (Block.list[bv.type] != null && Block.list[bv.type].shape.IsTerrain()) ? "Terrain" : "T_Block";
				info.hit.pos = point;
				info.hit.blockPos = pos;
				info.hit.blockFace = face;
				info.hit.blockValue = bv;
				info.hit.distanceSq = t * t;
				info.fmcHit = info.hit.Clone();
				return true;
			}
			info.lastBlockPos = pos;
			int axis = (tMax[0] < tMax[1]) ? ((tMax[0] < tMax[2]) ? 0 : 2) : ((tMax[1] < tMax[2]) ? 1 : 2);
			t = tMax[axis];
			tMax[axis] += tDelta[axis];
			cell[axis] += step[axis];
			face = (axis == 0) ? ((step[0] > 0) ? BlockFace.West : BlockFace.East) : ((axis == 1) ? ((step[1] > 0) ? BlockFace.Bottom : BlockFace.Top) : ((step[2] > 0) ? BlockFace.South : BlockFace.North));
		}
		if (entityHit == null)
		{
			return false;
		}
		info.bHitValid = true;
		info.tag = "E_BP_Body";
		info.transform = entityHit.transform;
		info.hit.pos = _ray.origin + dir * entityT;
		info.hit.blockPos = World.worldToBlockPos(info.hit.pos);
		info.hit.distanceSq = entityT * entityT;
		info.fmcHit = info.hit.Clone();
		return true;
	}

	// Where the ray (from a point outside the box) enters the box.
	private static bool intersect(Bounds _box, Vector3 _origin, Vector3 _dir, out float _t)
	{
		float tMin = 0f;
		float tMax = float.MaxValue;
		for (int i = 0; i < 3; i++)
		{
			if (_dir[i] == 0f)
			{
				if (_origin[i] < _box.min[i] || _origin[i] > _box.max[i])
				{
					_t = 0f;
					return false;
				}
				continue;
			}
			float t1 = (_box.min[i] - _origin[i]) / _dir[i];
			float t2 = (_box.max[i] - _origin[i]) / _dir[i];
			tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
			tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
		}
		_t = tMin;
		return tMin <= tMax && !_box.Contains(_origin);
	}
}
