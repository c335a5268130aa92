/// <summary>
/// Connects the journal list to the description window: Init finds the description child once, and
/// SetEntry passes the selected slot, or null, on to it.
/// </summary>
public class XUiC_JournalWindowGroup : XUiController
{
	public override void Init()
	{
		base.Init();
		this.journalEntryDescription = base.GetChildByType<XUiC_JournalEntryDescriptionWindow>();
	}

	public void SetEntry(XUiC_JournalEntry je)
	{
		this.journalEntryDescription.SetJournal(je);
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
	}

	public override void OnOpen()
	{
		base.OnOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
	}

	private XUiC_JournalEntryDescriptionWindow journalEntryDescription;
}
