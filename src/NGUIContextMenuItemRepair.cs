/*
 * Context menu entry that repairs the selected item by moving it and the needed repair materials
 * into the crafting grid and starting a craft. The item class's repair tools and the item's wear
 * decide how many of each material are needed. The bag is searched first, and quick access slots 0
 * to 6 only when the bag alone is short. If every material is covered, the item leaves its slot,
 * the crafting window opens if hidden, and materials are drawn from bag then quick access;
 * otherwise a tooltip lists the materials and false is returned.
 */
using UnityEngine;
using Audio;
using System;
using System.Collections.Generic;

public class NGUIContextMenuItemRepair : ContextMenuItem
{
	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
			return true;
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer ();
		NGuiInvGrid grid = this.contextMenuManager.GetItemContainer ().grid;
		ItemValue controledItemValue = this.contextMenuManager.GetItemStack ().itemValue.Clone ();
		ItemClass itemClass = ItemClass.GetForId (controledItemValue.type);
		List<ItemClass> repairItemClasses = new List<ItemClass> ();
		List<int> repairItemCount = new List<int> ();
		if(itemClass.RepairTools != null)
		{
			if (itemClass.RepairTools.Length > 0) 
			{
				for (int i = 0; i < itemClass.RepairTools.Length; i++) 
				{
					ItemClass repairItemClass = ItemClass.GetItemClass (itemClass.RepairTools[i].Value);
					if (repairItemClass != null) 
					{
						// repairItemClasses and repairItemCount are filled together, so index t in
						// one matches index t in the other; tools whose class is not found are
						// skipped in both.
						repairItemClasses.Add (repairItemClass);
						int maxDurabilityPart = controledItemValue.UseTimes;
						// For items with parts, wear is the highest UseTimes among non-null parts
						// rather than the item's own UseTimes.
						if (itemClass.HasParts) 
						{
							int maxPartUseTimes = 0;
							for (int p = 0; p < controledItemValue.Parts.Length; p++) 
							{
								if (controledItemValue.Parts [p] == null)
									continue;
								if (controledItemValue.Parts [p].UseTimes > maxPartUseTimes)
									maxPartUseTimes = controledItemValue.Parts [p].UseTimes;
							}
							maxDurabilityPart = maxPartUseTimes;
						}
						// Need per tool is ceil(wear / RepairAmount), for example parts at 120 and
						// 250 with RepairAmount 100 give ceil(2.5) = 3.
						repairItemCount.Add (Convert.ToInt32 (Math.Ceiling (((float)maxDurabilityPart) / ((float)repairItemClass.RepairAmount.Value))));
					}
				}
			}
		}
		// Without any usable repair tool, an error is logged and true is returned with the item
		// untouched.
		if (repairItemClasses.Count == 0) {
			Log.Error ("ItemClass with Id: " + itemClass.Id.ToString () + ", Name " + itemClass.Name + " is not repairable or is missing information.");
			return true;
		}
		//Populate arays with repair items count
		//Slots in Bag
		Dictionary<int, List<int>> bagSlotsByType = new Dictionary<int, List<int>>();
		Dictionary<int, int> bagCount = new Dictionary<int, int> ();
        ItemStack[] bagStack = localPlayer.bag.invGrid.GetItemStack ();
		for (int i = 0; i < bagStack.Length; i++) 
		{
			for (int t = 0; t < repairItemClasses.Count; t++) 
			{
				if (bagStack [i].itemValue.type == repairItemClasses [t].Id) 
				{
					if (!bagSlotsByType.ContainsKey (repairItemClasses [t].Id))
						bagSlotsByType.Add (repairItemClasses [t].Id, new List<int>());
					if (!bagCount.ContainsKey (repairItemClasses [t].Id))
						bagCount.Add (repairItemClasses [t].Id, 0);
					// Slots are collected only until the running count reaches the need, so the
					// last one can overshoot; a need of 3 with bag stacks of 2 and 5 records both
					// slots and counts 7.
					if (bagCount [repairItemClasses [t].Id] < repairItemCount [t]) 
					{
						bagSlotsByType[repairItemClasses [t].Id].Add(i);
						bagCount [repairItemClasses [t].Id] += bagStack [i].count;
					}
				}
			}
		}
		//Check if Bag has enough resources
		bool hasItemsInBagToRepair = true;
		for (int b = 0; b < repairItemClasses.Count; b++) 
		{
			if (bagCount.ContainsKey (repairItemClasses [b].Id)) 
			{
				if (bagCount [repairItemClasses [b].Id] >= repairItemCount [b]) 
				{
					continue;
				}
			}
			hasItemsInBagToRepair = false;
			break;
		}

