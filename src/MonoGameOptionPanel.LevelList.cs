using System.IO;
using UnityEngine;

public partial class MonoGameOptionPanel
{
	// The worlds a game can be played in: each folder of Data/Worlds, and the world the prefs
	// name (a generated one has no folder). A world with a localized name shows that name.
	private void CreateLevelList()
	{
		LevelNames.Clear();
		string worlds = Utils.GetGameDir("Data/Worlds");
		if (Directory.Exists(worlds))
		{
			foreach (string dir in Directory.GetDirectories(worlds))
			{
				addLevel(Path.GetFileName(dir));
			}
		}
		addLevel(GamePrefs.GetString(EnumGamePrefs.GameWorld));
	}

	private void addLevel(string _name)
	{
		if (_name.Length == 0 || LevelNames.ContainsKey(_name))
		{
			return;
		}
		LevelInfo info = default(LevelInfo);
		info.RealName = _name;
		info.CustName = Localization.Exists(_name) ? Localization.Get(_name) : null;
		info.Description = Localization.Exists(_name + "Desc") ? Localization.Get(_name + "Desc") : string.Empty;
		info.GameModes = new string[GameModes.Count];
		for (int i = 0; i < GameModes.Count; i++)
		{
			info.GameModes[i] = GameModes[i].GetType().Name;
		}
		LevelNames.Add(_name, info);
	}

	// One entry a world under LevelList, a copy of LevelListItem named and labelled after it, for
	// the worlds of the current game mode; the selected one glows.
	private void CreateLevelEntries()
	{
		foreach (Transform child in LevelList)
		{
			child.parent = null;
			Destroy(child.gameObject);
		}
		string mode = CurrentGameMode != null ? CurrentGameMode.GetType().Name : null;
		foreach (LevelInfo info in LevelNames.Values)
		{
			if (mode != null && System.Array.IndexOf(info.GameModes, mode) < 0)
			{
				continue;
			}
			GameObject item = Instantiate(LevelListItem);
			item.name = info.RealName;
			item.transform.parent = LevelList;
			item.transform.localScale = Vector3.one;
			item.GetComponent<UILabel>().text = info.RealName;
			Transform glow = item.transform.FindChild("SelectionGlow");
			if (glow != null)
			{
				glow.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, info.RealName == GamePrefs.GetString(EnumGamePrefs.GameWorld) ? 1f : 0f);
			}
			item.SetActive(true);
		}
		LevelList.GetComponent<UIGrid>().Reposition();
	}
}
