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
			XUiV_Window window2 = XUi.Instance.GetWindow("windowMapSubPopupList");
			int value = 46;
			window2.Position = window.Position + new Vector2i(199, -value);
			// Half the screen height in UI units; for example, 1080 pixels at a pixel ratio of 1
			// gives 540.
			float num = (float)Screen.height / pixelRatioFactor / 2f;
			// With a sub-menu y of -146 and a list height of 300, this gives 446; adding 46 gives
			// 492, which is under 540, so the position is kept.
			float num2 = Mathf.Abs(window2.Position.y - ViewComponent.Size.y);
			if (num2 + (float)value > num)
			{
				// Realigns the sub-menu to this list's own height, minus 16, while keeping its x
				// position.
				window2.Position = new Vector2i(window2.Position.x, -(ViewComponent.Size.y - 16));
			}
			window2.IsVisible = true;
			window2.Controller.GetChildByType<XUiC_MapSubPopupList>().Reset();
		}
	}
}
