using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lists each direct subfolder of the chosen directory as a white row with the folder's name.
/// </summary>
public class NGuiListWorlds : NGuiList
{
	public void SetDirectory(string _directory)
	{
		this.directory = _directory;
		this.updateDirectoryList();
	}

	/// <summary>
	/// DirectoryInfo.GetDirectories throws if the directory does not exist; the rows come in the
	/// order the file system returns them.
	/// </summary>
	protected virtual void updateDirectoryList()
	{
		List<NGuiListItem> list = new List<NGuiListItem>();
		DirectoryInfo directoryInfo = new DirectoryInfo(this.directory);
		DirectoryInfo[] directories = directoryInfo.GetDirectories();
		foreach (DirectoryInfo directoryInfo2 in directories)
		{
			list.Add(new NGuiListItem(directoryInfo2.Name, Color.white));
		}
		this.SetContent(list.ToArray());
	}

	protected GUICompList listBox;

	protected string directory;
}
