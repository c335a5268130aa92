/*
 * Spreads an integer stability value from 0 to 15 through the block grid as blocks are placed and
 * removed. 15 marks a block grounded through a column of support blocks; each step away loses one,
 * and blocks without StabilitySupport are capped at 1 so they pass nothing on. Placement either
 * climbs a grounded column or takes the best supporting neighbour minus one, then pushes values
 * outward with IncreaseStability. Removal zeroes everything that depended on the removed block
 * with DecreaseStabilityTo0, then re-spreads from the surviving boundary blocks it collected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


internal class StabilityParent
{
	private WorldBase world;

	/// <summary>
	/// Scratch lists are per thread and cleared on each removal, so calls on different threads do
	/// not share them.
	/// </summary>
	[ThreadStatic]
	private static List<Vector3i> blockSearchList;

	[ThreadStatic]
	private static List<Vector3i> blockRemoveList;

	public StabilityParent(WorldBase _world)
	{
		this.world = _world;
	}

	private static List<Vector3i> blockSearch
	{
		get
		{
			if (StabilityParent.blockSearchList == null)
			{
				StabilityParent.blockSearchList = new List<Vector3i>();
			}
			return StabilityParent.blockSearchList;
		}
	}

	private static List<Vector3i> blockRemove
	{
		get
		{
			if (StabilityParent.blockRemoveList == null)
			{
				StabilityParent.blockRemoveList = new List<Vector3i>();
			}
			return StabilityParent.blockRemoveList;
		}
	}

	public void AddBlockRemoved(Vector3i _pos)
	{
		int x = _pos.x;
		int y = _pos.y;
		int z = _pos.z;
		StabilityParent.blockSearch.Clear();
		StabilityParent.blockRemove.Clear();
		this.DecreaseStabilityTo0(x, y, z, StabilityParent.blockRemove, StabilityParent.blockSearch);
		// Boundary blocks kept a value higher than expected, so they have other support; spreading
		// from each refills the zeroed region as far as that support reaches. Blocks at 1 or less
		// pass nothing on.
		for (int i = 0; i < StabilityParent.blockRemove.Count; i++)
		{
			int stability = this.world.GetStability(StabilityParent.blockRemove[i]);
			if (stability > 1)
			{
				this.IncreaseStability(StabilityParent.blockRemove[i].x, StabilityParent.blockRemove[i].y, StabilityParent.blockRemove[i].z, stability, StabilityParent.blockSearch);
			}
		}
	}

	public void AddBlockPlaced(Vector3i _pos, bool _bForceFullStable)
	{
		int x = _pos.x;
		int y = _pos.y;
		int z = _pos.z;
		List<Vector3i> stabilityQueue = new List<Vector3i>();
		int baseStability;
		if (!_bForceFullStable)
		{
			baseStability = this.world.GetStability(x, y - 1, z);
		}
		else
		{
			baseStability = 15;
		}
		// Grounded case: walks up from the placed block, setting each support block to 15, and
		// stops at air or liquid, or at a non-support block, which gets 1.
		if (baseStability == 15)
		{
			BlockValue block;
			while ((block = this.world.GetBlock(x, y, z)).type > 0 && !Block.list[block.type].blockMaterial.IsLiquid)
			{
				if (Block.list[block.type].StabilitySupport)
				{
					this.world.SetStability(x, y, z, 15);
					stabilityQueue.Add(new Vector3i(x, y, z));
				}
				else
				{
					this.world.SetStability(x, y, z, 1);
					break;
				}
				y++;
			}
			// Each column block then spreads 14 outward; IncreaseStability appends to the list,
			// but only indices below the starting count are visited.
			for (int i = stabilityQueue.Count - 1; i >= 0; i--)
			{
				Vector3i pos = stabilityQueue[i];
				this.IncreaseStability(pos.x, pos.y, pos.z, 15, stabilityQueue);
			}
		}
		else
		{
			// Takes the best supporting neighbour minus one, so 6 becomes 5; with none it becomes
			// -1, stored as 0, and the spread below changes nothing.
			int stability = this.GetMaxNeighborStability(_pos);
			stability--;
			BlockValue block = this.world.GetBlock(_pos);
			if (block.type > 0 && !Block.list[block.type].blockMaterial.IsLiquid)
			{
				if (stability > 1 && !Block.list[block.type].StabilitySupport)
				{
					stability = 1;
				}
				this.world.SetStability(x, y, z, (byte)((stability >= 0) ? stability : 0));
				this.IncreaseStability(x, y, z, stability, stabilityQueue);
			}
		}
	}

	/// <summary>
	/// Only neighbours whose block type has StabilitySupport count, so a non-support block at 1
	/// never raises its neighbours. Returns 0 when none qualify.
	/// </summary>
	private int GetMaxNeighborStability(Vector3i _pos)
	{
		int maxStability = 0;
		Vector3i[] allDirections = Vector3i.AllDirections;
		for (int i = 0; i < allDirections.Length; i++)
		{
			Vector3i vector3i = _pos + allDirections[i];
			int stability = this.world.GetStability(vector3i.x, vector3i.y, vector3i.z);
			if (stability > maxStability)
			{
				BlockValue block = this.world.GetBlock(vector3i);
				if (Block.list[block.type].StabilitySupport)
				{
					maxStability = stability;
				}
			}
		}
		return maxStability;
	}

	/// <summary>
	/// Zeroes the block, then recurses into neighbours whose value could have come from it: those
	/// at 1, those exactly one lower, and a block directly above at 15, whose column lost its
	/// ground. Example: removing a 10 zeroes a neighbouring 9 and its chain, while a neighbouring
	/// 12 goes into _removeStabilityQueue as supported elsewhere.
	/// </summary>
	private void DecreaseStabilityTo0(int _x, int _y, int _z, List<Vector3i> _removeStabilityQueue, List<Vector3i> _stabilityQueue)
	{
		_stabilityQueue.Add(new Vector3i(_x, _y, _z));
		int stability = this.world.GetStability(_x, _y, _z);
		this.world.SetStability(_x, _y, _z, 0);
		Vector3i[] allDirections = Vector3i.AllDirections;
		for (int i = 0; i < allDirections.Length; i++)
		{
			Vector3i direction = allDirections[i];
			int nx = _x + direction.x;
			int ny = _y + direction.y;
			int nz = _z + direction.z;
			Vector3i item = new Vector3i(nx, ny, nz);
			_stabilityQueue.Add(item);
			BlockValue block = this.world.GetBlock(nx, ny, nz);
			if (block.type > 0 && !Block.list[block.type].blockMaterial.IsLiquid)
			{
				int expectedStability = stability - 1;
				int neighborStability = this.world.GetStability(nx, ny, nz);
				if (neighborStability == 1 || neighborStability == expectedStability || (direction.Equals(Vector3i.up) && neighborStability == 15))
				{
					this.DecreaseStabilityTo0(nx, ny, nz, _removeStabilityQueue, _stabilityQueue);
				}
				else if (neighborStability > expectedStability)
				{
					_removeStabilityQueue.Add(item);
				}
			}
		}
	}

	/// <summary>
	/// Gives each solid non-liquid neighbour _curStab - 1 only if it is currently lower, then
	/// recurses from it; values only rise and drop by one per step, so the recursion ends. Example:
	/// from 15 a chain of support blocks gets 14, 13 and so on down to 1.
	/// </summary>
	private void IncreaseStability(int _x, int _y, int _z, int _curStab, List<Vector3i> _stabilityQueue)
	{
		Vector3i[] allDirections = Vector3i.AllDirections;
		for (int i = 0; i < allDirections.Length; i++)
		{
			Vector3i vector3i = allDirections[i];
			int nx = _x + vector3i.x;
			int ny = _y + vector3i.y;
			int nz = _z + vector3i.z;
			_stabilityQueue.Add(new Vector3i(nx, ny, nz));
			BlockValue block = this.world.GetBlock(nx, ny, nz);
			if (block.type != 0 && !Block.list[block.type].blockMaterial.IsLiquid)
			{
				int newStability = _curStab - 1;
				if (this.world.GetStability(nx, ny, nz) < newStability)
				{
					if (newStability > 1 && !Block.list[block.type].StabilitySupport)
					{
						newStability = 1;
					}
					this.world.SetStability(nx, ny, nz, (byte)newStability);
					this.IncreaseStability(nx, ny, nz, newStability, _stabilityQueue);
				}
			}
		}
	}
}
