using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map that a chunk observer has seen: for each chunk key the colours of its 16x16 top blocks,
/// packed 5-5-5 as Utils.FromColor5To32 reads them. New data marks the map for a redraw.
/// </summary>
public class MapChunkDatabase
{
	private readonly Dictionary<long, ushort[]> chunkColors = new Dictionary<long, ushort[]>();

	private bool bNetworkDataAvail;

	public bool Contains(long _chunkKey)
	{
		lock (this.chunkColors)
		{
			return this.chunkColors.ContainsKey(_chunkKey);
		}
	}

	public ushort[] GetMapColors(long _chunkKey)
	{
		ushort[] colors;
		lock (this.chunkColors)
		{
			this.chunkColors.TryGetValue(_chunkKey, out colors);
		}
		return colors;
	}

	public void Add(Chunk _chunk)
	{
		ushort[] colors = new ushort[256];
		for (int z = 0; z < 16; z++)
		{
			for (int x = 0; x < 16; x++)
			{
				int height = _chunk.GetHeight(x, z);
				BlockValue bv = _chunk.GetBlock(x, height, z);
				Color32 c = Block.list[bv.type].GetMapColor(bv, Vector3.up, height);
				colors[x + z * 16] = (ushort)(((c.r >> 3) << 10) | ((c.g >> 3) << 5) | (c.b >> 3));
			}
		}
		lock (this.chunkColors)
		{
			this.chunkColors[_chunk.Key] = colors;
			this.bNetworkDataAvail = true;
		}
	}

	public bool IsNetworkDataAvail()
	{
		return this.bNetworkDataAvail;
	}

	public void ResetNetworkDataAvail()
	{
		this.bNetworkDataAvail = false;
	}
}
