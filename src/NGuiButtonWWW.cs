/*
 * Clicking this widget passes url to Steam.User.OpenBrowser.
 */
using UnityEngine;

public class NGuiButtonWWW : MonoBehaviour
{
	public string url;
	protected void OnClick ()
	{
		Steam.User.OpenBrowser (url);
	}
}
