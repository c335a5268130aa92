using System.IO;
using UnityEngine;

/// <summary>
/// A list of the names (without extension) of the files in a folder, those with _extension only
/// if one is given; Entry is the selected name or empty.
/// </summary>
public class GUICompFileList : GUICompList
{
	private readonly string title;

	private readonly string extension;

	private readonly string folder;

	public GUICompFileList(string _title, string _extension, string _folder, Rect _rect) : base(_rect)
	{
		title = _title;
		extension = _extension;
		folder = _folder;
		UpdateLevels();
	}

	public string Entry
	{
		get
		{
			return SelectedEntry ?? string.Empty;
		}
	}

	// Reads the folder again, keeping the selected name.
	public void UpdateLevels()
	{
		string selected = SelectedEntry;
		lines.Clear();
		if (Directory.Exists(folder))
		{
			string[] files = Directory.GetFiles(folder, extension != null ? "*." + extension : "*");
			System.Array.Sort(files);
			foreach (string file in files)
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (!lines.Contains(name))
				{
					lines.Add(name);
				}
			}
		}
		SelectEntry(selected);
	}

	public override void OnGUI()
	{
		GUI.Label(new Rect(rect.x, rect.y - 20f, rect.width, 20f), title);
		base.OnGUI();
	}
}
