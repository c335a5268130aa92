/*
 * World helpers: the clock (24000 ticks a day, 1000 an hour, day 1 starting at tick 0), the save
 * folders, map coordinates, transforms of hit entities, kicking players and a flat level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameUtils
{
	private static string overrideSaveGameDir;

	public static int WorldTimeToDays(ulong _worldTime)
	{
		return (int)(_worldTime / 24000uL) + 1;
	}

	public static int WorldTimeToHours(ulong _worldTime)
	{
		return (int)(_worldTime / 1000uL % 24uL);
	}

	public static int WorldTimeToMinutes(ulong _worldTime)
	{
		return (int)(_worldTime % 1000uL * 60uL / 1000uL);
	}

	/// <summary>
	/// The first tick of the given minute, so WorldTimeToMinutes gives the minute back.
	/// </summary>
	public static ulong DayTimeToWorldTime(int _day, int _hour, int _minute)
	{
		return (ulong)((long)(_day - 1) * 24000L + _hour * 1000L + (_minute * 1000L + 59L) / 60L);
	}

	/// <summary>
	/// The running game's save folder: SaveGameFolder/GameWorld/GameName, unless overridden.
	/// </summary>
	public static string GetSaveGameDir()
	{
		if (GameUtils.overrideSaveGameDir != null)
		{
			return GameUtils.overrideSaveGameDir;
		}
		return GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "/" + GamePrefs.GetString(EnumGamePrefs.GameName);
	}

	/// <summary>
	/// Where saves were kept before SaveGameFolder: Saves/GameWorld/GameName in the game folder.
	/// </summary>
	public static string GetOldSaveGameDir()
	{
		return Utils.GetGameDir("Saves") + "/" + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "/" + GamePrefs.GetString(EnumGamePrefs.GameName);
	}

	public static void SetOverrideSaveGameDir(string _dir)
	{
		GameUtils.overrideSaveGameDir = _dir;
	}

	public static string WorldPosLatToStr(Vector3 _pos)
	{
		int z = Mathf.RoundToInt(_pos.z);
		return Math.Abs(z) + ((z >= 0) ? " N" : " S");
	}

	public static string WorldPosLongToStr(Vector3 _pos)
	{
		int x = Mathf.RoundToInt(_pos.x);
		return Math.Abs(x) + ((x >= 0) ? " E" : " W");
	}

	/// <summary>
	/// The text with its braces doubled, so string.Format prints it as it is.
	/// </summary>
	public static string SafeStringFormat(string _s)
	{
		return (_s == null) ? null : _s.Replace("{", "{{").Replace("}", "}}");
	}

	/// <summary>
	/// The names from below _root down to _child joined by "/", as Transform.Find takes them.
	/// </summary>
	public static string GetChildTransformPath(Transform _root, Transform _child)
	{
		string path = _child.name;
		for (Transform t = _child.parent; t != null && t != _root; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	/// <summary>
	/// For a hit on an entity's body part, the transform of the entity that the part belongs to.
	/// </summary>
	public static Transform GetHitRootTransform(string _tag, Transform _hitTransform)
	{
		if (_tag == null || !_tag.StartsWith("E_"))
		{
			return _hitTransform;
		}
		for (Transform t = _hitTransform; t != null; t = t.parent)
		{
			if (t.GetComponent<Entity>() != null)
			{
				return t;
			}
		}
		return _hitTransform;
	}

	/// <summary>
	/// An attack that harvests: the attacker gets the item of the block it hit, times the bonus
	/// given for that block's name.
	/// </summary>
	public static void HarvestOnAttack(ItemActionData _actionData, Dictionary<string, float> _harvestBonuses)
	{
		WorldRayHitInfo hitInfo = _actionData.invData.hitInfo;
		if (hitInfo == null || !hitInfo.bHitValid || hitInfo.tag.StartsWith("E_") || hitInfo.hit.blockValue.type == 0)
		{
			return;
		}
		Block block = Block.list[hitInfo.hit.blockValue.type];
		float count = 1f;
		float bonus;
		if (_harvestBonuses != null && _harvestBonuses.TryGetValue(block.GetBlockName(), out bonus))
		{
			count *= bonus;
		}
		if (count >= 1f)
		{
			_actionData.invData.holdingEntity.bag.AddItem(new ItemStack(block.itemValue.Clone(), (int)count));
		}
	}

	public static void KickPlayerForClientInfo(ClientInfo _cInfo, string _reason, GameManager _gm)
	{
		Log.Out("Kicking player " + _cInfo.playerName + ": " + _reason);
		// The connection closes now and the connection manager drops the client on its next frame,
		// so a command walking the players (kickall) keeps its list while it runs.
		foreach (INetConnection connection in _cInfo.netConnection)
		{
			connection.Disconnect();
		}
	}

	public static void KickPlayerForEntityId(int _entityId, string _reason, GameManager _gm)
	{
		ClientInfo cInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForEntityId(_entityId);
		if (cInfo != null)
		{
			GameUtils.KickPlayerForClientInfo(cInfo, _reason, _gm);
		}
	}

	/// <summary>
	/// Makes the world folder Data/Worlds/_name for an empty flat level _dim blocks across.
	/// </summary>
	public static void CreateEmptyFlatLevel(string _name, int _dim)
	{
		string dir = Utils.GetGameDir("Data/Worlds/" + _name);
		Directory.CreateDirectory(dir + "/Region");
		File.WriteAllText(dir + "/flat.txt", _dim.ToString());
	}
}
