/*
 * The rest of SkinnedCollisionHelper: UpdateCollisionMesh moves the collision mesh's vertices to where the bones
 * now hold the skinned vertices, weighted as the mesh's bone weights say.
 */
using UnityEngine;

public partial class SkinnedCollisionHelper
{
	private void UpdateCollisionMesh()
	{
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Vector3.zero;
		}
		foreach (A.BoneWeightList boneWeights in boneWeightLists)
		{
			Matrix4x4 toWorld = boneWeights.bone.localToWorldMatrix;
			foreach (A.VertexWeight vertexWeight in boneWeights.weights)
			{
				points[vertexWeight.index] += toWorld.MultiplyPoint3x4(vertexWeight.localPosition) * vertexWeight.weight;
			}
		}
		Matrix4x4 toLocal = base.transform.worldToLocalMatrix;
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = toLocal.MultiplyPoint3x4(points[i]);
		}
		cloneMesh.vertices = points;
		collider.sharedMesh = null;
		collider.sharedMesh = cloneMesh;
	}
}
