/*
 * Fills the profile list: profiles that match an archetype come first, then the rest, each part in
 * alphabetical order. Archetypes that are not of the Player type are left out, and the current
 * profile is selected.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class NGuiListProfiles : NGuiList
{
	public void SetProfile(string _profile)
	{
		this.updateProfileNameList();
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected void OnEnable()
	{
		this.updateProfileNameList();
	}

	public void UpdateList()
	{
		this.updateProfileNameList();
	}

	protected virtual void updateProfileNameList()
	{
		List<NGuiListItem> list = new List<NGuiListItem>();
		ProfileSDF profileSDF = new ProfileSDF();
		string selectedProfile = profileSDF.GetSelectedProfile();
		string[] profiles = profileSDF.GetProfiles();
		int selectedIdx = -1;
		// OrderByDescending on a bool puts true first, so the profiles that have an archetype lead
		// the list.
		IOrderedEnumerable<string> orderedEnumerable = Enumerable.OrderByDescending<string, bool>(profiles, delegate(string a)
		{
			return Archetypes.Instance.GetArchetype(a) != null;
		});
		profiles = Enumerable.ToArray<string>(Enumerable.ThenBy<string, string>(orderedEnumerable, delegate(string a)
		{
			return a;
		}));
		for (int i = 0; i < profiles.Length; i++)
		{
			Archetype archetype = Archetypes.Instance.GetArchetype(profiles[i]);
			if (archetype != null && !archetype.Type.Equals(ArchetypeType.Player))
			{
				continue;
			}
			list.Add(new NGuiListItem(profiles[i], new Color(222f / 255f, 206f / 255f, 163f / 255f)));
			if (selectedProfile == profiles[i])
			{
				selectedIdx = list.Count - 1;
			}
		}
		// When the selected profile was filtered out or is missing, the first row is selected
		// instead.
		if (selectedIdx == -1)
		{
			selectedIdx = 0;
		}
		this.SetContent(list.ToArray());
		this.Select(selectedIdx);
	}
}
