/*
 * Backpack item grid that reads its stacks from the player inventory's backpack and writes them
 * back there. It loads the stacks on open and, while open, reloads them and marks itself dirty
 * whenever the inventory reports backpack changes; the handler is removed on close.
 */
using UnityEngine;

public class XUiC_Backpack : XUiC_ItemStackGrid
{
    protected override XUiC_ItemStack.StackLocationTypes StackLocation
    {
        get
        {
            return XUiC_ItemStack.StackLocationTypes.Backpack;
        }
    }

    private void onBackpackItemsChanged()
    {
        SetStacks(GetSlots());
        IsDirty = true;
    }

    public override ItemStack[] GetSlots()
    {
        return XUi.Instance.PlayerInventory.GetBackpackItemStacks();
    }

    protected override void UpdateBackend(ItemStack[] stackList)
    {
        XUi.Instance.PlayerInventory.SetBackpackItemStacks(stackList);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        SetStacks(GetSlots());
        XUi.Instance.PlayerInventory.OnBackpackItemsChanged += onBackpackItemsChanged;
    }

    public override void OnClose()
    {
        base.OnClose();
        XUi.Instance.PlayerInventory.OnBackpackItemsChanged -= onBackpackItemsChanged;
    }
}
