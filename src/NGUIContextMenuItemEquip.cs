/*
 * Action row that swaps the menu's item with the player's focused inventory slot. The menu's stack
 * is moved into that slot and made the held item. The stack that was there before goes back into
 * the grid slot or, for other grids, into the bag, the inventory or the world.
 */
using UnityEngine;

public class NGUIContextMenuItemEquip : ContextMenuItem
{
	public NGUIContextMenuItemEquip() : base()
	{
	}

	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
		{
			return true;
		}

		EntityPlayerLocal _player = GameManager.Instance.World.GetLocalPlayer();
		Inventory _inventory = _player.inventory;
		int _itemIndex = _inventory.GetFocusedItemIdx();
		// Cloned before the slot is overwritten below.
		ItemStack _newItemStack = _inventory.GetItem(_itemIndex).Clone();

		ItemStack _oldItemStack = this.contextMenuManager.GetItemStack();

		this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, 0);
		this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
		this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, ItemStack.Empty.Clone());
		this.contextMenuManager.GetItemContainer().grid.UpdateContent();

		// The focused slot holds this stack until the menu's stack is put there further down;
		// OnUpdate applies each change.
		_inventory.SetItem(_itemIndex, new ItemStack(new ItemValue(1, false), int.MaxValue));
		_inventory.OnUpdate();

		if (!_newItemStack.IsEmpty())
		{
			// Only a grid object named WindowContainer, or a quick-access grid, takes the old item
			// into the freed slot.
			if (this.contextMenuManager.GetItemContainer().grid.gameObject.name.Equals("WindowContainer") || this.contextMenuManager.GetItemContainer().grid is NGuiInvGridQuickAccess)
			{
				this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, _newItemStack.count);
				this.contextMenuManager.GetItemContainer().grid.OnItemAdded(this.contextMenuManager.GetItemContainer().Index, _newItemStack);
				this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, _newItemStack);
				this.contextMenuManager.GetItemContainer().grid.UpdateContent();
			}
			else
			{
				// Fallback order: bag, then inventory, then a server-side drop at the player's
				// position.
				if (!_player.bag.AddItem(_newItemStack))
				{
					if (!_player.inventory.AddItem(_newItemStack))
					{
						GameManager.Instance.ItemDropServer(_newItemStack, _player.GetPosition(), new Vector3(.5f, 0f, .5f), -1, 60f);
					}
				}
			}
		}

		_inventory.SetItem(_itemIndex, _oldItemStack);
		_inventory.OnUpdate();
		// Focus stays on the same slot, which now holds the equipped stack.
		_inventory.SetHoldingItemIdx(_itemIndex);

		PlayPlaceSound(this.contextMenuManager.GetItemContainer().grid as NGuiInvGrid);

		return true;
	}

	protected override string GetIconSpriteName()
	{
		return "ui_game_symbol_equip";
	}

	protected override string GetText()
	{
		return "xuiContextMenuEquip";
	}
}
