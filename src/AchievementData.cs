/*
 * What the achievement stats are and when they unlock achievements: each stat's value kind (int or
 * float), how a new value is applied (added, replacing, or kept if higher), and the achievements
 * that unlock once its value reaches their target.
 */
using System.Collections.Generic;

/// <summary>
/// Every table here is static and filled once: the static constructor builds one list per stat, and
/// the getters only read from it.
/// </summary>
public class AchievementData
{
	public enum EnumUpdateType
	{
		Sum,
		Replace,
		Max
	}

	public class AchievementInfo
	{
		public EnumAchievmentManagerAchievement achievement;

		/// <summary>
		/// The value the stat must reach: an int for int stats, a float for float stats.
		/// </summary>
		public object triggerPoint;

		public AchievementInfo(EnumAchievmentManagerAchievement _achievement, object _triggerPoint)
		{
			achievement = _achievement;
			triggerPoint = _triggerPoint;
		}
	}

	/// <summary>
	/// One list per stat, indexed by the stat's int value. The array is
	/// (int)EnumAchievementDataStat.Last long, so Last counts the stats and has no list of its own.
	/// </summary>
	private static readonly List<AchievementInfo>[] infos = new List<AchievementInfo>[(int)EnumAchievementDataStat.Last];

	/// <summary>
	/// The runtime runs this once, before the class is first used. Every list must exist before the
	/// add calls below, because add appends straight into infos[stat].
	/// </summary>
	static AchievementData()
	{
		for (int i = 0; i < infos.Length; i++)
		{
			infos[i] = new List<AchievementInfo>();
		}
		// The literal's type sets the boxed type of the target. 1 boxes an int and 10f boxes a
		// float, so only the three float stats in GetStatType (KMTravelled, LongestLifeLived,
		// HighestWellness) get f literals.
		add(EnumAchievmentManagerAchievement.StoneAxeCrafted, EnumAchievementDataStat.StoneAxeCrafted, 1);
		add(EnumAchievmentManagerAchievement.BedrollPlaced, EnumAchievementDataStat.BedrollPlaced, 1);
		add(EnumAchievmentManagerAchievement.BleedOutStopped1, EnumAchievementDataStat.BleedOutStopped, 1);
		// A stat with several achievements gets them in rising target order, and the list keeps
		// that order. BleedOutStopped, for example, holds 1 and then 10.
		add(EnumAchievmentManagerAchievement.BleedOutStopped10, EnumAchievementDataStat.BleedOutStopped, 10);
		add(EnumAchievmentManagerAchievement.WoodFrameCrafted, EnumAchievementDataStat.WoodFrameCrafted, 1);
		add(EnumAchievmentManagerAchievement.LandClaimPlaced, EnumAchievementDataStat.LandClaimPlaced, 1);
		add(EnumAchievmentManagerAchievement.ItemsCrafted50, EnumAchievementDataStat.ItemsCrafted, 50);
		add(EnumAchievmentManagerAchievement.ItemsCrafted500, EnumAchievementDataStat.ItemsCrafted, 500);
		add(EnumAchievmentManagerAchievement.ItemsCrafted1500, EnumAchievementDataStat.ItemsCrafted, 1500);
		add(EnumAchievmentManagerAchievement.ItemsCrafted5000, EnumAchievementDataStat.ItemsCrafted, 5000);
		add(EnumAchievmentManagerAchievement.ItemsCrafted10000, EnumAchievementDataStat.ItemsCrafted, 10000);
		add(EnumAchievmentManagerAchievement.ZombiesKilled10, EnumAchievementDataStat.ZombiesKilled, 10);
		add(EnumAchievmentManagerAchievement.ZombiesKilled100, EnumAchievementDataStat.ZombiesKilled, 100);
		add(EnumAchievmentManagerAchievement.ZombiesKilled500, EnumAchievementDataStat.ZombiesKilled, 500);
		add(EnumAchievmentManagerAchievement.ZombiesKilled1000, EnumAchievementDataStat.ZombiesKilled, 1000);
		add(EnumAchievmentManagerAchievement.ZombiesKilled2500, EnumAchievementDataStat.ZombiesKilled, 2500);
		add(EnumAchievmentManagerAchievement.PlayersKilled1, EnumAchievementDataStat.PlayersKilled, 1);
		add(EnumAchievmentManagerAchievement.PlayersKilled10, EnumAchievementDataStat.PlayersKilled, 10);
		add(EnumAchievmentManagerAchievement.PlayersKilled25, EnumAchievementDataStat.PlayersKilled, 25);
		add(EnumAchievmentManagerAchievement.PlayersKilled100, EnumAchievementDataStat.PlayersKilled, 100);
		add(EnumAchievmentManagerAchievement.KMTravelled10, EnumAchievementDataStat.KMTravelled, 10f);
		add(EnumAchievmentManagerAchievement.KMTravelled50, EnumAchievementDataStat.KMTravelled, 50f);
		add(EnumAchievmentManagerAchievement.KMTravelled250, EnumAchievementDataStat.KMTravelled, 250f);
		add(EnumAchievmentManagerAchievement.KMTravelled1000, EnumAchievementDataStat.KMTravelled, 1000f);
		add(EnumAchievmentManagerAchievement.LongestLifeLived60, EnumAchievementDataStat.LongestLifeLived, 60f);
		add(EnumAchievmentManagerAchievement.LongestLifeLived180, EnumAchievementDataStat.LongestLifeLived, 180f);
		add(EnumAchievmentManagerAchievement.LongestLifeLived600, EnumAchievementDataStat.LongestLifeLived, 600f);
		add(EnumAchievmentManagerAchievement.LongestLifeLived1680, EnumAchievementDataStat.LongestLifeLived, 1680f);
		add(EnumAchievmentManagerAchievement.Deaths1, EnumAchievementDataStat.Deaths, 1);
		add(EnumAchievmentManagerAchievement.Deaths10, EnumAchievementDataStat.Deaths, 10);
		add(EnumAchievmentManagerAchievement.HighestWellness120, EnumAchievementDataStat.HighestWellness, 120f);
		add(EnumAchievmentManagerAchievement.HighestWellness140, EnumAchievementDataStat.HighestWellness, 140f);
		add(EnumAchievmentManagerAchievement.HighestWellness160, EnumAchievementDataStat.HighestWellness, 160f);
		add(EnumAchievmentManagerAchievement.LastGameDralemex100, EnumAchievementDataStat.LastGameDralemex, 100);
		add(EnumAchievmentManagerAchievement.LastGameDralemex1000, EnumAchievementDataStat.LastGameDralemex, 1000);
		add(EnumAchievmentManagerAchievement.LastGameDralemex5000, EnumAchievementDataStat.LastGameDralemex, 5000);
		// The height target is whatever AchievementConstants.HeighestBlock holds. Its update type
		// is Max, so the stat is the highest value reached rather than a running total.
		add(EnumAchievmentManagerAchievement.HeightAchieved, EnumAchievementDataStat.HeightAchieved, AchievementConstants.HeighestBlock);
		add(EnumAchievmentManagerAchievement.DepthAchieved, EnumAchievementDataStat.DepthAchieved, 1);
		add(EnumAchievmentManagerAchievement.SubZeroNakedSwim, EnumAchievementDataStat.SubZeroNakedSwim, 1);
		add(EnumAchievmentManagerAchievement.KilledWith44Magnum1, EnumAchievementDataStat.KilledWith44Magnum, 1);
		add(EnumAchievmentManagerAchievement.KilledWith44Magnum10, EnumAchievementDataStat.KilledWith44Magnum, 10);
		add(EnumAchievmentManagerAchievement.LegBroken1, EnumAchievementDataStat.LegBroken, 1);
		add(EnumAchievmentManagerAchievement.LegBroken5, EnumAchievementDataStat.LegBroken, 5);
	}