		//Slots in QuickAccess
		Dictionary<int, List<int>> quickAccSlotsByType = new Dictionary<int, List<int>>();
		Dictionary<int, int> quickAccCount = new Dictionary<int, int> ();
		//Check QuickAccess for repair items if Bag does not have enough
		if (!hasItemsInBagToRepair) 
		{
			// Quick access is scanned only when the bag alone falls short, and covers slots 0 to
			// 6.
			for (int i = 0; i < 7; i++)
			{
				ItemStack repItem = localPlayer.inventory.GetItem (i);
				for (int t = 0; t < repairItemClasses.Count; t++) 
				{
					if (repItem.itemValue.type == repairItemClasses [t].Id) 
					{
						if (!quickAccSlotsByType.ContainsKey (repairItemClasses [t].Id))
							quickAccSlotsByType.Add (repairItemClasses [t].Id, new List<int>());
						if (!quickAccCount.ContainsKey (repairItemClasses [t].Id))
							quickAccCount.Add (repairItemClasses [t].Id, 0);
						if (quickAccCount [repairItemClasses [t].Id] < repairItemCount [t]) 
						{
							quickAccSlotsByType[repairItemClasses [t].Id].Add(i);
							quickAccCount [repairItemClasses [t].Id] += repItem.count;
						}
					}
				}
			}
		}
		//Check if QuickAccess has enough resources
		bool[] hasEnoughItems = new bool[repairItemClasses.Count];
		for (int q = 0; q < repairItemClasses.Count; q++)
		{
			int haveItems = 0;
			if (bagCount.ContainsKey (repairItemClasses [q].Id)) 
			{
				haveItems += bagCount [repairItemClasses [q].Id];
			}
			if (quickAccCount.ContainsKey (repairItemClasses [q].Id)) 
			{
				haveItems += quickAccCount [repairItemClasses [q].Id];
			}
			// Bag and quick access counts are summed per material, so a need of 5 is met by 3 in
			// the bag and 2 on the bar.
			hasEnoughItems[q] = haveItems >= repairItemCount [q];
		}
		bool canRepair = true;
		for (int c = 0; c < hasEnoughItems.Length; c++) 
		{
			if (!hasEnoughItems[c]) 
			{
				canRepair = false;
				break;
			}
		}
		//If canRepair = true take resources from  bag/quickaccess/(non equipped but in inventory?)
		if (canRepair) 
		{
			//Set source slot to empty (remove item)
			NGuiInvGridCrafting localPlayerCraftingInv = NGUIWindowManager.Instance.GetWindow (EnumNGUIWindow.Crafting).Find ("Background/LocalPlayer").GetComponent<NGuiInvGridCrafting> ();
            // The item leaves its source slot before the crafting window is opened and filled.
            grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, 0);
            grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
            grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, ItemStack.Empty.Clone());
            grid.UpdateContent();

            // A hidden crafting window is reached by closing all windows, opening the inventory
            // menu and pressing its crafting button, then closing the Character window.
            if (!NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting))
            {
                GameManager.Instance.windowManager.CloseAllOpenWindows(null, false);
                GameManager.Instance.windowManager.Open(GUIWindowInventoryMenu.ID, true, false, true);
                NGuiInventoryMenu inventoryMenu = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InventoryMenu).Find("GameObject").GetComponent<NGuiInventoryMenu>();
                inventoryMenu.NGuiButtonOnClick(inventoryMenu.btnCrafting);

                NGUIWindowManager.Instance.Close(EnumNGUIWindow.Character);
            }
			localPlayerCraftingInv.putItemsBackInBagAndQuickAccess ();
			//Add repaired item to crafting inv. slot
			int repToSlot = (int)((float)localPlayerCraftingInv.col * (float)localPlayerCraftingInv.row * 0.5f);
			ItemStack repStack = new ItemStack (controledItemValue, 1);
			localPlayerCraftingInv.OnItemCountChanged (repToSlot, repStack.count);
			localPlayerCraftingInv.OnItemAdded (repToSlot, repStack);
			localPlayerCraftingInv.SetItemInSlot (repToSlot, repStack);
			localPlayerCraftingInv.UpdateContent ();
			//Add items to crafting inv. slot
			for (int m = 0; m < repairItemClasses.Count; m++)
			{
				// Materials fill slots from 0 upward, skipping the repaired item's slot; with
				// repToSlot 4, material 4 goes to slot 5.
				int targetSlot = (m >= repToSlot) ? (m + 1) : m;
				int needItems = repairItemCount [m];
				if (bagSlotsByType.ContainsKey (repairItemClasses [m].Id)) 
				{
					for (int j = 0; j < bagSlotsByType [repairItemClasses [m].Id].Count && needItems > 0; j++) 
					{
						ItemStack stack = bagStack [bagSlotsByType [repairItemClasses [m].Id] [j]];
						int tak_item_amount = stack.count < needItems ? stack.count : needItems;
						// Each write replaces the target slot with the total taken so far for this
						// material: a need of 3 from stacks of 2 and 5 writes 2, then 3, leaving
						// the second stack at 4.
						ItemStack takStack = new ItemStack (stack.itemValue.Clone (), repairItemCount [m] - needItems + tak_item_amount);
						localPlayerCraftingInv.OnItemCountChanged (targetSlot, takStack.count);
						localPlayerCraftingInv.OnItemAdded (targetSlot, takStack);
						localPlayerCraftingInv.SetItemInSlot (targetSlot, takStack);
						localPlayerCraftingInv.UpdateContent ();
						stack.count -= tak_item_amount;
						if (stack.count == 0)
							stack = ItemStack.Empty.Clone ();
						// Bag changes go into the local bagStack array and are written back in one
						// SetContent call after all materials are taken.
						bagStack [bagSlotsByType [repairItemClasses [m].Id] [j]] = stack;
						needItems -= tak_item_amount;
					}
				}
				if (quickAccSlotsByType.ContainsKey (repairItemClasses [m].Id)) 
				{
					for (int j = 0; j < quickAccSlotsByType [repairItemClasses [m].Id].Count && needItems > 0; j++) 
					{
						int tak_from_slot = quickAccSlotsByType [repairItemClasses [m].Id] [j];
						ItemStack stack = localPlayer.inventory.GetItem (tak_from_slot);
						int tak_item_amount = stack.count < needItems ? stack.count : needItems;
						ItemStack takStack = new ItemStack (stack.itemValue.Clone (), repairItemCount [m] - needItems + tak_item_amount);
						localPlayerCraftingInv.OnItemCountChanged (targetSlot, takStack.count);
						localPlayerCraftingInv.OnItemAdded (targetSlot, takStack);
						localPlayerCraftingInv.SetItemInSlot (targetSlot, takStack);
						localPlayerCraftingInv.UpdateContent ();
						stack.count -= tak_item_amount;
						if (stack.count <= 0)
							stack = ItemStack.Empty.Clone ();
						// Quick access slots are written back and refreshed one at a time, unlike
						// the bag.
						localPlayer.inventory.SetItem (tak_from_slot, stack);
						localPlayer.inventory.OnUpdate ();
						needItems -= tak_item_amount;
					}
				}
			}
			//Update
			localPlayer.bag.invGrid.SetContent (bagStack);
			localPlayer.bag.invGrid.UpdateContent ();
			localPlayerCraftingInv.UpdateContent ();
			localPlayerCraftingInv.StartCrafting ();
			return true;
		}
		// The tooltip lists the full required count of every material, not only the missing ones,
		// separated by commas.
		string missingItems = string.Empty;
		for (int i = 0; i < repairItemClasses.Count; i++) 
		{
			missingItems += repairItemCount [i].ToString () + " x " + contextMenuLevel.GetItemName (repairItemClasses [i].Id, -1) + (i < repairItemClasses.Count-1 ? ", " : string.Empty);
		}
		GameManager.Instance.ShowTooltip (Localization.Get("xuiToolipMissingItems", string.Empty) + "\n" + missingItems);
		return false;
	}

	protected override string GetIconSpriteName()
	{
		return "ba_Repair";
	}

	protected override string GetText()
	{
		return Localization.Get("xuiContextmenuRepair", string.Empty);
	}
}
