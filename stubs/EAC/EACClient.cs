// Stands in for the anti-cheat client: it is never running here, so it lets nothing through (anti-cheat is never enabled).
using UnityEngine;

public class EACClient : MonoBehaviour
{
	public bool IsAntiCheatEnabled()
	{
		return false;
	}
}
