/*
 * Holds the waypoint icon choices, where the first child of each row is an entry. Init numbers the
 * rows by position and assigns icons in array order. Reset returns every entry to its
 * unhighlighted look each time the menu is opened.
 */
using UnityEngine;

public class XUiC_MapSubPopupList : XUiController
{
	private static string[] waypointIconNames = new string[]
	{
		"mapicon_waypoint",
		"mapicon_arrowmarker",
		"mapicon_campfire",
		"mapicon_graveicon",
		"mapicon_home",
		"mapicon_shoppingcart",
		"mapicon_question",
		"mapicon_star",
		"ui_game_symbol_shotgun",
		"ui_game_symbol_scope"
	};

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < children.Count; i++)
		{
			XUiController xUiController = children[i].Children[0];
			if (xUiController is XUiC_MapSubPopupEntry)
			{
				XUiC_MapSubPopupEntry xUiC_MapSubPopupEntry = (XUiC_MapSubPopupEntry)xUiController;
				xUiC_MapSubPopupEntry.SetIndex(i);
				// The modulo wraps around, so if there are more rows than names, icons repeat: row
				// 10 gets the first name and row 11 the second.
				xUiC_MapSubPopupEntry.SetSpriteName(waypointIconNames[i % waypointIconNames.Length]);
			}
		}
	}

	internal void Reset()
	{
		for (int i = 0; i < children.Count; i++)
		{
			XUiController xUiController = children[i].Children[0];
			if (xUiController is XUiC_MapSubPopupEntry)
			{
				XUiC_MapSubPopupEntry xUiC_MapSubPopupEntry = (XUiC_MapSubPopupEntry)xUiController;
				xUiC_MapSubPopupEntry.Reset();
			}
		}
	}
}
