/*
 * One biome of biomes.xml: its id, name and map colour, the layers that fill the ground below the
 * surface, the blocks and prefabs that decorate it, and its sub-biomes (each with the noise
 * frequency and probability that place it).
 */
using System.Collections.Generic;

public class BiomeDefinition
{
	public byte m_Id;
	public string m_sBiomeName;
	// 0xRRGGBB
	public uint m_uiColor;
	public int m_RadiationLevel;
	public List<BiomeLayer> m_Layers = new List<BiomeLayer>();
	public List<BiomeBlockDecoration> m_DecoBlocks = new List<BiomeBlockDecoration>();
	public List<BiomePrefabDecoration> m_DecoPrefabs = new List<BiomePrefabDecoration>();
	public List<BiomeDefinition> subbiomes = new List<BiomeDefinition>();
	// Terrain module of the biome; the generator's own module when null.
	public TGMAbstract m_Terrain;
	public float freq;
	public float prob;

	public BiomeDefinition(byte _id, string _name, uint _color)
	{
		m_Id = _id;
		m_sBiomeName = _name;
		m_uiColor = _color;
	}

	/// <summary>
	/// The depth of all layers, the -1 of the layer that fills the rest counted as well, so that it
	/// reaches the bottom of the world.
	/// </summary>
	public int TotalLayerDepth
	{
		get
		{
			int depth = 0;
			for (int i = 0; i < m_Layers.Count; i++)
			{
				depth += m_Layers[i].m_Depth;
			}
			return depth;
		}
	}

	public override string ToString()
	{
		return m_sBiomeName;
	}
}
