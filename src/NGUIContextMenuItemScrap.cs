/*
 * Context menu entry that scraps the selected item through the crafting window's craftable item
 * list. It captures the item stack, empties its source slot, and opens the crafting window through
 * the inventory menu if it is not showing. It then passes the captured stack to ScrapItem and
 * returns true.
 */
using UnityEngine;
using Audio;
using System;
using System.Collections.Generic;

public class NGUIContextMenuItemScrap : ContextMenuItem
{
	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
			return true;
		// Captured before the slot is cleared so ScrapItem still receives the item.
		ItemStack itemStack = base.contextMenuManager.GetItemStack();
        Transform tf_Crafting = NGUIWindowManager.Instance.GetWindow (EnumNGUIWindow.Crafting);
		NGuiListCraftableItems craftableItems = tf_Crafting.Find ("List").GetComponent<NGuiListCraftableItems> ();
        NGuiInvGridCrafting localPlayerCrafting = tf_Crafting.Find ("Background/LocalPlayer").GetComponent<NGuiInvGridCrafting> ();

		//Clear slot of item from source
        this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, 0);
        this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
        this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, ItemStack.Empty.Clone());
        this.contextMenuManager.GetItemContainer().grid.UpdateContent();

        // A hidden crafting window is reached by closing all windows, opening the inventory menu
        // and pressing its crafting button; the Character window is then closed.
        if (!NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting))
        {
            GameManager.Instance.windowManager.CloseAllOpenWindows();
            GameManager.Instance.windowManager.Open(GUIWindowInventoryMenu.ID, true, false, true);
            NGuiInventoryMenu inventoryMenu = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InventoryMenu).Find("GameObject").GetComponent<NGuiInventoryMenu>();
            inventoryMenu.NGuiButtonOnClick(inventoryMenu.btnCrafting);
            
            NGUIWindowManager.Instance.Close(EnumNGUIWindow.Character);
        }
		// Called only after the window is open, with the list component looked up before any
		// window changes.
		craftableItems.ScrapItem (itemStack);
		return true;
	}

	protected override string GetIconSpriteName()
	{
		return "ba_Scrap";
	}

	protected override string GetText()
	{
		return Localization.Get("xuiContextmenuScrap", string.Empty);
	}
}
