/*
 * Places a marker on a circular compass for each map object that reports itself as on the compass,
 * rotated to point from the local player toward it. Every frame, Update rebuilds objectsOnMapAlive
 * from four map object groups through updateSingleGroup. That method creates a marker the first
 * time a key is seen and repositions and recolours existing markers. Keys not seen this frame are
 * marked in both dictionaries and removed afterwards, and the sprite callback destroys the
 * marker's GameObject.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NGuiCompass : MonoBehaviour
{
	public Transform CompassMarkerPrefab;
	public Transform CompassSubgroup;

	public float CompassSize;

	public Color FriendDotColor;

	/// <summary>
	/// Both dictionaries use the same combined type/key hash, so an object and its marker are added
	/// and removed together.
	/// </summary>
	protected DictionarySave<long, MapObject> keyToMapObject = new DictionarySave<long, MapObject>();
	protected DictionarySave<long, GameObject> keyToSprite = new DictionarySave<long, GameObject>();

	protected HashSet<long> objectsOnMapAlive = new HashSet<long>();

	private GameManager gameManager;

	public void Start ()
	{
		gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
	}

	public void Update ()
	{
		// Nothing runs until a world and a local player exist; Start must have found a GameManager
		// first.
		if (gameManager.World == null || (UnityEngine.Object)gameManager.World.GetLocalPlayer() ==(UnityEngine.Object)null) {
			return;
		}
		if (CompassMarkerPrefab == null || CompassSubgroup == null) {
			return;
		}
		EntityPlayer entityPlayer = gameManager.World.GetLocalPlayer();

		// Update current objects
		objectsOnMapAlive.Clear();
		updateSingleGroup(entityPlayer, gameManager.World.objectsOnMap.GetList(EnumMapObjectType.SleepingBag));
		updateSingleGroup(entityPlayer, gameManager.World.objectsOnMap.GetList(EnumMapObjectType.Entity));
		updateSingleGroup(entityPlayer, gameManager.World.objectsOnMap.GetList(EnumMapObjectType.MapMarker));
		updateSingleGroup(entityPlayer, gameManager.World.objectsOnMap.GetList(EnumMapObjectType.Backpack));

		// Delete unused objects
		foreach(long key in keyToMapObject.Keys) {
			if(!objectsOnMapAlive.Contains(key)) {
				keyToMapObject.MarkToRemove(key);
				keyToSprite.MarkToRemove(key);
			}
		}
		// Removal is deferred until after the loop over Keys, and each callback receives one
		// marked key.
		keyToMapObject.RemoveAllMarked(doRemoveFromKeyList);
		keyToSprite.RemoveAllMarked(doRemoveFromSpriteList);
	}

	private void updateSingleGroup(EntityPlayer player, List<MapObject> objectList)
	{
		var playerPos = player.position;
		for(int i=0; i<objectList.Count; i++) {
			var mapObject = objectList[i];
			
			if(!mapObject.IsOnCompass()) continue;

			// Type fills the upper 32 bits and key the lower bits. For example, type 2 and key 5
			// give 8589934597, so equal keys of different types stay distinct.
			long hash = ((long) mapObject.type << 32) | mapObject.key;
			GameObject go = null;
			GameObject icon = null;
			if(!keyToSprite.ContainsKey(hash)) {
				go = NGUITools.AddChild(CompassSubgroup.gameObject, CompassMarkerPrefab.gameObject);
				icon = go.transform.FindChild("sprObjective").gameObject;
				// The icon name is set only when the marker is created, while the colour below is
				// refreshed every frame.
				icon.GetComponent<UISprite>().spriteName = mapObject.GetCompassIcon();
				keyToMapObject[hash] = mapObject;
				keyToSprite[hash] = go;
			}
			else {
				go = keyToSprite[hash];
				icon = go.transform.FindChild("sprObjective").gameObject;
			}

			var sprite = icon.GetComponent<UISprite>();
			sprite.color = mapObject.GetMapIconColor();

			// Only x and z are used, so height is ignored. For example, an offset of (3, 4)
			// normalizes to (0.6, 0.8), and with CompassSize 100 the marker sits at (60, 80). A
			// zero offset normalizes to zero and puts the marker at the centre.
			Vector3 dirToMarkerV3 = mapObject.GetPosition() - playerPos;
			var dirToMarker = new Vector2(dirToMarkerV3.x, dirToMarkerV3.z);
			dirToMarker.Normalize();
			dirToMarker *= CompassSize;
			go.transform.localPosition = new Vector3(dirToMarker.x, dirToMarker.y, 0);
			// Atan2 gives radians, 57.29578 converts them to degrees, and 90 is added. For
			// example, direction (0, 1) gives 90 + 90 = 180.
			go.transform.localEulerAngles = new Vector3(0, 0, 90 + Mathf.Atan2(dirToMarker.y,dirToMarker.x) * 57.29578f);
			objectsOnMapAlive.Add(hash);
		}
	}

	private void doRemoveFromKeyList(long key)
	{
		keyToMapObject.Remove(key);
	}

	
	/// <summary>
	/// Reads the GameObject from keyToSprite before removing the entry, so the destroy must come
	/// before the Remove.
	/// </summary>
	private void doRemoveFromSpriteList(long key)
	{
		// Destroy game object here
		UnityEngine.Object.Destroy(keyToSprite[key]);
		keyToSprite.Remove(key);
	}
}
