// Stands in for the NGUI library: NGUITools, helpers for objects and sounds; no sound is played.
using UnityEngine;

public static class NGUITools
{
	// Plays nothing: there is no audio, so no source is used.
	public static AudioSource PlaySound(AudioClip _clip)
	{
		return PlaySound(_clip, 1f, 1f);
	}

	public static AudioSource PlaySound(AudioClip _clip, float _volume, float _pitch)
	{
		return null;
	}

	// Instantiates the prefab under the parent with a reset local transform and the parent's layer.
	public static GameObject AddChild(GameObject _parent, GameObject _prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(_prefab);
		if (go != null && _parent != null)
		{
			Transform t = go.transform;
			t.parent = _parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = _parent.layer;
		}
		return go;
	}

	public static bool GetActive(GameObject _go)
	{
		return _go != null && _go.activeInHierarchy;
	}

	public static T FindInParents<T>(GameObject _go) where T : Component
	{
		if (_go == null)
		{
			return null;
		}
		for (Transform t = _go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}
}
