/*
 * Shows the journal entry chosen in the list: its title, its description and a signature line
 * built from the entry's world-time stamp. The window group calls SetJournal, which copies the
 * slot's entry into CurrentJournalEntry. That property's setter forces a full binding refresh, so
 * the display updates immediately.
 */
using UnityEngine;

public class XUiC_JournalEntryDescriptionWindow : XUiController
{
	public JournalEntry CurrentJournalEntry
	{
		get
		{
			return this.currentJournalEntry;
		}
		set
		{
			this.currentJournalEntry = value;
			base.RefreshBindings(true);
		}
	}

	public override void Init()
	{
		base.Init();
		this.defaultSignatureIcon = Localization.Get("ui_journal_signatureicon", string.Empty);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		base.RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		switch (fieldName)
		{
		case "title":
			value = ((this.currentJournalEntry == null) ? string.Empty : this.currentJournalEntry.Title);
			return true;
		case "description":
			value = ((this.currentJournalEntry == null) ? string.Empty : this.currentJournalEntry.Description);
			return true;
		case "entryisnull":
			// Reports "True" or "False" from bool.ToString for use in layout conditions.
			value = (this.currentJournalEntry == null).ToString();
			return true;
		case "signaturetext":
			value = string.Empty;
			// An entry with a zero timestamp gets no signature. Otherwise day 3, hour 7, minute 5
			// formats as the localized label followed by "3, 07:05".
			if (this.currentJournalEntry != null && this.currentJournalEntry.TimeStamp > 0UL)
			{
				ulong timeStamp = this.currentJournalEntry.TimeStamp;
				int days = GameUtils.WorldTimeToDays(timeStamp);
				int hours = GameUtils.WorldTimeToHours(timeStamp);
				int minutes = GameUtils.WorldTimeToMinutes(timeStamp);
				value = string.Format("{0} {1}, {2:00}:{3:00}", new object[]
				{
					Localization.Get("ui_journal_signature", string.Empty),
					days,
					hours,
					minutes
				});
			}
			return true;
		}
		return false;
	}

	public void SetJournal(XUiC_JournalEntry journalEntry)
	{
		this.xuiJournalEntry = journalEntry;
		if (this.xuiJournalEntry != null)
		{
			this.CurrentJournalEntry = this.xuiJournalEntry.Entry;
			return;
		}
		// A null slot clears the display, leaving every text binding empty.
		this.CurrentJournalEntry = null;
	}

	private string defaultSignatureIcon;

	private XUiC_JournalEntry xuiJournalEntry;

	private JournalEntry currentJournalEntry;
}
