/*
 * Draws the block-placement focus cube and a translucent hologram of the held block. The
 * constructor builds a root object with a child parent, then either hangs a supplied template
 * under it or builds six single-quad face meshes. Each frame Update checks the held block's reach
 * and focus type, then calls SetupBlockPreview. SetupBlockPreview rebuilds the hologram when the
 * target, block or rotation changes, fades it in while the player stands still, tints it by
 * whether placement is allowed, and positions both the hologram and the focus cube. Cleanup
 * destroys the preview material and the root object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
public class RenderDisplacedCube
{
	/// <summary>
	/// One MeshFilter per cube face, with the same index as the matching row of faceTriangles.
	/// </summary>
	private MeshFilter[] cubeFaces = new MeshFilter[6];
	private GameObject[] renderers = new GameObject[6];
	private RenderCubeType currentCubeType;
	private const float GIZMO_ALPHA_MAX = 1f;
	/// <summary>
	/// Ceiling that the hologram alpha fades toward while the player stands still.
	/// </summary>
	private const float GIZMO_ALPHA_PREVIEW_MAX = 0.8f;
	private Transform focusCube;
	private Transform focusCubeParent;
	private Transform holoItem;
	private Transform template;
	private Shader hologramShader;
	private Shader previewShader;
	/// <summary>
	/// Time the focus position last changed; with no block held, the template is shown only after
	/// one second on the same spot.
	/// </summary>
	private float blockPlacementTime;
	private Material blockPreviewMaterial;
	private MaterialPropertyBlock holoPropertyBlock = new MaterialPropertyBlock();
	/// <summary>
	/// previewAlpha is the current hologram alpha, and previewVis is the lerp factor from 0 to 1
	/// that drives its fade-in.
	/// </summary>
	private float previewAlpha;
	private float previewVis;
	private BlockValue holoBlockValue;
	/// <summary>
	/// Focus position from the previous call, compared each frame to detect a move.
	/// </summary>
	private Vector3i claimsNextTo;
	private bool bTemplate;
	/// <summary>
	/// Unit-cube corners: indices 0 to 3 lie on the z = 0 side and 4 to 7 on the z = 1 side.
	/// </summary>
	private Vector3[] vertices = new Vector3[8]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 1f, 0f),
		new Vector3(1f, 1f, 0f),
		new Vector3(1f, 0f, 0f),
		new Vector3(0f, 0f, 1f),
		new Vector3(0f, 1f, 1f),
		new Vector3(1f, 1f, 1f),
		new Vector3(1f, 0f, 1f)
	};
	private Vector3[] newVertices = new Vector3[8];
	/// <summary>
	/// Each row holds the four corner indices of one face; row 0 (0, 3, 2, 1) is the z = 0 face.
	/// </summary>
	private int[,] faceTriangles = new int[6, 4]
	{
		{
			0,
			3,
			2,
			1
		},
		{
			7,
			4,
			5,
			6
		},
		{
			4,
			0,
			1,
			5
		},
		{
			3,
			7,
			6,
			2
		},
		{
			6,
			5,
			1,
			2
		},
		{
			4,
			7,
			3,
			0
		}
	};
	private List<Vector3[]> meshVertices = new List<Vector3[]>();
	/// <summary>
	/// One UV per quad corner, in the order UpdateMeshFace writes the corners.
	/// </summary>
	private Vector2[] uvs = new Vector2[4]
	{
		new Vector2(0f, 0f),
		new Vector2(1f, 0f),
		new Vector2(1f, 1f),
		new Vector2(0f, 1f)
	};
	/// <summary>
	/// Four triangles over the four quad corners: (0,2,1) and (3,2,0), then the same two with
	/// reversed winding, so each face is visible from both sides.
	/// </summary>
	private int[] triangles = new int[12]
	{
		0,
		2,
		1,
		3,
		2,
		0,
		0,
		1,
		2,
		3,
		0,
		2
	};
	/// <summary>
	/// Eight zero offsets handed to CreateMesh, reset before each rebuild.
	/// </summary>
	private Vector3[] holoOffset = new Vector3[8];
	/// <summary>
	/// blockDim and localBounds are set by ComputeExtraOffset, and blockDim later sizes and places
	/// the template.
	/// </summary>
	private Vector3 blockDim;
	private Bounds localBounds = default(Bounds);
	public RenderDisplacedCube(Transform _focusCubePrefab)
	{
		hologramShader = Shader.Find(A.IT.CC(311837));
		previewShader = Shader.Find(A.IT.CC(311870));
		focusCube = new GameObject(A.IT.CC(311909)).transform;
		focusCubeParent = new GameObject(A.IT.CC(311926)).transform;
		focusCubeParent.parent = focusCube;
		focusCubeParent.localPosition = Vector3.zero;
		template = _focusCubePrefab;
		// With a template, the constructor returns early, so no face objects are built and
		// bTemplate turns SetCubeType into a no-op.
		if (template != null)
		{
			template.parent = focusCubeParent;
			template.localPosition = new Vector3(0.5f, 0.01f, 0.5f);
			bTemplate = true;
			return;
		}
		// Starts at 1.1 so the wireframe sits just outside the block; once a hologram exists,
		// SetupBlockPreview resets this scale to the block scale.
		focusCubeParent.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		meshVertices.Add(new Vector3[4]);
		meshVertices.Add(new Vector3[4]);
		meshVertices.Add(new Vector3[4]);
		meshVertices.Add(new Vector3[4]);
		meshVertices.Add(new Vector3[4]);
		meshVertices.Add(new Vector3[4]);
		Material material = new Material(Shader.Find(A.IT.CC(311945)));
		material.SetTexture(A.IT.CC(71207), Resources.Load(A.IT.CC(311984)) as Texture2D);
		for (int i = 0; i < 6; i++)
		{
			renderers[i] = new GameObject();
			renderers[i].name = A.IT.CC(312019) + i;
			renderers[i].transform.parent = focusCubeParent;
			renderers[i].transform.localScale = Vector3.one;
			cubeFaces[i] = renderers[i].AddComponent<MeshFilter>();
			MeshRenderer meshRenderer = renderers[i].AddComponent<MeshRenderer>();
			meshRenderer.material = material;
			meshRenderer.castShadows = false;
			meshRenderer.receiveShadows = true;
			// The face's own mesh gets its vertices before its triangles, because the triangle
			// indices must refer to vertices that already exist.
			cubeFaces[i].mesh.Clear();
			UpdateMeshFace(i, vertices);
			cubeFaces[i].mesh.uv = uvs;
			cubeFaces[i].mesh.triangles = triangles;
			cubeFaces[i].mesh.RecalculateNormals();
		}
	}
	/// <summary>
	/// Fields are nulled after destruction, so a second call does nothing.
	/// </summary>
	public void Cleanup()
	{
		if (blockPreviewMaterial != null)
		{
			UnityEngine.Object.Destroy(blockPreviewMaterial);
			blockPreviewMaterial = null;
		}
		if (focusCube != null)
		{
			UnityEngine.Object.Destroy(focusCube.gameObject);
			focusCube = null;
		}
	}
	/// <summary>
	/// Copies the four corners of face _face from normalizedPoints into that face's reused buffer,
	/// adding the per-corner offset when one is given; face 0 gets (0,0,0), (1,0,0), (1,1,0),
	/// (0,1,0).
	/// </summary>
	private void UpdateMeshFace(int _face, Vector3[] normalizedPoints, Vector3[] _extraOffset = null)
	{
		for (int i = 0; i < 4; i++)
		{
			meshVertices[_face][i] = normalizedPoints[faceTriangles[_face, i]] + ((_extraOffset == null) ? Vector3.zero : _extraOffset[faceTriangles[_face, i]]);
		}
		cubeFaces[_face].mesh.vertices = meshVertices[_face];
	}
	/// <summary>
	/// Sets blockDim and localBounds for the block about to be placed, using the block's shape,
	/// multi-block size and rotation.
	/// </summary>
	private Vector3 ComputeExtraOffset(Bounds[] _bounds, BlockValue _blockValue)
	{
		float extraX = 0f;
		float extraY = 0f;
		float extraZ = 0f;
		BlockShape shape = Block.list[_blockValue.type].shape;
		if (shape is BlockShapeModelEntity || shape is BlockShapeExt3dModel)
		{
			if (Block.list[_blockValue.type].isMultiBlock)
			{
				blockDim = Block.list[_blockValue.type].multiBlockPos.dim.ToVector3();
				Vector3 modelOffset = Vector3.zero;
				if (Block.list[_blockValue.type].shape is BlockShapeModelEntity)
				{
					modelOffset = ((BlockShapeModelEntity)Block.list[_blockValue.type].shape).modelOffset;
					// Even dimensions centre at -0.5 and odd ones at 0; for dim (2,3,1) the centre
					// is (-0.5, 0.5, 0), and the Ext3d branch below adds 0.5 on y.
					localBounds = new Bounds(new Vector3((blockDim.x % 2f != 0f) ? 0f : (-0.5f), blockDim.y / 2f - 1f, (blockDim.z % 2f != 0f) ? 0f : (-0.5f)), blockDim);
				}
				else if (Block.list[_blockValue.type].shape is BlockShapeExt3dModel)
				{
					modelOffset = Vector3.zero;
					localBounds = new Bounds(new Vector3((blockDim.x % 2f != 0f) ? 0f : (-0.5f), blockDim.y / 2f - 1f + 0.5f, (blockDim.z % 2f != 0f) ? 0f : (-0.5f)), blockDim);
				}
				Quaternion rotation = Block.list[_blockValue.type].shape.GetRotation(_blockValue);
				Vector3 rotatedMin = rotation * (localBounds.min + modelOffset);
				Vector3 rotatedMax = rotation * (localBounds.max + modelOffset);
				// Rotating can swap corner components, so each axis is re-sorted into min and max
				// and then shifted by half a block.
				localBounds.min = new Vector3((rotatedMax.x > rotatedMin.x) ? rotatedMin.x : rotatedMax.x, (rotatedMax.y > rotatedMin.y) ? rotatedMin.y : rotatedMax.y, (rotatedMax.z > rotatedMin.z) ? rotatedMin.z : rotatedMax.z) + new Vector3(0.5f, 0.5f, 0.5f);
				localBounds.max = new Vector3((rotatedMax.x < rotatedMin.x) ? rotatedMin.x : rotatedMax.x, (rotatedMax.y < rotatedMin.y) ? rotatedMin.y : rotatedMax.y, (rotatedMax.z < rotatedMin.z) ? rotatedMin.z : rotatedMax.z) + new Vector3(0.5f, 0.5f, 0.5f);
				if (!(Block.list[_blockValue.type].shape is BlockShapeModelEntity))
				{
					if (Block.list[_blockValue.type].shape is BlockShapeExt3dModel)
					{
						localBounds.center = localBounds.min + localBounds.size * 0.5f;
					}
				}
				_bounds = new Bounds[1]
				{
					localBounds
				};
			}
			else
			{
				// Single-block model shapes are centred on the origin, while other shapes span the
				// unit cube from its corner.
				blockDim = Vector3.one;
				localBounds = new Bounds(Vector3.zero, Vector3.one);
			}
		}
		else
		{
			blockDim = Vector3.one;
			localBounds = new Bounds(new Vector3(0.5f, 0.5f, 0.5f), Vector3.one);
		}
		return new Vector3(-0.05f * extraX, -0.05f * extraY, -0.05f * extraZ);
	}
	/// <summary>
	/// On a type change, FullBlockBothSides shows all faces and every other type hides them all;
	/// types below WedgeVanilla then re-enable the one face whose index equals the enum value.
	/// </summary>
	private void SetCubeType(RenderCubeType _cubeType)
	{
		if (!bTemplate)
		{
			if (_cubeType != currentCubeType)
			{
				currentCubeType = _cubeType;
				foreach (GameObject gameObject in renderers)
				{
					gameObject.SetActive(_cubeType == RenderCubeType.FullBlockBothSides);
				}
				if (_cubeType < RenderCubeType.WedgeVanilla)
				{
					renderers[(int)_cubeType].SetActive(value: true);
				}
			}
		}
	}
	/// <summary>
	/// Returns true when the held item is a block and the alternative position is not in use,
	/// meaning a hologram preview is active.
	/// </summary>
	private bool SetupBlockPreview(World _world, WorldRayHitInfo hitInfo, Vector3i _focusBlockPos, EntityAlive _player, PersistentPlayerData _ppLocal, bool _bAlternativeBlockPos, BlockValue _holoBlockValue)
	{
		int clrIdx = hitInfo.hit.clrIdx;
		BlockFace blockFace = hitInfo.hit.blockFace;
		ChunkCluster chunkCluster = _world.ChunkClusters[clrIdx];
		Vector3 offset = Vector3.zero;
		BlockValue block = _world.GetBlock(clrIdx, _focusBlockPos);
		HitInfoDetails hitInfoDetails = hitInfo.hit.Clone();
		hitInfoDetails.blockPos = hitInfo.lastBlockPos;
		// The placement helper resolves the final block value, for example its rotation, before
		// the bounds are computed from it.
		BlockPlacement.Result result = Block.list[_holoBlockValue.type].BlockPlacementHelper.OnPlaceBlock(_world, _holoBlockValue, hitInfoDetails, _player.GetPosition());
		offset = ComputeExtraOffset(Block.list[block.type].shape.GetBounds(block), result.blockValue);
		// A terrain decoration on terrain is lifted by the marching-cubes offset derived from the
		// densities of the focus block and the block below it.
		if (Block.list[holoBlockValue.type].IsTerrainDecoration)
		{
			Vector3i blockPos = _focusBlockPos - Vector3i.up;
			if (Block.list[_world.GetBlock(blockPos).type].shape.IsTerrain())
			{
				sbyte density = _world.GetDensity(0, _focusBlockPos);
				sbyte densityBelow = _world.GetDensity(0, _focusBlockPos - Vector3i.up);
				offset += new Vector3(0f, MarchingCubes.GetDecorationOffsetY(density, densityBelow), 0f);
			}
		}
		// Distance from the head to the focus block's centre, used to fade the hologram when
		// closer than one unit.
		float headDistance = (_player.getHeadPosition() - (_focusBlockPos.ToVector3() + new Vector3(0.5f, 0.5f, 0.5f))).magnitude;
		if (!claimsNextTo.Equals(_focusBlockPos))
		{
			blockPlacementTime = UnityEngine.Time.time;
		}
		bool previewActive = false;
		if (!_bAlternativeBlockPos && ItemClass.GetForId(_holoBlockValue.type) != null && ItemClass.GetForId(_holoBlockValue.type).IsBlock())
		{
			// Rebuilds when there is no hologram, the target moved, the held block changed, or
			// ChangeRotation would give the stored block a different rotation.
			bool rebuildHolo = false;
			rebuildHolo |= holoItem == null;
			rebuildHolo |= !claimsNextTo.Equals(_focusBlockPos);
			rebuildHolo |= !holoBlockValue.Equals(_holoBlockValue);
			rebuildHolo |= !(holoBlockValue.rotation == ((ItemClassBlock)_player.inventory.holdingItem).ChangeRotation(_player.inventory.holdingItemData, holoBlockValue).rotation);
			if (rebuildHolo && holoItem)
			{
				UnityEngine.Object.Destroy(holoItem.gameObject);
				holoItem = null;
			}
			previewActive = true;
			if (rebuildHolo)
			{
				if (previewActive)
				{
					for (int i = 0; i < holoOffset.Length; i++)
					{
						holoOffset[i] = Vector3.zero;
					}
					holoBlockValue = _holoBlockValue;
					hitInfoDetails.blockPos = hitInfo.lastBlockPos;
					// Placement is redone with the stored value and then ChangeRotation is
					// applied, so the hologram matches the orientation the block would be placed
					// with.
					result = Block.list[_holoBlockValue.type].BlockPlacementHelper.OnPlaceBlock(_world, holoBlockValue, hitInfoDetails, _player.GetPosition());
					holoBlockValue = result.blockValue;
					holoBlockValue = ((ItemClassBlock)_player.inventory.holdingItem).ChangeRotation(_player.inventory.holdingItemData, holoBlockValue);
					holoItem = ItemClassBlock.CreateMesh(null, _world, holoBlockValue, holoOffset, _focusBlockPos.ToVector3(), focusCube);
					if (holoItem != null)
					{
						DisableAnimationsAndSuch(holoItem);
						holoItem.gameObject.layer = LayerMask.NameToLayer(A.IT.CC(311750));
						// Terrain gets the preview shader and model entities move to layer 2 with
						// their own materials; everything else gets the hologram shader. The
						// renderer's material is a per-renderer instance, and the previous one is
						// destroyed first, so only one is kept.
						if (Block.list[holoBlockValue.type].shape.IsTerrain())
						{
							if (blockPreviewMaterial != null)
							{
								UnityEngine.Object.DestroyImmediate(blockPreviewMaterial);
							}
							Renderer holoRenderer = holoItem.GetComponent<Renderer>();
							if (holoRenderer != null)
							{
								blockPreviewMaterial = holoRenderer.material;
								if (blockPreviewMaterial != null)
								{
									blockPreviewMaterial.shader = previewShader;
								}
								holoRenderer.shadowCastingMode = ShadowCastingMode.Off;
								holoRenderer.receiveShadows = true;
							}
						}
						else if (Block.list[holoBlockValue.type].shape is BlockShapeModelEntity)
						{
							Utils.SetLayerRecursively(holoItem.gameObject, 2);
						}
						else
						{
							if (blockPreviewMaterial != null)
							{
								UnityEngine.Object.DestroyImmediate(blockPreviewMaterial);
							}
							Renderer holoRenderer = holoItem.GetComponent<Renderer>();
							if (holoRenderer != null)
							{
								blockPreviewMaterial = holoRenderer.material;
								if (blockPreviewMaterial != null)
								{
									blockPreviewMaterial.shader = hologramShader;
								}
								holoRenderer.shadowCastingMode = ShadowCastingMode.Off;
								holoRenderer.receiveShadows = true;
							}
						}
					}
					// Alpha survives a rebuild only while standing still, and previewVis resets so
					// the fade restarts.
					previewAlpha = (((Mathf.Abs(_player.speedForward) < 0.2f && Mathf.Abs(_player.speedStrafe) < 0.2f) ? previewAlpha : 0f));
					previewVis = 0f;
				}
			}
			// Standing still means both speeds are below 0.2. previewVis grows by 0.4 per second,
			// reaching 1 after 2.5 seconds, and pulls alpha ever harder toward 0.8.
			if (Mathf.Abs(_player.speedForward) < 0.2f && Mathf.Abs(_player.speedStrafe) < 0.2f)
			{
				previewAlpha = Mathf.Lerp(previewAlpha, GIZMO_ALPHA_PREVIEW_MAX, previewVis);
				previewVis += UnityEngine.Time.deltaTime * 0.4f;
				previewVis = Mathf.Clamp(previewVis, 0f, 1f);
			}
			else
			{
				previewAlpha = 0f;
				previewVis = 0f;
			}
			if (holoItem)
			{
				if (!_bAlternativeBlockPos)
				{
					// Free placement may move the target, and the moved position is what gets
					// checked, drawn and remembered.
					_focusBlockPos = Block.list[holoBlockValue.type].GetFreePlacementPosition(_world, clrIdx, _focusBlockPos, holoBlockValue, _player);
				}
				bool canPlace = Block.list[holoBlockValue.type].CanPlaceBlockAt(_world, clrIdx, _focusBlockPos, _holoBlockValue);
				bool isLandClaimBlock = Block.list[_holoBlockValue.type].IndexName == A.IT.CC(186547);
				// One over the cluster's block size; a block size of 2 gives 0.5.
				float blockScale = 1f / chunkCluster.BlockSize;
				focusCubeParent.localScale = new Vector3(blockScale, blockScale, blockScale);
				if (template)
				{
					if (isLandClaimBlock)
					{
						int landClaimSize = GameStats.GetInt(EnumGameStats.LandClaimSize);
						template.localScale = new Vector3(landClaimSize * 2.54f, landClaimSize * 2.54f, landClaimSize * 2.54f);
					}
					else
					{
						// The template is 2.54 units per block on each axis; for a land claim
						// block it is 2.54 times the configured claim size.
						template.localScale = new Vector3(2.54f * blockDim.x, 2.54f * blockDim.y, 2.54f * blockDim.z);
					}
					// Odd dimensions shift by 0.5 to centre on the block and even ones straddle
					// the boundary; dim (1,1,2) gives (0, 0, -0.5).
					template.localPosition = new Vector3(-0.5f + ((blockDim.x % 2f != 0f) ? 0.5f : 0f), -0.5f + blockDim.y / 2f, -0.5f + ((blockDim.z % 2f != 0f) ? 0.5f : 0f));
					template.gameObject.SetActive(value: true);
				}
				// World-level claim checks run only when the block itself allows the spot.
				if (canPlace)
				{
					if (isLandClaimBlock)
					{
						canPlace = _world.CanPlaceLandProtectionBlockAt(_focusBlockPos, _ppLocal);
					}
					else
					{
						canPlace = _world.CanPlaceBlockAt(_focusBlockPos, _ppLocal);
					}
				}
				float alpha = previewAlpha;
				// Within one unit, alpha scales linearly with distance, so at 0.5 it is halved.
				if (headDistance < 1f)
				{
					alpha *= Mathf.Lerp(0f, 1f, headDistance / 1f);
				}
				// A property block sets alpha and a flag that is 1 when placement is refused
				// without touching shared materials.
				foreach (Renderer renderer in holoItem.GetComponentsInChildren<Renderer>())
				{
					renderer.GetPropertyBlock(holoPropertyBlock);
					holoPropertyBlock.SetFloat(A.IT.CC(311783), alpha);
					holoPropertyBlock.SetFloat(A.IT.CC(311810), (!canPlace) ? 1f : 0f);
					renderer.SetPropertyBlock(holoPropertyBlock);
				}
				if (chunkCluster != null)
				{
					// The block centre is converted to world space and offset, and the hologram
					// takes the cluster's rotation.
					holoItem.position = chunkCluster.ToWorldPosition(_focusBlockPos.ToVector3() + Vector3.one / 2f) + offset;
					holoItem.rotation = chunkCluster.Rotation;
				}
				else
				{
					holoItem.position = _focusBlockPos.ToVector3() + Vector3.one / 2f + offset;
				}
				holoItem.localScale = new Vector3(blockScale, blockScale, blockScale);
			}
		}
		else if (!_bAlternativeBlockPos && template)
		{
			// A non-block item shows a unit template, visible only after one second on the same
			// spot.
			template.localScale = new Vector3(2.54f, 2.54f, 2.54f);
			template.gameObject.SetActive(UnityEngine.Time.time - blockPlacementTime > 1f);
		}
		// Stored after any free-placement adjustment, so the next call compares against the
		// adjusted position.
		claimsNextTo = _focusBlockPos;
		SetCubeType(currentCubeType);
		if (chunkCluster != null)
		{
			focusCubeParent.transform.position = chunkCluster.ToWorldPosition(_focusBlockPos.ToVector3() + Vector3.one / 2f) + offset;
			focusCubeParent.rotation = Block.list[holoBlockValue.type].shape.GetRotation(holoBlockValue);
		}
		else
		{
			// Unlike the hologram, this fallback adds no half-block centring.
			focusCubeParent.transform.position = _focusBlockPos.ToVector3() + offset;
		}
		return previewActive;
	}
	private void DisableAnimationsAndSuch(Transform _item)
	{
		foreach (MonoBehaviour monoBehaviour in _item.GetComponentsInChildren<MonoBehaviour>())
		{
			monoBehaviour.enabled = false;
		}
		foreach (Animation animation in _item.GetComponentsInChildren<Animation>())
		{
			animation.enabled = false;
		}
		foreach (Animator animator in _item.GetComponentsInChildren<Animator>())
		{
			animator.enabled = false;
		}
		foreach (SpriteRenderer spriteRenderer in _item.GetComponentsInChildren<SpriteRenderer>())
		{
			spriteRenderer.enabled = false;
		}
		foreach (Collider collider in _item.GetComponentsInChildren<Collider>())
		{
			UnityEngine.Object.Destroy(collider);
		}
	}
	/// <summary>
	/// Picks the focus type, hides it when the hit is beyond the block's reach, builds the preview,
	/// toggles the wireframe and drops a stale hologram.
	/// </summary>
	public void Update(bool _bMeshSelected, World _world, WorldRayHitInfo _hitInfo, Vector3i _focusBlockPos, EntityAlive _player, PersistentPlayerData _ppLocal, bool _bAlternativeBlockPos)
	{
		bool previewShown = false;
		BlockValue holdingBlockValue = _player.inventory.holdingItemItemValue.ToBlockValue();
		RenderCubeType focusType = _player.inventory.holdingItem.GetFocusType(_player.inventory.holdingItemData);
		int maxDistanceSq = Block.list[holdingBlockValue.type].GetActivationDistanceSq();
		// A zero activation distance falls back to the squared default dig/build distance,
		// truncated to int.
		if (maxDistanceSq == 0)
		{
			maxDistanceSq = (int)(Constants.cDigAndBuildDistance * Constants.cDigAndBuildDistance);
		}
		if (_hitInfo.hit.distanceSq > maxDistanceSq)
		{
			focusType = RenderCubeType.None;
		}
		if (_bMeshSelected && focusType != RenderCubeType.None)
		{
			previewShown = SetupBlockPreview(_world, _hitInfo, _focusBlockPos, _player, _ppLocal, _bAlternativeBlockPos, holdingBlockValue);
		}
		if (focusCubeParent != null && focusCubeParent.gameObject != null)
		{
			// The wireframe shows only when a mesh is selected, a focus type applies and the block
			// has a placement wireframe.
			focusCubeParent.gameObject.SetActive(_bMeshSelected && focusType != RenderCubeType.None && Block.list[holdingBlockValue.type].bHasPlacementWireframe);
		}
		// A hologram is destroyed whenever no preview was set up this frame.
		if (!previewShown && holoItem)
		{
			UnityEngine.Object.Destroy(holoItem.gameObject);
			holoItem = null;
		}
	}
}
