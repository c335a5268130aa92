/*
 * Context menu entry that fits the attachment item held in its metadata onto the item in the
 * selected slot. The attachment is taken from the first matching bag slot, or else from toolbelt
 * slots 0 to 7. It then replaces an attachment of the same type, fills an empty attachment entry,
 * or is appended. A replaced attachment goes back to the bag, the toolbelt or the ground, then the
 * source slot is emptied and refilled so the grid redraws, and a reload sound plays.
 */
using UnityEngine;
using Audio;
using System;

public class NGUIContextMenuItemAttach : ContextMenuItem
{
    public override void PostInitialize()
    {
        // metaData2 flags whether the attachment can be fitted; when false the entry stays visible
        // but its collider is off so it cannot be clicked, and its label and icon are greyed out.
        if (!(bool)this.metaData.metaData2)
        {
            this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;
            this.lblContent.color = disabledColor;
            this.icon.color = disabledColor;
        }
    }

    protected override bool ExecuteAction()
	{
        if (!base.ExecuteAction())
            return true;

		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
        ItemStack source = contextMenuManager.GetItemStack();
		// Works on a clone of the metadata value, and that clone is what gets stored on the weapon
		// below.
		ItemValue controledItem = ((ItemValue)this.metaData.metaData1).Clone();
		bool itemFound = false;
		ItemStack[] bagStack = localPlayer.bag.GetSlots ();
		for (int b = 0; b < bagStack.Length; b++) 
		{
			// Only the first equal stack is taken, and the whole slot is emptied whatever its
			// count.
			if (bagStack [b].itemValue.Equals(controledItem)) 
			{
				bagStack [b] = ItemStack.Empty.Clone ();
				localPlayer.bag.SetSlots (bagStack);
				itemFound = true;
				break;
			}
		}
		// The toolbelt, slots 0 to 7, is searched only when the bag held no match.
		if (!itemFound) 
		{
			for (int i = 0; i < 8; i++)
			{
				if (localPlayer.inventory.GetItem (i).itemValue.Equals (controledItem))
				{
					localPlayer.inventory.SetItem (i, ItemStack.Empty.Clone ());
					localPlayer.inventory.OnUpdate ();
					itemFound = true;
					break;
				}
			}
		}
		// Without a removed attachment nothing changes, yet true is still returned.
		if (!itemFound)
			return true;
		if (source.itemValue.Attachments == null)
			source.itemValue.Attachments = new ItemValue[0];
		bool attCatFound = false;
		for (int i = 0; i < source.itemValue.Attachments.Length; i++) 
		{
			// An existing attachment of the same type is swapped out: it is given back as a single
			// item to the bag, else the toolbelt, else dropped at the player's position.
			if (source.itemValue.Attachments [i] != null && source.itemValue.Attachments [i].type == controledItem.type) 
			{
				ItemStack detachedItem = new ItemStack (source.itemValue.Attachments [i].Clone (), 1);
				if (!localPlayer.bag.AddItem (detachedItem))
				{
					if (!localPlayer.inventory.AddItem (detachedItem))
					{
						GameManager.Instance.ItemDropServer (detachedItem, localPlayer.GetPosition (), new Vector3 (0.5f, 0f, 0.5f), -1, 60f);
					}
				}
				source.itemValue.Attachments [i] = controledItem;
				attCatFound = true;
            	break;
			}
		}
		// With no same-type attachment, the first null or empty entry is reused before the array
		// grows; for example an array of two filled entries becomes three with the new attachment
		// last.
		if (!attCatFound) 
		{
			if (source.itemValue.Attachments.Length == 0) 
			{
				source.itemValue.Attachments = new ItemValue[] { controledItem } ;
			} 
			else 
			{
				bool emptyMod = false;
				for (int i = 0; i < source.itemValue.Attachments.Length; i++)
				{
					if (source.itemValue.Attachments [i] == null || source.itemValue.Attachments[i].IsEmpty()) 
					{
						source.itemValue.Attachments [i] = controledItem;
						emptyMod = true;
						break;
					}
				}
				if (!emptyMod) 
				{
					ItemValue[] newAtt = new ItemValue[source.itemValue.Attachments.Length + 1];
					Array.Copy (source.itemValue.Attachments, newAtt, source.itemValue.Attachments.Length);
					newAtt [newAtt.Length - 1] = controledItem;
					source.itemValue.Attachments = newAtt;
				}
			}
		}

        //Clear the source slot and set refresh the weapons container.
        this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, 0);
        this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
        this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, ItemStack.Empty.Clone());
        this.contextMenuManager.GetItemContainer().grid.UpdateContent();
		
		
        // Writing the same modified stack back with its count fires the add callbacks so the grid
        // redraws it with its new attachments.
        this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, source.count);
        this.contextMenuManager.GetItemContainer().grid.OnItemAdded(this.contextMenuManager.GetItemContainer().Index, source);
        this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, source);
        this.contextMenuManager.GetItemContainer().grid.UpdateContent();
		// When the slot is in the quick access grid and is the focused item, the inventory is
		// refreshed too so the held item is updated.
		if (this.contextMenuManager.GetItemContainer().grid is NGuiInvGridQuickAccess) 
		{
			if (localPlayer.inventory.GetFocusedItemIdx () == this.contextMenuManager.GetItemContainer().Index)
				localPlayer.inventory.OnUpdate ();
		}
		if (GameManager.Instance != null) 
		{
			if (GameManager.Instance.World != null) 
			{
				if (GameManager.Instance.World.GetLocalPlayer() != null)
				{
					Manager.PlayInsidePlayerHead ("Machines/reload_rifle", -1, 0.0f, false);
				}
			}
		}
		return true;
	}

	protected override string GetText()
	{
		ItemValue itemValue = ((ItemValue)this.metaData.metaData1);
		// When fittable, the label adds quality and remaining durability: MaxUseTimes 200 with
		// UseTimes 50 gives 150 / 200 = 0.75, shown as 75%; otherwise only the quality-aware name
		// is shown.
		if ((bool)this.metaData.metaData2)
		{
			float relativeDur = ((float)(((ItemValue)this.metaData.metaData1).MaxUseTimes - ((ItemValue)this.metaData.metaData1).UseTimes)) / ((ItemValue)this.metaData.metaData1).MaxUseTimes;
			string durabilityText = Mathf.RoundToInt((relativeDur * 100f)).ToString() + "%";
			return contextMenuLevel.GetItemName(itemValue.type, -1) + " " + Localization.Get("xuiContextmenuWithQuality", string.Empty) + " " + itemValue.Quality + ", " + Localization.Get("xuiHealth", string.Empty) +  " " + durabilityText + " ]";
		}
		else
		{
			return contextMenuLevel.GetItemName(itemValue.type, itemValue.Quality);
		}
	}

	protected override bool UseIcon()
	{
		return false;
	}
}
