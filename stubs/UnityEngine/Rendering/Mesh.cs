// Stands in for the engine (UnityEngine): Mesh, keeping its arrays; normals, bounds and combining are computed for real.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public Bounds bounds;
		private Vector3[] vertexArray = new Vector3[0];
		private List<int[]> subMeshes = new List<int[]> { new int[0] };

		// Setting the vertices recalculates the bounds, as the engine does.
		public Vector3[] vertices
		{
			// This stub returns the stored array itself, so writing into it changes the mesh
			// without updating bounds; Unity returns a fresh copy on each read.
			get { return this.vertexArray; }
			set
			{
				this.vertexArray = value ?? new Vector3[0];
				this.RecalculateBounds();
			}
		}

		public int vertexCount
		{
			get { return this.vertexArray.Length; }
		}

		// All sub-meshes' triangles; setting them leaves one sub-mesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in this.subMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set
			{
				// This stub does not check indices against the vertex count, whereas Unity rejects
				// triangles that point past the vertices and logs an error.
				this.subMeshes = new List<int[]> { value ?? new int[0] };
			}
		}

		public int subMeshCount
		{
			get { return this.subMeshes.Count; }
			set
			{
				while (this.subMeshes.Count > value)
				{
					this.subMeshes.RemoveAt(this.subMeshes.Count - 1);
				}
				while (this.subMeshes.Count < value)
				{
					this.subMeshes.Add(new int[0]);
				}
			}
		}

		public int[] GetTriangles(int _submesh)
		{
			return (int[])this.subMeshes[_submesh].Clone();
		}

		public void SetTriangles(int[] _triangles, int _submesh)
		{
			this.subMeshes[_submesh] = _triangles ?? new int[0];
		}

		public void Clear()
		{
			this.vertexArray = new Vector3[0];
			this.normals = new Vector3[0];
			this.uv = new Vector2[0];
			this.uv2 = new Vector2[0];
			this.colors = new Color[0];
			this.boneWeights = new BoneWeight[0];
			this.subMeshes = new List<int[]> { new int[0] };
			this.bounds = default(Bounds);
		}

		public void RecalculateBounds()
		{
			if (this.vertexArray.Length == 0)
			{
				this.bounds = default(Bounds);
				return;
			}
			Bounds b = new Bounds(this.vertexArray[0], Vector3.zero);
			foreach (Vector3 v in this.vertexArray)
			{
				b.Encapsulate(v);
			}
			this.bounds = b;
		}

		// Each vertex gets the normalised sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[this.vertexArray.Length];
			int[] tris = this.triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = this.vertexArray[tris[i]];
				Vector3 n = Vector3.Cross(this.vertexArray[tris[i + 1]] - a, this.vertexArray[tris[i + 2]] - a);
				sums[tris[i]] += n;
				sums[tris[i + 1]] += n;
				sums[tris[i + 2]] += n;
			}
			for (int i = 0; i < sums.Length; i++)
			{
				sums[i] = sums[i].normalized;
			}
			this.normals = sums;
		}

		// Appends the meshes (moved by their matrices if asked) into this one, as one sub-mesh or one each.
		public void CombineMeshes(CombineInstance[] _combine, bool _mergeSubMeshes, bool _useMatrices)
		{
			// Only positions, normals, first UVs and colours are carried over in this stub;
			// Unity's CombineMeshes also merges the other UV channels and more.
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Color> cols = new List<Color>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance instance in _combine)
			{
				Mesh mesh = instance.mesh;
				if (mesh == null)
				{
					continue;
				}
				int offset = verts.Count;
				int count = mesh.vertexCount;
				for (int i = 0; i < count; i++)
				{
					Vector3 v = mesh.vertexArray[i];
					Vector3 n = i < mesh.normals.Length ? mesh.normals[i] : Vector3.zero;
					verts.Add(_useMatrices ? instance.transform.MultiplyPoint3x4(v) : v);
					norms.Add(_useMatrices ? instance.transform.MultiplyVector(n).normalized : n);
					uvs.Add(i < mesh.uv.Length ? mesh.uv[i] : Vector2.zero);
					cols.Add(i < mesh.colors.Length ? mesh.colors[i] : Color.white);
				}
				int[] tris = mesh.triangles;
				for (int i = 0; i < tris.Length; i++)
				{
					tris[i] += offset;
				}
				if (_mergeSubMeshes)
				{
					merged.AddRange(tris);
				}
				else
				{
					subs.Add(tris);
				}
			}
			this.Clear();
			this.vertices = verts.ToArray();
			this.normals = norms.ToArray();
			this.uv = uvs.ToArray();
			this.colors = cols.ToArray();
			this.subMeshes = _mergeSubMeshes || subs.Count == 0 ? new List<int[]> { merged.ToArray() } : subs;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}
}
