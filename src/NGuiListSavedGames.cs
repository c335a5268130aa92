/*
 * Lists saved games found under a chosen directory, newest first. Each row shows the level and
 * save folder names, the in-game time and when the save was last written. Two parallel arrays keep
 * the level and game name for each row index so selection can be mapped back to folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListSavedGames : NGuiList
{
	public void SetDirectory(string _directory)
	{
		this.directory = _directory;
		this.updateDirectoryList();
	}

	/// <summary>
	/// Selects the first row whose level and game names both match; if none match, the selection
	/// stays as it is.
	/// </summary>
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

	/// <summary>
	/// Returns null when nothing is selected or the index is outside the current rows.
	/// </summary>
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

	/// <summary>
	/// A save counts only when it has the layout directory/level/Saves/game/main.ttw; a world state
	/// that fails to load is logged as a warning and left out of the list.
	/// </summary>
	protected virtual void updateDirectoryList()
	{
		List<NGuiListItem> listItems = new List<NGuiListItem>();
		List<string> levelNames = new List<string>();
		List<string> gameNames = new List<string>();
		DirectoryInfo directoryInfo = new DirectoryInfo(this.directory);
		DirectoryInfo[] directories = directoryInfo.GetDirectories();
		List<NGuiListSavedGames.SaveGameEntry> entries = new List<NGuiListSavedGames.SaveGameEntry>();
		foreach (DirectoryInfo levelDir in directories)
		{
			string savesDir = levelDir.FullName + "/Saves";
			if (Directory.Exists(savesDir))
			{
				foreach (DirectoryInfo saveDir in new DirectoryInfo(savesDir).GetDirectories())
				{
					string worldStatePath = saveDir.FullName + "/main.ttw";
					if (Utils.FileExists(worldStatePath))
					{
						try
						{
							WorldState worldState = new WorldState();
							bool loaded = worldState.Load(worldStatePath);
							// The {3:00} and {4:00} formats pad to two digits, so 5 hours shows as
							// "05"; the date and time are the file's UTC last write time.
							string displayText = string.Format("{0}\n{1}\nDays:{2} Hours:{3:00} Min:{4:00}\nSaved {5} {6}", new object[]
							{
								levelDir.Name,
								saveDir.Name,
								GameUtils.WorldTimeToDays(worldState.worldTime),
								GameUtils.WorldTimeToHours(worldState.worldTime),
								GameUtils.WorldTimeToMinutes(worldState.worldTime),
								File.GetLastWriteTimeUtc(worldStatePath).ToShortDateString(),
								File.GetLastWriteTimeUtc(worldStatePath).ToShortTimeString()
							});
							entries.Add(new NGuiListSavedGames.SaveGameEntry(File.GetLastWriteTimeUtc(worldStatePath), displayText, levelDir.Name, saveDir.Name));
						}
						catch (Exception ex)
						{
							Log.Warning("Error reading world info " + worldStatePath + ":\n" + ex.Message);
						}
					}
				}
			}
		}
		entries.Sort(NGuiListSavedGames.CompareNewestFirst);
		{
			List<NGuiListSavedGames.SaveGameEntry>.Enumerator enumerator = entries.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					NGuiListSavedGames.SaveGameEntry entry = enumerator.Current;
					listItems.Add(new NGuiListItem(entry.displayText, Color.white));
					levelNames.Add(entry.levelName);
					gameNames.Add(entry.gameName);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			// The row texts and both name arrays are filled from the same sorted list, so index i
			// refers to the same save in all three.
			this.arrDirectories = levelNames.ToArray();
			this.arrGames = gameNames.ToArray();
			this.SetContent(listItems.ToArray());
		}
	}

	/// <summary>
	/// Negates the comparison so later times sort first: 10:00 against 09:00 gives CompareTo 1, so
	/// -1 is returned and 10:00 comes first.
	/// </summary>
	private static int CompareNewestFirst(NGuiListSavedGames.SaveGameEntry a, NGuiListSavedGames.SaveGameEntry b)
	{
		return -1 * a.lastWriteTime.CompareTo(b.lastWriteTime);
	}

	protected GUICompList listBox;

	protected string directory;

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
