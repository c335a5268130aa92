using UnityEngine;

/// <summary>
/// The platform's kind of UserProfileManager; Init puts one in the scene (kept across levels).
/// </summary>
public abstract class UserProfileManager<T> : UserProfileManager where T : UserProfileManager<T>
{
	public static void Init()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(T)) == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<T>();
		}
	}
}
