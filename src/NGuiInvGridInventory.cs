/*
 * Binds an inventory grid to an Inventory object and keeps the two in step in both directions.
 * Edits in the grid are written into the inventory. Changes reported by the inventory reload the
 * grid through the base SetContent. isChangingItems is set around each write so the grid ignores
 * notifications caused by its own writes.
 */
using System;
using UnityEngine;

public class NGuiInvGridInventory : NGuiInvGrid, IInventoryChangedListener
{
    protected Inventory attachedInventory;
    private bool isChangingItems;

    public void SetInventory(Inventory _inventory)
    {
        // Moves the change listener from any earlier inventory to the new one, so only the current
        // inventory updates this grid.
        if (this.attachedInventory != null)
        {
            this.attachedInventory.RemoveChangeListener(this);
        }
        this.attachedInventory = _inventory;
        this.attachedInventory.AddChangeListener(this);
    }

    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        if (this.attachedInventory != null)
        {
            this.attachedInventory.SetItem(_idx, _itemStack);
        }
    }

    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        if (this.attachedInventory != null)
        {
            this.attachedInventory.SetItem(_idx, ItemValue.None.Clone(), 0);
        }
    }

    public override void UpdateContent()
    {
        if (this.attachedInventory != null)
        {
            for (int i = 0; i < this.items.Length; i++)
            {
                this.isChangingItems = true;
                this.attachedInventory.SetItem(i, this.items[i]);
                this.isChangingItems = false;
            }
        }
        base.UpdateContent();
    }

    public override void SetContent(ItemStack[] _items, bool _bResetPage)
    {
        if (this.attachedInventory != null)
        {
            // Only slots that differ are written; _items needs at least as many entries as the
            // grid has slots.
            for (int i = 0; i < this.items.Length; i++)
            {
                if (!this.items[i].Equals(_items[i]))
                {
                    this.isChangingItems = true;
                    this.attachedInventory.SetItem(i, _items[i]);
                    this.isChangingItems = false;
                }
            }
        }
        base.SetContent(_items, _bResetPage);
    }

    public void OnInventoryChanged(Inventory _inventory)
    {
        if (this.isChangingItems)
        {
            return;
        }
        // Calls the base method directly so the reload is not written back into the inventory.
        base.SetContent(ItemStack.Clone(_inventory.CloneItemStack()), false);
    }
}
