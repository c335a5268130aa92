/*
 * Shows one page of a quest list across a fixed set of entry slots and keeps one selected entry.
 * The window above hands in the ordered list through SetQuestList and changes Page, and both only
 * set a dirty flag. Update then fills the slots and, after a new list, a page change or a reopen, selects the
 * first slot and passes it to the quest window group. Journal and tracker events are subscribed in
 * OnOpen, removed in OnClose, and only mark entries for redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class XUiC_QuestList : XUiController
{
	private EntityPlayerLocal player;

	public XUiC_QuestListWindow QuestListWindow;

	private int page;

	private bool isDirty;

	/// <summary>
	/// Number of entry slots counted in Init, which is also the page size.
	/// </summary>
	private int m_length;

	private List<XUiC_QuestEntry> entryList = new List<XUiC_QuestEntry>();

	private XUiC_QuestEntry selectedEntry;

	public bool setFirstEntry = true;

	private List<Quest> quests = new List<Quest>();

	public int Length
	{
		get
		{
			return this.m_length;
		}
		private set
		{
			this.m_length = value;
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
			this.setFirstEntry = true;
			this.isDirty = true;
		}
	}

	public XUiC_QuestEntry SelectedEntry
	{
		get
		{
			return this.selectedEntry;
		}
		set
		{
			// Clears the previous entry's highlight first, so at most one entry selected through
			// this property is highlighted.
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

	private void setQuest()
	{
		// Reads the first slot, so at least one entry child is needed; an empty first slot leaves
		// nothing selected, and the window group is told either way.
		if (this.entryList[0].Quest != null)
		{
			this.SelectedEntry = this.entryList[0];
		}
		else
		{
			this.SelectedEntry = null;
		}
		((XUiC_QuestWindowGroup)this.WindowGroup.Controller).SetQuest(this.selectedEntry);
	}

	public override void Init()
	{
		base.Init();
		XUiC_QuestWindowGroup xUiC_QuestWindowGroup = (XUiC_QuestWindowGroup)this.WindowGroup.Controller;
		for (int i = 0; i < this.children.Count; i++)
		{
			if (this.children[i] is XUiC_QuestEntry)
			{
				XUiC_QuestEntry xUiC_QuestEntry = (XUiC_QuestEntry)this.children[i];
				xUiC_QuestEntry.QuestUIHandler = xUiC_QuestWindowGroup;
				xUiC_QuestEntry.OnScroll += this.PageList_OnScroll;
				this.entryList.Add(xUiC_QuestEntry);
			}
		}
		this.Length = this.entryList.Count;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (this.isDirty)
		{
			for (int i = 0; i < this.entryList.Count; i++)
			{
				// Maps a slot to a list position: with 8 slots on page 2, slot 3 shows quest 19.
				int index = i + this.Length * this.page;
				XUiC_QuestEntry xUiC_QuestEntry = this.entryList[i];
				if (xUiC_QuestEntry != null)
				{
					// Detaching first keeps a refilled slot from holding the handler twice; it is
					// attached again only to slots with a quest, so empty slots ignore presses and
					// play no click sound.
					xUiC_QuestEntry.OnPress -= this.questEntry_OnPress;
					xUiC_QuestEntry.Selected = false;
					if (index < this.quests.Count)
					{
						xUiC_QuestEntry.Quest = this.quests[index];
						xUiC_QuestEntry.OnPress += this.questEntry_OnPress;
						xUiC_QuestEntry.ViewComponent.SoundPlayOnClick = true;
					}
					else
					{
						xUiC_QuestEntry.Quest = null;
						xUiC_QuestEntry.ViewComponent.SoundPlayOnClick = false;
					}
				}
			}
			// A page change, a new list or a reopen sets setFirstEntry, so the first slot is
			// selected again and the window group is told.
			if (this.setFirstEntry)
			{
				this.setQuest();
				this.setFirstEntry = false;
			}
			this.isDirty = false;
		}
	}

	private void questEntry_OnPress(XUiController _sender, EventArgs _e)
	{
		XUiC_QuestEntry questEntry = _sender as XUiC_QuestEntry;
		if (questEntry != null)
		{
			this.SelectedEntry = questEntry;
			this.SelectedEntry.QuestUIHandler.SetQuest(this.SelectedEntry);
		}
	}

	private void PageList_OnScroll(XUiController _sender, OnScrollEventArgs e)
	{
		// A positive scroll delta moves to the previous page, any other delta to the next.
		if (e.Delta > 0f)
		{
			this.QuestListWindow.HandlePageDown(this, new EventArgs());
		}
		else
		{
			this.QuestListWindow.HandlePageUp(this, new EventArgs());
		}
	}

	public void SetQuestList(List<Quest> newQuestList)
	{
		this.quests = newQuestList;
		this.setFirstEntry = true;
		this.isDirty = true;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		this.setFirstEntry = true;
		this.player = (XUiM_Player.GetPlayer() as EntityPlayerLocal);
		this.player.QuestJournal.QuestChanged += this.questChangedCallback;
		XUi.Instance.QuestTracker.OnTrackedQuestChanged += this.OnTrackedQuestChanged;
	}

	private void OnTrackedQuestChanged()
	{
		XUiM_Quest questTracker = XUi.Instance.QuestTracker;
		for (int i = 0; i < this.entryList.Count; i++)
		{
			// Every slot is marked for redraw, not just the one whose quest was tracked.
			this.entryList[i].IsDirty = true;
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		this.player.QuestJournal.QuestChanged -= this.questChangedCallback;
		XUi.Instance.QuestTracker.OnTrackedQuestChanged -= this.OnTrackedQuestChanged;
	}

	private void questChangedCallback(Quest q)
	{
		// Only the selected entry is redrawn, and only when its own quest changed.
		if (this.selectedEntry != null && this.selectedEntry.Quest == q)
		{
			this.selectedEntry.IsDirty = true;
		}
	}
}
