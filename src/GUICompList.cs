using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list of text lines, one of which may be selected (index -1: none).
/// </summary>
public class GUICompList : GUIComp
{
	protected readonly List<string> lines = new List<string>();

	public int SelectedItemIndex = -1;

	private Vector2 scrollPosition;

	public GUICompList(Rect _rect)
	{
		rect = _rect;
	}

	public string SelectedEntry
	{
		get
		{
			return (SelectedItemIndex >= 0 && SelectedItemIndex < lines.Count) ? lines[SelectedItemIndex] : null;
		}
	}

	public void AddLine(string _line)
	{
		lines.Add(_line);
	}

	// Selects the line with that text; false (and nothing selected) when there is none.
	public bool SelectEntry(string _entry)
	{
		SelectedItemIndex = _entry != null ? lines.IndexOf(_entry) : -1;
		return SelectedItemIndex >= 0;
	}

	public override void OnGUI()
	{
		GUI.Box(rect, string.Empty);
		for (int i = 0; i < lines.Count; i++)
		{
			if (GUI.Toggle(new Rect(rect.x + 4f, rect.y + 4f + i * 20f - scrollPosition.y, rect.width - 8f, 20f), i == SelectedItemIndex, lines[i]) && i != SelectedItemIndex)
			{
				SelectedItemIndex = i;
			}
		}
	}

	// The list inside the window's automatic layout.
	public void OnGUILayout()
	{
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(rect.width), GUILayout.Height(rect.height));
		for (int i = 0; i < lines.Count; i++)
		{
			if (GUILayout.Toggle(i == SelectedItemIndex, lines[i]) && i != SelectedItemIndex)
			{
				SelectedItemIndex = i;
			}
		}
		GUILayout.EndScrollView();
	}
}
