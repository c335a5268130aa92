/*
 * Owns the journal list window. It builds the entry list from the player's journal, keeps entries
 * whose title starts with the typed filter, orders them newest first and hands them to the slot
 * list. The rebuild happens in Update whenever the window is dirty; opening the window, typing in
 * the filter, and quest accept or remove events all set that flag. It also keeps the page number,
 * its label and the page buttons, and the slot list calls back here when scrolled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class XUiC_JournalEntryListWindow : XUiController
{
	public event XUiEvent_PageNumberChangedEventHandler PageNumberChanged;

	public int Page
	{
		get
		{
			return this.page;
		}
		set
		{
			this.page = value;
			// The label shows the page one-based, so page 0 reads "1".
			this.label_TotalPageNumber.Text = (this.page + 1).ToString();
			if (this.PageNumberChanged != null)
			{
				this.PageNumberChanged(this.page);
			}
		}
	}

	public override void Init()
	{
		base.Init();
		this.journalEntryList = base.GetChildByType<XUiC_JournalEntryList>();
		this.journalEntryList.JournalEntryListWindow = this;
		// The filter field is looked up in the window group, not among this window's own children.
		this.textInput_InputField = (XUiC_TextInput)this.windowGroup.Controller.GetChildById("filter");
		if (this.textInput_InputField != null)
		{
			this.textInput_InputField.OnChangeHandler += this.textInput_InputField_OnChangeHandler;
			this.textInput_InputField.Text = string.Empty;
		}
		XUiController childById = base.GetChildById("btnPageDown");
		// The button with id btnPageDown moves forward through HandlePageUp, and btnPageUp moves
		// back through HandlePageDown.
		childById.OnPress += this.HandlePageUp;
		base.GetChildById("btnPageUp").OnPress += this.HandlePageDown;
		this.label_TotalPageNumber = (XUiV_Label)base.GetChildById("totalPageNumber").ViewComponent;
		this.maxEntry = this.journalEntryList.Length;
	}

	private void textInput_InputField_OnChangeHandler(XUiController _sender, string text)
	{
		// A new filter restarts both this window and the slot list at the first page.
		this.Page = 0;
		this.inputFilterText = text;
		this.journalEntryList.Page = 0;
		this.IsDirty = true;
	}

	public void HandlePageDown(XUiController _sender, EventArgs _e)
	{
		if (this.page > 0)
		{
			this.Page--;
			this.journalEntryList.Page = this.page;
			return;
		}
	}

	public void HandlePageUp(XUiController _sender, EventArgs _e)
	{
		// Advances only while the next page would start inside the list. With 10 slots and 25
		// entries, page 1 advances to 2 because 20 < 25, but page 2 stays put because 30 < 25 is
		// false.
		if ((this.page + 1) * this.maxEntry < this.filteredAndOrderedEntries.Count)
		{
			this.Page++;
			this.journalEntryList.Page = this.page;
			return;
		}
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (!this.IsDirty)
		{
			return;
		}
		this.filteredAndOrderedEntries = (from p in this.thePlayer.PlayerJournal.List
		where this.entryMatchesFilter(p)
		orderby p.TimeStamp descending
		select p).ToList<JournalEntry>();
		this.journalEntryList.SetJournalEntryList(this.filteredAndOrderedEntries);
		this.IsDirty = false;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		this.thePlayer = (XUiM_Player.GetPlayer(-1) as EntityPlayerLocal);
		// The handlers are subscribed here and removed in OnClose, so they stay paired with the
		// open window.
		this.thePlayer.QuestJournal.QuestAccepted += this.QuestJournal_onQuestAccepted;
		this.thePlayer.QuestJournal.QuestRemoved += this.QuestJournal_onQuestRemoved;
		this.IsDirty = true;
	}

	public override void OnClose()
	{
		base.OnClose();
		this.thePlayer.QuestJournal.QuestAccepted -= this.QuestJournal_onQuestAccepted;
		this.thePlayer.QuestJournal.QuestRemoved -= this.QuestJournal_onQuestRemoved;
	}

	private void QuestJournal_onQuestAccepted(Quest quest)
	{
		this.IsDirty = true;
	}

	private void QuestJournal_onQuestRemoved(Quest quest)
	{
		this.IsDirty = true;
		if (quest == XUi.Instance.QuestTracker.TrackedQuest)
		{
			XUi.Instance.QuestTracker.TrackedQuest = null;
		}
	}

	private bool entryMatchesFilter(JournalEntry entry)
	{
		// A case-sensitive prefix match. An empty filter keeps every entry, and the filter "Tr"
		// keeps "Trader" but not "trader".
		return this.inputFilterText == string.Empty || entry.Title.StartsWith(this.inputFilterText);
	}

	private string inputFilterText = string.Empty;

	private EntityPlayerLocal thePlayer;

	private XUiV_Label label_TotalPageNumber;

	private XUiC_JournalEntryList journalEntryList;

	private int maxEntry;

	private int page;

	private XUiV_Button button_GroupFilterAll;

	private XUiV_Button button_GroupFilterPOIs;

	private XUiV_Button button_GroupFilterQuests;

	private XUiC_TextInput textInput_InputField;

	private List<JournalEntry> filteredAndOrderedEntries;
}
