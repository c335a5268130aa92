/*
 * Maps one page of the filtered journal onto a fixed set of child slot controllers and tracks
 * which slot is selected. The list window passes in the sorted entries through SetJournalEntryList
 * and the page number through Page. Both only set flags, and Update does the rebinding once per
 * change. On a new list or a reopen, the first slot is selected and pushed to the window group so
 * the description shows it. Scrolling over a slot asks the owning list window to change page.
 */
using System;
using System.Collections.Generic;

public class XUiC_JournalEntryList : XUiController
{
	public int Length
	{
		get
		{
			return this.length;
		}
		private set
		{
			this.length = value;
		}
	}

	public int Page
	{
		get
		{
			return this.page;
		}
		set
		{
			this.page = value;
			this.changePage = true;
		}
	}

	public XUiC_JournalEntry SelectedEntry
	{
		get
		{
			return this.selectedEntry;
		}
		set
		{
			// The old slot's flag is cleared first, so at most one slot is ever marked Selected.
			if (this.selectedEntry != null)
			{
				this.selectedEntry.Selected = false;
			}
			this.selectedEntry = value;
			if (this.selectedEntry != null)
			{
				this.selectedEntry.Selected = true;
			}
		}
	}

	private void display_First_JournalEntry()
	{
		// Needs at least one slot child. If the first slot is empty, nothing is selected and the
		// description is cleared.
		if (this.allEntries[0].Entry != null)
		{
			this.SelectedEntry = this.allEntries[0];
		}
		else
		{
			this.SelectedEntry = null;
		}
		((XUiC_JournalWindowGroup)this.WindowGroup.Controller).SetEntry(this.selectedEntry);
	}

	public override void Init()
	{
		base.Init();
		XUiC_JournalWindowGroup journalUIHandler = (XUiC_JournalWindowGroup)this.WindowGroup.Controller;
		for (int i = 0; i < this.children.Count; i++)
		{
			XUiController xuiController = this.children[i];
			if (xuiController is XUiC_JournalEntry)
			{
				XUiC_JournalEntry xuiC_JournalEntry = (XUiC_JournalEntry)this.children[i];
				xuiC_JournalEntry.JournalUIHandler = journalUIHandler;
				xuiC_JournalEntry.OnScroll += this.OnScroll;
				this.allEntries.Add(xuiC_JournalEntry);
			}
		}
		// Length is the slot count, which also serves as the page size.
		this.Length = this.allEntries.Count;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (!this.changePage)
		{
			return;
		}
		for (int i = 0; i < this.allEntries.Count; i++)
		{
			// Slot i on a page shows entry i + Length * page. With 10 slots, page 2 shows entries
			// 20 to 29.
			int entryIndex = i + this.Length * this.page;
			XUiC_JournalEntry xuiC_JournalEntry = this.allEntries[i];
			if (xuiC_JournalEntry != null)
			{
				// The press handler is removed before it is re-added, so repeated page changes
				// never stack duplicate handlers, and empty slots end up with no handler.
				xuiC_JournalEntry.OnPress -= this.XuiJournalEntry_Selected;
				xuiC_JournalEntry.Selected = false;
				if (entryIndex < this.journalEntries.Count)
				{
					xuiC_JournalEntry.Entry = this.journalEntries[entryIndex];
					xuiC_JournalEntry.OnPress += this.XuiJournalEntry_Selected;
					xuiC_JournalEntry.ViewComponent.SoundPlayOnClick = true;
				}
				else
				{
					xuiC_JournalEntry.Entry = null;
					xuiC_JournalEntry.ViewComponent.SoundPlayOnClick = false;
				}
			}
		}
		// This runs after the slots are rebound, so slot 0 already holds the first entry of the
		// new list.
		if (this.setFirstEntry)
		{
			this.display_First_JournalEntry();
			this.setFirstEntry = false;
		}
		this.changePage = false;
	}

	private void XuiJournalEntry_Selected(XUiController ctrlr, EventArgs args)
	{
		XUiC_JournalEntry xuiC_JournalEntry = ctrlr as XUiC_JournalEntry;
		if (xuiC_JournalEntry != null)
		{
			this.SelectedEntry = xuiC_JournalEntry;
			this.SelectedEntry.JournalUIHandler.SetEntry(this.SelectedEntry);
		}
	}

	private void OnScroll(XUiController _sender, OnScrollEventArgs _scrollData)
	{
		// A positive delta goes back one page through HandlePageDown; any other delta moves
		// forward through HandlePageUp.
		if (_scrollData.Delta > 0f)
		{
			this.JournalEntryListWindow.HandlePageDown(this, new EventArgs());
			return;
		}
		this.JournalEntryListWindow.HandlePageUp(this, new EventArgs());
	}

	public void SetJournalEntryList(List<JournalEntry> newJournalEntryList)
	{
		this.journalEntries = newJournalEntryList;
		this.setFirstEntry = true;
		this.changePage = true;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// Only sets the flag. The selection itself happens on the next Update in which the page or
		// the list has changed.
		this.setFirstEntry = true;
		this.localPlayer = (XUiM_Player.GetPlayer(-1) as EntityPlayerLocal);
	}

	private void UpdateAllJournalEntryStatusDirtyState()
	{
		XUiM_Quest questTracker = XUi.Instance.QuestTracker;
		for (int i = 0; i < this.allEntries.Count; i++)
		{
			this.allEntries[i].IsDirty = true;
		}
	}

	public XUiC_JournalEntryListWindow JournalEntryListWindow;

	private EntityPlayerLocal localPlayer;

	public bool setFirstEntry = true;

	private int length;

	private int page;

	private bool changePage;

	private XUiC_JournalEntry selectedEntry;

	private List<XUiC_JournalEntry> allEntries = new List<XUiC_JournalEntry>();

	private List<JournalEntry> journalEntries = new List<JournalEntry>();
}
