/*
 * Context menu entry that equips the selected item into the matching slot of the Character window,
 * swapping out anything already worn. The window is shown for the operation if hidden and hidden
 * again afterwards. The first equipment grid whose slot name matches the item's UI slot, ignoring
 * case, gets a copy of the stack, and its previous contents move to the source slot.
 */
using UnityEngine;
using Audio;
using System;

public class NGUIContextMenuItemWear : ContextMenuItem
{
	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
			return true;
		ItemStack itemStack = base.contextMenuManager.GetItemStack();
		NGuiWdwCharacter equipWindow = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).GetComponent<NGuiWdwCharacter>();
		bool chracterRegistered = false;
		// Only a window shown here is hidden again at the end, so an already open window stays
		// open.
		if (!NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Character))
		{
			NGUIWindowManager.Instance.Show(EnumNGUIWindow.Character, true);
			chracterRegistered = true;
		}
		NGuiInvGridEquipment[] equipmentSlots = equipWindow.EquipmentSlots;
		EntityPlayerLocal player = GameManager.Instance.World.GetLocalPlayer();
		for (int i = 0; i < equipmentSlots.Length; i++)
		{
			// Slot names are compared case-insensitively; if none matches, nothing moves and the
			// action still returns true.
			if (equipmentSlots[i].UISlotName.ToLower() == NGuiInvGridEquipment.GetUISlot(itemStack.itemValue.type).ToLower())
			{
                //Clear slot of item from source
                this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, 0);
                this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
                this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, ItemStack.Empty.Clone());
                this.contextMenuManager.GetItemContainer().grid.UpdateContent();
				//Add existing item (if any) to source slot
				ItemStack existingItem;
				// The worn item is cloned into the source slot, turning the equip into a swap;
				// with an empty equipment slot the source simply stays empty.
				if (!equipmentSlots[i].IsItemStackEmpty())
				{
					existingItem = equipmentSlots[i].GetItemStack()[0].Clone();
					this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, existingItem.count);
					this.contextMenuManager.GetItemContainer().grid.OnItemAdded(this.contextMenuManager.GetItemContainer().Index, existingItem);
					this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, existingItem);
                    this.contextMenuManager.GetItemContainer().grid.UpdateContent();
				}
				// A fresh stack with the same count goes into index 0, the slot this code reads
				// and writes on equipment grids.
				ItemStack newItem = new ItemStack (itemStack.itemValue.Clone(), itemStack.count);
				equipmentSlots[i].OnItemCountChanged (0, newItem.count);
				equipmentSlots[i].OnItemAdded(0, newItem);
				equipmentSlots[i].SetItemInSlot(0, newItem);
				equipmentSlots[i].UpdateContent();
				this.PlayPlaceSound(equipmentSlots[i]);
				break;
			}
		}
		if (chracterRegistered) 
		{
			NGUIWindowManager.Instance.Show(EnumNGUIWindow.Character, false);
		}
		return true;
	}

	protected override string GetIconSpriteName()
	{
		return "ba_Equip";
	}

	protected override string GetText()
	{
		return Localization.Get("xuiContextmenuEquip", string.Empty);
	}
}
