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
	private const int TILESIZE = 336;
	private const float MIN_ZOOM = 0.7f;
	private const float MAX_ZOOM = 2f;
	private volatile float mapVisitedTimer;
	private bool hasFOV;
	private bool MapMaskUpdated;
	private Vector2 middleChunk;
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
			this.mapTexture = new Texture2D(2080, 2080, TextureFormat.ARGB32, false);
		}
		if (this.colors == null)
		{
			this.colors = new Color32[4326400];
		}
		for (int i = 0; i < this.colors.Length; i++)
		{
			this.colors[i] = new Color32(0, 0, 0, 1);
		}
		this.tilesDrawn.Clear();
		if (!this.gameManager.IsEditMode() && this.mapData.fowMasks.Length == 5)
		{
			this.FOW_SIZE = this.mapData.fowMasks[0].width;
			this.FOW_COLORS[0] = this.mapData.fowMasks[0].GetPixels32();
			this.FOW_COLORS[1] = this.mapData.fowMasks[1].GetPixels32();
			this.FOW_COLORS[2] = this.mapData.fowMasks[2].GetPixels32();
			this.FOW_COLORS[3] = this.mapData.fowMasks[3].GetPixels32();
			this.FOW_COLORS[4] = this.mapData.fowMasks[4].GetPixels32();
			this.hasFOV = true;
		}
		this.resetToDefaultZoomScale();
		this.centerMapOnPlayer();
		this.middlePosition = this.mapMiddlePos;
		((Component)this.mapData.btnZoomIn).gameObject.SetActive(false);
		((Component)this.mapData.btnZoomOut).gameObject.SetActive(false);
		this.mapVisitedTimer = 0.5f;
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
		this.updateMapMask();
		this.updateMapTextures();
		this.positionMap();
		this.updateMapObjects();
	}

	private void centerMapOnPlayer()
	{
		Vector3i blockPosition = this.localPlayer.GetBlockPosition();
		this.mapMiddlePos = new Vector2((float)(World.toChunkXZ(blockPosition.x - 1040) * 16 + 1040), (float)(World.toChunkXZ(blockPosition.z - 1040) * 16 + 1040));
		this.middleChunk = this.mapMiddlePos;
	}

	// Token: 0x06005A30 RID: 23088 RVA: 0x000023AE File Offset: 0x000005AE
	protected override void OnDisable()
	{
		base.OnDisable();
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
			this.maskTexture = new Texture2D(2080, 2080);
		}
		if (this.maskColors == null)
		{
			this.maskColors = new Color32[4326400];
		}
		for (int i = 0; i < this.maskColors.Length; i++)
		{
			this.maskColors[i] = default(Color32);
		}
		int num = (int)this.middleChunk.x - 1040;
		int num2 = (int)this.middleChunk.y - 1040;
		for (int j = 0; j < 2080; j += 16)
		{
			for (int k = 0; k < 2080; k += 16)
			{
				int num3 = World.toChunkXZ(num + j);
				int num4 = World.toChunkXZ(num2 + k);
				if (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(num3, num4)))
				{
					int num5 = 0;
					if (this.hasFOV && this.localPlayer.ChunkObserver.mapDatabase != null)
					{
						num5 |= (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(num3 + 1, num4)) ? 1 : 0);
						num5 |= (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(num3, num4 + 1)) ? 2 : 0);
						if (num5 == 3)
						{
							num5 = (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(num3 + 1, num4 + 1)) ? 4 : num5);
						}
						for (int l = 0; l < this.FOW_SIZE; l++)
						{
							if (j + l < 2080)
							{
								for (int m = 0; m < this.FOW_SIZE; m++)
								{
									if (k + m < 2080)
									{
										Color32 color = this.maskColors[j + l + (k + m) * 2080];
										byte b = Utils.FastMax(color.a, this.FOW_COLORS[num5][l + m * this.FOW_SIZE].r);
										b = (byte)Utils.FastMin((int)b, 190);
										this.maskColors[j + l + (k + m) * 2080].a = b;
									}
								}
							}
						}
					}
					else
					{
						for (int n = 0; n < 16; n++)
						{
							for (int num6 = 0; num6 < 16; num6++)
							{
								int num7 = j + n + (k + num6) * 2080;
								this.maskColors[num7] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 190);
							}
						}
					}
				}
			}
		}
		this.maskTexture.SetPixels32(this.maskColors);
		this.maskTexture.Apply();
		this.MapMaskUpdated = true;
	}

	// Token: 0x06005A34 RID: 23092 RVA: 0x00233D90 File Offset: 0x00231F90
	private void updateMapTextures()
	{
		int num = (int)this.middleChunk.x - 1040;
		int num2 = (int)this.middleChunk.y - 1040;
		bool flag = false;
		for (int i = 0; i < 2080; i += 16)
		{
			for (int j = 0; j < 2080; j += 16)
			{
				int num3 = World.toChunkXZ(num + i);
				int num4 = World.toChunkXZ(num2 + j);
				if (this.localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(num3, num4)))
				{
					long num5 = WorldChunkCache.MakeChunkKey(num3, num4);
					if (!this.tilesDrawn.Contains(num5))
					{
						this.addMapForChunk(i, j, num5);
						flag = true;
					}
				}
			}
		}
		if (flag)
		{
			this.mapTexture.SetPixels32(this.colors);
			this.mapTexture.Apply();
		}
	}

	// Token: 0x06005A35 RID: 23093 RVA: 0x00233E74 File Offset: 0x00232074
	private void addMapForChunk(int _xTo, int _yTo, long key)
	{
		ushort[] mapColors = this.localPlayer.ChunkObserver.mapDatabase.GetMapColors(key);
		if (mapColors == null)
		{
			return;
		}
		for (int i = 0; i < mapColors.Length; i++)
		{
			int num = _xTo + i % 16 + (_yTo + i / 16) * 2080;
			this.colors[num] = Utils.FromColor5To32(mapColors[i]);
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
		this.factorScreenSizeToDTM = this.MapOnScreenSize / this.MapDTMSize;
		this.factorDTMToMapTexture = this.MapTextureSize / this.MapDTMSize;
		this.factorScreenToMapTexture = this.MapTextureSize / this.MapOnScreenSize;
	}

	// Token: 0x06005A37 RID: 23095 RVA: 0x002340C8 File Offset: 0x002322C8
	protected override void teleportPlayerOnMap(Vector3 _screenPosition)
	{
		Vector3 vector = this.screenPosToWorldPos(_screenPosition);
		this.localPlayer.SetPosition(new Vector3(vector.x, 180f, vector.z));
		this.localPlayer.Respawn(RespawnType.Teleport);
		this.tilesDrawn.Clear();
	}

	// Token: 0x06005A38 RID: 23096 RVA: 0x00234118 File Offset: 0x00232318
	protected override void positionMap()
	{
		float num = (2080f - 336f * this.zoomScale) / 2f;
		float x = (num + (this.mapMiddlePos.x - this.middleChunk.x)) / 2080f;
		float y = (num + (this.mapMiddlePos.y - this.middleChunk.y)) / 2080f;
		Vector3 v = new Vector3(x, y, 0f);
		float num2 = 336f * this.zoomScale / 2080f;
		Vector3 vector = new Vector3(num2, num2, 0f);
		this.setShaderParameters(v, Vector3.zero, vector);
		num = (2080f - 336f * this.zoomScale) / 2f;
		x = (num + (this.mapMiddlePos.x - this.middlePosition.x)) / 2080f;
		y = (num + (this.mapMiddlePos.y - this.middlePosition.y)) / 2080f;
		v = new Vector3(x, y, 0f);
		Shader.SetGlobalVector("_ParamTex", new Vector4(v.x, v.y, vector.x, vector.y));
	}

	// Token: 0x06005A39 RID: 23097 RVA: 0x00234278 File Offset: 0x00232478
	protected override void OnDrag(Vector2 delta)
	{
		base.OnDrag(delta);
		bool flag = false;
		while (this.middleChunk.x - this.mapMiddlePos.x >= 16f)
		{
			this.middleChunk.x -= 16f;
			flag = true;
		}
		while (this.middleChunk.x - this.mapMiddlePos.x <= -16f)
		{
			this.middleChunk.x += 16f;
			flag = true;
		}
		while (this.middleChunk.y - this.mapMiddlePos.y >= 16f)
		{
			this.middleChunk.y -= 16f;
			flag = true;
		}
		while (this.middleChunk.y - this.mapMiddlePos.y <= -16f)
		{
			this.middleChunk.y += 16f;
			flag = true;
		}
		if (flag)
		{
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
	protected override void OnScrollWheel(float v)
	{
		this.targetZoomScale = Utils.FastClamp(this.zoomScale - v * 3f, 0.7f, 2f);
	}

	// Token: 0x06005A3B RID: 23099 RVA: 0x00234454 File Offset: 0x00232654
	public void OnBtnCenterPlayerOnMapPressed()
	{
		this.centerMapOnPlayer();
		this.tilesDrawn.Clear();
		this.updateMapMask();
		this.updateMapTextures();
	}
}
