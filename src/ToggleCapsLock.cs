/*
 * Static lock-key queries; each one always reports its key as off.
 */
using UnityEngine;

public class ToggleCapsLock : MonoBehaviour
{
	public static bool GetCapsLock()
	{
		return false;
	}

	public static bool GetNumLock()
	{
		return false;
	}

	public static bool GetScrollLock()
	{
		return false;
	}
}
