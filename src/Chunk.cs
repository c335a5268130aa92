/*
 * A column of 16 x 256 x 16 blocks at chunk position (X, Z). Each block has a block value, a
 * density (positive is air, negative is terrain), sun and block light and a stability; each
 * column has a height, a terrain height, a biome and a decoration rule. A chunk also holds its
 * tile entities, entity spawners and the entities standing in it, and writes and reads all of it.
 * Block coordinates of the methods are chunk-local unless the name says world.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reset is also run by the constructor, so a chunk after Reset holds the same empty data as a new
/// one. Position X and Z are not touched by Reset and are set separately.
/// </summary>
public class Chunk : IChunk, IMemoryPoolableObject
{
	/// <summary>
	/// Both lights share one byte per block: sun in the high four bits, block light in the low
	/// four.
	/// </summary>
	public enum LIGHT_TYPE
	{
		SUN,
		BLOCK
	}

	private const int cSizeXZ = 16;

	private const int cSizeY = 256;

	/// <summary>
	/// 16 * 256 * 16 = 65536 blocks, the length of every per-block array.
	/// </summary>
	private const int cBlocks = cSizeXZ * cSizeY * cSizeXZ;

	/// <summary>
	/// Written first by write. read rejects any version above what its caller accepts.
	/// </summary>
	private const uint cSaveVersion = 1u;

	/// <summary>
	/// Counts Chunk objects not yet finalized, including ones no longer used but not yet collected.
	/// It uses Interlocked because finalizers run on their own thread.
	/// </summary>
	public static int InstanceCount;

	private int x;

	private int z;

	public int ClrIdx;

	/// <summary>
	/// Set by block, density and tile entity changes. Cleared only by Reset and read.
	/// </summary>
	public volatile bool isModified;

	public bool NeedsRegeneration;

	public bool InProgressNetworking;

	public bool IsDisplayed;

	public int MeshLayerCount;

	public byte DominantBiome;

	public byte AreaMasterDominantBiome = byte.MaxValue;

	/// <summary>
	/// 256 / 16 = 16 lists, each holding the entities in one 16-block-high slice of the column.
	/// </summary>
	public List<Entity>[] entityLists = new List<Entity>[cSizeY / cSizeXZ];

	private uint[] blocks = new uint[cBlocks];

	private sbyte[] densities = new sbyte[cBlocks];

	private byte[] lights = new byte[cBlocks];

	private byte[] stabilities = new byte[cBlocks];

	/// <summary>
	/// The per-column arrays are indexed x + z * 16. Heights hold the highest non-air y, kept up to
	/// date by SetBlockRaw.
	/// </summary>
	private byte[] heights = new byte[cSizeXZ * cSizeXZ];

	private byte[] terrainHeights = new byte[cSizeXZ * cSizeXZ];

	private byte[] biomeIds = new byte[cSizeXZ * cSizeXZ];

	private byte[] decoAllowed = new byte[cSizeXZ * cSizeXZ];

	private Dictionary<Vector3i, TileEntity> tileEntities = new Dictionary<Vector3i, TileEntity>();

	private EntitySpawnerList entitySpawners = new EntitySpawnerList();

	private ChunkAreaBiomeSpawnData biomeSpawnData;

	public Chunk()
	{
		// The lists must exist before Reset, which clears them.
		for (int i = 0; i < this.entityLists.Length; i++)
		{
			this.entityLists[i] = new List<Entity>();
		}
		this.Reset();
		System.Threading.Interlocked.Increment(ref Chunk.InstanceCount);
	}

	~Chunk()
	{
		System.Threading.Interlocked.Decrement(ref Chunk.InstanceCount);
	}

	public int X
	{
		get
		{
			return this.x;
		}
		set
		{
			this.x = value;
		}
	}

	public int Z
	{
		get
		{
			return this.z;
		}
		set
		{
			this.z = value;
		}
	}

	public long Key
	{
		get
		{
			return WorldChunkCache.MakeChunkKey(this.x, this.z);
		}
	}

	public void Reset()
	{
		Array.Clear(this.blocks, 0, cBlocks);
		Array.Clear(this.lights, 0, cBlocks);
		Array.Clear(this.stabilities, 0, cBlocks);
		for (int i = 0; i < cBlocks; i++)
		{
			// Densities start at the air density rather than zero.
			this.densities[i] = MarchingCubes.DensityAir;
		}
		Array.Clear(this.heights, 0, this.heights.Length);
		Array.Clear(this.terrainHeights, 0, this.terrainHeights.Length);
		Array.Clear(this.biomeIds, 0, this.biomeIds.Length);
		Array.Clear(this.decoAllowed, 0, this.decoAllowed.Length);
		this.tileEntities.Clear();
		this.entitySpawners.Clear();
		for (int i = 0; i < this.entityLists.Length; i++)
		{
			this.entityLists[i].Clear();
		}
		this.biomeSpawnData = null;
		this.DominantBiome = 0;
		this.AreaMasterDominantBiome = byte.MaxValue;
		this.ClrIdx = 0;
		this.isModified = false;
		this.NeedsRegeneration = false;
		this.InProgressNetworking = false;
	}

	public void Cleanup()
	{
	}

	/// <summary>
	/// For example, (3,2,5) gives 3 + 5*16 + 2*256 = 595. There is no check here: x and z must be 0
	/// to 15 and y 0 to 255, which the public getters and setters check only for y.
	/// </summary>
	private static int Index(int _x, int _y, int _z)
	{
		return _x + (_z << 4) + (_y << 8);
	}

	public Vector3i GetWorldPos()
	{
		// Chunk coordinates times 16. For example, chunk (2,-1) starts at world (32,0,-16).
		return new Vector3i(this.x << 4, 0, this.z << 4);
	}

	public int GetBlockWorldPosX(int _x)
	{
		return (this.x << 4) + _x;
	}

	public int GetBlockWorldPosZ(int _z)
	{
		return (this.z << 4) + _z;
	}

	public Vector3i ToWorldPos(Vector3i _localPos)
	{
		return new Vector3i((this.x << 4) + _localPos.x, _localPos.y, (this.z << 4) + _localPos.z);
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		if (_y < 0 || _y >= cSizeY)
		{
			return BlockValue.Air;
		}
		return new BlockValue(this.blocks[Index(_x, _y, _z)]);
	}

	/// <summary>
	/// Sets a block without notifying blocks; returns the block that was there.
	/// </summary>
	public BlockValue SetBlockRaw(int _x, int _y, int _z, BlockValue _bv)
	{
		if (_y < 0 || _y >= cSizeY)
		{
			return BlockValue.Air;
		}
		int index = Index(_x, _y, _z);
		BlockValue old = new BlockValue(this.blocks[index]);
		this.blocks[index] = _bv.rawData;
		// Placing above the height raises it. Clearing the top block scans down to the next
		// non-air block; for example, height 40 with air set at 40 and blocks up to 33 gives 33.
		// An empty column stops at 0.
		int column = _x + (_z << 4);
		if (_bv.type != 0 && _y > this.heights[column])
		{
			this.heights[column] = (byte)_y;
		}
		else if (_bv.type == 0 && _y == this.heights[column])
		{
			int y = _y;
			while (y > 0 && this.blocks[Index(_x, y, _z)] == 0)
			{
				y--;
			}
			this.heights[column] = (byte)y;
		}
		// Marked modified even when the value written equals the old one.
		this.isModified = true;
		return old;
	}

	/// <summary>
	/// Sets a block and tells the old block it was removed and the new one it was added; returns
	/// the block that was there.
	/// </summary>
	public BlockValue SetBlock(WorldBase _world, int _x, int _y, int _z, BlockValue _bv)
	{
		BlockValue old = this.SetBlockRaw(_x, _y, _z, _bv);
		// An unchanged value, or a block list that is not loaded yet, skips the callbacks. The raw
		// value has still been stored.
		if (old.rawData == _bv.rawData || Block.list == null)
		{
			return old;
		}
		Vector3i worldPos = this.ToWorldPos(new Vector3i(_x, _y, _z));
		// The old block is told first, so for example a vending machine's tile entity is removed
		// before a new block adds its own. Both callbacks get the world position, and both run for
		// the same type when only rotation or meta changes.
		if (old.type != 0 && Block.list[old.type] != null)
		{
			Block.list[old.type].OnBlockRemoved(_world, this, worldPos, old);
		}
		if (_bv.type != 0 && Block.list[_bv.type] != null)
		{
			Block.list[_bv.type].OnBlockAdded(_world, this, worldPos, _bv);
		}
		return old;
	}

	public sbyte GetDensity(int _x, int _y, int _z)
	{
		if (_y < 0 || _y >= cSizeY)
		{
			return MarchingCubes.DensityAir;
		}
		return this.densities[Index(_x, _y, _z)];
	}

	public sbyte SetDensity(int _x, int _y, int _z, sbyte _density)
	{
		if (_y >= 0 && _y < cSizeY)
		{
			this.densities[Index(_x, _y, _z)] = _density;
			this.isModified = true;
		}
		return _density;
	}

	public byte GetLight(int _x, int _y, int _z, LIGHT_TYPE _type)
	{
		if (_y < 0 || _y >= cSizeY)
		{
			// Above the chunk there is full sunlight, 15. Below it, and for block light outside
			// the chunk, the value is 0.
			return (byte)((_type == LIGHT_TYPE.SUN && _y >= cSizeY) ? 15 : 0);
		}
		byte light = this.lights[Index(_x, _y, _z)];
		// For example, a stored 0xA3 gives sun 10 and block light 3.
		return (byte)((_type == LIGHT_TYPE.SUN) ? (light >> 4) : (light & 15));
	}

	public void SetLight(int _x, int _y, int _z, byte _value, LIGHT_TYPE _type)
	{
		int index = Index(_x, _y, _z);
		byte light = this.lights[index];
		// The other light's four bits are kept. Unlike the getter, y is not range checked here.
		this.lights[index] = (byte)((_type == LIGHT_TYPE.SUN) ? ((_value << 4) | (light & 15)) : ((light & 0xF0) | (_value & 15)));
	}

	public void ResetLights()
	{
		Array.Clear(this.lights, 0, cBlocks);
	}

	/// <summary>
	/// Full sunlight from the sky down each column to the first block.
	/// </summary>
	public void RefreshSunlight()
	{
		for (int i = 0; i < cSizeXZ; i++)
		{
			for (int j = 0; j < cSizeXZ; j++)
			{
				// Lights from the top down until the first non-air block. Lights below it are left
				// as they were, so ResetLights first to clear them.
				for (int y = cSizeY - 1; y >= 0 && this.blocks[Index(i, y, j)] == 0; y--)
				{
					this.SetLight(i, y, j, 15, LIGHT_TYPE.SUN);
				}
			}
		}
	}

	public byte GetStability(int _x, int _y, int _z)
	{
		if (_y < 0 || _y >= cSizeY)
		{
			// Below the chunk counts as fully stable, 15; above it as 0.
			return (byte)((_y < 0) ? 15 : 0);
		}
		return this.stabilities[Index(_x, _y, _z)];
	}

	public void SetStability(int _x, int _y, int _z, byte _value)
	{
		if (_y >= 0 && _y < cSizeY)
		{
			this.stabilities[Index(_x, _y, _z)] = _value;
		}
	}

	public void ResetStability()
	{
		Array.Clear(this.stabilities, 0, cBlocks);
	}

	public byte GetHeight(int _x, int _z)
	{
		return this.heights[_x + (_z << 4)];
	}

	public void SetHeight(int _x, int _z, byte _height)
	{
		this.heights[_x + (_z << 4)] = _height;
	}

	public byte GetTerrainHeight(int _x, int _z)
	{
		return this.terrainHeights[_x + (_z << 4)];
	}

	public void SetTerrainHeight(int _x, int _z, byte _height)
	{
		this.terrainHeights[_x + (_z << 4)] = _height;
	}

	/// <summary>
	/// The surface normal from the terrain heights of the neighbouring columns in this chunk.
	/// </summary>
	public Vector3 GetTerrainNormal(int _x, int _z)
	{
		// Height differences of the neighbouring columns, clamped at the chunk edge to this
		// column. For example, left 10 and right 8 give dx 2, so the normal is (2,2,0) normalized
		// before the z term.
		float dx = this.GetTerrainHeight(Math.Max(_x - 1, 0), _z) - this.GetTerrainHeight(Math.Min(_x + 1, cSizeXZ - 1), _z);
		float dz = this.GetTerrainHeight(_x, Math.Max(_z - 1, 0)) - this.GetTerrainHeight(_x, Math.Min(_z + 1, cSizeXZ - 1));
		return new Vector3(dx, 2f, dz).normalized;
	}

	public byte GetBiomeId(int _x, int _z)
	{
		return this.biomeIds[_x + (_z << 4)];
	}

	public void SetBiomeId(int _x, int _z, byte _biomeId)
	{
		this.biomeIds[_x + (_z << 4)] = _biomeId;
	}

	public EnumDecoAllowed GetDecoAllowedAt(int _x, int _z)
	{
		return (EnumDecoAllowed)this.decoAllowed[_x + (_z << 4)];
	}

	public void SetDecoAllowedAt(int _x, int _z, EnumDecoAllowed _value)
	{
		this.decoAllowed[_x + (_z << 4)] = (byte)_value;
	}

	/// <summary>
	/// True when every terrain block has a negative density and every other block a positive one.
	/// </summary>
	public bool CheckDensities(bool _bLogErrors)
	{
		bool ok = true;
		for (int i = 0; i < cBlocks; i++)
		{
			// Logs every mismatching block, not just the first, when logging is on.
			if (this.IsTerrain(this.blocks[i]) != (this.densities[i] < 0))
			{
				ok = false;
				if (_bLogErrors)
				{
					Log.Warning("Chunk " + this + ": density " + this.densities[i] + " does not fit block " + (this.blocks[i] & 0xFFFF) + " at index " + i);
				}
			}
		}
		return ok;
	}

	public void RepairDensities()
	{
		for (int i = 0; i < cBlocks; i++)
		{
			bool terrain = this.IsTerrain(this.blocks[i]);
			// Terrain with a non-negative density is set to -1. Any other block with a negative
			// density is set to the air density.
			if (terrain && this.densities[i] >= 0)
			{
				this.densities[i] = -1;
			}
			else if (!terrain && this.densities[i] < 0)
			{
				this.densities[i] = MarchingCubes.DensityAir;
			}
		}
	}

	private bool IsTerrain(uint _rawData)
	{
		BlockValue bv = new BlockValue(_rawData);
		// A type with no block in Block.list counts as not terrain.
		return bv.type != 0 && Block.list[bv.type] != null && Block.list[bv.type].shape.IsTerrain();
	}

	public Dictionary<Vector3i, TileEntity> GetTileEntities()
	{
		// The live dictionary, keyed by chunk-local position; changes to it change the chunk.
		return this.tileEntities;
	}

	public TileEntity GetTileEntity(Vector3i _localPos)
	{
		TileEntity te;
		this.tileEntities.TryGetValue(_localPos, out te);
		return te;
	}

	public void AddTileEntity(TileEntity _te)
	{
		// A tile entity already at that local position is replaced.
		this.tileEntities[_te.localChunkPos] = _te;
		this.isModified = true;
	}

	public void RemoveTileEntityAt<T>(World _world, Vector3i _worldPos) where T : TileEntity
	{
		// Takes a world position and converts it to local. It removes nothing when the entity
		// there is of another type.
		Vector3i localPos = World.toBlock(_worldPos);
		TileEntity te = this.GetTileEntity(localPos);
		if (te is T)
		{
			this.tileEntities.Remove(localPos);
			this.isModified = true;
		}
	}

	public EntitySpawnerList GetEntitySpawners()
	{
		return this.entitySpawners;
	}

	/// <summary>
	/// The biome spawning of this chunk's area, made on first use for the biome most of its
	/// columns have.
	/// </summary>
	public ChunkAreaBiomeSpawnData GetChunkBiomeSpawnData()
	{
		if (this.biomeSpawnData == null)
		{
			int[] counts = new int[256];
			for (int i = 0; i < this.biomeIds.Length; i++)
			{
				// Ties keep the biome that led first. For example, the ids 3, 5, 5, 3 give 5: the
				// count of 5 reaches 2 first and the second 3 only equals it.
				if (++counts[this.biomeIds[i]] > counts[this.DominantBiome])
				{
					this.DominantBiome = this.biomeIds[i];
				}
			}
			// Built once and kept until Reset. The rect covers the chunk's 16 by 16 world area.
			this.biomeSpawnData = new ChunkAreaBiomeSpawnData(this, this.DominantBiome, new Rect(this.x << 4, this.z << 4, cSizeXZ, cSizeXZ));
		}
		return this.biomeSpawnData;
	}

	public void AddEntityToChunk(Entity _entity)
	{
		// For example, y 37 goes to slice 37 >> 4 = 2. Positions below 0 or above 255 are clamped
		// to slice 0 or 15.
		this.entityLists[Math.Min(Math.Max((int)_entity.position.y >> 4, 0), this.entityLists.Length - 1)].Add(_entity);
	}

	public void RemoveEntityFromChunk(Entity _entity)
	{
		// Searches every slice, since the entity may have moved since it was added, and stops at
		// the first removal.
		for (int i = 0; i < this.entityLists.Length; i++)
		{
			if (this.entityLists[i].Remove(_entity))
			{
				return;
			}
		}
	}

	public int GetUsedMem()
	{
		return this.blocks.Length * 4 + this.densities.Length + this.lights.Length + this.stabilities.Length + this.heights.Length * 4;
	}

	public void write(BinaryWriter _bw)
	{
		_bw.Write(cSaveVersion);
		_bw.Write(this.x);
		_bw.Write(this.z);
		// Writes 4 bytes per block in the machine's byte order. The densities then reuse the first
		// 65536 bytes of the same buffer. The order of everything here must match read.
		byte[] buffer = new byte[cBlocks * 4];
		Buffer.BlockCopy(this.blocks, 0, buffer, 0, buffer.Length);
		_bw.Write(buffer);
		Buffer.BlockCopy(this.densities, 0, buffer, 0, cBlocks);
		_bw.Write(buffer, 0, cBlocks);
		_bw.Write(this.lights);
		_bw.Write(this.stabilities);
		_bw.Write(this.heights);
		_bw.Write(this.terrainHeights);
		_bw.Write(this.biomeIds);
		_bw.Write(this.decoAllowed);
		_bw.Write(this.DominantBiome);
		_bw.Write(this.AreaMasterDominantBiome);
		_bw.Write(this.tileEntities.Count);
		foreach (TileEntity te in this.tileEntities.Values)
		{
			// Each tile entity's type name goes before its data, so read can create the right
			// type.
			_bw.Write(te.GetType().Name);
			te.write(_bw);
		}
		this.entitySpawners.Write(_bw);
	}

	/// <summary>
	/// Reads what write wrote; _version is the highest save version the caller accepts.
	/// </summary>
	public void read(BinaryReader _br, uint _version)
	{
		uint version = _br.ReadUInt32();
		// Older and equal versions are read the same way, with the current layout.
		if (version > _version)
		{
			throw new IOException("Chunk save version " + version + " is newer than " + _version);
		}
		this.x = _br.ReadInt32();
		this.z = _br.ReadInt32();
		byte[] buffer = _br.ReadBytes(cBlocks * 4);
		Buffer.BlockCopy(buffer, 0, this.blocks, 0, buffer.Length);
		buffer = _br.ReadBytes(cBlocks);
		Buffer.BlockCopy(buffer, 0, this.densities, 0, cBlocks);
		Chunk.ReadArray(_br, this.lights);
		Chunk.ReadArray(_br, this.stabilities);
		Chunk.ReadArray(_br, this.heights);
		Chunk.ReadArray(_br, this.terrainHeights);
		Chunk.ReadArray(_br, this.biomeIds);
		Chunk.ReadArray(_br, this.decoAllowed);
		this.DominantBiome = _br.ReadByte();
		this.AreaMasterDominantBiome = _br.ReadByte();
		this.tileEntities.Clear();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			// Needs a constructor that takes the chunk, like TileEntityVendingMachine's. The tile
			// entity is keyed by the position it reads.
			TileEntity te = (TileEntity)Activator.CreateInstance(Type.GetType(_br.ReadString()), this);
			te.read(_br);
			this.tileEntities[te.localChunkPos] = te;
		}
		this.entitySpawners.Read(_br);
		// Just loaded, so nothing is unsaved yet.
		this.isModified = false;
	}

	private static void ReadArray(BinaryReader _br, byte[] _array)
	{
		// At the end of the stream ReadBytes returns fewer bytes, and Array.Copy then throws.
		Array.Copy(_br.ReadBytes(_array.Length), _array, _array.Length);
	}

	public override string ToString()
	{
		return "Chunk_" + this.x + "," + this.z;
	}
}
