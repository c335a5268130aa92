/*
 * A named group of chunks placed in the scene with its own position and rotation; cluster 0 is
 * the world's terrain. Its chunk provider loads, generates and saves the chunks it holds.
 */
using UnityEngine;

public class ChunkCluster : WorldChunkCache
{
	public int ClusterIdx;

	public string Name;

	public int BlockSize = 1;

	public int LayerMappingId;

	public Vector2i ChunkMinPos = new Vector2i(int.MinValue, int.MinValue);

	public Vector2i ChunkMaxPos = new Vector2i(int.MaxValue, int.MaxValue);

	public bool IsFixedSize;

	public Transform ParentTransform;

	public Vector3 Position = Vector3.zero;

	public Quaternion Rotation = Quaternion.identity;

	public IChunkProvider ChunkProvider;

	public ChunkCluster(int _clusterIdx, string _name, Transform _parentTransform)
	{
		this.ClusterIdx = _clusterIdx;
		this.Name = _name;
		this.ParentTransform = _parentTransform;
	}

	public Vector3 ToWorldPosition(Vector3 _localPos)
	{
		return this.Position + this.Rotation * (_localPos * (float)this.BlockSize);
	}
}
