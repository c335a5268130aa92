/*
 * Casts rays through the blocks of the world, block by block; the result of the last cast is in
 * voxelRayHitInfo. A block hit is tagged "Terrain" for terrain blocks and "T_Block" otherwise.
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
	/// True when a block lies on the ray within _distance; the layer and hit masks and the radius
	/// concern engine colliders, which the block grid does not have.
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
		float t = 0f;
		BlockFace face = BlockFace.None;
		while (t <= _distance)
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
		return false;
	}
}
