/*
 * Draws the explored world map as a large texture that holds the area around a chunk-aligned
 * centre, plus a mask texture that fades areas not yet explored. Both textures are 2080 by 2080
 * texels, one texel per block, which is 130 chunks each way. middleChunk fixes which world area
 * the textures hold, while mapMiddlePos, moved by dragging, picks the 336-block window shown
 * through shader offsets. updateMapMask rebuilds the mask from which chunks are in the local
 * player's map database, and updateMapTextures copies colours only for chunks not yet listed in
 * tilesDrawn. Recentring, dragging past a chunk and teleporting all clear tilesDrawn, so the
 * colour texture is filled again for the new area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000B77 RID: 2935
public class NGuiMapTiling : NGuiMapBase
{
	// Token: 0x04003564 RID: 13668
	public const int MapDrawnSizeInChunks = 130;

	// Token: 0x04003565 RID: 13669
	protected Texture2D mapTexture;

	// Token: 0x04003566 RID: 13670
	private Color32[] colors;

	// Token: 0x04003567 RID: 13671
	protected Texture2D maskTexture;

	// Token: 0x04003568 RID: 13672
	private Color32[] maskColors;

	// Token: 0x04003569 RID: 13673
	private int FOW_SIZE;

	// Token: 0x0400356A RID: 13674
	private Color32[][] FOW_COLORS = new Color32[5][];

	// Token: 0x0400356B RID: 13675
	private HashSet<long> tilesDrawn = new HashSet<long>();

	// Token: 0x0400356C RID: 13676
	private const int TEXSIZE = 2080;
	/// <summary>
	/// Width in blocks of the area shown at zoom 1; positionMap multiplies it by zoomScale.
	/// </summary>
	private const int TILESIZE = 336;
	/// <summary>
	/// Bounds that OnScrollWheel clamps targetZoomScale to.
	/// </summary>
	private const float MIN_ZOOM = 0.7f;
	private const float MAX_ZOOM = 2f;
	/// <summary>
	/// Counts down in Update; each time it runs out, both initialisation flags are cleared and it
	/// restarts at 0.5 seconds.
	/// </summary>
	private volatile float mapVisitedTimer;
	/// <summary>
	/// Set only when OnEnable read all five fog masks; without it, updateMapMask fills whole chunks
	/// with one flat alpha.
	/// </summary>
	private bool hasFOW;
	private bool MapMaskUpdated;
	/// <summary>
	/// Chunk-aligned centre of the texture contents; middleChunk minus 1040 on each axis is the
	/// world block at texel 0.
	/// </summary>
	private Vector2 middleChunk;
	/// <summary>
	/// Centre captured when the map opens; positionMap uses it for the global _ParamTex offset.
	/// </summary>
	private Vector2 middlePosition;

	// Token: 0x06005A2F RID: 23087 RVA: 0x002337BC File Offset: 0x002319BC
	protected override void OnEnable()
	{
		if (this.btnAddMapMarker)
		{
			this.btnAddMapMarker.gameObject.SetActive(false);
		}
		if (this.mapTexture == null)
		{
			this.mapTexture = new Texture2D(TEXSIZE, TEXSIZE, TextureFormat.ARGB32, false);
		}
		if (this.colors == null)
		{
			this.colors = new Color32[4326400];
		}
		// Alpha 1 out of 255 marks every texel as empty, and tilesDrawn is cleared next so each
		// explored chunk gets copied in again.
		for (int i = 0; i < this.colors.Length; i++)
		{
			this.colors[i] = new Color32(0, 0, 0, 1);
		}
		this.tilesDrawn.Clear();
		// updateMapMask indexes the masks 0 to 4, so all five must exist; FOW_SIZE is taken from
		// the width and used for both axes.
		if (!this.gameManager.IsEditMode() && this.mapData.fowMasks.Length == 5)
		{
			this.FOW_SIZE = this.mapData.fowMasks[0].width;
			this.FOW_COLORS[0] = this.mapData.fowMasks[0].GetPixels32();
			this.FOW_COLORS[1] = this.mapData.fowMasks[1].GetPixels32();
			this.FOW_COLORS[2] = this.mapData.fowMasks[2].GetPixels32();
			this.FOW_COLORS[3] = this.mapData.fowMasks[3].GetPixels32();
			this.FOW_COLORS[4] = this.mapData.fowMasks[4].GetPixels32();
			this.hasFOW = true;
		}
		this.resetToDefaultZoomScale();
		this.centerMapOnPlayer();
		this.middlePosition = this.mapMiddlePos;
		this.mapData.btnZoomIn.gameObject.SetActive(false);
		this.mapData.btnZoomOut.gameObject.SetActive(false);
		// Starts the periodic refresh countdown described on mapVisitedTimer.
		this.mapVisitedTimer = 0.5f;
		// Remote clients report the map centre to the server, floored to whole blocks.
		if (this.gameManager.World.IsRemote())
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageMapPosition(this.localPlayer.entityId, new Vector2i(Utils.Fastfloor(this.mapMiddlePos.x), Utils.Fastfloor(this.mapMiddlePos.y))), false);
		}
		this.initializeMap();
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Friends);
		if (this.mapData.OpeningSound != null)
		{
			NGUITools.PlaySound(this.mapData.OpeningSound);
		}
		// initializeMap may already have built both textures; updateMapTextures copies only chunks
		// still missing from tilesDrawn, so calling it again here uploads nothing unless something
		// new appeared.
		this.updateMapMask();
		this.updateMapTextures();
		this.positionMap();
		this.updateMapObjects();
	}

	private void centerMapOnPlayer()
	{
		Vector3i blockPosition = this.localPlayer.GetBlockPosition();
		// Subtracting 1040, converting to a chunk coordinate, multiplying by 16 and adding 1040
		// back makes mapMiddlePos minus 1040 a multiple of 16, so the texture origin falls on a
		// chunk boundary.
		this.mapMiddlePos = new Vector2((float)(World.toChunkXZ(blockPosition.x - 1040) * 16 + 1040), (float)(World.toChunkXZ(blockPosition.z - 1040) * 16 + 1040));
		// The view starts exactly on the texture centre, so the drag offset in positionMap is
		// zero.
		this.middleChunk = this.mapMiddlePos;
	}

	// Token: 0x06005A30 RID: 23088 RVA: 0x000023AE File Offset: 0x000005AE
	protected override void OnDisable()
	{
		base.OnDisable();
		// Clearing both flags makes the next open set up and rebuild the mask from scratch.
		this.bMapInitialized = false;
		this.MapMaskUpdated = false;
	}

	// Token: 0x06005A31 RID: 23089 RVA: 0x00233A50 File Offset: 0x00231C50
	protected override void Update()
	{
		if (this.mapVisitedTimer > 0f)
		{
			this.mapVisitedTimer -= Time.deltaTime;
			if (this.mapVisitedTimer <= 0f)
			{
				// bMapInitialized is set again only by initializeMap, and with MapMaskUpdated
				// false that call rebuilds the mask, picking up chunks explored since the last
				// build.
				this.bMapInitialized = false;
				this.MapMaskUpdated = false;
				this.mapVisitedTimer = 0.5f;
			}
		}
		base.Update();
	}

	// Token: 0x06005A32 RID: 23090 RVA: 0x000023C2 File Offset: 0x000005C2
	protected override void resetToDefaultZoomScale()
	{
	}

	// Token: 0x06005A33 RID: 23091 RVA: 0x00233AB0 File Offset: 0x00231CB0
	private void updateMapMask()
	{
		if (this.maskTexture == null)
		{
			this.maskTexture = new Texture2D(TEXSIZE, TEXSIZE);
		}
		if (this.maskColors == null)
		{
			this.maskColors = new Color32[4326400];
		}
		// Default colour is fully transparent, so chunks that are not explored get no mask
		// coverage.
		for (int i = 0; i < this.maskColors.Length; i++)
		{
			this.maskColors[i] = default(Color32);
		}
		// Texel (j, k) maps to world block (originX + j, originZ + k); rows of the pixel arrays
		// run along z.
		int originX = (int)this.middleChunk.x - 1040;
		int originZ = (int)this.middleChunk.y - 1040;
		for (int j = 0; j < TEXSIZE; j += 16)
		{
			for (int k = 0; k < TEXSIZE; k += 16)
			{
				int chunkX = World.toChunkXZ(originX + j);
				int chunkZ = World.toChunkXZ(originZ + k);
				if (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX, chunkZ)))
				{
					// Picks one of five edge masks from which neighbours are explored: bit 1 for
					// x+1, bit 2 for z+1, and 4 replaces 3 when the diagonal chunk is explored
					// too. For example, only x+1 gives 1, x+1 and z+1 without the diagonal give 3,
					// all three give 4, and none gives 0.
					int fowMaskIdx = 0;
					if (this.hasFOW && this.localPlayer.ChunkObserver.mapDatabase != null)
					{
						fowMaskIdx |= (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX + 1, chunkZ)) ? 1 : 0);
						fowMaskIdx |= (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX, chunkZ + 1)) ? 2 : 0);
						if (fowMaskIdx == 3)
						{
							fowMaskIdx = (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX + 1, chunkZ + 1)) ? 4 : fowMaskIdx);
						}
						// The mask may be wider than 16 texels and spill into neighbouring chunks;
						// texels past the texture edge are skipped, and where stamps overlap the
						// larger alpha wins.
						for (int l = 0; l < this.FOW_SIZE; l++)
						{
							if (j + l < TEXSIZE)
							{
								for (int m = 0; m < this.FOW_SIZE; m++)
								{
									if (k + m < TEXSIZE)
									{
										Color32 color = this.maskColors[j + l + (k + m) * TEXSIZE];
										// The mask's red channel becomes alpha, capped at 190 so
										// explored areas never reach full alpha.
										byte alpha = Utils.FastMax(color.a, this.FOW_COLORS[fowMaskIdx][l + m * this.FOW_SIZE].r);
										alpha = (byte)Utils.FastMin((int)alpha, 190);
										this.maskColors[j + l + (k + m) * TEXSIZE].a = alpha;
									}
								}
							}
						}
					}
					else
					{
						// Without fog masks, each explored chunk becomes a solid 16 by 16 white
						// square at alpha 190, the same cap as the fog path.
						for (int n = 0; n < 16; n++)
						{
							for (int dz = 0; dz < 16; dz++)
							{
								int pixelIdx = j + n + (k + dz) * TEXSIZE;
								this.maskColors[pixelIdx] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 190);
							}
						}
					}
				}
			}
		}
		// Uploads the whole mask and records that it matches the current middleChunk.
		this.maskTexture.SetPixels32(this.maskColors);
		this.maskTexture.Apply();
		this.MapMaskUpdated = true;
	}

	// Token: 0x06005A34 RID: 23092 RVA: 0x00233D90 File Offset: 0x00231F90
	private void updateMapTextures()
	{
		int originX = (int)this.middleChunk.x - 1040;
		int originZ = (int)this.middleChunk.y - 1040;
		bool anyTileDrawn = false;
		for (int i = 0; i < TEXSIZE; i += 16)
		{
			for (int j = 0; j < TEXSIZE; j += 16)
			{
				int chunkX = World.toChunkXZ(originX + i);
				int chunkZ = World.toChunkXZ(originZ + j);
				if (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX, chunkZ)))
				{
					long chunkKey = WorldChunkCache.MakeChunkKey(chunkX, chunkZ);
					// A chunk that was already copied keeps its texels, so this loop only does
					// work for newly explored chunks or after tilesDrawn was cleared.
					if (!this.tilesDrawn.Contains(chunkKey))
					{
						this.addMapForChunk(i, j, chunkKey);
						anyTileDrawn = true;
					}
				}
			}
		}
		// The full-size upload is skipped when no chunk was added.
		if (anyTileDrawn)
		{
			this.mapTexture.SetPixels32(this.colors);
			this.mapTexture.Apply();
		}
	}

	// Token: 0x06005A35 RID: 23093 RVA: 0x00233E74 File Offset: 0x00232074
	private void addMapForChunk(int _xTo, int _yTo, long key)
	{
		ushort[] mapColors = this.localPlayer.ChunkObserver.mapDatabase.GetMapColors(key);
		// A chunk with no colour data is not added to tilesDrawn, so it is tried again on the next
		// update.
		if (mapColors == null)
		{
			return;
		}
		for (int i = 0; i < mapColors.Length; i++)
		{
			// Colours come in rows of 16: i % 16 is the x offset and i / 16 the z row, so i = 35
			// lands at column _xTo + 3, row _yTo + 2.
			int pixelIdx = _xTo + i % 16 + (_yTo + i / 16) * TEXSIZE;
			this.colors[pixelIdx] = Utils.FromColor5To32(mapColors[i]);
		}
		this.tilesDrawn.Add(key);
	}

	// Token: 0x06005A36 RID: 23094 RVA: 0x00233EEC File Offset: 0x002320EC
	protected override void initializeMap()
	{
		if (this.gameManager == null)
		{
			this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		}
		// Without a world or local player nothing is set up and bMapInitialized keeps its value.
		if (this.gameManager.World == null || this.gameManager.World.GetLocalPlayer() == null)
		{
			return;
		}
		this.bMapInitialized = true;
		this.world = this.gameManager.World;
		this.localPlayer = this.world.GetLocalPlayer();
		if (!this.MapMaskUpdated)
		{
			this.updateMapMask();
		}
		this.updateMapTextures();
		// The texture and terrain-map sizes both equal the 336-block view, drawn at 950 pixels
		// square, so one screen pixel covers about 0.35 blocks; that ratio is also the drag
		// factor.
		this.MapTextureSize = 336f;
		this.MapDTMSize = 336f;
		this.dragFactorSizeOfMap = this.MapTextureSize / 950f;
		this.uiTexture = base.transform.FindInChilds("MapTexture").GetComponent<UITexture>();
		this.uiTexture.material.SetTexture("_MainTex", this.mapTexture);
		this.uiTexture.material.SetTexture("_MaskTex", this.maskTexture);
		this.MapOnScreenSize = 950f;
		this.uiTexture.SetDimensions(950, 950);
		if (this.mapData.btnZoomIn != null && this.mapData.btnZoomIn.GetComponent<NGuiButtonOnClickHandler>() != null)
		{
			this.mapData.btnZoomIn.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.mapData.btnZoomOut != null && this.mapData.btnZoomOut.GetComponent<NGuiButtonOnClickHandler>() != null)
		{
			this.mapData.btnZoomOut.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		// With these sizes factorScreenSizeToDTM is 950 / 336, about 2.83, factorDTMToMapTexture
		// is 1, and factorScreenToMapTexture is about 0.35.
		this.factorScreenSizeToDTM = this.MapOnScreenSize / this.MapDTMSize;
		this.factorDTMToMapTexture = this.MapTextureSize / this.MapDTMSize;
		this.factorScreenToMapTexture = this.MapTextureSize / this.MapOnScreenSize;
	}

	// Token: 0x06005A37 RID: 23095 RVA: 0x002340C8 File Offset: 0x002322C8
	protected override void teleportPlayerOnMap(Vector3 _screenPosition)
	{
		Vector3 worldPos = this.screenPosToWorldPos(_screenPosition);
		// The player is placed at height 180 at the clicked x and z, then respawns by teleport.
		this.localPlayer.SetPosition(new Vector3(worldPos.x, 180f, worldPos.z));
		this.localPlayer.Respawn(RespawnType.Teleport);
		// Clearing tilesDrawn makes the next updateMapTextures copy every explored chunk again.
		this.tilesDrawn.Clear();
	}

	// Token: 0x06005A38 RID: 23096 RVA: 0x00234118 File Offset: 0x00232318
	protected override void positionMap()
	{
		// Offset and scale are texture UVs. The shown width is 336 * zoomScale texels out of 2080,
		// centred by a border of half the remainder and shifted by how far the view has been
		// dragged from middleChunk. At zoom 1 with no drag the border is 872, giving offset about
		// 0.419 and scale about 0.162.
		float border = (2080f - 336f * this.zoomScale) / 2f;
		float x = (border + (this.mapMiddlePos.x - this.middleChunk.x)) / 2080f;
		float y = (border + (this.mapMiddlePos.y - this.middleChunk.y)) / 2080f;
		Vector3 offset = new Vector3(x, y, 0f);
		float shownFraction = 336f * this.zoomScale / 2080f;
		Vector3 scale = new Vector3(shownFraction, shownFraction, 0f);
		this.setShaderParameters(offset, Vector3.zero, scale);
		// The same window is computed again against middlePosition and published as the global
		// _ParamTex with the same scale.
		border = (2080f - 336f * this.zoomScale) / 2f;
		x = (border + (this.mapMiddlePos.x - this.middlePosition.x)) / 2080f;
		y = (border + (this.mapMiddlePos.y - this.middlePosition.y)) / 2080f;
		offset = new Vector3(x, y, 0f);
		Shader.SetGlobalVector("_ParamTex", new Vector4(offset.x, offset.y, scale.x, scale.y));
	}

	// Token: 0x06005A39 RID: 23097 RVA: 0x00234278 File Offset: 0x00232478
	protected override void OnDrag(Vector2 delta)
	{
		base.OnDrag(delta);
		bool middleChunkMoved = false;
		// Steps middleChunk one chunk at a time until it is within 16 blocks of mapMiddlePos,
		// keeping it chunk-aligned. For example, middleChunk.x 96 against mapMiddlePos.x 130 is
		// -34, so two steps bring it to 128.
		while (this.middleChunk.x - this.mapMiddlePos.x >= 16f)
		{
			this.middleChunk.x -= 16f;
			middleChunkMoved = true;
		}
		while (this.middleChunk.x - this.mapMiddlePos.x <= -16f)
		{
			this.middleChunk.x += 16f;
			middleChunkMoved = true;
		}
		while (this.middleChunk.y - this.mapMiddlePos.y >= 16f)
		{
			this.middleChunk.y -= 16f;
			middleChunkMoved = true;
		}
		while (this.middleChunk.y - this.mapMiddlePos.y <= -16f)
		{
			this.middleChunk.y += 16f;
			middleChunkMoved = true;
		}
		if (middleChunkMoved)
		{
			// The textures now cover a shifted area, so every explored chunk is copied again and
			// the mask is rebuilt.
			this.tilesDrawn.Clear();
			this.updateMapMask();
			this.updateMapTextures();
			if (this.gameManager.World.IsRemote())
			{
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageMapPosition(this.localPlayer.entityId, new Vector2i(Utils.Fastfloor(this.middleChunk.x), Utils.Fastfloor(this.middleChunk.y))), false);
			}
		}
	}

	// Token: 0x06005A3A RID: 23098 RVA: 0x000023C2 File Offset: 0x000005C2
	protected override void OnScrollWheel(float _delta)
	{
		// A positive delta lowers the zoom scale and shrinks the shown area; the result is clamped
		// to 0.7 to 2, so from zoom 1 a delta of 0.2 gives 0.4, which clamps to 0.7.
		this.targetZoomScale = Utils.FastClamp(this.zoomScale - _delta * 3f, MIN_ZOOM, MAX_ZOOM);
	}

	// Token: 0x06005A3B RID: 23099 RVA: 0x00234454 File Offset: 0x00232654
	public void OnBtnCenterPlayerOnMapPressed()
	{
		// Recentres on the player and rebuilds both textures for the new area.
		this.centerMapOnPlayer();
		this.tilesDrawn.Clear();
		this.updateMapMask();
		this.updateMapTextures();
	}
}
