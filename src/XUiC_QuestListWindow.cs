/*
 * Builds the journal's filtered, ordered quest list and drives the paged list control and the
 * track, map and abandon buttons. Opening the window, new filter text, or an accepted or removed
 * quest sets IsDirty, and Update then rebuilds the list and hands the same list object to the
 * child list, which reselects its first slot. Paging moves this window's page number and the
 * child's together, with bounds checked against the filtered count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class XUiC_QuestListWindow : XUiController
{
    private enum SortType : int
    {
        NAME = 0,
        STATUS = 1,
        REQUIREMENTLEVEL = 2
    }

    private EntityPlayerLocal player;

    private XUiV_Label pageCountLabel;

    private XUiC_QuestListWindow.SortType currentSortType = XUiC_QuestListWindow.SortType.NAME;

    private XUiC_QuestList questList;

    private int page;

    private int length;

    private string filterText = string.Empty;

    private XUiV_Button questTrackBtn;

    private XUiV_Button showOnMapBtn;

    private XUiV_Button cancelQuestBtn;

    private XUiC_TextInput filterInput;

    private List<Quest> quests;

    /// <summary>
    /// Starts with an empty handler so raising it needs no null check.
    /// </summary>
    public event XUiEvent_PageNumberChangedEventHandler PageNumberChanged = delegate
    {
    };

    public int Page
    {
        get
        {
            return this.page;
        }
        set
        {
            this.page = value;
            // The label is one-based, so page 0 reads 1.
            this.pageCountLabel.Text = (this.page + 1).ToString();
            this.PageNumberChanged(this.page);
        }
    }

    public override void Init()
    {
        base.Init();
        this.questList = this.GetChildByType<XUiC_QuestList>();
        this.questList.QuestListWindow = this;

        this.questTrackBtn = (XUiV_Button)base.GetChildById(A.IT.CC(236614)).ViewComponent;

        this.questTrackBtn.Controller.OnPress += new XUiEvent_OnPressEventHandler(this.questTrackBtn_OnPress);

        this.showOnMapBtn = (XUiV_Button)this.GetChildById(A.IT.CC(235707)).ViewComponent;

        this.showOnMapBtn.Controller.OnPress += new XUiEvent_OnPressEventHandler(this.showOnMapBtn_OnPress);

        this.cancelQuestBtn = (XUiV_Button)this.GetChildById(A.IT.CC(238988)).ViewComponent;

        this.cancelQuestBtn.Controller.OnPress += new XUiEvent_OnPressEventHandler(this.questCancelBtn_OnPress);

        this.filterInput = (XUiC_TextInput)this.windowGroup.Controller.GetChildById(A.IT.CC(231692));

        // The filter input is looked up in the whole window group and may be absent, in which case
        // the filter stays empty.
        if (this.filterInput != null)
        {
            this.filterInput.OnChangeHandler += new XUiEvent_InputOnSubmitEventHandler(this.OnFilterInputTextChangeHandler);
            this.filterInput.Text = string.Empty;
        }

        this.GetChildById(A.IT.CC(225786)).OnPress += new XUiEvent_OnPressEventHandler(this.HandlePageUp);

        this.GetChildById(A.IT.CC(225799)).OnPress += new XUiEvent_OnPressEventHandler(this.HandlePageDown);

        this.pageCountLabel = (XUiV_Label)this.GetChildById(A.IT.CC(225816)).ViewComponent;

        // Page size for the bounds check in HandlePageUp, copied from the slot count the list sets
        // in its Init.
        this.length = this.questList.Length;
    }

    private void showOnMapBtn_OnPress(XUiController _sender, OnPressEventArgs _e)
    {
        if (this.questList.SelectedEntry != null)
        {
            Quest quest = this.questList.SelectedEntry.Quest;
            if (quest.HasPosition)
            {
                XUiC_WindowSelector.OpenSelectorAndWindow(A.IT.CC(173537));
                ((XUiC_MapArea)XUi.Instance.GetWindow(A.IT.CC(235663)).Controller).PositionMapAt(quest.Position);
            }
            else
            {
                // Quests without a position get a localized tooltip instead of the map.
                GameManager.Instance.ShowTooltip(Localization.Get(A.IT.CC(239017), string.Empty));
            }
        }
    }

    private void questTrackBtn_OnPress(XUiController _sender, OnPressEventArgs _e)
    {
        XUiM_Quest questTracker = XUi.Instance.QuestTracker;
        if (this.questList.SelectedEntry != null)
        {
            Quest quest = this.questList.SelectedEntry.Quest;
            // Only active quests toggle; the journal's tracked quest becomes this quest or null,
            // and the journal is then told to handle the change.
            if (quest.Active)
            {
                quest.Tracked = !quest.Tracked;
                XUiM_Player.GetPlayer().QuestJournal.TrackedQuest = (quest.Tracked ? quest : null);
                XUiM_Player.GetPlayer().QuestJournal.HandleTrackingChanged();
            }
        }
    }

    private void OnFilterInputTextChangeHandler(XUiController _sender, string _text)
    {
        // Both page numbers return to 0 so a shorter filtered list is not shown from a page past
        // its end; the list itself is rebuilt in the next Update.
        this.Page = 0;
        this.filterText = _text;
        this.questList.Page = 0;
        this.IsDirty = true;
    }

    public void HandlePageDown(XUiController _sender, EventArgs _e)
    {
        if (this.page > 0)
        {
            this.Page--;
            this.questList.Page = this.page;
        }
    }

    public void HandlePageUp(XUiController _sender, EventArgs _e)
    {
        // Advances only while the next page starts inside the filtered list: with 10 slots and 25
        // quests, page 1 moves to 2 (20 < 25) but page 2 stays (30 is not below 25).
        if ((this.page + 1) * this.length < this.quests.Count)
        {
            this.Page++;
            this.questList.Page = this.page;
        }
    }

    public override void Update(float _dt)
    {
        base.Update(_dt);
        if (this.IsDirty)
        {
            // An empty filter keeps every quest; otherwise the quest class name must contain the
            // text, compared case-sensitively. Ordering by !Active puts active quests first
            // because false sorts before true, then each group by latest FinishTime.
            this.quests = (from q in this.player.QuestJournal.quests
            where this.filterText == string.Empty || QuestClass.s_Quests[q.ID].Name.Contains(this.filterText)
            orderby !q.Active, q.FinishTime descending
            select q).ToList<Quest>();
            // The child keeps this same list object and reselects its first slot.
            this.questList.SetQuestList(this.quests);
            this.IsDirty = false;
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        this.player = (XUiM_Player.GetPlayer() as EntityPlayerLocal);
        this.player.QuestJournal.QuestAccepted += this.OnAccepted;
        this.player.QuestJournal.QuestRemoved += this.OnRemoved;
        this.IsDirty = true;
    }

    public override void OnClose()
    {
        base.OnClose();
        this.player.QuestJournal.QuestAccepted -= this.OnAccepted;
        this.player.QuestJournal.QuestRemoved -= this.OnRemoved;
    }

    private void OnAccepted(Quest _quest)
    {
        this.IsDirty = true;
    }

    private void OnRemoved(Quest _quest)
    {
        this.IsDirty = true;
        // A removed quest that was tracked is also cleared from the tracker.
        if (_quest == XUi.Instance.QuestTracker.TrackedQuest)
        {
            XUi.Instance.QuestTracker.TrackedQuest = null;
        }
    }

    private void questCancelBtn_OnPress(XUiController _sender, OnPressEventArgs _e)
    {
        if (this.questList.SelectedEntry != null)
        {
            // The list is only rebuilt if the journal raises QuestRemoved, which OnRemoved
            // handles.
            XUiM_Player.GetPlayer().QuestJournal.RemoveQuest(this.questList.SelectedEntry.Quest);
        }
    }
}
