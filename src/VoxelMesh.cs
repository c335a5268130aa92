/*
 * Mesh data of one mesh kind being built from blocks: vertices, colours (light) and triangles,
 * copied into an engine mesh when done.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoxelMesh
{
	protected List<Vector3> vertices = new List<Vector3>();

	protected List<Color> colors = new List<Color>();

	protected List<int> triangles = new List<int>();

	protected int meshIndex;

	public VoxelMesh(int _meshIndex)
	{
		this.meshIndex = _meshIndex;
	}

	/// <summary>
	/// The mesh of the kind the mesh description names (1: external models).
	/// </summary>
	public static VoxelMesh Create(int _meshIndex, MeshDescription.MeshType _meshType)
	{
		if (_meshType == MeshDescription.MeshType.Ext3dModel)
		{
			return new VoxelMeshExt3dModel(_meshIndex);
		}
		return new VoxelMesh(_meshIndex);
	}

	/// <summary>
	/// Adds a child object with a mesh filter, a renderer and (with _bCollider) a collider.
	/// </summary>
	public static void CreateMeshFilter(int _meshIndex, int _layerIndex, GameObject _parent, string _tag, bool _bCollider, out MeshFilter[] _meshFilters, out MeshRenderer[] _meshRenderers, out MeshCollider _meshCollider)
	{
		GameObject go = new GameObject("Mesh_" + _meshIndex + "_" + _layerIndex);
		go.transform.parent = _parent.transform;
		if (!string.IsNullOrEmpty(_tag))
		{
			go.tag = _tag;
		}
		_meshFilters = new MeshFilter[] { go.AddComponent<MeshFilter>() };
		_meshRenderers = new MeshRenderer[] { go.AddComponent<MeshRenderer>() };
		_meshCollider = _bCollider ? go.AddComponent<MeshCollider>() : null;
	}

	public void ClearMesh()
	{
		this.vertices.Clear();
		this.colors.Clear();
		this.triangles.Clear();
	}

	public void AddCube(Vector3 _pos, Color _color)
	{
		int start = this.vertices.Count;
		for (int i = 0; i < 8; i++)
		{
			this.vertices.Add(_pos + new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1));
			this.colors.Add(_color);
		}
		int[] faces = new int[] { 0, 2, 3, 1, 4, 5, 7, 6, 0, 1, 5, 4, 2, 6, 7, 3, 0, 4, 6, 2, 1, 3, 7, 5 };
		for (int i = 0; i < faces.Length; i += 4)
		{
			this.triangles.Add(start + faces[i]);
			this.triangles.Add(start + faces[i + 1]);
			this.triangles.Add(start + faces[i + 2]);
			this.triangles.Add(start + faces[i]);
			this.triangles.Add(start + faces[i + 2]);
			this.triangles.Add(start + faces[i + 3]);
		}
	}

	public void CopyToMesh(Mesh _mesh, MeshFilter _meshFilter, MeshRenderer _meshRenderer, int _layerIndex)
	{
		_mesh.Clear();
		_mesh.vertices = this.vertices.ToArray();
		_mesh.colors = this.colors.ToArray();
		_mesh.triangles = this.triangles.ToArray();
		_meshFilter.sharedMesh = _mesh;
	}
}
