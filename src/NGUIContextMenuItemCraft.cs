/*
 * Action row that crafts the selected recipe the entered number of times. If the crafting window
 * is not already shown, it opens that window through the inventory menu first.
 */
using UnityEngine;

public class NGUIContextMenuItemCraft : NGUIContextMenuItemCountAction
{
	public NGUIContextMenuItemCraft() : base()
	{
	}

	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
		{
			return true;
		}

		if (this.contextMenuLevelCountInput.IsInputDisabled())
		{
			return false;
		}

		// A count of 0 falls through to false, which lets OnGUI try again.
		int _craftCount = this.contextMenuLevelCountInput.GetInputCount();
		Recipe _recipe = ContextMenuLevel.CraftData.selectedRecipe.recipe;
		if (_craftCount > 0)
		{
			// Closes other windows, opens the inventory menu, presses its crafting button and
			// closes the character window, so that the crafting list looked up below is shown.
			if (!NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting))
			{
				bool _ = GameManager.Instance.windowManager.CloseAllOpenWindows(null);
				GameManager.Instance.windowManager.Open(GUIWindowInventoryMenu.ID, true, false, true);
				NGuiInventoryMenu _menu = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InventoryMenu).Find("WindowContainer/InventoryCrafting").GetComponent<NGuiInventoryMenu>();
				_menu.NGuiButtonOnClick(_menu.btnCrafting);
				NGUIWindowManager.Instance.Close(EnumNGUIWindow.Character);
			}

			NGuiListCraftableItems _recipesComp = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).Find("WindowContainer/ListCraftables").GetComponent<NGuiListCraftableItems>();
			_recipesComp.CraftRecipe(_recipe, _craftCount);

			UIContextMenuManager.HideContextMenu();
			return true;
		}

		return false;
	}

	protected override string GetText()
	{
		return "xuiContextMenuCraft";
	}
}
