/*
 * A click sets the server list's sort column to this header's column.
 */
using UnityEngine;

public class MonoGameBrowserHeaderSort : MonoBehaviour
{	
	public MonoGameBrowserServerList serverListController;

	public MonoGameBrowserServerList.ServerRowColumns columnName;
	
	protected void OnClick ()
	{
		serverListController.SortColumn = columnName;
	}
}
