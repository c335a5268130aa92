using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowPlayerRanking : GUIWindow
{
	private GameManager gameManager;

	private Font font;

	public static string ID = typeof(GUIWindowPlayerRanking).Name;

	private List<EntityPlayer> players = new List<EntityPlayer>();

	private List<int[]> teamStats = new List<int[]>();

	private GUIStyle labelStyle = new GUIStyle();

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
		int num = 0;
		int num2 = 10;
		int num3 = 100;
		int num4 = 28;
		labelStyle.fontSize = 10;
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontStyle = FontStyle.Bold;
		GUI.Label(new Rect(20f, num2, 300f, num4), "Ó€" + GamePrefs.GetString(EnumGamePrefs.GameMode), labelStyle);
		num2 += 30;
		labelStyle.fontStyle = FontStyle.Bold;
		num += 40;
		GUI.Label(new Rect(num, num2, num3, num4), "Ó€", labelStyle);
		num += 220;
		GUI.Label(new Rect(num - 18, num2, num3, num4), "Ó€", labelStyle);
		num += 60;
		GUI.Label(new Rect(num - 12, num2, num3, num4), "Ó€", labelStyle);
		num += 60;
		GUI.Label(new Rect(num - 10, num2, num3, num4), "Death", labelStyle);
		num += 60;
		GUI.Label(new Rect(num - 8, num2, num3, num4), "Ó€", labelStyle);
		num += 60;
		num2 += num4 - 5;
		labelStyle.fontSize = 16;
		num4 = 18;
		int num5 = 0;
		foreach (EntityPlayer item in players)
		{
			labelStyle.fontSize = 10;
			labelStyle.fontStyle = FontStyle.Bold;
			labelStyle.normal.textColor = Color.white;
			num = 20;
			GUI.Label(new Rect(num, num2, 15f, 22f), $"{string.Empty}{num5 + 1}Ó€", labelStyle);
			labelStyle.fontStyle = FontStyle.Normal;
			labelStyle.normal.textColor = item.GetTeamColor();
			num += 20;
			GUI.Label(new Rect(num, num2, 220f, 22f), item.EntityName, labelStyle);
			num += 220;
			num -= 40;
			GUI.Label(new Rect(num + Utils.RightAlign(item.KilledZombies, 10f), num2, 60f, 22f), $"{string.Empty}{item.KilledZombies}", labelStyle);
			num += 56;
			GUI.Label(new Rect(num + Utils.RightAlign(item.KilledPlayers, 10f), num2, 60f, 22f), $"{string.Empty}{item.KilledPlayers}", labelStyle);
			num += 85;
			GUI.Label(new Rect(num + Utils.RightAlign(item.Dralemex, 6f), num2, 60f, 22f), $"{string.Empty}{item.Dralemex}", labelStyle);
			num += 55;
			GUI.Label(new Rect(num + Utils.RightAlign(item.Died, 6f), num2, 60f, 22f), $"{string.Empty}{item.Died}", labelStyle);
			num += 60;
			num5++;
			num2 += num4;
		}
		num2 += num4;
		num4 = 28;
		labelStyle.fontSize = 10;
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontStyle = FontStyle.Bold;
		GUI.Label(new Rect(40f, num2, num3, num4), "Ó€", labelStyle);
		num2 += num4 - 5;
		num5 = 0;
		foreach (int[] item2 in teamStats)
		{
			labelStyle.fontSize = 10;
			labelStyle.fontStyle = FontStyle.Bold;
			labelStyle.normal.textColor = Color.white;
			num = 20;
			GUI.Label(new Rect(num, num2 + 6, 15f, 22f), $"{string.Empty}{num5 + 1}Ó€", labelStyle);
			labelStyle.fontSize = 16;
			labelStyle.fontStyle = FontStyle.Normal;
			labelStyle.normal.textColor = Constants.cTeamColors[item2[0]];
			num += 20;
			GUI.Label(new Rect(num, num2, 220f, 22f), Constants.cTeamName[item2[0]], labelStyle);
			num += 220;
			num -= 40;
			GUI.Label(new Rect(num + Utils.RightAlign(item2[1], 10f), num2, 60f, 22f), $"{string.Empty}{item2[1]}", labelStyle);
			num += 56;
			GUI.Label(new Rect(num + Utils.RightAlign(item2[2], 10f), num2, 60f, 22f), $"{string.Empty}{item2[2]}", labelStyle);
			num += 65;
			GUI.Label(new Rect(num + Utils.RightAlign(item2[3], 10f), num2, 60f, 22f), $"{string.Empty}{item2[3]}", labelStyle);
			num += 50;
			GUI.Label(new Rect(num + Utils.RightAlign(item2[4], 10f), num2, 60f, 22f), $"{string.Empty}{item2[4]}", labelStyle);
			num += 60;
			num5++;
			num2 += num4;
		}
	}

	private void GetPlayerList()
	{
		teamStats.Clear();
		for (int i = 0; i < Constants.cNumberOfTeams + 1; i++)
		{
			int[] item = new int[5] { i, 0, 0, 0, 0 };
			teamStats.Add(item);
		}
		players.Clear();
		foreach (KeyValuePair<int, EntityPlayer> item2 in gameManager.World.Players.dict)
		{
			players.Add(item2.Value);
			teamStats[item2.Value.TeamNumber][1] += item2.Value.KilledZombies;
			teamStats[item2.Value.TeamNumber][2] += item2.Value.KilledPlayers;
			teamStats[item2.Value.TeamNumber][3] += item2.Value.Dralemex;
			teamStats[item2.Value.TeamNumber][4] += item2.Value.Died;
		}
		List<EntityPlayer> list = players;
		if (playerComparison == null)
		{
			playerComparison = ComparePlayers;
		}
		list.Sort(playerComparison);
		List<int[]> list2 = teamStats;
		if (teamComparison == null)
		{
			teamComparison = CompareTeams;
		}
		list2.Sort(teamComparison);
	}

	public override void OnOpen()
	{
		GetPlayerList();
	}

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
