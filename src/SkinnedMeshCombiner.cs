/*
 * Merges every SkinnedMeshRenderer under a transform into one skinned mesh on that transform, with
 * textures packed into one atlas. It first resets the local transform of the object and each
 * ancestor to identity, so the world matrices used for combining and for bind poses are relative
 * to that root, and restores them at the end. Bone lists are concatenated and bone indices shifted
 * to match, UVs are remapped into each source mesh's atlas rectangle, and the source renderers are
 * disabled. Start runs it on its own transform.
 */
using System.Collections.Generic;
using UnityEngine;
public class SkinnedMeshCombiner : MonoBehaviour
{
	protected void Start()
	{
		CombineMeshes(base.transform);
	}
	public static void CombineMeshes(Transform _transform)
	{
		List<Vector3> savedPositions = new List<Vector3>();
		List<Vector3> savedScales = new List<Vector3>();
		List<Quaternion> savedRotations = new List<Quaternion>();
		// Values are saved from _transform upward, and the restore loop walks the same chain so
		// the indices match.
		for (Transform current = _transform; current != null; current = current.parent)
		{
			savedPositions.Add(current.localPosition);
			savedRotations.Add(current.localRotation);
			savedScales.Add(current.localScale);
			current.localPosition = Vector3.zero;
			current.localScale = Vector3.one;
			current.localRotation = Quaternion.identity;
		}
		SkinnedMeshRenderer[] skinnedRenderers = _transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		List<Transform> bones = new List<Transform>();
		List<BoneWeight> boneWeights = new List<BoneWeight>();
		List<CombineInstance> combineInstances = new List<CombineInstance>();
		List<Texture2D> textures = new List<Texture2D>();
		int subMeshCount = 0;
		foreach (SkinnedMeshRenderer skinnedRenderer in skinnedRenderers)
		{
			subMeshCount += skinnedRenderer.sharedMesh.subMeshCount;
		}
		int[] vertexCounts = new int[subMeshCount];
		int boneOffset = 0;
		for (int i = 0; i < skinnedRenderers.Length; i++)
		{
			SkinnedMeshRenderer skinnedRenderer = skinnedRenderers[i];
			foreach (BoneWeight sourceWeight in skinnedRenderer.sharedMesh.boneWeights)
			{
				BoneWeight boneWeight = sourceWeight;
				// Shifted by the bone count of earlier renderers; if the first has 10 bones, the
				// second's index 2 becomes 12.
				boneWeight.boneIndex0 += boneOffset;
				boneWeight.boneIndex1 += boneOffset;
				boneWeight.boneIndex2 += boneOffset;
				boneWeight.boneIndex3 += boneOffset;
				boneWeights.Add(boneWeight);
			}
			boneOffset += skinnedRenderer.bones.Length;
			foreach (Transform bone in skinnedRenderer.bones)
			{
				bones.Add(bone);
			}
			if (skinnedRenderer.material.mainTexture != null)
			{
				textures.Add(skinnedRenderer.GetComponent<Renderer>().material.mainTexture as Texture2D);
			}
			else
			{
				// The white texture keeps the texture list aligned with the renderers, so atlas
				// rectangle i belongs to mesh i.
				textures.Add(Texture2D.whiteTexture);
			}
			CombineInstance combineInstance = default(CombineInstance);
			combineInstance.mesh = skinnedRenderer.sharedMesh;
			vertexCounts[i] = combineInstance.mesh.vertexCount;
			combineInstance.transform = skinnedRenderer.transform.localToWorldMatrix;
			combineInstances.Add(combineInstance);
			// The originals are disabled rather than destroyed.
			skinnedRenderer.gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
		}
		List<Matrix4x4> bindposes = new List<Matrix4x4>();
		for (int j = 0; j < bones.Count; j++)
		{
			// The root chain is now identity, so the root matrix is identity and each bind pose
			// reduces to the bone's world-to-local matrix.
			bindposes.Add(bones[j].worldToLocalMatrix * _transform.worldToLocalMatrix);
		}
		SkinnedMeshRenderer combinedRenderer = _transform.gameObject.AddComponent<SkinnedMeshRenderer>();
		combinedRenderer.sharedMesh = new Mesh();
		// Merges into one submesh and bakes each renderer's local-to-world matrix into its
		// vertices, appending the meshes in renderer order.
		combinedRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);
		Texture2D atlas = new Texture2D(128, 128);
		// Packs with no padding into a texture that starts at 128 pixels and returns one UV-space
		// rectangle per texture.
		Rect[] atlasRects = atlas.PackTextures(textures.ToArray(), 0);
		Vector2[] sourceUVs = combinedRenderer.sharedMesh.uv;
		Vector2[] atlasUVs = new Vector2[sourceUVs.Length];
		int meshIndex = 0;
		int vertexOffset = 0;
		for (int k = 0; k < atlasUVs.Length; k++)
		{
			// Advances to the next mesh once past its vertices; with counts 100 and 50, vertex 100
			// switches to mesh 1 at offset 100.
			if (k >= vertexCounts[meshIndex] + vertexOffset)
			{
				vertexOffset += vertexCounts[meshIndex];
				meshIndex++;
			}
			// Maps the source UV into its rectangle; with a rectangle from 0.5 to 1, a u of 0.2
			// becomes 0.6.
			atlasUVs[k].x = Mathf.Lerp(atlasRects[meshIndex].xMin, atlasRects[meshIndex].xMax, sourceUVs[k].x);
			atlasUVs[k].y = Mathf.Lerp(atlasRects[meshIndex].yMin, atlasRects[meshIndex].yMax, sourceUVs[k].y);
		}
		Material material = new Material(Shader.Find(A.IT.CC(312222)));
		material.mainTexture = atlas;
		material.mainTexture.filterMode = FilterMode.Point;
		combinedRenderer.sharedMesh.uv = atlasUVs;
		combinedRenderer.sharedMaterial = material;
		combinedRenderer.bones = bones.ToArray();
		combinedRenderer.sharedMesh.boneWeights = boneWeights.ToArray();
		combinedRenderer.sharedMesh.bindposes = bindposes.ToArray();
		combinedRenderer.sharedMesh.RecalculateBounds();
		int index = 0;
		// Restores the saved local transforms so the hierarchy is left as it was found.
		for (Transform current = _transform; current != null; current = current.parent)
		{
			current.localPosition = savedPositions[index];
			current.localScale = savedScales[index];
			current.localRotation = savedRotations[index];
			index++;
		}
	}
}
