/*
 * A point of interest of the biome map, found by its map colour: the block laid there, decals
 * that may go on it and blocks that may stand on top.
 */
using System.Collections.Generic;

public class PoiMapElement
{
	public string m_sBlockName;
	public BlockValue m_BlockValue;
	public List<PoiMapDecal> decals = new List<PoiMapDecal>();
	public List<PoiMapBlock> blocksOnTop = new List<PoiMapBlock>();

	public PoiMapElement(string _blockName, BlockValue _blockValue)
	{
		m_sBlockName = _blockName;
		m_BlockValue = _blockValue;
	}

	/// <summary>
	/// Each decal in turn is taken with its probability; null when none is.
	/// </summary>
	public PoiMapDecal GetRandomDecal(System.Random _random)
	{
		for (int i = 0; i < decals.Count; i++)
		{
			if (_random.NextDouble() < decals[i].m_Prob)
			{
				return decals[i];
			}
		}
		return null;
	}

	public PoiMapBlock GetRandomBlockOnTop(System.Random _random)
	{
		for (int i = 0; i < blocksOnTop.Count; i++)
		{
			if (_random.NextDouble() < blocksOnTop[i].m_Prob)
			{
				return blocksOnTop[i];
			}
		}
		return null;
	}
}
