/*
 * Skill browser page. On open it loads the player's skills, filters them by a lower-cased name
 * search and an optional category, sorts them, and shows one page of the result in a fixed set of
 * entry rows. The pager and the search box are found on the parent controller. Page changes and
 * presses end in RefreshSkillEntries, which refills the rows starting from the page's first index.
 * The chosen skill is kept in the static SelectedSkill, which other panels read, and the first row
 * is selected automatically when nothing is selected.
 */
using System;
using System.Collections.Generic;
using UniLinq;

public class XUiC_SkillList : XUiController
{
	/// <summary>
	/// Static, so the selection outlives this controller and is still set when the window is
	/// reopened.
	/// </summary>
	public static Skill SelectedSkill;

	private List<Skill> filteredSkills;

	private List<Skill> allSkills = new List<Skill>();

	private XUiController[] entries;

	private XUiC_Paging pager;

	private XUiC_TextInput searchInput;

	private string filterText = string.Empty;

	private XUiC_SkillEntry selectedEntry;

	private XUiC_CategoryList categoryList;

	private XUiC_SkillListWindow skillListWindow;

	private string category;

	public XUiC_SkillEntry SelectedEntry
	{
		get
		{
			return selectedEntry;
		}
		set
		{
			if (selectedEntry != null)
			{
				selectedEntry.IsSelected = false;
			}
			selectedEntry = value;
			// The new value must not be null; the previous entry is unmarked first, so only one
			// row shows as selected.
			selectedEntry.IsSelected = true;
			if (selectedEntry.Skill != null)
			{
				SelectedSkill = selectedEntry.Skill;
			}
		}
	}

	public XUiC_CategoryList CategoryList
	{
		get
		{
			return categoryList;
		}
		set
		{
			categoryList = value;
		}
	}

	public XUiC_SkillListWindow SkillListWindow
	{
		get
		{
			return skillListWindow;
		}
		set
		{
			skillListWindow = value;
		}
	}

	public string Category
	{
		get
		{
			return category;
		}
		set
		{
			category = value;
		}
	}

	public override void Init()
	{
		base.Init();
		Category = string.Empty;
		entries = GetChildrenByType<XUiC_SkillEntry>();
		pager = parent.GetChildByType<XUiC_Paging>();
		pager.LastPageNumber = 0;
		pager.OnPageChanged += Page_OnChangedHandler;
		searchInput = parent.GetChildByType<XUiC_TextInput>();
		if (searchInput != null)
		{
			searchInput.OnChangeHandler += HandleInputChanged;
			searchInput.Text = string.Empty;
		}
		for (int i = 0; i < entries.Length; i++)
		{
			((XUiC_SkillEntry)entries[i]).OnPress += HandleEntryPressed;
			((XUiC_SkillEntry)entries[i]).OnScroll += HandleScrolled;
		}
	}

	internal int GetFilteredSkillCount()
	{
		return filteredSkills.Count;
	}

	private void HandleEntryPressed(XUiController _sender, EventArgs _e)
	{
		SelectedEntry = (XUiC_SkillEntry)_sender;
		RefreshSkillEntries(entries.Length * pager.CurrentPageNumber);
	}

	private void HandleInputChanged(XUiController _sender, string _text)
	{
		filterText = searchInput.Text.ToLower();
		// Asks the category list to select no category whenever the search text changes.
		CategoryList.SetCategory(string.Empty);
	}

	private void Page_OnChangedHandler()
	{
		RefreshSkillEntries(entries.Length * pager.CurrentPageNumber);
	}

	private void HandleScrolled(XUiController _sender, OnScrollEventArgs _e)
	{
		// Scrolling up moves one page back and scrolling down moves one page forward, each kept
		// within the bounds checked below.
		if (_e.Delta > 0f)
		{
			HandlePageUpPressed(this, new EventArgs());
		}
		else
		{
			HandlePageDownPressed(this, new EventArgs());
		}
	}

	private void HandlePageUpPressed(XUiController _sender, EventArgs _e)
	{
		if (pager.CurrentPageNumber > 0)
		{
			pager.PageDown();
		}
	}

