/*
 * Defines plain decoration entries for blocks, prefabs, decals and placed blocks, each carrying a
 * probability, and a biome registry. The registry keeps biomes in dictionaries keyed by uint, by
 * byte id and by name, and keeps POI map elements keyed by colour. Lookups return null on a miss
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class BiomeBlockDecoration
{
	public enum ResourceGeneration
	{
		noise,
		caves,
		all
	}

	public string m_sBlockName;

	public float m_Prob;

	public float m_dClusterProb;

	public BlockValue m_BlockValue;

	/// <summary>
	/// The constructor never sets this field, so it stays at its default, noise, the enum's zero
	/// value.
	/// </summary>
	public ResourceGeneration m_resourceGeneration;

	public int randomRotateMax;

	public BiomeBlockDecoration(string _name, float _prob, float _clusprob, BlockValue _blockValue, int _randomRotateMax)
	{
		m_sBlockName = _name;
		m_Prob = _prob;
		m_dClusterProb = _clusprob;
		m_BlockValue = _blockValue;
		randomRotateMax = _randomRotateMax;
	}
}
public class BiomePrefabDecoration
{
	public string m_sPrefabName;

	public float m_Prob;

	public BiomePrefabDecoration(string _prefabName, float _prob)
	{
		m_sPrefabName = _prefabName;
		m_Prob = _prob;
	}
}
public class PoiMapDecal
{
	public int textureIndex;

	public BlockFace face;

	public float m_Prob;

	public PoiMapDecal(int _texIndex, BlockFace _face, float _prob)
	{
		textureIndex = _texIndex;
		face = _face;
		m_Prob = _prob;
	}
}
public class PoiMapBlock
{
	public BlockValue blockValue;

	public float m_Prob;

	public int offset;

	public PoiMapBlock(BlockValue _blockValue, float _prob, int _offset)
	{
		blockValue = _blockValue;
		m_Prob = _prob;
		offset = _offset;
	}
}

public partial class WorldBiomes
{
	private Dictionary<uint, BiomeDefinition> biomeMap;

	/// <summary>
	/// Static and reassigned by every constructor, so byte-id lookups on any instance see the most
	/// recently constructed WorldBiomes.
	/// </summary>
	public static Dictionary<byte, BiomeDefinition> m_Id2BiomeMap;

	private Dictionary<string, BiomeDefinition> nameToBiomeMap;

	private Dictionary<uint, PoiMapElement> poiMap;

	public WorldBiomes(XmlDocument _genxml, bool _instantiateReferences)
	{
		biomeMap = new Dictionary<uint, BiomeDefinition>();
		m_Id2BiomeMap = new Dictionary<byte, BiomeDefinition>();
		nameToBiomeMap = new Dictionary<string, BiomeDefinition>();
		poiMap = new Dictionary<uint, PoiMapElement>();
		// All four dictionaries are created first, so they are non-null when parseBiomesXml runs.
		parseBiomesXml(_genxml, _instantiateReferences);
	}

	public void Cleanup()
	{
	}

	public int GetBiomeCount()
	{
		return (biomeMap == null) ? 0 : biomeMap.Count;
	}

	public Dictionary<uint, BiomeDefinition> GetBiomeMap()
	{
		return biomeMap;
	}

	public BiomeDefinition GetBiome(byte _id)
	{
		// An unknown id gives null, so callers must check the result.
		if (!m_Id2BiomeMap.ContainsKey(_id))
		{
			return null;
		}
		return m_Id2BiomeMap[_id];
	}

	public BiomeDefinition GetBiome(string _name)
	{
		// Name matching is case-sensitive, and a null name makes ContainsKey throw
		// ArgumentNullException.
		if (!nameToBiomeMap.ContainsKey(_name))
		{
			return null;
		}
		return nameToBiomeMap[_name];
	}

	private BlockValue GetBlockValueForName(string blockName)
	{
		ItemValue itemValue = ItemClass.GetItem(blockName);
		// An unknown block name stops processing with an exception whose message includes that
		// name.
		if (itemValue.IsEmpty())
		{
			throw new Exception(A.IT.CC(107245) + blockName + A.IT.CC(108193));
		}
		return itemValue.ToBlockValue();
	}

	public PoiMapElement getPoiForColor(uint uiColor)
	{
		PoiMapElement value;
		if (poiMap.TryGetValue(uiColor, out value))
		{
			return value;
		}
		return null;
	}
}
