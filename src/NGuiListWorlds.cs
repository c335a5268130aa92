using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListWorlds : NGuiList
{
	public void SetDirectory(string _directoy)
	{
		this.directoy = _directoy;
		this.updateDirectoryList();
	}

	protected virtual void updateDirectoryList()
	{
		List<NGuiListItem> list = new List<NGuiListItem>();
		DirectoryInfo directoryInfo = new DirectoryInfo(this.directoy);
		DirectoryInfo[] directories = directoryInfo.GetDirectories();
		foreach (DirectoryInfo directoryInfo2 in directories)
		{
			list.Add(new NGuiListItem(directoryInfo2.Name, Color.white));
		}
		this.SetContent(list.ToArray());
	}

	protected GUICompList listBox;

	protected string directoy;
}
