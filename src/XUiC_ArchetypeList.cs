/*
 * Fills a fixed set of entry rows with one page of archetype names and keeps one of them marked as
 * the shared selection. Page changes and opening set IsDirty, and Update then rebuilds the page
 * from the Archetypes registry. It leaves out the "Random Archetype" and "Custom Archetype" names.
 * Pressing a row stores its archetype in the window group's static SelectedArchetype and asks the
 * group to regenerate the preview. The confirm button writes a changed selection back to the
 * registry and the file.
 */
using System.Collections.Generic;
using UniLinq;

public class XUiC_ArchetypeList : XUiController
{
	private XUiC_ArchetypesWindowGroup windowGroupController;

	private XUiC_Paging paging;

	private XUiController confirmButton;

	private List<XUiC_ArchetypeEntry> entries = new List<XUiC_ArchetypeEntry>();

	public override void Init()
	{
		base.Init();
		paging = GetChildByType<XUiC_Paging>();
		confirmButton = GetChildById("buttonConfirmBottom");
		// Entry rows are collected once in child order, so each row's index is its slot on every
		// page.
		XUiController[] childrenByType = GetChildrenByType<XUiC_ArchetypeEntry>();
		foreach (XUiController xUiController in childrenByType)
		{
			entries.Add(xUiController as XUiC_ArchetypeEntry);
		}
		windowGroupController = (XUiC_ArchetypesWindowGroup)windowGroup.Controller;
		if (paging != null)
		{
			paging.OnPageChanged += OnPageChanged;
		}
		if (confirmButton != null)
		{
			confirmButton.OnPress += buttonConfirmBottom_OnPress;
			confirmButton.OnHover += buttonConfirmBottom_OnHover;
		}
	}

	private void buttonConfirmBottom_OnHover(XUiController _sender, OnHoverEventArgs _e)
	{
	}

	private void buttonConfirmBottom_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		// Nothing happens unless a selection exists and reports HasChanges.
		if (XUiC_ArchetypesWindowGroup.SelectedArchetype != null && XUiC_ArchetypesWindowGroup.SelectedArchetype.HasChanges)
		{
			// The archetype is stored in the registry before SaveArchetypesToFile runs, so the
			// saved file includes it.
			Archetypes.Instance.SetArchetype(XUiC_ArchetypesWindowGroup.SelectedArchetype);
			Archetypes.Instance.SaveArchetypesToFile();
			if (GameManager.Instance != null)
			{
				GameManager.Instance.ShowTooltip(XUiC_ArchetypesWindowGroup.SelectedArchetype.Name + " set as your character.");
				GameManager.Instance.windowManager.Close("archetype_preview_window");
				GameManager.Instance.windowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
			}
		}
	}

	private void RefreshArchetypes()
	{
		WorldStaticData.Cleanup("archetype_preview_window");
		ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes"), Archetype.ArchetypeBundle.None);
		ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_preorder"), Archetype.ArchetypeBundle.Preorder);
		ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_dlc1"), Archetype.ArchetypeBundle.DLC1);
		ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_dlc2"), Archetype.ArchetypeBundle.DLC2);
		ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_dlc3"), Archetype.ArchetypeBundle.DLC3);
	}

	private void OnPageChanged()
	{
		IsDirty = true;
	}

	public override void Update(float _dt)
	{
		if (IsDirty)
		{
			string[] archetypeNames = Archetypes.Instance.GetArchetypeNames();
			string selectedArchName = ((XUiC_ArchetypesWindowGroup.SelectedArchetype == null) ? string.Empty : XUiC_ArchetypesWindowGroup.SelectedArchetype.Name);
			List<string> listedNames = archetypeNames.Where((string archetypeName) => archetypeName != "Random Archetype" && archetypeName != "Custom Archetype")
				.ToList();
			// For 12 names and 5 rows, (11 / 5) = 2.2 truncates to 2, giving pages 0 to 2. With no
			// names, -0.2 truncates to 0.
			paging.LastPageNumber = (int)((float)(listedNames.Count - 1) / (float)entries.Count);
			for (int i = 0; i < entries.Count; i++)
			{
				// Maps a row to a name index: row 2 on page 1 with 5 rows gives index 7.
				int nameIndex = i + entries.Count * paging.CurrentPageNumber;
				if (nameIndex < listedNames.Count)
				{
					entries[i].Archetype = Archetypes.Instance.GetArchetype(listedNames[nameIndex]).Clone();
					// The handler is removed before it is added again, so repeated refreshes leave
					// exactly one subscription on each row.
					entries[i].OnPress -= archEntry_OnPress;
					entries[i].OnPress += archEntry_OnPress;
					// When nothing is selected yet, the empty name makes every filled row show as
					// selected.
					if (entries[i].Archetype != null && (entries[i].Archetype.Name == selectedArchName || selectedArchName == string.Empty))
					{
						entries[i].Selected = true;
					}
					else
					{
						entries[i].Selected = false;
					}
				}
				else
				{
					// Rows past the end of the list are cleared and stop responding to presses.
					entries[i].Archetype = null;
					entries[i].OnPress -= archEntry_OnPress;
				}
			}
			IsDirty = false;
		}
		base.Update(_dt);
	}

	private void archEntry_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		XUiC_ArchetypeEntry xUiC_ArchetypeEntry = (XUiC_ArchetypeEntry)_sender;
		// If the current selection has unsaved changes, the pressed row first gets a new Clone of
		// the registry archetype, and the archetype XML is reloaded.
		if (XUiC_ArchetypesWindowGroup.SelectedArchetype != null && XUiC_ArchetypesWindowGroup.SelectedArchetype.HasChanges)
		{
			xUiC_ArchetypeEntry.Archetype = Archetypes.Instance.GetArchetype(xUiC_ArchetypeEntry.Archetype.Name).Clone();
			RefreshArchetypes();
		}
		xUiC_ArchetypeEntry.Selected = true;
		XUiC_ArchetypesWindowGroup.SelectedArchetype = xUiC_ArchetypeEntry.Archetype;
		windowGroupController.RegeneratePreview();
		windowGroup.Controller.SetAllChildrenDirty();
		for (int i = 0; i < entries.Count; i++)
		{
			// Other rows are deselected by comparing names, not references, because each row holds
			// its own Clone.
			if (entries[i] != null && entries[i].Archetype != null && xUiC_ArchetypeEntry != null && entries[i].Archetype.Name != xUiC_ArchetypeEntry.Archetype.Name)
			{
				entries[i].Selected = false;
			}
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		IsDirty = true;
	}
}
