/*
 * A prefab placed in the editor's world: its id and name, its bounding box, its rotation and
 * where it was last copied into the world.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabInstance
{
	public int id;

	public string name;

	public Prefab prefab;

	public Vector3i boundingBoxPosition;

	public Vector3i boundingBoxSize;

	public byte rotation;

	public Vector3i lastCopiedPrefabPosition;

	public bool bPrefabCopiedIntoWorld;

	public PrefabInstance(int _id, Prefab _prefab, Vector3i _position)
	{
		this.id = _id;
		this.prefab = _prefab;
		this.name = _prefab.filename + "." + _id;
		this.boundingBoxPosition = _position;
		this.boundingBoxSize = _prefab.size;
	}

	public bool IsBBInSyncWithPrefab()
	{
		return this.boundingBoxSize.Equals(this.prefab.size) && this.boundingBoxPosition.Equals(this.lastCopiedPrefabPosition);
	}

	public void SetBoundingBoxPosition(World _world, Vector3i _pos)
	{
		this.boundingBoxPosition = _pos;
	}

	public void SetBoundingBoxSize(World _world, Vector3i _size)
	{
		this.boundingBoxSize = _size;
	}

	/// <summary>
	/// Copies the prefab into the loaded chunks at the bounding box.
	/// </summary>
	public void CopyIntoWorld(World _world, bool _bOverwriteExistingBlocks)
	{
		System.Random random = new System.Random(this.id);
		foreach (Chunk chunk in _world.ChunkCache.GetChunkArrayCopySync())
		{
			if (this.Overlaps(chunk))
			{
				this.prefab.CopyBlocksIntoChunk(_world, chunk, this.boundingBoxPosition, random, _bOverwriteExistingBlocks);
				chunk.NeedsRegeneration = true;
			}
		}
		this.lastCopiedPrefabPosition = this.boundingBoxPosition;
		this.bPrefabCopiedIntoWorld = true;
	}

	/// <summary>
	/// Reads the prefab back from the world within the bounding box.
	/// </summary>
	public void CopyFromWorld(World _world)
	{
		this.prefab.CopyFromWorldWithEntities(_world, this.boundingBoxPosition, this.boundingBoxPosition + this.boundingBoxSize - Vector3i.one, new List<int>());
	}

	/// <summary>
	/// Empties where the prefab was last copied to (or the bounding box).
	/// </summary>
	public void CleanFromWorld(World _world, bool _bAtLastCopiedPosition)
	{
		Vector3i start = _bAtLastCopiedPosition ? this.lastCopiedPrefabPosition : this.boundingBoxPosition;
		this.ForEachBlock(start, delegate(Vector3i _pos)
		{
			_world.SetBlock(0, _pos, BlockValue.Air, true, false);
		});
		this.bPrefabCopiedIntoWorld = false;
	}

	/// <summary>
	/// Within the bounding box, sets _to where the block is of _from's type.
	/// </summary>
	public void ReplaceBlocks(World _world, BlockValue _from, BlockValue _to, bool _bKeepRotation)
	{
		this.ForEachBlock(this.boundingBoxPosition, delegate(Vector3i _pos)
		{
			BlockValue bv = _world.GetBlock(_pos);
			if (bv.type == _from.type)
			{
				BlockValue to = _to;
				if (_bKeepRotation)
				{
					to.rotation = bv.rotation;
				}
				_world.SetBlock(0, _pos, to, true, false);
			}
		});
	}

	/// <summary>
	/// Makes the prefab the size of the bounding box with what the world holds there.
	/// </summary>
	public void ResizePrefabToBoundingBoxSize(World _world)
	{
		this.CopyFromWorld(_world);
	}

	private void ForEachBlock(Vector3i _start, System.Action<Vector3i> _action)
	{
		for (int x = 0; x < this.boundingBoxSize.x; x++)
		{
			for (int y = 0; y < this.boundingBoxSize.y; y++)
			{
				for (int z = 0; z < this.boundingBoxSize.z; z++)
				{
					_action(_start + new Vector3i(x, y, z));
				}
			}
		}
	}

	public bool Overlaps(Chunk _chunk)
	{
		Vector3i pos = _chunk.GetWorldPos();
		return this.boundingBoxPosition.x < pos.x + 16 && this.boundingBoxPosition.x + this.boundingBoxSize.x > pos.x && this.boundingBoxPosition.z < pos.z + 16 && this.boundingBoxPosition.z + this.boundingBoxSize.z > pos.z;
	}
}
