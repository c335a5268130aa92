/*
 * Shows the selected item's details as a single text entry below a header that shows the item's
 * name and quality.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIItemContextMenuLevelExamineInfo : ContextMenuLevel
{
    protected override string GetHeaderText()
    {
        return GetItemName(contextMenuManager.GetItemStack().itemValue.type, contextMenuManager.GetItemStack().itemValue.Quality, false);
    }

    protected override List<ContextMenuItemData> GetMenuItems()
    {
        List<ContextMenuItemData> menuItems = new List<ContextMenuItemData>();

        string itemInfoOfStack = contextMenuManager.GetItem().GetItemInfo();

        // Only one trailing newline is removed, so text that ends in a single newline shows no
        // empty last line.
        if (itemInfoOfStack.EndsWith("\n"))
        {
            itemInfoOfStack = itemInfoOfStack.Substring(0, itemInfoOfStack.Length - 1);
        }

        menuItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemText), new ContextMenuItemMetaData(itemInfoOfStack)));

        return menuItems;
    }

	protected override bool IgnoreItemSizeMaxLimits()
	{
		return true;
	}

	protected override int GetMenuHeaderExtraWidth()
	{
		return 50;
	}

	protected override int GetMenuItemExtraWidth()
	{
		return 20;
	}
}
