/*
 * Hands out objects made from the prefabs under Resources, by prefab name. No caller gives
 * objects back, so the pool holds none and each object handed out is new.
 */
using UnityEngine;

public class GameObjectPool
{
	public static readonly GameObjectPool Instance = new GameObjectPool();

	/// <summary>
	/// A new inactive object of that prefab, unless _onlyPooled asks for a pooled one; null when
	/// there is none or no such prefab.
	/// </summary>
	public GameObject GetObjectForType(string _type, bool _onlyPooled)
	{
		GameObject prefab = _onlyPooled ? null : Resources.Load<GameObject>(_type);
		if (prefab == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(prefab);
		go.name = _type;
		go.SetActive(false);
		return go;
	}
}
