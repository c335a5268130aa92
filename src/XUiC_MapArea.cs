/*
 * Runs the in-game map window. It builds a 2080×2080 terrain-colour texture and a fog texture
 * around a chunk-aligned centre, sets shader globals that pan and scale a 712-pixel view over
 * them, and places icon sprites for world map objects. Init wires input events and loads assets.
 * OnOpen reads the fog border masks and centres the map on the player. Update then refreshes
 * labels, eases zoom, pushes shader values and syncs icons each frame. Dragging moves prevMapPos
 * freely, but worldPosCenter moves only in 16-unit steps, and only such a step rebuilds the
 * textures through updateFog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class XUiC_MapArea : XUiController
{
	private const float MinZoom = 0.7f;
	/// <summary>
	/// At 6.15 the visible span is 336 × 6.15 = 2066.4 texels, which still fits inside the
	/// 2080-texel textures.
	/// </summary>
	private const float MaxZoom = 6.15f;
	private const int MapViewSize = 712;
	/// <summary>
	/// One texel per world unit. Half a side (1040) separates worldPosCenter from the texture
	/// origin used by the fog and colour passes.
	/// </summary>
	private const int TextureSize = 2080;
	private const int ZoomBaseSize = 336;
	/// <summary>
	/// Equals MapViewSize / ZoomBaseSize (712 / 336), so at zoomFactor 1 the 712-pixel view spans
	/// 336 world units.
	/// </summary>
	private const float WorldToScreenFactor = 2.1190476f;
	/// <summary>
	/// Equals ZoomBaseSize / MapViewSize (336 / 712): the world units moved per view pixel of drag
	/// at zoomFactor 1.
	/// </summary>
	private const float DragFactor = 0.47191012f;
	private Texture2D typeTexture;
	private Color32[] pixelsType;
	private Texture2D fowTexture;
	private Color32[] pixelsFow;
	private int fowSize;
	private bool windowIsOpen;
	private float fowUpdateDelay;
	private bool regenerateFow;
	private bool typeTextureAvail;
	/// <summary>
	/// Centre of the cached textures in world XZ. PositionMapAt sets it so that its value minus
	/// 1040 is a multiple of 16, and dragging keeps it within 16 units of prevMapPos.
	/// </summary>
	private Vector2 worldPosCenter;
	/// <summary>
	/// Last centre sent to the server; updateFog compares against it so a remote client sends only
	/// when the centre changes.
	/// </summary>
	private Vector2 worldPos;
	/// <summary>
	/// World XZ point drawn at the middle of the view; it moves continuously while dragging.
	/// </summary>
	private Vector2 prevMapPos;
	/// <summary>
	/// zoomFactor is eased towards the target in zoom every Update; larger values show more of the
	/// world.
	/// </summary>
	private float zoomFactor;
	private float zoom;
	private EntityPlayer player;
	private XUiV_Texture sprBg;
	private UnityEngine.GameObject prefabSpriteMapIcon;
	private UnityEngine.Transform uiTransformEntriesHolder;
	private XUiV_Label lblLatLongPlayer;
	private XUiV_Label lblLatLongSpawn;
	private XUiV_Label lblLatLongCursor;
	private XUiV_Label lblDistance;
	private XUiV_Label lblMapInfo;
	private bool isOver;
	private Texture2D cursorMapPOI;
	private Texture2D cursorMapNormal;
	private bool isInitialized;
	private string distanceFormat;
	private bool isCursorSet;
	private string _nameOfIconToUse;
	private int mapIconSize = 50;
	private Vector2i mapPosition = new Vector2i(356, 356);
	/// <summary>
	/// Indexed by the border state computed in fowForceColorToChunks (0 to 4), like texBorderState
	/// below.
	/// </summary>
	private Color32[][] _borderStatePixels = new Color32[5][];
	private Texture2D[] texBorderState = new Texture2D[5];
	/// <summary>
	/// Keys of chunks already painted into pixelsType during the current updateFog pass.
	/// </summary>
	private HashSet<long> activeChunks = new HashSet<long>();
	private Color32 color_fowColor = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 255);
	private Color32 color_bg = new Color32(222, 206, 163, 255);
	private Color32 color_null = new Color32(96, 96, 96, 255);
	private DictionarySave<long, MapObject> mapObjects = new DictionarySave<long, MapObject>();
	private DictionarySave<long, UnityEngine.GameObject> mapObjectSprites = new DictionarySave<long, UnityEngine.GameObject>();
	/// <summary>
	/// Keys seen during the current updateMapObjects pass; any icon not in here is removed at the
	/// end of that pass.
	/// </summary>
	private HashSet<long> mapObjectsLookedAt = new HashSet<long>();
	private Vector3 screenPositionWhenClickedRightButton = Vector3.zero;
	public XUiC_MapArea()
	{
	}
	public override void Init()
	{
		base.Init();
		if (this.typeTexture == null)
		{
			this.typeTexture = new Texture2D(TextureSize, TextureSize, TextureFormat.ARGB32, false);
		}
		if (this.pixelsType == null)
		{
			// 2080 × 2080 = 4,326,400, one entry per texel.
			this.pixelsType = new Color32[4326400];
		}
		int i;
		// Resets every texel to black with alpha 1 on each Init, so no chunk colours from an
		// earlier session remain.
		for (i = 0; i < this.pixelsType.Length; i++)
		{
			this.pixelsType[i] = new Color32(0, 0, 0, 1);
		}
		if (this.fowTexture == null)
		{
			this.fowTexture = new Texture2D(TextureSize, TextureSize, TextureFormat.ARGB32, false);
		}
		if (this.pixelsFow == null)
		{
			this.pixelsFow = new Color32[4326400];
		}
		this.sprBg = (XUiV_Texture)base.GetChildById("mapview").ViewComponent;
		// Soft-clips the icon entries to a 712×712 region centred at (356, -356), the same point
		// WorldPosToScreenPos returns for the view centre, so icons outside the view are hidden.
		UIPanel entriesPanel = base.GetChildById("entries").ViewComponent.UiTransform.gameObject.AddComponent<UIPanel>();
		entriesPanel.clipping = UIDrawCall.Clipping.SoftClip;
		entriesPanel.baseClipRegion = new Vector4(356f, -356f, 712f, 712f);
		entriesPanel.sortingOrder = 1;
		this.uiTransformEntriesHolder = base.GetChildById("entries").ViewComponent.UiTransform;
		XUiController clickLayer = base.GetChildById("clicklayer");
		clickLayer.OnDrag += this.OnMapViewByPlayerDrag;
		clickLayer.OnScroll += this.OnMapViewByPlayerScrolled;
		clickLayer.OnPress += this.OnMapClickedWithLeftButton;
		clickLayer.OnRightPress += this.OnMapClickedWithRightButton;
		clickLayer.OnHover += this.OnMapHover;
		this.zoomFactor = 1f;
		this.zoom = 1f;
		this.prefabSpriteMapIcon = Resources.Load("UI/Prefabs/MapIcon", typeof(GameObject)) as GameObject;
		this.texBorderState[0] = Resources.Load("Textures/UI/fow_1111", typeof(Texture2D)) as Texture2D;
		this.texBorderState[1] = Resources.Load("Textures/UI/fow_1110", typeof(Texture2D)) as Texture2D;
		this.texBorderState[2] = Resources.Load("Textures/UI/fow_1101", typeof(Texture2D)) as Texture2D;
		this.texBorderState[3] = Resources.Load("Textures/UI/fow_1100", typeof(Texture2D)) as Texture2D;
		this.texBorderState[4] = Resources.Load("Textures/UI/fow_1100", typeof(Texture2D)) as Texture2D;
		this.cursorMapPOI = (Resources.Load("Textures/UI/wand_incursor", typeof(Texture2D)) as Texture2D);
		this.cursorMapNormal = (Resources.Load("Textures/UI/defaultcursor", typeof(Texture2D)) as Texture2D);
		base.GetChildById("btnSetWaypoint").OnPress += this.btnSetWaypoint_OnPress;
		this.lblLatLongPlayer = (XUiV_Label)base.GetChildById("playerlatlong").ViewComponent;
		this.lblLatLongCursor = (XUiV_Label)base.GetChildById("cursorlatlong").ViewComponent;
		base.GetChildById("btnShowSpawn").OnPress += this.btnShowSpawn_OnPress;
		this.lblLatLongSpawn = (XUiV_Label)base.GetChildById("spawnlatlong").ViewComponent;
		base.GetChildById("wpQuestTrack").OnPress += this.wpTrackForQuest_OnPress;
		this.lblDistance = (XUiV_Label)base.GetChildById("distance").ViewComponent;
		// Returns early if there is no world or local player yet; OnOpen and Update call it again
		// later.
		this.createMapArea();
		this.distanceFormat = Localization.Get("xuiPartymapMarkerDistanceFmt", string.Empty);
	}
	public override void OnOpen()
	{
		base.OnOpen();
		this.hideMapPopups();
		// Popups are hidden on every open, but the setup below runs only on the first open after a
		// close, because OnClose clears isInitialized.
		if (this.isInitialized)
		{
			return;
		}
		this.isInitialized = true;
		this.player = GameManager.Instance.World.GetLocalPlayer();
		// In edit mode the masks are not read and typeTextureAvail stays false, so the fog pass
		// falls back to flat 16×16 fills.
		if (!GameManager.Instance.IsEditMode() && this.texBorderState.Length == 5)
		{
			// The mask width is used as both row length and height when the masks are stamped.
			this.fowSize = this.texBorderState[0].width;
			this._borderStatePixels[0] = this.texBorderState[0].GetPixels32();
			this._borderStatePixels[1] = this.texBorderState[1].GetPixels32();
			this._borderStatePixels[2] = this.texBorderState[2].GetPixels32();
			this._borderStatePixels[3] = this.texBorderState[3].GetPixels32();
			this._borderStatePixels[4] = this.texBorderState[4].GetPixels32();
			this.typeTextureAvail = true;
		}
		this.createMapArea();
		this.updateMapShader();
		this.PositionMapAt(this.player.GetPosition());
	}
	public override void OnClose()
	{
		base.OnClose();
		if (!this.isInitialized)
		{
			return;
		}
		this.isInitialized = false;
		this.windowIsOpen = false;
		this.regenerateFow = false;
		// Restores the normal cursor and clears the tooltip if hovering over a marker had switched
		// to the POI cursor.
		if (this.isCursorSet)
		{
			this.isCursorSet = false;
			Cursor.SetCursor(this.cursorMapNormal, Vector2.zero, CursorMode.Auto);
			XUiC_ToolTip.Current.ToolTip = string.Empty;
		}
	}
	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (!this.windowGroup.isShowing)
		{
			return;
		}
		if (!XUi.IsGameRunning())
		{
			return;
		}
		if (!this.windowIsOpen)
		{
			this.createMapArea();
		}
		// When network map data arrives, a 0.5 s countdown starts. When it runs out, windowIsOpen
		// is cleared, so the next frame calls createMapArea again.
		if (this.fowUpdateDelay > 0f)
		{
			this.fowUpdateDelay -= Time.deltaTime;
			if (this.fowUpdateDelay <= 0f)
			{
				this.windowIsOpen = false;
				this.regenerateFow = false;
			}
		}
		if (this.player.ChunkObserver.mapDatabase.IsNetworkDataAvail())
		{
			this.fowUpdateDelay = 0.5f;
			this.player.ChunkObserver.mapDatabase.ResetNetworkDataAvail();
		}
		this.lblLatLongPlayer.Text = string.Format("{0} {1}", GameUtils.WorldPosLatToStr(GameManager.Instance.World.GetLocalPlayer().GetPosition()), GameUtils.WorldPosLongToStr(GameManager.Instance.World.GetLocalPlayer().GetPosition()));
		Vector3 cursorWorldPos = this.ScreenPosToWorldPos(Input.mousePosition);
		this.lblLatLongCursor.Text = string.Format("{0} {1}", GameUtils.WorldPosLatToStr(cursorWorldPos), GameUtils.WorldPosLongToStr(cursorWorldPos));
		this.lblLatLongCursor.UiTransform.gameObject.SetActive(this.isOver);
		if (this.player.SpawnPoints.Count > 0)
		{
			this.lblLatLongSpawn.Text = string.Format("{0} {1}", GameUtils.WorldPosLatToStr(this.player.SpawnPoints[0].ToVector3()), GameUtils.WorldPosLongToStr(this.player.SpawnPoints[0].ToVector3()));
		}
		else
		{
			this.lblLatLongSpawn.Text = string.Empty;
		}
		string distanceText = string.Empty;
		// A zero marker means no marker is set. Otherwise the distance is shown in thousands of
		// units with two decimals, e.g. 1234 units gives "1.23" followed by the localized suffix.
		if (this.player.markerPosition != Vector3i.zero)
		{
			string format = "{0} {1}";
			Vector3 toMarker = this.player.position - this.player.markerPosition.ToVector3();
			float distanceKm = toMarker.magnitude / 1000f;
			distanceText = string.Format(format, distanceKm.ToString("0.00"), this.distanceFormat);
		}
		this.lblDistance.Text = distanceText;
		// Exponential easing: at 60 fps t is about 0.083, so each frame closes roughly 8% of the
		// gap to the target zoom.
		this.zoomFactor = Mathf.Lerp(this.zoomFactor, this.zoom, 5f * Time.deltaTime);
		this.updateMapShader();
		this.updateMapObjects();
	}
	private void createMapArea()
	{
		if (GameManager.Instance.World == null || GameManager.Instance.World.GetLocalPlayer() == null)
		{
			return;
		}
		this.player = GameManager.Instance.World.GetLocalPlayer();
		this.windowIsOpen = true;
		this.sprBg.Material.SetTexture("_fowBorderStates", this.typeTexture);
		this.sprBg.Material.SetTexture("_fowTexture", this.fowTexture);
		this.sprBg.Size = new Vector2i(MapViewSize, MapViewSize);
	}
	private void updateFog()
	{
		// Clearing the set makes fowClearSurroundingFields repaint every known chunk inside the
		// new texture window.
		this.activeChunks.Clear();
		this.fowForceColorToChunks();
		this.fowClearSurroundingFields();
		if (GameManager.Instance.World.IsRemote())
		{
			// On a remote client the server is told the new centre, floored to integers, only when
			// it differs from the last one sent.
			if (!this.worldPos.Equals(this.worldPosCenter))
			{
				this.worldPos = this.worldPosCenter;
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageMapPosition(this.player.entityId, new Vector2i(Utils.Fastfloor(this.worldPosCenter.x), Utils.Fastfloor(this.worldPosCenter.y))), false);
			}
		}
	}
	private void fowForceColorToChunks()
	{
		// The fog buffer starts fully transparent; only known chunks get alpha stamped on below.
		Array.Clear(this.pixelsFow, 0, this.pixelsFow.Length);
		// Texture origin in world XZ: one texel per unit and one 16-texel cell per chunk key.
		int originX = (int)this.worldPosCenter.x - 1040;
		int originZ = (int)this.worldPosCenter.y - 1040;
		for (int i = 0; i < TextureSize; i += 16)
		{
			for (int j = 0; j < TextureSize; j += 16)
			{
				int chunkX = World.toChunkXZ(originX + i);
				int chunkZ = World.toChunkXZ(originZ + j);
				if (this.player.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX, chunkZ)))
				{
					if (!this.typeTextureAvail)
					{
						for (int k = 0; k < 16; k++)
						{
							for (int l = 0; l < 16; l++)
							{
								int pixelIndex = i + k + (j + l) * TextureSize;
								this.pixelsFow[pixelIndex] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 190);
							}
						}
					}
					else
					{
						// Bit 1 means chunk X+1 is known and bit 2 means chunk Z+1 is known. If
						// both are known, the state becomes 4 when the diagonal chunk is also
						// known, otherwise it stays 3. For example, only the X neighbour known
						// gives 1.
						int borderState = 0;
						borderState |= (this.player.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX + 1, chunkZ)) ? 1 : 0);
						borderState |= (this.player.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX, chunkZ + 1)) ? 2 : 0);
						if (borderState == 3)
						{
							borderState = ((!this.player.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX + 1, chunkZ + 1))) ? borderState : 4);
						}
						Color32[] borderPixels = this._borderStatePixels[borderState];
						// A mask may be larger than the 16-texel cell and spill into neighbouring
						// cells. The breaks stop it at the texture's far edges.
						for (int m = 0; m < this.fowSize; m++)
						{
							if (i + m >= TextureSize)
							{
								break;
							}
							for (int n = 0; n < this.fowSize; n++)
							{
								if (j + n >= TextureSize)
								{
									break;
								}
								float fowAlpha = this.pixelsFow[i + m + (j + n) * TextureSize].a;
								float borderAlpha = borderPixels[m + n * this.fowSize].r;
								// Overlapping stamps combine by keeping the larger alpha, which is
								// then capped at 190. For example, existing 120 and mask 200 give
								// 200, then 190.
								byte alpha = (byte)((!(fowAlpha > borderAlpha)) ? borderAlpha : fowAlpha);
								alpha = ((alpha < 190) ? alpha : (byte)190);
								this.pixelsFow[i + m + (j + n) * TextureSize].a = alpha;
							}
						}
					}
				}
			}
		}
		this.fowTexture.SetPixels32(this.pixelsFow);
		this.fowTexture.Apply();
		// Both textures are uploaded in full after the whole window has been processed.
		this.regenerateFow = true;
	}
	private void fowClearSurroundingFields()
	{
		int originX = (int)this.worldPosCenter.x - 1040;
		int originZ = (int)this.worldPosCenter.y - 1040;
		bool anyChunkDrawn = false;
		for (int i = 0; i < TextureSize; i += 16)
		{
			for (int j = 0; j < TextureSize; j += 16)
			{
				int chunkX = World.toChunkXZ(originX + i);
				int chunkZ = World.toChunkXZ(originZ + j);
				if (this.player.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(chunkX, chunkZ)))
				{
					long chunkKey = WorldChunkCache.MakeChunkKey(chunkX, chunkZ);
					if (!this.activeChunks.Contains(chunkKey))
					{
						// Only chunks not yet recorded in activeChunks are drawn;
						// drawChunkColorsToTexture records each one it draws.
						this.drawChunkColorsToTexture(i, j, chunkKey);
						anyChunkDrawn = true;
					}
				}
			}
		}
		// The colour texture is re-uploaded only if at least one chunk was painted this pass.
		if (anyChunkDrawn)
		{
			if (this.typeTexture != null && this.pixelsType != null)
			{
				this.typeTexture.SetPixels32(this.pixelsType);
				this.typeTexture.Apply();
			}
		}
	}
	private void drawChunkColorsToTexture(int posX, int posY, long chunkKey)
	{
		ushort[] mapColors = this.player.ChunkObserver.mapDatabase.GetMapColors(chunkKey);
		// Chunks with no colour data are skipped and not recorded, so a later pass tries them
		// again.
		if (mapColors == null)
		{
			return;
		}
		if (this.pixelsType == null)
		{
			return;
		}
		for (int i = 0; i < mapColors.Length; i++)
		{
			// Colours are laid out 16 per row. For example, entry 17 lands at column 1, row 1 of
			// the cell at (posX, posY).
			int pixelIndex = posX + i % 16 + (posY + i / 16) * TextureSize;
			this.pixelsType[pixelIndex] = Utils.FromColor5To32(mapColors[i]);
		}
		this.activeChunks.Add(chunkKey);
	}
	private void updateMapShader()
	{
		Vector3 bgPosition;
		// offset is the texel margin between the texture edge and a centred visible window, and
		// visibleFraction is that window's share of the texture. At zoomFactor 1: offset 872 and
		// fraction 336/2080 ≈ 0.1615.
		float offset = (2080f - 336f * this.zoomFactor) / 2f;
		float visibleFraction = 336f * this.zoomFactor / 2080f;
		Vector3 viewScale = new Vector3(visibleFraction, visibleFraction, 0f);
		// The fog position uses prevMapPos relative to worldPosCenter, because the fog texture is
		// built around that centre.
		float x = (offset + (this.prevMapPos.x - this.worldPosCenter.x)) / 2080f;
		float y = (offset + (this.prevMapPos.y - this.worldPosCenter.y)) / 2080f;
		Vector3 fowPlayerPos = new Vector3(x, y, 0f);
		Shader.SetGlobalVector("_fowPlayerPosition", new Vector4(fowPlayerPos.x, fowPlayerPos.y, viewScale.x, viewScale.y));
		// The background position uses the absolute prevMapPos, with no centre subtracted.
		x = (offset + this.prevMapPos.x) / 2080f;
		y = (offset + this.prevMapPos.y) / 2080f;
		bgPosition = new Vector3(x, y, 0f);
		Shader.SetGlobalVector("_fowBgPos", new Vector4(bgPosition.x, bgPosition.y, viewScale.x, viewScale.y));
	}
	private void OnMapViewByPlayerDrag(XUiController _sender, OnDragEventArgs _args)
	{
		Vector2 mousePositionDelta = _args.MousePositionDelta;
		float pixelRatioFactor = XUi.GetPixelRatioFactor();
		// Mouse movement is converted to world units through the UI pixel ratio, DragFactor and
		// the current zoom, then subtracted so the map follows the cursor.
		this.prevMapPos -= mousePositionDelta * pixelRatioFactor * DragFactor * this.zoomFactor;
		this.prevMapPos = GameManager.Instance.World.ClampToValidWorldPosForMap(this.prevMapPos);
		bool centerMoved = false;
		// Steps the texture centre in 16-unit jumps until it is less than 16 from prevMapPos. For
		// example, centre 1040 with prevMapPos 1075 takes two steps to 1072 and then rebuilds the
		// fog.
		while (this.worldPosCenter.x - this.prevMapPos.x >= 16f)
		{
			this.worldPosCenter.x -= 16f;
			centerMoved = true;
		}
		while (this.worldPosCenter.x - this.prevMapPos.x <= -16f)
		{
			this.worldPosCenter.x += 16f;
			centerMoved = true;
		}
		while (this.worldPosCenter.y - this.prevMapPos.y >= 16f)
		{
			this.worldPosCenter.y -= 16f;
			centerMoved = true;
		}
		while (this.worldPosCenter.y - this.prevMapPos.y <= -16f)
		{
			this.worldPosCenter.y += 16f;
			centerMoved = true;
		}
		if (centerMoved)
		{
			this.updateFog();
		}
		this.hideMapPopups();
	}
	private void OnMapViewByPlayerScrolled(XUiController _sender, OnScrollEventArgs _args)
	{
		// A positive scroll delta lowers the target, which zooms in. For example, zoomFactor 1
		// with delta 0.1 gives 0.4, which is clamped to 0.7.
		this.zoom = Utils.FastClamp(this.zoomFactor - _args.Delta * 6f, MinZoom, MaxZoom);
		if (_args.Delta < 0f)
		{
			Audio.Manager.PlayInsidePlayerHead("twitch_vote_card_29");
		}
		else
		{
			Audio.Manager.PlayInsidePlayerHead("twitch_vote_card_28");
		}
		this.hideMapPopups();
	}
	/// <summary>
	/// Creates the sprite once per key. On every call it resizes the sprite by the zoom scale,
	/// moves it to the object's view position and marks the key as seen.
	/// </summary>
	private void createOrUpdateMapObject(EnumMapObjectType type, long key, string _name, Vector3 _objectPosition, Vector3 _size, UnityEngine.Transform _prefabSprite)
	{
		UnityEngine.GameObject spriteObject = null;
		if (!this.mapObjectSprites.ContainsKey(key))
		{
			spriteObject = NGUITools.AddChild(this.uiTransformEntriesHolder.gameObject, _prefabSprite.gameObject);
			spriteObject.GetComponent<UISprite>().depth = 20;
			if (spriteObject)
			{
				spriteObject.name = _name;
				spriteObject.GetComponent<UISprite>().depth = 1;
				this.mapObjects[key] = new MapObject(type, _objectPosition, key, null, true);
				this.mapObjectSprites[key] = spriteObject;
			}
		}
		else
		{
			spriteObject = this.mapObjectSprites[key];
		}
		if (spriteObject != null)
		{
			float multFactorForScale = this.getMultFactorForScale();
			UISprite sprite = spriteObject.GetComponent<UISprite>();
			sprite.width = (int)(_size.x * multFactorForScale);
			sprite.height = (int)(_size.y * multFactorForScale);
			spriteObject.transform.localPosition = this.WorldPosToScreenPos(_objectPosition);
			spriteObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			bool added = this.mapObjectsLookedAt.Add(key);
		}
	}
	private float getMultFactorForScale()
	{
		// 1 / (2 × zoomFactor), clamped. For example, zoomFactor 1 gives 0.5, and 6.15 gives about
		// 0.081, which is raised to 0.15.
		return Utils.FastClamp(1f / (this.zoomFactor * 2f), 0.15f, 20f);
	}
	private void createOrUpdateMapObject(List<MapObject> mapObjectEntityList, bool _hasLookAt = false)
	{
		bool cursorOverObject = false;
		for (int i = 0; i < mapObjectEntityList.Count; i++)
		{
			MapObject mapObject = mapObjectEntityList[i];
			// The object type goes in the high 32 bits, so objects of different types with equal
			// keys get separate entries.
			long objectKey = (long)((int)mapObject.type) << 32 | mapObject.key;
			if (mapObject.IsMapIconEnabled())
			{
				UnityEngine.GameObject iconObject = null;
				UISprite iconSprite = null;
				// The icon is built only for a new key. Name label, size, colour, rotation and
				// position are refreshed every call.
				if (!this.mapObjectSprites.ContainsKey(objectKey))
				{
					iconObject = NGUITools.AddChild(this.uiTransformEntriesHolder.gameObject, this.prefabSpriteMapIcon);
					iconSprite = iconObject.transform.Find("Sprite").GetComponent<UISprite>();
					iconSprite.spriteName = mapObject.GetMapIcon();
					iconSprite.depth = mapObject.GetLayerForMapIcon();
					iconSprite.gameObject.GetComponent<TweenAlpha>().enabled = mapObject.IsMapIconBlinking();
					this.mapObjects[objectKey] = mapObject;
					this.mapObjectSprites[objectKey] = iconObject;
				}
				else
				{
					iconObject = this.mapObjectSprites[objectKey];
				}
				string shownName = (!mapObject.IsShowName()) ? null : mapObject.GetName();
				if (shownName != null)
				{
					UILabel nameLabel = iconObject.transform.Find("Label").GetComponent<UILabel>();
					nameLabel.text = shownName;
					nameLabel.gameObject.SetActive(true);
					nameLabel.color = mapObject.GetMapIconColor();
				}
				float multFactorForScale = this.getMultFactorForScale();
				iconSprite = iconObject.transform.FindChild("Sprite").GetComponent<UISprite>();
				Vector3 iconScale = mapObject.GetMapIconScale() * multFactorForScale;
				iconSprite.width = (int)(this.mapIconSize * iconScale.x);
				iconSprite.height = (int)(this.mapIconSize * iconScale.y);
				iconSprite.color = mapObject.GetMapIconColor();
				iconSprite.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, -mapObject.GetRotation().y);
				iconObject.transform.localPosition = this.WorldPosToScreenPos(mapObject.GetPosition());
				// The icon is shifted by half its size so its corner, not its centre, sits on the
				// object position.
				if (mapObject.IsCenterOnLeftBottomCorner())
				{
					iconObject.transform.localPosition += new Vector3((float)(iconSprite.width / 2), (float)(iconSprite.height / 2), 0f);
				}
				// Hover detection runs only for lists passed with _hasLookAt. The icon position is
				// flipped in y and offset by 20 units, then compared with the mouse within 30 view
				// units.
				if (_hasLookAt)
				{
					Vector3 iconScreenPos = this.WorldPosToScreenPos(mapObject.GetPosition());
					iconScreenPos.y = -iconScreenPos.y;
					iconScreenPos -= new Vector3(20f, 20f, 0f);
					Vector3 v = this.ScreenRawPosToScreenPos(Input.mousePosition);
					if (Utils.FastAbs((iconScreenPos - v).magnitude) < 30f)
					{
						if (!this.isCursorSet)
						{
							Cursor.SetCursor(this.cursorMapPOI, Vector2.zero, CursorMode.Auto);
							this.isCursorSet = true;
						}
						// The tooltip, and the waypoint selection for waypoints, change only when
						// the hovered name differs from the current tooltip, so they are not
						// redone every frame.
						if (XUiC_ToolTip.Current.ToolTip != mapObject.GetName())
						{
							if (!string.IsNullOrEmpty(mapObject.GetName()))
							{
								XUiC_ToolTip.Current.ToolTip = mapObject.GetName();
								if (mapObject is MapObjectWaypoint)
								{
									this.showWaypointWindow(((MapObjectWaypoint)mapObject).waypoint);
								}
							}
						}
						cursorOverObject = true;
					}
				}
				bool added = this.mapObjectsLookedAt.Add(objectKey);
			}
		}
		// Restores the cursor only for a hover-checked list in which no icon was under the mouse.
		if (_hasLookAt && !cursorOverObject && this.isCursorSet)
		{
			this.isCursorSet = false;
			Cursor.SetCursor(this.cursorMapNormal, Vector2.zero, CursorMode.Auto);
			XUiC_ToolTip.Current.ToolTip = string.Empty;
		}
	}
	protected virtual void updateMapObjects()
	{
		World world = GameManager.Instance.World;
		this.mapObjectsLookedAt.Clear();
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.Entity), false);
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.SleepingBag), false);
		// Only map markers get hover handling with the POI cursor and tooltip.
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.MapMarker), true);
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.Backpack), false);
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.Quest), false);
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.TreasureChest), false);
		this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.VendingMachine), false);
		// Supply drops are shown only while that game stat is enabled; otherwise their icons are
		// not seen and get removed below.
		if (GameStats.GetBool(EnumGameStats.AirDropMarker))
		{
			this.createOrUpdateMapObject(world.objectsOnMap.GetList(EnumMapObjectType.SupplyDrop), false);
		}
		// Removal is marked inside the loop and applied afterwards, so the collection being
		// enumerated is not changed mid-loop.
		foreach (long objectKey in this.mapObjects.Keys)
		{
			if (!this.mapObjectsLookedAt.Contains(objectKey))
			{
				this.mapObjects.MarkToRemove(objectKey);
				this.mapObjectSprites.MarkToRemove(objectKey);
			}
		}
		this.mapObjects.RemoveAllMarked(new DictionarySave<long, MapObject>.DictionaryRemoveCallback(this.RemoveMapObject));
		this.mapObjectSprites.RemoveAllMarked(new DictionarySave<long, UnityEngine.GameObject>.DictionaryRemoveCallback(this.RemoveMapObjectSprite));
		// The player's selected spawn point key is reset on every map update.
		this.player.selectedSpawnPointKey = -1L;
	}
	private Vector3 WorldPosToScreenPos(Vector3 _worldPos)
	{
		// At the view centre this returns (356, -356). For example, at zoomFactor 1 an object 168
		// units east gives 168 × 2.119 + 356 ≈ 712, the right edge of the view.
		return new Vector3((_worldPos.x - this.prevMapPos.x) * WorldToScreenFactor / this.zoomFactor + this.mapPosition.x, (_worldPos.z - this.prevMapPos.y) * WorldToScreenFactor / this.zoomFactor - this.mapPosition.y, 0f);
	}
	private Vector3 ScreenRawPosToScreenPos(Vector3 _screenPos)
	{
		// Measures the raw mouse position from the screen centre in UI units, then applies fixed
		// offsets, a y flip and a fixed scale to put it in the map view's frame.
		Vector3 screenPos = new Vector3(((float)(Screen.width / 2) - _screenPos.x) * -XUi.GetPixelRatioFactor(), (_screenPos.y - (float)(Screen.height / 2)) * XUi.GetPixelRatioFactor(), 0f);
		screenPos.x += 217f;
		screenPos.y -= 362f;
		screenPos.y = -screenPos.y;
		return screenPos * 0.9493333f;
	}
	private Vector3 ScreenPosToWorldPos(Vector3 _screenPos)
	{
		Vector3 screenPos = this.ScreenRawPosToScreenPos(_screenPos);
		// Reverses the world-to-view scale around mapPosition and prevMapPos. The y term is
		// negated because the screen conversion flips y, and the result's height is 0.
		return new Vector3((screenPos.x - this.mapPosition.x) / WorldToScreenFactor * this.zoomFactor + this.prevMapPos.x, 0f, -(screenPos.y - this.mapPosition.y) / WorldToScreenFactor * this.zoomFactor + this.prevMapPos.y);
	}
	private void setPlayerPos(Vector3 _screenPos)
	{
		Vector3 teleportPos = this.ScreenPosToWorldPos(_screenPos);
		// Teleports the player to the clicked XZ at height 180. Clearing activeChunks means the
		// next fog pass repaints every chunk.
		this.player.SetPosition(new Vector3(teleportPos.x, 180f, teleportPos.z));
		this.player.Respawn(RespawnType.Teleport);
		this.activeChunks.Clear();
	}
	private void OnMapClickedWithLeftButton(XUiController _sender, OnPressEventArgs _args)
	{
		this.hideMapPopups();
	}
	private void OnMapClickedWithRightButton(XUiController _sender, EventArgs e)
	{
		this.hideMapPopups();
		// Ctrl+right-click teleports when teleporting or the debug menu is enabled. Either way it
		// returns without opening the context menu.
		if (Input.GetKey(KeyCode.LeftControl))
		{
			if (GameStats.GetBool(EnumGameStats.IsTeleportEnabled) || GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled))
			{
				this.setPlayerPos(Input.mousePosition);
			}
			return;
		}
		// The click spot is stored so that OnSetWaypoint and OnWaypointCreated, called later from
		// the context menus, act on it rather than the current mouse position.
		this.screenPositionWhenClickedRightButton = Input.mousePosition;
		XUi.Instance.GetWindow("mapSetMarkerContextMenu").IsVisible = false;
		XUiV_Window window = XUi.Instance.GetWindow("mapContextMenu");
		window.Position = XUi.GetMouseXUIPosition();
		window.IsVisible = true;
	}
	private void OnMapHover(XUiController _sender, OnHoverEventArgs _args)
	{
		this.isOver = _args.IsOver;
	}
	private void btnShowSpawn_OnPress(XUiController _sender, EventArgs e)
	{
		if (this.player.SpawnPoints.Count == 0)
		{
			return;
		}
		this.PositionMapAt(this.player.SpawnPoints[0].ToVector3());
		this.hideMapPopups();
	}
	private void btnSetWaypoint_OnPress(XUiController _sender, EventArgs e)
	{
		this.PositionMapAt(this.player.GetPosition());
		this.hideMapPopups();
	}
	public void OnSetWaypoint()
	{
		this.player.markerPosition = World.worldToBlockPos(this.ScreenPosToWorldPos(this.screenPositionWhenClickedRightButton));
		this.hideMapPopups();
	}
	/// <summary>
	/// Must be called before OnWaypointCreated, which reads the icon name stored here.
	/// </summary>
	public void OnWaypointEntryChosen(string _iconName)
	{
		this._nameOfIconToUse = _iconName;
	}
	public void OnWaypointCreated(string _name)
	{
		Waypoint waypoint = new Waypoint();
		waypoint.pos = World.worldToBlockPos(this.ScreenPosToWorldPos(this.screenPositionWhenClickedRightButton));
		waypoint.icon = this._nameOfIconToUse;
		waypoint.name = _name;
		EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
		localPlayer.Waypoints.List.Add(waypoint);
		this.hideMapPopups();
		this.Parent.GetChildByType<XUiC_MapWaypointList>().UpdateWaypointsList(null);
		// The waypoint's map-object key is the list count after the add.
		MapObjectWaypoint item = new MapObjectWaypoint(localPlayer.Waypoints.List.Count, waypoint);
		GameManager.Instance.World.objectsOnMap.Add(item);
		this.showWaypointWindow(item.waypoint);
		Audio.Manager.PlayInsidePlayerHead("ui_waypoint_new");
	}
	private void wpTrackForQuest_OnPress(XUiController _sender, EventArgs e)
	{
		if (this.player.markerPosition == Vector3i.zero)
		{
			Audio.Manager.PlayInsidePlayerHead("ui_denied");
		}
		else
		{
			Audio.Manager.PlayInsidePlayerHead("ui_waypoint_new");
		}
		// Clears the marker either way; the denied sound plays only if no marker was set.
		this.player.markerPosition = Vector3i.zero;
	}
	private void showWaypointWindow(Waypoint _waypoint)
	{
		this.Parent.GetChildByType<XUiC_MapWaypointList>().SelectWaypoint(_waypoint);
	}
	private void hideMapPopups()
	{
		XUi.Instance.GetWindow("mapContextMenu").IsVisible = false;
		XUi.Instance.GetWindow("mapSetMarkerContextMenu").IsVisible = false;
		XUi.Instance.GetWindow("mapDescriptionWaypoint").IsVisible = false;
		XUi.Instance.GetWindow("mapDescriptionMap").IsVisible = false;
	}
	public void PositionMapAt(Vector3 _worldPos)
	{
		int x = (int)_worldPos.x;
		int z = (int)_worldPos.z;
		// The centre is chosen so that its value minus 1040 is a whole multiple of 16, which lines
		// the texture cells up with the chunk grid.
		this.worldPosCenter = new Vector2(World.toChunkXZ(x - 1040) * 16 + 1040, World.toChunkXZ(z - 1040) * 16 + 1040);
		this.prevMapPos = this.worldPosCenter;
		// Only the view point is clamped; the texture centre keeps its aligned value.
		this.prevMapPos = GameManager.Instance.World.ClampToValidWorldPosForMap(this.prevMapPos);
		this.updateFog();
	}
	/// <summary>
	/// Callback for RemoveAllMarked on mapObjects.
	/// </summary>
	private void RemoveMapObject(long _key)
	{
		this.mapObjects.Remove(_key);
	}
	private void RemoveMapObjectSprite(long _key)
	{
		// Destroys the icon's GameObject before dropping the entry.
		UnityEngine.Object.Destroy(this.mapObjectSprites[_key]);
		this.mapObjectSprites.Remove(_key);
	}
}