	private void HandlePageDownPressed(XUiController _sender, EventArgs _e)
	{
		// Moves on only if the next page would start inside the list: with 6 rows and 13 skills,
		// page 1 may advance because 12 is below 13, but page 2 may not.
		if ((pager.CurrentPageNumber + 1) * entries.Length < filteredSkills.Count)
		{
			pager.PageUp();
		}
	}

	public void RefreshSkillList()
	{
		pager.Reset();
		RefreshSkillEntries(entries.Length * pager.CurrentPageNumber);
	}

	private void RefreshSkillEntries(int _startingEntry)
	{
		// Rebuilt from allSkills on every refresh, so the starting index always refers to the
		// current filtered and sorted order.
		filteredSkills = allSkills.Where(MatchesFilter).OrderBy(GetSortKey).ToList();
		// Integer division: 13 skills over 6 rows gives 2, which makes pages 0 to 2 reachable.
		pager.LastPageNumber = (filteredSkills.Count - 1) / entries.Length;
		for (int i = 0; i < entries.Length; i++)
		{
			XUiC_SkillEntry xUiC_SkillEntry = (XUiC_SkillEntry)entries[i];
			if (i < entries.Length && _startingEntry + i < filteredSkills.Count && Skills.AllSkills.ContainsKey(filteredSkills[i + _startingEntry].Id))
			{
				xUiC_SkillEntry.Skill = filteredSkills[i + _startingEntry];
				if (SelectedEntry == null && i == 0)
				{
					SelectedEntry = xUiC_SkillEntry;
				}
				// When no skill is selected yet, the first row's skill becomes the selection and
				// is pushed into the info window of the same window group.
				if (SelectedSkill == null && i == 0)
				{
					SelectedSkill = filteredSkills[i + _startingEntry];
					WindowGroup.Controller.GetChildByType<XUiC_SkillInfoWindow>().CurrentSkill = selectedEntry.Skill;
					SelectedSkill = selectedEntry.Skill;
				}
				if (SelectedSkill != null)
				{
					xUiC_SkillEntry.IsSelected = xUiC_SkillEntry.Skill.Id == SelectedSkill.Id;
					xUiC_SkillEntry.RefreshBindings();
				}
				else
				{
					xUiC_SkillEntry.IsSelected = false;
					xUiC_SkillEntry.RefreshBindings();
				}
				xUiC_SkillEntry.ViewComponent.SoundPlayOnClick = true;
			}
			else
			{
				xUiC_SkillEntry.Skill = null;
				xUiC_SkillEntry.IsSelected = false;
				xUiC_SkillEntry.ViewComponent.SoundPlayOnClick = false;
				xUiC_SkillEntry.RefreshBindings();
			}
		}
		RefreshBindings();
		SkillListWindow.RefreshBindings();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// Reloads the player's skills on every open, so the list includes skills gained while the
		// window was closed.
		allSkills = XUiM_Player.GetPlayer().Skills.GetAllSkills();
		pager.LastPageNumber = allSkills.Count / entries.Length;
		RefreshSkillEntries(entries.Length * pager.CurrentPageNumber);
	}

	private bool MatchesFilter(Skill _skill)
	{
		// An empty search matches every skill with a non-null name, since every string contains
		// the empty string; skills with a null name never match.
		if (_skill.Name != null && _skill.Name.ToLower().Contains(filterText))
		{
			// The category match ignores case and any spaces around the category; an empty
			// category admits every name match.
			if (!(Category == string.Empty))
			{
				return Category.Trim().ToLower() == _skill.Group.ToLower();
			}
			return true;
		}
		return false;
	}

	private static string GetSortKey(Skill a)
	{
		// Perks with requirements sort under their first required skill's name, perks without
		// requirements sort under "True", and other skills sort under their own name, all in one
		// ordering.
		if (a.IsPerk)
		{
			if (a.SkillRequirements.Count <= 0)
			{
				return a.IsPerk.ToString();
			}
			return a.SkillRequirements[0].SkillRequired;
		}
		return a.Name;
	}
}
