/*
 * One layer of a biome's ground: its block, its depth (-1 fills whatever the other layers leave),
 * and the resources mixed into it. Resources sit in groups, one for each resource noise of the
 * terrain generator: group 0 is a single ore laid where the first noise is low, the later groups
 * pick by cumulative probability from their own noise.
 */
using System.Collections.Generic;

public class BiomeLayer
{
	public const int ResourceGroups = 3;

	public int m_Depth;
	public int m_FillUpTo;
	public BiomeBlockDecoration m_Block;
	public List<BiomeBlockDecoration>[] m_Resources = new List<BiomeBlockDecoration>[ResourceGroups];
	public List<float>[] SumResourceProbs = new List<float>[ResourceGroups];
	// The total probability of each group.
	public float[] MaxResourceProb = new float[ResourceGroups];

	public BiomeLayer(int _depth, int _fillUpTo, BiomeBlockDecoration _block)
	{
		m_Depth = _depth;
		m_FillUpTo = _fillUpTo;
		m_Block = _block;
		for (int i = 0; i < ResourceGroups; i++)
		{
			m_Resources[i] = new List<BiomeBlockDecoration>();
			SumResourceProbs[i] = new List<float>();
		}
	}

	public void AddResource(int _group, BiomeBlockDecoration _resource)
	{
		m_Resources[_group].Add(_resource);
		MaxResourceProb[_group] += _resource.m_Prob;
		SumResourceProbs[_group].Add(MaxResourceProb[_group]);
	}
}
