/*
 * Configures the split-stack submenu as a count input plus a split action, with the chosen amount
 * bounded so the original stack and the new one each keep at least one item.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIItemContextMenuLevelSplitItem : NGUIItemContextMenuLevelCountInput
{
    public override bool IsInputDisabled()
	{
		return contextMenuManager.GetItemStack().count < 2;
	}

    public override int GetStartInputCount()
    {
        // Starts at half the splittable amount, rounded up: for a stack of 7 the maximum is 6, so
        // the start is 3.
        return Mathf.CeilToInt(GetMaxInputCount() / 2.0f);
    }

    public override int GetMinInputCount()
    {
        return 1;
    }

    public override int GetMaxInputCount()
    {
        // One item must stay behind, so a stack of 2 allows exactly 1.
        return contextMenuManager.GetItemStack().count - 1;
    }

    protected override List<ContextMenuItemData> GetMenuItems()
	{
		List<ContextMenuItemData> menuItems = new List<ContextMenuItemData>();	

        menuItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemCountInput), new ContextMenuItemMetaData(contextMenuManager.GetItemStack().count)));

        menuItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemSplit)));        

		return menuItems;
	}
	
	protected override bool UseHeader()
	{
		return false;
	}

    protected override bool IgnoreItemSizeMaxLimits()
    {
        return true;
    }

    protected override int GetMenuItemExtraWidth()
    {
        return -18;
    }
}