	/// <summary>
	/// The entry is appended without a duplicate check, so calling this twice for the same
	/// achievement and stat lists it twice.
	/// </summary>
	private static void add(EnumAchievmentManagerAchievement _achievement, EnumAchievementDataStat _stat, object _triggerPoint)
	{
		infos[(int)_stat].Add(new AchievementInfo(_achievement, _triggerPoint));
	}

	/// <summary>
	/// Only the three listed stats are Float and only Last is Invalid. Every other value falls to
	/// default and is Int, including a value outside the enum.
	/// </summary>
	public static EnumStatType GetStatType(EnumAchievementDataStat _stat)
	{
		switch (_stat)
		{
		case EnumAchievementDataStat.KMTravelled:
		case EnumAchievementDataStat.LongestLifeLived:
		case EnumAchievementDataStat.HighestWellness:
			return EnumStatType.Float;
		case EnumAchievementDataStat.Last:
			return EnumStatType.Invalid;
		default:
			return EnumStatType.Int;
		}
	}

	/// <summary>
	/// Unlisted stats default to Sum, so each new value is added to the total. For a Max stat such
	/// as HighestWellness, a stored 130 and a new 120 keep 130.
	/// </summary>
	public static EnumUpdateType GetUpdateType(EnumAchievementDataStat _stat)
	{
		switch (_stat)
		{
		case EnumAchievementDataStat.LongestLifeLived:
		case EnumAchievementDataStat.HighestWellness:
		case EnumAchievementDataStat.HeightAchieved:
			return EnumUpdateType.Max;
		// The score of the last game and flags that are set once, not counted.
		case EnumAchievementDataStat.LastGameDralemex:
		case EnumAchievementDataStat.DepthAchieved:
			return EnumUpdateType.Replace;
		default:
			return EnumUpdateType.Sum;
		}
	}

	/// <summary>
	/// The achievements of the stat, in the order of their targets.
	/// </summary>
	public static List<AchievementInfo> GetAchievmentInfos(EnumAchievementDataStat _stat)
	{
		// This returns the shared list itself, not a copy, so any change a caller makes alters the
		// table for every user. Passing Last, or any value at or past it, is outside the array and
		// throws IndexOutOfRangeException.
		return infos[(int)_stat];
	}
}
