// Stands in for the anti-cheat server: it is never running here, so it lets nothing through (no user is ever registered as checked).
using UnityEngine;

public class EACServer : MonoBehaviour
{
	// Takes the game's ClientInfo (declared in src/, which this assembly cannot see); refuses every user.
	public bool RegisterUser(object _clientInfo, bool _authenticated)
	{
		return false;
	}
}
