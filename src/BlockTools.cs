/*
 * Block editing over areas: filling a box, testing a box's border, and adding, removing and
 * painting terrain within a brush's radius (collected as block changes).
 */
using System.Collections.Generic;
using UnityEngine;

public static class BlockTools
{
	/// <summary>
	/// A round brush of the given radius in blocks.
	/// </summary>
	public class Brush
	{
		public int size = 2;
	}

	/// <summary>
	/// Sets every block of the box from _start to _end (both included) to _bv with the density.
	/// </summary>
	public static void Cube(GameManager _gm, int _clrIdx, Vector3i _start, Vector3i _end, BlockValue _bv, sbyte _density, int _rotation)
	{
		List<BlockChangeInfo> changes = new List<BlockChangeInfo>();
		_bv.rotation = (byte)_rotation;
		for (int x = Mathf.Min(_start.x, _end.x); x <= Mathf.Max(_start.x, _end.x); x++)
		{
			for (int y = Mathf.Min(_start.y, _end.y); y <= Mathf.Max(_start.y, _end.y); y++)
			{
				for (int z = Mathf.Min(_start.z, _end.z); z <= Mathf.Max(_start.z, _end.z); z++)
				{
					changes.Add(BlockTools.Change(_clrIdx, new Vector3i(x, y, z), _bv, _density));
				}
			}
		}
		_gm.World.SetBlocksRPC(changes);
	}

	/// <summary>
	/// True when every block on the outside of the box at _start of _size is air.
	/// </summary>
	public static bool IsCubeBorderEmpty(World _world, Vector3i _start, Vector3i _size)
	{
		for (int x = 0; x < _size.x; x++)
		{
			for (int y = 0; y < _size.y; y++)
			{
				for (int z = 0; z < _size.z; z++)
				{
					bool border = x == 0 || y == 0 || z == 0 || x == _size.x - 1 || y == _size.y - 1 || z == _size.z - 1;
					if (border && _world.GetBlock(_start.x + x, _start.y + y, _start.z + z).type != 0)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Fills the air within the brush around _center with the terrain block found there or below.
	/// </summary>
	public static void PlaceTerrain(World _world, int _clrIdx, Vector3i _center, Brush _brush, List<BlockChangeInfo> _changes)
	{
		BlockValue terrain = BlockValue.Air;
		for (int y = _center.y; y >= 0 && terrain.type == 0; y--)
		{
			terrain = _world.GetBlock(_clrIdx, _center.x, y, _center.z);
		}
		if (terrain.type == 0)
		{
			return;
		}
		foreach (Vector3i pos in BlockTools.InBrush(_center, _brush))
		{
			if (_world.GetBlock(_clrIdx, pos).type == 0)
			{
				_changes.Add(BlockTools.Change(_clrIdx, pos, terrain, MarchingCubes.DensityTerrain));
			}
		}
	}

	public static void RemoveTerrain(World _world, int _clrIdx, Vector3i _center, Brush _brush, List<BlockChangeInfo> _changes)
	{
		foreach (Vector3i pos in BlockTools.InBrush(_center, _brush))
		{
			BlockValue bv = _world.GetBlock(_clrIdx, pos);
			if (bv.type != 0 && Block.list[bv.type].shape.IsTerrain())
			{
				_changes.Add(BlockTools.Change(_clrIdx, pos, BlockValue.Air, MarchingCubes.DensityAir));
			}
		}
	}

	/// <summary>
	/// Replaces the terrain blocks within the brush by _bv, keeping their densities.
	/// </summary>
	public static void PaintTerrain(World _world, int _clrIdx, Vector3i _center, Brush _brush, List<BlockChangeInfo> _changes, BlockValue _bv)
	{
		foreach (Vector3i pos in BlockTools.InBrush(_center, _brush))
		{
			BlockValue bv = _world.GetBlock(_clrIdx, pos);
			if (bv.type != 0 && bv.type != _bv.type && Block.list[bv.type].shape.IsTerrain())
			{
				BlockChangeInfo change = BlockTools.Change(_clrIdx, pos, _bv, 0);
				change.bChangeDensity = false;
				_changes.Add(change);
			}
		}
	}

	private static IEnumerable<Vector3i> InBrush(Vector3i _center, Brush _brush)
	{
		int r = _brush.size;
		for (int x = -r; x <= r; x++)
		{
			for (int y = -r; y <= r; y++)
			{
				for (int z = -r; z <= r; z++)
				{
					if (x * x + y * y + z * z <= r * r)
					{
						yield return new Vector3i(_center.x + x, _center.y + y, _center.z + z);
					}
				}
			}
		}
	}

	private static BlockChangeInfo Change(int _clrIdx, Vector3i _pos, BlockValue _bv, sbyte _density)
	{
		BlockChangeInfo change = new BlockChangeInfo();
		change.clrIdx = _clrIdx;
		change.pos = _pos;
		change.blockValue = _bv;
		change.bChangeBlockValue = true;
		change.density = _density;
		change.bChangeDensity = true;
		return change;
	}
}
