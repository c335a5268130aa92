using UnityEngine;

public partial class NGuiInventoryMenu
{
	// The tab button of the shown screen gets the active colour, the other tab buttons white.
	private void colorizeButtonBackground(Transform _active)
	{
		foreach (Transform button in new Transform[] { btnCrafting, btnCharacter, btnInventory })
		{
			if (button != null)
			{
				button.GetComponentInChildren<UISprite>().color = button == _active ? activeColor : Color.white;
			}
		}
	}
}
