/*
 * Builds a creative-mode grid filled with full stacks of block types and wires a row of page
 * buttons to it. Awake fills the grid with blocks, finds a sibling ListItemGroup and makes this
 * grid the click target of each page button. Add and remove events are passed on to that group.
 * Each SetContent call shows only as many buttons as there are pages.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuiInvGridCreativeMenu : NGuiInvGrid, INGuiButtonOnClick
{
    public Transform[] PageButtons;
    private NGuiListItemGroup listItemGroup;

    public NGuiInvGridCreativeMenu()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        this.SetContent(this.GetAllBlocks(false));
        Transform groupTransform = base.transform.parent.Find("ListItemGroup");
        if (groupTransform != null)
        {
            this.listItemGroup = groupTransform.GetComponent<NGuiListItemGroup>();
        }
        foreach (Transform child in this.PageButtons)
        {
            NGuiButtonOnClickHandler clickHandler = child.GetComponent<NGuiButtonOnClickHandler>();
            if (clickHandler)
            {
                clickHandler.OnClickDelegate = this;
            }
        }
    }

    /// <summary>
    /// Walks block ids from 0 up to ItemsStartHere. It makes a full stack of each id that exists
    /// both as a block and as an item class. User-hidden blocks are kept only when _bShowUserHidden
    /// is true.
    /// </summary>
    public ItemStack[] GetAllBlocks(bool _bShowUserHidden = false)
    {
        List<ItemStack> list = new List<ItemStack>();
        for (int i = 0; i < Block.ItemsStartHere; i++)
        {
            if (Block.list[i] != null && (!Block.list[i].bUserHidden || _bShowUserHidden) && ItemClass.GetForId(i) != null)
            {
                ItemValue ItemValueToAdd = new ItemValue(i, false);
                list.Add(new ItemStack(ItemValueToAdd, ItemClass.GetForId(i).Stacknumber.Value));
            }
        }
        return list.ToArray();
    }

    public ItemStack[] GetAllItems(bool _bShowUserHidden = false)
    {
        List<ItemStack> list = new List<ItemStack>();
        // Item ids follow the block ids, so ItemClass.list.Length ids are scanned starting at
        // ItemsStartHere. Each stack gets its item class's initial metadata.
        for (int i = Block.ItemsStartHere; i < Block.ItemsStartHere + ItemClass.list.Length; i++)
        {
            ItemClass itemClass = ItemClass.GetForId(i);
            if (itemClass != null && (!itemClass.UserHidden.Value || _bShowUserHidden))
            {
                ItemValue ItemValueToAdd = new ItemValue(i, true);
                ItemValueToAdd.Meta = ItemClass.GetForId(ItemValueToAdd.type).GetInitialMetadata(ItemValueToAdd);
                list.Add(new ItemStack(ItemValueToAdd, ItemClass.GetForId(i).Stacknumber.Value));
            }
        }
        return list.ToArray();
    }

    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        if (this.listItemGroup != null)
        {
            this.listItemGroup.OnItemRemoved(_idx);
        }
    }

    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        if (this.listItemGroup != null)
        {
            this.listItemGroup.OnItemAdded(_idx, _itemStack);
        }
    }

    public override void SetContent(ItemStack[] _items, bool _bResetPage)
    {
        base.SetContent(_items, _bResetPage);
        // Button i stays visible only while i < numPages: with 3 pages, buttons 0 to 2 show and
        // the rest are hidden.
        for (int i = 0; i < this.PageButtons.Length; i++)
        {
            this.PageButtons[i].gameObject.SetActive(i < this.numPages);
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // A button's index in PageButtons is the page it opens; a transform that is not in the
        // array does nothing.
        for (int i = 0; i < this.PageButtons.Length; i++)
        {
            if (this.PageButtons[i] == _t)
            {
                this.SetPage(i);
                return;
            }
        }
    }
}
