/*
 * Shows the tracked quest's title, subtitle and icon, with a height sized to its objectives, and
 * keeps a child objective list pointed at that quest. OnOpen subscribes to tracked-quest and
 * journal events, and OnClose unsubscribes from them. The handlers only set CurrentQuest or mark
 * the window dirty; Update then passes the quest to the list and refreshes the bindings.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUiC_QuestTrackerWindow : XUiController
{
	private XUiC_QuestTrackerObjectiveList list;

	private EntityPlayerLocal player;

	private QuestClass currentQuestClass;

	private Quest currentQuest;

	private static Dictionary<string, int> s_bindingIDs;

	/// <summary>
	/// Static, and overwritten by each Init with the owning window group's ID.
	/// </summary>
	public static string ID = string.Empty;

	public Quest CurrentQuest
	{
		get
		{
			return currentQuest;
		}
		set
		{
			currentQuest = value;
			currentQuestClass = ((value == null) ? null : QuestClass.GetQuest(currentQuest.ID));
			RefreshBindings(true);
		}
	}

	public override void Init()
	{
		base.Init();
		ID = WindowGroup.ID;
		list = GetChildByType<XUiC_QuestTrackerObjectiveList>();
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		// The local player is fetched on the first Update and then kept.
		if (player == null)
		{
			player = (EntityPlayerLocal)XUiM_Player.GetPlayer();
		}
		// Refreshes whenever visibility and the player's state disagree: visible while dead, or
		// hidden while alive. This way the alert binding follows death and respawn.
		if ((ViewComponent.IsVisible && player.IsDead()) || (!ViewComponent.IsVisible && !player.IsDead()))
		{
			IsDirty = true;
		}
		if (IsDirty)
		{
			list.Quest = CurrentQuest;
			RefreshBindings(true);
			IsDirty = false;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		XUi.Instance.QuestTracker.OnTrackedQuestChanged += QuestTracker_OnTrackedQuestChanged;
		XUiM_Player.GetPlayer().QuestJournal.QuestChanged += QuestJournal_QuestChanged;
		XUiM_Player.GetPlayer().QuestJournal.UpdateBasedOnReadStatus();
		CurrentQuest = XUi.Instance.QuestTracker.TrackedQuest;
	}

	public override void OnClose()
	{
		base.OnClose();
		// Unsubscribing is skipped once the game is no longer running.
		if (XUi.IsGameRunning())
		{
			XUi.Instance.QuestTracker.OnTrackedQuestChanged -= QuestTracker_OnTrackedQuestChanged;
			XUiM_Player.GetPlayer().QuestJournal.QuestChanged -= QuestJournal_QuestChanged;
		}
	}

	private void QuestTracker_OnTrackedQuestChanged()
	{
		CurrentQuest = XUi.Instance.QuestTracker.TrackedQuest;
		IsDirty = true;
	}

	private void QuestJournal_QuestChanged(Quest q)
	{
		// This compares references, so changes to other journal quests are ignored.
		if (CurrentQuest == q)
		{
			IsDirty = true;
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		if (fieldName == null)
		{
			return false;
		}
		if (s_bindingIDs == null)
		{
			s_bindingIDs = new Dictionary<string, int>
			{
				{ "questtitle", 0 },
				{ "questsubtitle", 1 },
				{ "questicon", 2 },
				{ "questalert", 3 },
				{ "questisnull", 4 },
				{ "questheight", 5 }
			};
		}
		int bindingIndex;
		if (s_bindingIDs.TryGetValue(fieldName, out bindingIndex))
		{
			switch (bindingIndex)
			{
			case 0:
				value = ((currentQuest == null) ? string.Empty : currentQuestClass.Name);
				return true;
			case 1:
				value = ((currentQuest == null) ? string.Empty : currentQuestClass.SubTitle);
				return true;
			case 2:
				value = ((currentQuest == null) ? string.Empty : currentQuestClass.Icon);
				return true;
			case 3:
				value = (currentQuest != null && XUi.IsGameRunning() && player != null && !player.IsDead()).ToString();
				return true;
			case 4:
				value = (currentQuest == null).ToString();
				return true;
			case 5:
				// Each objective adds 27 units, so three objectives give "81"; with no quest the
				// value is "0".
				value = ((currentQuest == null) ? "0" : (currentQuest.Objectives.Count * 27).ToString());
				return true;
			}
		}
		return false;
	}
}
