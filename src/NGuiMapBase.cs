using System;
using UnityEngine;

/// <summary>
/// A map of the world around mapMiddlePos (world x, z) shown on the MapTexture widget, zoomed by
/// zoomScale. Dragging moves it, the wheel and the zoom buttons zoom it (towards
/// targetZoomScale, 0 while no zoom runs). MapTextureSize texture pixels (DTM: blocks) are shown
/// on MapOnScreenSize screen pixels at zoom 1. The local player's marker follows the player.
/// </summary>
public class NGuiMapBase : MonoBehaviour, INGuiButtonOnClick
{
	[Serializable]
	public class MapData
	{
		public Texture2D[] fowMasks = new Texture2D[0];

		public Transform btnZoomIn;

		public Transform btnZoomOut;

		public AudioClip OpeningSound;
	}

	public MapData mapData = new MapData();

	public Transform btnAddMapMarker;

	protected GameManager gameManager;

	protected World world;

	protected EntityPlayerLocal localPlayer;

	protected bool bMapInitialized;

	protected Vector2 mapMiddlePos;

	protected float MapTextureSize = 1f;

	protected float MapDTMSize = 1f;

	protected float MapOnScreenSize = 1f;

	protected float dragFactorSizeOfMap = 1f;

	protected float factorScreenSizeToDTM = 1f;

	protected float factorDTMToMapTexture = 1f;

	protected float factorScreenToMapTexture = 1f;

	protected UITexture uiTexture;

	protected float zoomScale = 1f;

	protected float targetZoomScale;

	protected bool bDrawLocalPlayer = true;

	protected bool bAllowSelecting = true;

	protected int spriteScale = 1;

	protected virtual void Awake()
	{
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
	}

	protected virtual void OnEnable()
	{
		resetToDefaultZoomScale();
		initializeMap();
	}

	protected virtual void OnDisable()
	{
		targetZoomScale = 0f;
	}

	protected virtual void Update()
	{
		if (!bMapInitialized)
		{
			initializeMap();
			if (!bMapInitialized)
			{
				return;
			}
		}
		if (targetZoomScale > 0f)
		{
			zoomScale = Mathf.Lerp(zoomScale, targetZoomScale, Mathf.Min(1f, Time.deltaTime * 10f));
			if (Mathf.Abs(zoomScale - targetZoomScale) < 0.001f)
			{
				zoomScale = targetZoomScale;
				targetZoomScale = 0f;
			}
		}
		positionMap();
		updateMapObjects();
	}

	protected virtual void resetToDefaultZoomScale()
	{
		zoomScale = 1f;
		targetZoomScale = 0f;
	}

	protected virtual void initializeMap()
	{
		if (gameManager == null || gameManager.World == null || gameManager.World.GetLocalPlayer() == null)
		{
			return;
		}
		world = gameManager.World;
		localPlayer = world.GetLocalPlayer();
		uiTexture = transform.FindInChilds("MapTexture").GetComponent<UITexture>();
		bMapInitialized = true;
	}

	// The window shows the part of the texture around mapMiddlePos that the zoom takes in.
	protected virtual void positionMap()
	{
		float shown = zoomScale * MapDTMSize * factorDTMToMapTexture / MapTextureSize;
		Vector3 offset = new Vector3(0.5f - shown / 2f, 0.5f - shown / 2f, 0f);
		setShaderParameters(offset, Vector3.zero, new Vector3(shown, shown, 0f));
	}

	protected virtual void setShaderParameters(Vector3 _offset, Vector3 _rotation, Vector3 _scale)
	{
		uiTexture.uvRect = new Rect(_offset.x, _offset.y, _scale.x, _scale.y);
	}

	protected virtual void teleportPlayerOnMap(Vector3 _screenPosition)
	{
		Vector3 pos = screenPosToWorldPos(_screenPosition);
		localPlayer.SetPosition(new Vector3(pos.x, localPlayer.GetPosition().y, pos.z));
	}

	// The world position under a screen position, the map being centred on the screen.
	protected Vector3 screenPosToWorldPos(Vector3 _screenPosition)
	{
		float blocksPerPixel = zoomScale / factorScreenSizeToDTM;
		return new Vector3(mapMiddlePos.x + (_screenPosition.x - Screen.width / 2f) * blocksPerPixel, 0f, mapMiddlePos.y + (_screenPosition.y - Screen.height / 2f) * blocksPerPixel);
	}

	// Puts the local player's marker (the texture's child "LocalPlayer") where the player stands.
	protected void updateMapObjects()
	{
		Transform marker = uiTexture.transform.Find("LocalPlayer");
		if (marker == null)
		{
			return;
		}
		marker.gameObject.SetActive(bDrawLocalPlayer);
		Vector3 pos = localPlayer.GetPosition();
		float pixelsPerBlock = factorScreenSizeToDTM / zoomScale;
		marker.localPosition = new Vector3((pos.x - mapMiddlePos.x) * pixelsPerBlock, (pos.z - mapMiddlePos.y) * pixelsPerBlock, 0f);
		marker.localRotation = Quaternion.Euler(0f, 0f, -localPlayer.rotation.y);
		marker.localScale = Vector3.one * spriteScale;
	}

	// Clicking the map (where selecting is allowed, in edit mode) moves the player there.
	protected void OnClick()
	{
		if (bAllowSelecting && bMapInitialized && gameManager.IsEditMode())
		{
			teleportPlayerOnMap(Input.mousePosition);
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		mapMiddlePos -= delta * dragFactorSizeOfMap * zoomScale;
	}

	protected void OnScroll(float _delta)
	{
		OnScrollWheel(_delta);
	}

	protected virtual void OnScrollWheel(float _delta)
	{
		targetZoomScale = Mathf.Clamp(zoomScale - _delta, 0.1f, 2f);
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == mapData.btnZoomIn)
		{
			OnScrollWheel(0.25f * zoomScale);
		}
		else if (_t == mapData.btnZoomOut)
		{
			OnScrollWheel(-0.25f * zoomScale);
		}
	}
}
