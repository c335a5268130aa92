using UnityEngine;

public partial class MonoGameBrowserServerRow
{
	private void EnableChildren()
	{
		setChildrenActive(true);
	}

	private void DisableChildren()
	{
		setChildrenActive(false);
	}

	private void setChildrenActive(bool _bActive)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(_bActive);
		}
	}

	// The server's details have arrived: the row shows them.
	private void ShowDetailedInfo()
	{
		SetGameInfo(gameServerInfo);
	}
}
