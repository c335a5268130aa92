public partial class XUiC_CharacterSheetWindowGroup : XUiController
{
    public override void Init()
    {
        base.Init();
        // The buff list is found by type and may be absent, which OnOpen checks.
        this.activeBuffList = base.GetChildByType<XUiC_ActiveBuffList>();
    }
    public override bool OpenBackpackOnOpen()
    {
        return true;
    }

    public override void OnOpen()
    {
        base.OnOpen();

        if (this.activeBuffList != null)
        {
            this.activeBuffList.setFirstEntry = true;
        }
        // Opens the group by its ID only when the window manager reports it closed.
        if (!GameManager.Instance.windowManager.IsWindowOpen(XUiC_CharacterSheetWindowGroup.ID))
        {
            GameManager.Instance.windowManager.Open(XUiC_CharacterSheetWindowGroup.ID, false, false, true);
        }
        // Selects the character frame in the group's window selector, when the group has one.
        XUiC_WindowSelector childByType = XUi.Instance.FindWindowGroupByName(XUiC_CharacterSheetWindowGroup.ID).GetChildByType<XUiC_WindowSelector>();
        if (childByType != null)
        {
            childByType.SetSelected(XUiC_CharacterFrameWindow.ID);
        }
        // Static flag that is true while this group is open, because OnClose clears it.
        XUiM_PlayerEquipment.IsOpen = true;
    }

    public override void OnClose()
    {
        base.OnClose();
        XUiM_PlayerEquipment.IsOpen = false;
    }

    private XUiC_ActiveBuffList activeBuffList;
}
