/*
 * Wires up the first map popup menu. Child 0 asks the map window to set a waypoint, and child 1
 * opens the icon sub-menu beside this popup. The sub-menu is placed 199 pixels right and 46 pixels
 * down. It is moved up if it would pass half the scaled screen height, and its entries are reset
 * to unhighlighted.
 */
using System;
using UnityEngine;

public class XUiC_MapPopupList : XUiController
{
	public override void Init()
	{
		base.Init();
		children[0].OnPress += new XUiEvent_OnPressEventHandler(setWaypoint_OnPress);
		children[1].OnPress += new XUiEvent_OnPressEventHandler(waypoint_OnPress);
	}

	private void setWaypoint_OnPress(XUiController _sender, EventArgs _e)
	{
        ((XUiC_MapArea)XUi.Instance.GetWindow("windowMap").Controller).OnSetWaypoint();
	}

	private void waypoint_OnPress(XUiController _sender, EventArgs _e)
	{
		if (_sender is XUiC_MapPopupEntry)
		{
			XUiV_Window window = XUi.Instance.GetWindow("mapContextMenu");
			float pixelRatioFactor = NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot);
			XUiV_Window subPopupWindow = XUi.Instance.GetWindow("windowMapSubPopupList");
			int yOffset = 46;
			subPopupWindow.Position = window.Position + new Vector2i(199, -yOffset);
			// Half the screen height in UI units; for example, 1080 pixels at a pixel ratio of 1
			// gives 540.
			float halfScreenHeight = (float)Screen.height / pixelRatioFactor / 2f;
			// With a sub-menu y of -146 and a list height of 300, this gives 446; adding 46 gives
			// 492, which is under 540, so the position is kept.
			float subMenuBottom = Mathf.Abs(subPopupWindow.Position.y - ViewComponent.Size.y);
			if (subMenuBottom + (float)yOffset > halfScreenHeight)
			{
				// Realigns the sub-menu to this list's own height, minus 16, while keeping its x
				// position.
				subPopupWindow.Position = new Vector2i(subPopupWindow.Position.x, -(ViewComponent.Size.y - 16));
			}
			subPopupWindow.IsVisible = true;
			subPopupWindow.Controller.GetChildByType<XUiC_MapSubPopupList>().Reset();
		}
	}
}
