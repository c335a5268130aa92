/*
 * Action row that drops the menu's item into the world and clears its grid slot.
 */
using UnityEngine;

public class NGUIContextMenuItemDrop : ContextMenuItem
{
	public NGUIContextMenuItemDrop() : base()
	{
	}

	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
		{
			return true;
		}

		this.contextMenuManager.GetItem().DropInWorld();

		// The slot is cleared in this order: count to 0, removal notice, an empty stack placed in
		// the slot, then a content refresh.
		this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, 0);
		this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
		this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, ItemStack.Empty.Clone());

		this.contextMenuManager.GetItemContainer().grid.UpdateContent();
		return true;
	}

	protected override string GetIconSpriteName()
	{
		return "ui_game_symbol_bomb";
	}

	protected override string GetText()
	{
		return "xuiContextMenuDrop";
	}
}
