/*
 * Handles one entry in the map popup menu: it plays a click and shows the bright marker sprite
 * while the pointer is over it, then returns to dark grey when the pointer leaves.
 */
using UnityEngine;

public class XUiC_MapPopupEntry : XUiController
{
	public override void Init()
	{
		base.Init();
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		XUiV_Sprite xUiV_Sprite = (XUiV_Sprite)GetChildById("background").ViewComponent;
		if (xUiV_Sprite != null)
		{
			if (_e.IsOver)
			{
				Audio.Manager.PlayInsidePlayerHead("Misc/click_generic_2");
			}
			xUiV_Sprite.Color = (_e.IsOver ? new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue) : new Color32(64, 64, 64, byte.MaxValue));
			xUiV_Sprite.SpriteName = (_e.IsOver ? "ui_game_symbol_marker" : "menu_empty3px");
		}
		base.OnHovered(_e);
	}
}
