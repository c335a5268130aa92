using UnityEngine;

/// <summary>
/// Prepares models on a dedicated server, where nothing is drawn: renderers and animators are
/// switched off.
/// </summary>
public static class ServerHelper
{
	public static void SetupForServer(GameObject _go)
	{
		foreach (Renderer renderer in _go.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = false;
		}
		foreach (Animator animator in _go.GetComponentsInChildren<Animator>())
		{
			animator.enabled = false;
		}
	}
}
