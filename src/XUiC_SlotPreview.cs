/// <summary>
/// Shows a placeholder icon over each empty item slot of the parent, matching icons to slots by
/// index, so icon i belongs to slot i and the counts must line up. OnOpen sets the starting
/// visibility and subscribes to the slot-change and tool-lock events. An icon shows when its stack
/// is empty and the slot is not tool-locked. Slot-change updates check only emptiness, while
/// tool-lock updates check both. OnClose removes the slot-change and tool-lock handlers.
/// </summary>
public class XUiC_SlotPreview : XUiController
{
    private XUiController[] IconList;
    private XUiController[] SlotList;
    public override void Init()
    {
        base.Init();
        this.IconList = GetChildrenById("icon");
        this.SlotList = parent.GetChildrenByType<XUiC_ItemStack>();
    }

    public override void OnOpen()
    {
        for (int i = 0; i < this.SlotList.Length; i++)
        {
            this.Slot_OnSlotChanged(i, ((XUiC_ItemStack)this.SlotList[i]).ItemStack);
            ((XUiC_ItemStack)this.SlotList[i]).SlotChangedEvent += new XUiEvent_SlotChangedEventHandler(this.Slot_OnSlotChanged);
            ((XUiC_ItemStack)this.SlotList[i]).ToolLockChangedEvent += new XUiEvent_ToolLockChangeEventHandler(XUiC_SlotPreview_ToolLockChangeEvent);
            this.IconList[i].ViewComponent.IsVisible = ((XUiC_ItemStack)this.SlotList[i]).ItemStack.IsEmpty() 
                && !((XUiC_ItemStack)this.SlotList[i]).ToolLock;
        }
    }

    private void XUiC_SlotPreview_ToolLockChangeEvent(int _slotId, ItemStack _stack, bool _toolLock)
    {
        this.IconList[_slotId].ViewComponent.IsVisible = _stack.IsEmpty() && !_toolLock;
    }

    public override void OnClose()
    {
        for (int i = 0; i < this.SlotList.Length; i++)
        {
            ((XUiC_ItemStack)this.SlotList[i]).SlotChangedEvent -= new XUiEvent_SlotChangedEventHandler(this.Slot_OnSlotChanged);
            ((XUiC_ItemStack)this.SlotList[i]).ToolLockChangedEvent -= new XUiEvent_ToolLockChangeEventHandler(XUiC_SlotPreview_ToolLockChangeEvent);
        }
    }

    private void Slot_OnSlotChanged(int _slotId, ItemStack _stack)
    {
        this.IconList[_slotId].ViewComponent.IsVisible = _stack.IsEmpty();
    }
}
