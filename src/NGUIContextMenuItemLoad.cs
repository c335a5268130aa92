/*
 * Context menu entry that switches the selected ranged weapon to the ammo item named in its
 * metadata. It finds the weapon's first ranged action, matches the ammo item's name against that
 * action's magazine names, and calls SetAmmoType with the old and new indices while the slot is
 * emptied and refilled. A reload sound then plays.
 */
using UnityEngine;
using Audio;
using System;

public class NGUIContextMenuItemLoad : ContextMenuItem
{
    public override void PostInitialize()
    {
        // metaData2 says whether this ammo can be loaded; if false the entry is greyed out and
        // unclickable.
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
		ItemClass itemClass = ItemClass.GetForId (contextMenuManager.GetItemStack ().itemValue.type);
		ItemStack controlStack = contextMenuManager.GetItemStack ();
		// Read before SetAmmoType changes the item value, so the call receives the previous ammo
		// index.
		int selectedAmmoIndex = controlStack.itemValue.SelectedAmmoTypeIndex;
		for (int i = 0; i < itemClass.Actions.Length; i++) 
		{
			if (itemClass.Actions [i] is ItemActionRanged) 
			{
				string curAmmoName = ItemClass.GetForId ((int)metaData.metaData1).Name;
				string[] magTypes = (itemClass.Actions [i] as ItemActionRanged).MagazineItemNames;
				for (int j = 0; j < magTypes.Length; j++) 
				{
					// Magazine names are trimmed before comparing, and the index j of the match
					// becomes the new ammo type index.
					if (magTypes[j].Trim () == curAmmoName) 
					{
						this.contextMenuManager.GetItemContainer ().grid.SetItemInSlot (this.contextMenuManager.GetItemContainer ().Index, ItemStack.Empty.Clone ());
						this.contextMenuManager.GetItemContainer ().grid.UpdateContent ();
						(itemClass.Actions [i] as ItemActionRanged).SetAmmoType (localPlayer, ref controlStack.itemValue, selectedAmmoIndex, j);
						this.contextMenuManager.GetItemContainer ().grid.SetItemInSlot (this.contextMenuManager.GetItemContainer ().Index, controlStack);
						this.contextMenuManager.GetItemContainer ().grid.UpdateContent ();
						break;
					}
				}
				// Only the first ranged action is examined, whether or not a magazine name
				// matched.
				break;
			}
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
		// Shows the ammo item's name, with -1 passed in the quality argument.
		return contextMenuLevel.GetItemName ((int)metaData.metaData1, -1);
	}

	protected override bool UseIcon()
	{
		return false;
	}
}
