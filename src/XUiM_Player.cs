/*
 * The player as the windows show it: the local player (or another by id) and its figures.
 */
using UnityEngine;

/// <summary>
/// Static read-outs of a player for the windows: GetPlayer finds the player, the local one by
/// default, and each getter turns one figure of that player into the number a window shows. The
/// getters take the player as an argument, so callers pass GetPlayer's result, which can be null
/// before a game world exists.
/// </summary>
public class XUiM_Player : XUiModel
{
	public static EntityPlayer GetPlayer(int _entityId = -1)
	{
		// With no game manager or world there is no player yet, so null is returned and callers
		// must check for it.
		if (GameManager.Instance == null || GameManager.Instance.World == null)
		{
			return null;
		}
		// -1, the default, means the local player; any other id is looked up, and an entity that
		// is not an EntityPlayer yields null through the as-cast.
		if (_entityId == -1)
		{
			return GameManager.Instance.World.GetLocalPlayer();
		}
		return GameManager.Instance.World.GetEntity(_entityId) as EntityPlayer;
	}

	public static int GetLevel(EntityPlayer _player)
	{
		return _player.Level;
	}

	public static int GetLevelPercent(EntityPlayer _player)
	{
		// The progress fraction is scaled and truncated, so 0.456 shows as 45.
		return (int)(_player.GetLevelProgressPercentage() * 100f);
	}

	public static float GetCoreTemp(EntityPlayer _player)
	{
		return Mathf.Round(_player.Stats.CoreTemp.Value);
	}

	public static float GetFood(EntityPlayer _player)
	{
		return _player.Stats.Food.Value;
	}

	public static int GetFoodPercent(EntityPlayer _player)
	{
		return (int)(_player.Stats.Food.GetLifeLevelFraction() * 100f);
	}

	public static float GetWater(EntityPlayer _player)
	{
		return _player.Stats.Water.Value;
	}

	public static int GetWaterPercent(EntityPlayer _player)
	{
		return (int)(_player.Stats.Water.GetLifeLevelFraction() * 100f);
	}

	public static int GetWellness(EntityPlayer _player)
	{
		return (int)_player.Stats.Wellness.Value;
	}

	public static int GetWellnessPercent(EntityPlayer _player)
	{
		return (int)(_player.Stats.Wellness.GetLifeLevelFraction() * 100f);
	}

	public static int GetDeaths(EntityPlayer _player)
	{
		return _player.Died;
	}

	public static int GetZombieKills(EntityPlayer _player)
	{
		return _player.KilledZombies;
	}

	public static int GetPlayerKills(EntityPlayer _player)
	{
		return _player.KilledPlayers;
	}

	public static uint GetItemsCrafted(EntityPlayer _player)
	{
		return _player.totalItemsCrafted;
	}

	public static float GetKMTraveled(EntityPlayer _player)
	{
		// Divided by 100 and rounded, then divided by 10, which leaves one decimal place: 12345
		// becomes 123, then 12.3.
		return Mathf.Round(_player.distanceWalked / 100f) / 10f;
	}

	public static float GetLongestLife(EntityPlayer _player)
	{
		return Mathf.Round(_player.longestLife);
	}
}
