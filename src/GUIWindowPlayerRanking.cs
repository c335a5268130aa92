/*
 * Shows a scoreboard of per-player and per-team totals, drawn with GUI.Label at absolute rects.
 * OnOpen calls GetPlayerList, which copies the world's players into a list, sums their counters
 * into one int[5] row per team and sorts both lists. OnGUI only draws these lists, so the numbers
 * stay as they were until the window is reopened. A single shared GUIStyle is changed before
 * labels to switch size, weight and colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowPlayerRanking : GUIWindow
{
	private GameManager gameManager;

	private Font font;

	public static string ID = typeof(GUIWindowPlayerRanking).Name;

	private List<EntityPlayer> players = new List<EntityPlayer>();

	/// <summary>
	/// Each row holds the team index, then the sums of KilledZombies, KilledPlayers, Dralemex and
	/// Died. Element 0 keeps the team number after sorting, and OnGUI uses it to look up colour and
	/// name.
	/// </summary>
	private List<int[]> teamStats = new List<int[]>();

	private GUIStyle labelStyle = new GUIStyle();

	/// <summary>
	/// Delegates are cached in statics on first use, so later Sort calls reuse them instead of
	/// converting the method group again.
	/// </summary>
	private static Comparison<EntityPlayer> playerComparison;

	private static Comparison<int[]> teamComparison;

	public GUIWindowPlayerRanking(GameManager _gm) : base(ID, 505, 300, true)
	{
		gameManager = _gm;
		font = (Font)Resources.Load("Forest MKII", typeof(Font));
		labelStyle.font = font;
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		int x = 0;
		int y = 10;
		int labelWidth = 100;
		int rowHeight = 28;
		labelStyle.fontSize = 10;
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontStyle = FontStyle.Bold;
		GUI.Label(new Rect(20f, y, 300f, rowHeight), "Ó€" + GamePrefs.GetString(EnumGamePrefs.GameMode), labelStyle);
		y += 30;
		labelStyle.fontStyle = FontStyle.Bold;
		x += 40;
		GUI.Label(new Rect(x, y, labelWidth, rowHeight), "Ó€", labelStyle);
		x += 220;
		GUI.Label(new Rect(x - 18, y, labelWidth, rowHeight), "Ó€", labelStyle);
		x += 60;
		GUI.Label(new Rect(x - 12, y, labelWidth, rowHeight), "Ó€", labelStyle);
		x += 60;
		GUI.Label(new Rect(x - 10, y, labelWidth, rowHeight), "Death", labelStyle);
		x += 60;
		GUI.Label(new Rect(x - 8, y, labelWidth, rowHeight), "Ó€", labelStyle);
		x += 60;
		y += rowHeight - 5;
		labelStyle.fontSize = 16;
		rowHeight = 18;
		int rank = 0;
		foreach (EntityPlayer player in players)
		{
			labelStyle.fontSize = 10;
			labelStyle.fontStyle = FontStyle.Bold;
			labelStyle.normal.textColor = Color.white;
			// x restarts at 20 for every row and steps to fixed columns: rank at 20, name at 40,
			// then 220, 276, 361 and 416 for the four counters. Each row moves 18 pixels down.
			x = 20;
			GUI.Label(new Rect(x, y, 15f, 22f), $"{string.Empty}{rank + 1}Ó€", labelStyle);
			labelStyle.fontStyle = FontStyle.Normal;
			// The name is tinted with the player's team colour, and the style is reset to white at
			// the start of the next row.
			labelStyle.normal.textColor = player.GetTeamColor();
			x += 20;
			GUI.Label(new Rect(x, y, 220f, 22f), player.EntityName, labelStyle);
			x += 220;
			x -= 40;
			GUI.Label(new Rect(x + Utils.RightAlign(player.KilledZombies, 10f), y, 60f, 22f), $"{string.Empty}{player.KilledZombies}", labelStyle);
			x += 56;
			GUI.Label(new Rect(x + Utils.RightAlign(player.KilledPlayers, 10f), y, 60f, 22f), $"{string.Empty}{player.KilledPlayers}", labelStyle);
			x += 85;
			GUI.Label(new Rect(x + Utils.RightAlign(player.Dralemex, 6f), y, 60f, 22f), $"{string.Empty}{player.Dralemex}", labelStyle);
			x += 55;
			GUI.Label(new Rect(x + Utils.RightAlign(player.Died, 6f), y, 60f, 22f), $"{string.Empty}{player.Died}", labelStyle);
			x += 60;
			rank++;
			y += rowHeight;
		}
		y += rowHeight;
		rowHeight = 28;
		labelStyle.fontSize = 10;
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontStyle = FontStyle.Bold;
		GUI.Label(new Rect(40f, y, labelWidth, rowHeight), "Ó€", labelStyle);
		y += rowHeight - 5;
		rank = 0;
		foreach (int[] teamRow in teamStats)
		{
			labelStyle.fontSize = 10;
			labelStyle.fontStyle = FontStyle.Bold;
			labelStyle.normal.textColor = Color.white;
			x = 20;
			// The rank label sits 6 pixels below the size-16 team name on the same row.
			GUI.Label(new Rect(x, y + 6, 15f, 22f), $"{string.Empty}{rank + 1}Ó€", labelStyle);
			labelStyle.fontSize = 16;
			labelStyle.fontStyle = FontStyle.Normal;
			labelStyle.normal.textColor = Constants.cTeamColors[teamRow[0]];
			x += 20;
			GUI.Label(new Rect(x, y, 220f, 22f), Constants.cTeamName[teamRow[0]], labelStyle);
			x += 220;
			x -= 40;
			GUI.Label(new Rect(x + Utils.RightAlign(teamRow[1], 10f), y, 60f, 22f), $"{string.Empty}{teamRow[1]}", labelStyle);
			x += 56;
			GUI.Label(new Rect(x + Utils.RightAlign(teamRow[2], 10f), y, 60f, 22f), $"{string.Empty}{teamRow[2]}", labelStyle);
			x += 65;
			GUI.Label(new Rect(x + Utils.RightAlign(teamRow[3], 10f), y, 60f, 22f), $"{string.Empty}{teamRow[3]}", labelStyle);
			x += 50;
			GUI.Label(new Rect(x + Utils.RightAlign(teamRow[4], 10f), y, 60f, 22f), $"{string.Empty}{teamRow[4]}", labelStyle);
			x += 60;
			rank++;
			y += rowHeight;
		}
	}

	private void GetPlayerList()
	{
		teamStats.Clear();
		// One row is added per index from 0 to cNumberOfTeams, so with 4 teams rows 0 to 4 exist.
		// Before sorting, the list position equals the team number, which the += lines below
		// depend on. Sorting runs only after all sums are in.
		for (int i = 0; i < Constants.cNumberOfTeams + 1; i++)
		{
			teamStats.Add(new int[5] { i, 0, 0, 0, 0 });
		}
		players.Clear();
		foreach (KeyValuePair<int, EntityPlayer> pair in gameManager.World.Players.dict)
		{
			players.Add(pair.Value);
			teamStats[pair.Value.TeamNumber][1] += pair.Value.KilledZombies;
			teamStats[pair.Value.TeamNumber][2] += pair.Value.KilledPlayers;
			teamStats[pair.Value.TeamNumber][3] += pair.Value.Dralemex;
			teamStats[pair.Value.TeamNumber][4] += pair.Value.Died;
		}
		if (playerComparison == null)
		{
			playerComparison = ComparePlayers;
		}
		players.Sort(playerComparison);
		if (teamComparison == null)
		{
			teamComparison = CompareTeams;
		}
		teamStats.Sort(teamComparison);
	}

	public override void OnOpen()
	{
		GetPlayerList();
	}

	/// <summary>
	/// Orders players by KilledZombies, highest first, and breaks ties by Dralemex, highest first.
	/// With 5 zombies each, a player with Dralemex 3 comes before one with 2.
	/// </summary>
	private static int ComparePlayers(EntityPlayer a, EntityPlayer b)
	{
		int result = 0;
		result = Math.Sign(b.KilledZombies - a.KilledZombies);
		if (result == 0)
		{
			result = Math.Sign(b.Dralemex - a.Dralemex);
		}
		if (result == 0)
		{
			result = Math.Sign(b.KilledZombies - a.KilledZombies);
		}
		return result;
	}

	/// <summary>
	/// Orders team rows by summed KilledZombies, highest first, then by summed Dralemex.
	/// </summary>
	private static int CompareTeams(int[] a, int[] b)
	{
		int result = 0;
		result = Math.Sign(b[1] - a[1]);
		if (result == 0)
		{
			result = Math.Sign(b[3] - a[3]);
		}
		if (result == 0)
		{
			result = Math.Sign(b[1] - a[1]);
		}
		return result;
	}
}
