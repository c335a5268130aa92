using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListSavedGames : NGuiList
{
	public void SetDirectory(string _directoy)
	{
		this.directoy = _directoy;
		this.updateDirectoryList();
	}

	public void Select(string _sLevelName, string _sGameName)
	{
		for (int i = 0; i < this.arrGames.Length; i++)
		{
			if (this.arrDirectories[i].Equals(_sLevelName))
			{
				if (this.arrGames[i].Equals(_sGameName))
				{
					base.Select(i);
					break;
				}
			}
		}
	}

	public string GetGameName()
	{
		if (this.SelectedListIndex >= 0)
		{
			if (this.SelectedListIndex < this.arrGames.Length)
			{
				return this.arrGames[this.SelectedListIndex];
			}
		}
		return null;
	}

	public string GetLevelName()
	{
		if (this.SelectedListIndex >= 0 && this.SelectedListIndex < this.arrDirectories.Length)
		{
			return this.arrDirectories[this.SelectedListIndex];
		}
		return null;
	}

	protected virtual void updateDirectoryList()
	{
		List<NGuiListItem> list = new List<NGuiListItem>();
		List<string> list2 = new List<string>();
		List<string> list3 = new List<string>();
		DirectoryInfo directoryInfo = new DirectoryInfo(this.directoy);
		DirectoryInfo[] directories = directoryInfo.GetDirectories();
		List<NGuiListSavedGames.SaveGameEntry> list4 = new List<NGuiListSavedGames.SaveGameEntry>();
		foreach (DirectoryInfo directoryInfo2 in directories)
		{
			string text = directoryInfo2.FullName + "/Saves";
			if (Directory.Exists(text))
			{
				DirectoryInfo[] directories2 = new DirectoryInfo(text).GetDirectories();
				foreach (DirectoryInfo directoryInfo3 in directories2)
				{
					string text2 = directoryInfo3.FullName + "/main.ttw";
					if (Utils.FileExists(text2))
					{
						try
						{
							WorldState worldState = new WorldState();
							bool flag = worldState.Load(text2);
							string text3 = string.Format("{0}\n{1}\nDays:{2} Hours:{3:00} Min:{4:00}\nSaved {5} {6}", new object[]
							{
								directoryInfo2.Name,
								directoryInfo3.Name,
								GameUtils.WorldTimeToDays(worldState.worldTime),
								GameUtils.WorldTimeToHours(worldState.worldTime),
								GameUtils.WorldTimeToMinutes(worldState.worldTime),
								File.GetLastWriteTimeUtc(text2).ToShortDateString(),
								File.GetLastWriteTimeUtc(text2).ToShortTimeString()
							});
							list4.Add(new NGuiListSavedGames.SaveGameEntry(File.GetLastWriteTimeUtc(text2), text3, directoryInfo2.Name, directoryInfo3.Name));
						}
						catch (Exception ex)
						{
							Log.Warning("Error reading world info " + text2 + ":\n" + ex.Message);
						}
					}
				}
			}
		}
		List<NGuiListSavedGames.SaveGameEntry> list5 = list4;
		list5.Sort(NGuiListSavedGames.CompareNewestFirst);
		{
			List<NGuiListSavedGames.SaveGameEntry>.Enumerator enumerator = list4.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					NGuiListSavedGames.SaveGameEntry entry = enumerator.Current;
					list.Add(new NGuiListItem(entry.displayText, Color.white));
					list2.Add(entry.levelName);
					list3.Add(entry.gameName);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			this.arrDirectories = list2.ToArray();
			this.arrGames = list3.ToArray();
			this.SetContent(list.ToArray());
		}
	}

	private static int CompareNewestFirst(NGuiListSavedGames.SaveGameEntry a, NGuiListSavedGames.SaveGameEntry b)
	{
		return -1 * a.lastWriteTime.CompareTo(b.lastWriteTime);
	}

	protected GUICompList listBox;

	protected string directoy;

	protected string[] arrDirectories;

	protected string[] arrGames;

	private string selectedLevelName;

	private string selectedGameName;

	private struct SaveGameEntry
	{
		public SaveGameEntry(DateTime _lastWriteTime, string _displayText, string _levelName, string _gameName)
		{
			this.lastWriteTime = _lastWriteTime;
			this.displayText = _displayText;
			this.levelName = _levelName;
			this.gameName = _gameName;
		}

		public DateTime lastWriteTime;

		public string displayText;

		public string levelName;

		public string gameName;
	}
}
