/*
 * Precomputes, for each bone of a skinned mesh, which vertices that bone moves, storing each
 * vertex in the bone's bind-pose space together with its weight. Start gathers the MeshCollider,
 * the SkinnedMeshRenderer and their mesh data, fills one BoneWeightList per bone, and then calls
 * UpdateCollisionMesh once. Later rebuilds happen only when forceUpdate is set, which Update
 * clears before it calls UpdateCollisionMesh again.
 */
using System.Collections;
using UnityEngine;
namespace A
{
	/// <summary>
	/// One bone's influence on one vertex: the vertex's index in the mesh, its position in that
	/// bone's bind-pose space, and the bone's weight for it.
	/// </summary>
	internal class VertexWeight
	{
		public int index;
		public Vector3 localPosition;
		public float weight;
		public VertexWeight(int p, Vector3 v, float w)
		{
			this.index = p;
			this.localPosition = v;
			this.weight = w;
		}
	}
	internal class BoneWeightList
	{
		public Transform bone;
		public ArrayList weights;
		public BoneWeightList()
		{
			this.weights = new ArrayList();
		}
	}
}
public partial class SkinnedCollisionHelper : MonoBehaviour
{
	public bool forceUpdate;
	/// <summary>
	/// One entry per element of the renderer's bones array, in the same order, so a BoneWeight
	/// boneIndex can index it directly.
	/// </summary>
	private A.BoneWeightList[] boneWeightLists;
	/// <summary>
	/// Sized to the source mesh's vertex count.
	/// </summary>
	private Vector3[] points;
	private Mesh cloneMesh;
	private MeshCollider collider;
	protected void Start()
	{
		SkinnedMeshRenderer skinnedMeshRenderer = GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		collider = GetComponent(typeof(MeshCollider)) as MeshCollider;
		if (collider != null && skinnedMeshRenderer != null)
		{
			Mesh sharedMesh = skinnedMeshRenderer.sharedMesh;
			cloneMesh = new Mesh();
			// Only vertices, UVs and triangles are copied into the clone, with no bone weights or
			// bind poses.
			cloneMesh.vertices = sharedMesh.vertices;
			cloneMesh.uv = sharedMesh.uv;
			cloneMesh.triangles = sharedMesh.triangles;
			Vector3[] meshVertices = sharedMesh.vertices;
			BoneWeight[] boneWeights = sharedMesh.boneWeights;
			Matrix4x4[] bindposes = sharedMesh.bindposes;
			Transform[] bones = skinnedMeshRenderer.bones;
			points = new Vector3[meshVertices.Length];
			boneWeightLists = new A.BoneWeightList[bones.Length];
			for (int i = 0; i < bones.Length; i++)
			{
				boneWeightLists[i] = new A.BoneWeightList();
				boneWeightLists[i].bone = bones[i];
			}
			for (int j = 0; j < meshVertices.Length; j++)
			{
				BoneWeight boneWeight = boneWeights[j];
				Vector3 localPosition;
				// Zero weights are skipped, so a vertex is listed only under the bones that move
				// it; weights (0.7, 0.3, 0, 0) give two entries.
				if (boneWeight.weight0 != 0f)
				{
					localPosition = bindposes[boneWeight.boneIndex0].MultiplyPoint3x4(meshVertices[j]);
					boneWeightLists[boneWeight.boneIndex0].weights.Add(new A.VertexWeight(j, localPosition, boneWeight.weight0));
				}
				if (boneWeight.weight1 != 0f)
				{
					localPosition = bindposes[boneWeight.boneIndex1].MultiplyPoint3x4(meshVertices[j]);
					boneWeightLists[boneWeight.boneIndex1].weights.Add(new A.VertexWeight(j, localPosition, boneWeight.weight1));
				}
				if (boneWeight.weight2 != 0f)
				{
					localPosition = bindposes[boneWeight.boneIndex2].MultiplyPoint3x4(meshVertices[j]);
					boneWeightLists[boneWeight.boneIndex2].weights.Add(new A.VertexWeight(j, localPosition, boneWeight.weight2));
				}
				if (boneWeight.weight3 != 0f)
				{
					localPosition = bindposes[boneWeight.boneIndex3].MultiplyPoint3x4(meshVertices[j]);
					boneWeightLists[boneWeight.boneIndex3].weights.Add(new A.VertexWeight(j, localPosition, boneWeight.weight3));
				}
			}
			UpdateCollisionMesh();
		}
		else
		{
			// Logged when either component is missing, and the bone lists then stay null.
			Log.Error(base.gameObject.name + A.IT.CC(312030));
		}
	}
	protected void Update()
	{
		if (forceUpdate)
		{
			forceUpdate = false;
			UpdateCollisionMesh();
		}
	}
}
