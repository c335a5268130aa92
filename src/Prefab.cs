/*
 * A prefab: a box of blocks (with their densities) and its properties: how it sits (y offset,
 * rotation to face north), where it may go (biomes, townships, type), its trader area and its
 * static entity spawner. Data/Prefabs/<name>.tts holds the blocks (version, size, then block
 * values and densities x fastest, then z, then y), <name>.xml the properties.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class Prefab
{
	/// <summary>
	/// Save writes this as the first int of every .tts file; Load reads that int and discards it
	/// without checking it.
	/// </summary>
	private const int cFileVersion = 1;

	public string filename = string.Empty;

	public Vector3i size;

	public int yOffset;

	/// <summary>
	/// Counts quarter turns; RotateY adds its step and masks the result into 0 to 3, while a loaded
	/// property is stored exactly as parsed.
	/// </summary>
	public int rotationToFaceNorth;

	public string prefabType = "None";

	public bool bCopyAirBlocks;

	public bool bAllowTopSoilDecorations;

	public bool bTraderArea;

	public Vector3i TraderAreaProtect;

	public Vector3i TraderAreaTeleportCenter;

	public Vector3i TraderAreaTeleportSize;

	public string StaticSpawnerClass = string.Empty;

	public Vector3i StaticSpawnerSize;

	public int StaticSpawnerTrigger;

	public bool StaticSpawnerCreated;

	private string[] allowedBiomes = new string[0];

	private string[] disallowedBiomes = new string[0];

	private string[] allowedTownships = new string[0];

	private BlockValue[] blocks = new BlockValue[0];

	private sbyte[] densities = new sbyte[0];

	/// <summary>
	/// Example: with size (4, 3, 5), the cell (1, 2, 3) is at 1 + (3 + 2 * 5) * 4 = 53.
	/// </summary>
	private int Index(int _x, int _y, int _z)
	{
		return _x + (_z + _y * this.size.z) * this.size.x;
	}

	/// <summary>
	/// Throws away the old contents: the new blocks array holds default values and every density
	/// starts as air, so callers must fill both afterwards.
	/// </summary>
	private void Resize(Vector3i _size)
	{
		this.size = _size;
		this.blocks = new BlockValue[_size.x * _size.y * _size.z];
		this.densities = new sbyte[this.blocks.Length];
		for (int i = 0; i < this.densities.Length; i++)
		{
			this.densities[i] = MarchingCubes.DensityAir;
		}
	}

	public Prefab Clone()
	{
		// MemberwiseClone alone would share the arrays, so the block and density arrays are
		// copied; the biome and township arrays stay shared between original and clone.
		Prefab clone = (Prefab)this.MemberwiseClone();
		clone.blocks = (BlockValue[])this.blocks.Clone();
		clone.densities = (sbyte[])this.densities.Clone();
		return clone;
	}

	public string[] GetAllowedBiomes()
	{
		return this.allowedBiomes;
	}

	public void SetAllowedBiomes(string[] _biomes)
	{
		this.allowedBiomes = _biomes;
	}

	public string[] GetDisallowedBiomes()
	{
		return this.disallowedBiomes;
	}

	public string[] GetAllowedTownships()
	{
		return this.allowedTownships;
	}

	/// <summary>
	/// Turns the blocks a quarter about the up axis (to the left with _bLeft) and every block's
	/// rotation with them.
	/// </summary>
	public void RotateY(bool _bLeft)
	{
		// The old arrays and size are kept aside because Resize replaces both arrays and swaps x
		// with z.
		BlockValue[] oldBlocks = this.blocks;
		sbyte[] oldDensities = this.densities;
		Vector3i old = this.size;
		this.Resize(new Vector3i(old.z, old.y, old.x));
		for (int x = 0; x < old.x; x++)
		{
			for (int y = 0; y < old.y; y++)
			{
				for (int z = 0; z < old.z; z++)
				{
					int from = x + (z + y * old.z) * old.x;
					// Example with old size x 4, z 2: the cell x 0, z 0 goes to new x 1, z 0 when
					// turning left, and to new x 0, z 3 when turning right.
					int to = _bLeft ? this.Index(old.z - 1 - z, y, x) : this.Index(z, y, old.x - 1 - x);
					BlockValue bv = oldBlocks[from];
					if (bv.type != 0)
					{
						// Only the two low bits turn and the rest are kept; left adds 3, which is
						// one step back mod 4. Example: rotation 5 turned right gives 4 | 2 = 6,
						// and turned left gives 4 | 0 = 4.
						bv.rotation = (byte)((bv.rotation & ~3) | ((bv.rotation + (_bLeft ? 3 : 1)) & 3));
					}
					this.blocks[to] = bv;
					this.densities[to] = oldDensities[from];
				}
			}
		}
		// The facing gets the same step as each block's rotation, masked into 0 to 3.
		this.rotationToFaceNorth = (this.rotationToFaceNorth + (_bLeft ? 3 : 1)) & 3;
	}

	/// <summary>
	/// True when the prefab's box around _center covers columns of the chunk.
	/// </summary>
	public bool Overlaps(Chunk _chunk, Vector3i _center)
	{
		Vector3i pos = _chunk.GetWorldPos();
		// The box is centred on _center with integer halving, and only x and z are compared.
		// Example: size.x 5 at centre 20 covers 18 to 22, which overlaps a chunk whose columns run
		// 16 to 31.
		int minX = _center.x - this.size.x / 2;
		int minZ = _center.z - this.size.z / 2;
		return minX < pos.x + 16 && minX + this.size.x > pos.x && minZ < pos.z + 16 && minZ + this.size.z > pos.z;
	}

	/// <summary>
	/// Copies the blocks that fall into the chunk when the prefab's corner is at _destPos; loot
	/// placeholders become one of their blocks. Air is copied only with bCopyAirBlocks, and
	/// without _bOverwriteExistingBlocks only into air.
	/// </summary>
	public void CopyBlocksIntoChunk(World _world, Chunk _chunk, Vector3i _destPos, System.Random _random, bool _bOverwriteExistingBlocks)
	{
		Vector3i chunkPos = _chunk.GetWorldPos();
		// The start skips prefab columns west of the chunk, and the bound stops at the chunk's
		// east edge. Example: _destPos.x 10 with chunk x 16 starts at x 6, which lands on local
		// column 0.
		for (int x = Mathf.Max(0, chunkPos.x - _destPos.x); x < this.size.x && _destPos.x + x < chunkPos.x + 16; x++)
		{
			for (int z = Mathf.Max(0, chunkPos.z - _destPos.z); z < this.size.z && _destPos.z + z < chunkPos.z + 16; z++)
			{
				int bx = _destPos.x + x - chunkPos.x;
				int bz = _destPos.z + z - chunkPos.z;
				for (int y = 0; y < this.size.y; y++)
				{
					int by = _destPos.y + y;
					int idx = this.Index(x, y, z);
					BlockValue bv = this.blocks[idx];
					// A cell is skipped when it is air without bCopyAirBlocks, when its height is
					// outside 0 to 255, or when its target is occupied and overwriting is off; the
					// height test comes first, so GetBlock is only asked for a y inside that
					// range.
					if ((bv.type == 0 && !this.bCopyAirBlocks) || by < 0 || by > 255 || (!_bOverwriteExistingBlocks && _chunk.GetBlock(bx, by, bz).type != 0))
					{
						continue;
					}
					if (LootContainer.lootPlaceholderMap != null)
					{
						// Each copied cell draws from _random in loop order; the skip test above
						// saw the placeholder block, not what it becomes.
						bv = LootContainer.lootPlaceholderMap.Replace(bv, _random);
					}
					_chunk.SetBlock(_world, bx, by, bz, bv);
					_chunk.SetDensity(bx, by, bz, this.densities[idx]);
				}
			}
		}
	}

	/// <summary>
	/// Reads the blocks of the box from _start to _end (both included) of the world.
	/// </summary>
	public void CopyFromWorldWithEntities(World _world, Vector3i _start, Vector3i _end, List<int> _entityIds)
	{
		Vector3i min = new Vector3i(Mathf.Min(_start.x, _end.x), Mathf.Min(_start.y, _end.y), Mathf.Min(_start.z, _end.z));
		Vector3i max = new Vector3i(Mathf.Max(_start.x, _end.x), Mathf.Max(_start.y, _end.y), Mathf.Max(_start.z, _end.z));
		// Corners may come in either order, and both are included, hence the added one. Example:
		// _start (5, 0, 5) and _end (2, 3, 7) give min (2, 0, 5) and size (4, 4, 3).
		this.Resize(max - min + Vector3i.one);
		for (int x = 0; x < this.size.x; x++)
		{
			for (int y = 0; y < this.size.y; y++)
			{
				for (int z = 0; z < this.size.z; z++)
				{
					this.blocks[this.Index(x, y, z)] = _world.GetBlock(min.x + x, min.y + y, min.z + z);
					this.densities[this.Index(x, y, z)] = _world.GetDensity(0, min.x + x, min.y + y, min.z + z);
				}
			}
		}
	}

	/// <summary>
	/// Lets the terrain of the prefab's footprint at _pos end at its base.
	/// </summary>
	public void SnapTerrainToArea(WorldChunkCache _cache, Vector3i _pos)
	{
		for (int x = 0; x < this.size.x; x++)
		{
			for (int z = 0; z < this.size.z; z++)
			{
				// One call per footprint column, at the layer just below the prefab's base, so
				// size.x * size.z calls in all.
				_cache.SnapTerrainToPositionAroundLocal(new Vector3i(_pos.x + x, _pos.y - 1, _pos.z + z));
			}
		}
	}

	public bool Load(string _name)
	{
		string path = Utils.GetGameDir("Data/Prefabs") + "/" + _name;
		if (!File.Exists(path + ".tts"))
		{
			return false;
		}
		this.filename = _name;
		using (BinaryReader br = new BinaryReader(File.OpenRead(path + ".tts")))
		{
			// The version int is skipped unchecked; a file too short for its size or cells throws
			// EndOfStreamException from BinaryReader, and Load does not catch it.
			br.ReadInt32();
			this.Resize(new Vector3i(br.ReadInt32(), br.ReadInt32(), br.ReadInt32()));
			for (int i = 0; i < this.blocks.Length; i++)
			{
				this.blocks[i] = new BlockValue(br.ReadUInt32());
			}
			for (int i = 0; i < this.densities.Length; i++)
			{
				this.densities[i] = br.ReadSByte();
			}
		}
		// The .xml is optional; without it the properties keep the values they already had.
		if (File.Exists(path + ".xml"))
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path + ".xml");
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "property")
				{
					// A missing attribute reads as an empty string; names SetProperty does not
					// know are ignored, and a value that fails to parse throws out of Load.
					this.SetProperty(element.GetAttribute("name"), element.GetAttribute("value"));
				}
			}
		}
		return true;
	}

	public bool Save(string _name)
	{
		string path = Utils.GetGameDir("Data/Prefabs") + "/" + _name;
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (BinaryWriter bw = new BinaryWriter(File.Create(path + ".tts")))
		{
			bw.Write(cFileVersion);
			bw.Write(this.size.x);
			bw.Write(this.size.y);
			bw.Write(this.size.z);
			for (int i = 0; i < this.blocks.Length; i++)
			{
				bw.Write(this.blocks[i].rawData);
			}
			for (int i = 0; i < this.densities.Length; i++)
			{
				bw.Write(this.densities[i]);
			}
		}
		// The .xml is rewritten from GetProperties, so it holds every known property, not just the
		// ones the loaded file had.
		using (StreamWriter sw = new StreamWriter(path + ".xml"))
		{
			sw.WriteLine("<prefab>");
			foreach (KeyValuePair<string, string> property in this.GetProperties())
			{
				sw.WriteLine("\t<property name=\"" + property.Key + "\" value=\"" + property.Value + "\" />");
			}
			sw.WriteLine("</prefab>");
		}
		return true;
	}

	private Dictionary<string, string> GetProperties()
	{
		Dictionary<string, string> properties = new Dictionary<string, string>();
		// Keys match SetProperty's cases, and lists are joined with commas that SetProperty splits
		// again.
		properties["YOffset"] = this.yOffset.ToString();
		properties["RotationToFaceNorth"] = this.rotationToFaceNorth.ToString();
		properties["PrefabType"] = this.prefabType;
		properties["CopyAirBlocks"] = this.bCopyAirBlocks.ToString();
		properties["AllowTopSoilDecorations"] = this.bAllowTopSoilDecorations.ToString();
		properties["AllowedBiomes"] = string.Join(",", this.allowedBiomes);
		properties["DisallowedBiomes"] = string.Join(",", this.disallowedBiomes);
		properties["AllowedTownships"] = string.Join(",", this.allowedTownships);
		properties["TraderArea"] = this.bTraderArea.ToString();
		properties["TraderAreaProtect"] = this.TraderAreaProtect.ToString();
		properties["TraderAreaTeleportCenter"] = this.TraderAreaTeleportCenter.ToString();
		properties["TraderAreaTeleportSize"] = this.TraderAreaTeleportSize.ToString();
		properties["StaticSpawnerClass"] = this.StaticSpawnerClass;
		properties["StaticSpawnerSize"] = this.StaticSpawnerSize.ToString();
		properties["StaticSpawnerTrigger"] = this.StaticSpawnerTrigger.ToString();
		return properties;
	}

	private void SetProperty(string _name, string _value)
	{
		// An empty value gives an empty array, where Split would give one empty name. Example: a,b
		// gives two names, and an empty value gives none.
		string[] list = (_value.Length == 0) ? new string[0] : _value.Split(',');
		switch (_name)
		{
		case "YOffset":
			this.yOffset = int.Parse(_value);
			break;
		case "RotationToFaceNorth":
			this.rotationToFaceNorth = int.Parse(_value);
			break;
		case "PrefabType":
			this.prefabType = _value;
			break;
		case "CopyAirBlocks":
			this.bCopyAirBlocks = bool.Parse(_value);
			break;
		case "AllowTopSoilDecorations":
			this.bAllowTopSoilDecorations = bool.Parse(_value);
			break;
		case "AllowedBiomes":
			this.allowedBiomes = list;
			break;
		case "DisallowedBiomes":
			this.disallowedBiomes = list;
			break;
		case "AllowedTownships":
			this.allowedTownships = list;
			break;
		case "TraderArea":
			this.bTraderArea = bool.Parse(_value);
			break;
		case "TraderAreaProtect":
			this.TraderAreaProtect = Vector3i.Parse(_value);
			break;
		case "TraderAreaTeleportCenter":
			this.TraderAreaTeleportCenter = Vector3i.Parse(_value);
			break;
		case "TraderAreaTeleportSize":
			this.TraderAreaTeleportSize = Vector3i.Parse(_value);
			break;
		case "StaticSpawnerClass":
			this.StaticSpawnerClass = _value;
			break;
		case "StaticSpawnerSize":
			this.StaticSpawnerSize = Vector3i.Parse(_value);
			break;
		case "StaticSpawnerTrigger":
			this.StaticSpawnerTrigger = int.Parse(_value);
			break;
		}
	}
}
