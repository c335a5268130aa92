// Stands in for the engine (UnityEngine): renderers, kept as plain values; nothing is drawn, so nothing is visible.
using UnityEngine.Rendering;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which hands out a new array of per-renderer material copies, this getter
	/// returns the shared array itself, so writing into it changes sharedMaterials.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;
		public bool useLightProbes = true;
		public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
		private readonly MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();

		public Material sharedMaterial
		{
			get { return this.sharedMaterials.Length > 0 ? this.sharedMaterials[0] : null; }
			set { this.sharedMaterials = new Material[] { value }; }
		}

		// Materials are not copied per renderer: material and sharedMaterial are the same.
		public Material material
		{
			get { return this.sharedMaterial; }
			set { this.sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return this.sharedMaterials; }
			set { this.sharedMaterials = value; }
		}

		public void GetPropertyBlock(MaterialPropertyBlock _block)
		{
			_block.CopyFrom(this.propertyBlock);
		}

		public void SetPropertyBlock(MaterialPropertyBlock _block)
		{
			this.propertyBlock.CopyFrom(_block);
		}

		public bool castShadows
		{
			get { return this.shadowCastingMode != ShadowCastingMode.Off; }
			set { this.shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; }
		}

		public bool isVisible
		{
			get { return false; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get { return this.transform.localToWorldMatrix; }
		}

		// The world box around the mesh's own bounds.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = null;
				if (this is SkinnedMeshRenderer skinned)
				{
					mesh = skinned.sharedMesh;
				}
				else
				{
					MeshFilter filter = this.GetComponent<MeshFilter>();
					if (filter != null)
					{
						mesh = filter.sharedMesh;
					}
				}
				if (mesh == null)
				{
					return new Bounds(this.transform.position, Vector3.zero);
				}
				Bounds local = mesh.bounds;
				Matrix4x4 m = this.transform.localToWorldMatrix;
				Bounds result = new Bounds(m.MultiplyPoint3x4(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? local.max.x : local.min.x, (i & 2) != 0 ? local.max.y : local.min.y, (i & 4) != 0 ? local.max.z : local.min.z);
					result.Encapsulate(m.MultiplyPoint3x4(corner));
				}
				return result;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public SkinQuality quality = SkinQuality.Auto;
		public bool updateWhenOffscreen;

		// No bone moves here, so the baked pose is the mesh as it is.
		public void BakeMesh(Mesh _mesh)
		{
			_mesh.Clear();
			if (this.sharedMesh == null)
			{
				return;
			}
			_mesh.vertices = this.sharedMesh.vertices;
			_mesh.normals = this.sharedMesh.normals;
			_mesh.uv = this.sharedMesh.uv;
			_mesh.colors = this.sharedMesh.colors;
			_mesh.subMeshCount = this.sharedMesh.subMeshCount;
			for (int i = 0; i < this.sharedMesh.subMeshCount; i++)
			{
				_mesh.SetTriangles(this.sharedMesh.GetTriangles(i), i);
			}
		}
	}

	public enum SkinQuality
	{
		Auto = 0,
		Bone1 = 1,
		Bone2 = 2,
		Bone4 = 4
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// A filter without a mesh gets a new empty one.
		public Mesh mesh
		{
			get
			{
				// Unlike Unity, whose mesh getter gives this filter its own copy of the shared
				// mesh the first time, this returns sharedMesh itself, so edits reach every filter
				// holding that mesh.
				if (this.sharedMesh == null)
				{
					this.sharedMesh = new Mesh();
				}
				return this.sharedMesh;
			}
			set { this.sharedMesh = value; }
		}
	}
}
