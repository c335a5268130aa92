using System;
using System.Collections.Generic;

/// <summary>
/// What is known of a game server: its text, number and flag values (from a lobby's or the
/// server's key/value pairs, or set by hand), the password cached for it, and where the browser
/// found it. Two infos of the same address and port are the same server.
/// </summary>
public class GameServerInfo
{
	private readonly Dictionary<GameInfoString, string> strings = new Dictionary<GameInfoString, string>();

	private readonly Dictionary<GameInfoInt, int> ints = new Dictionary<GameInfoInt, int>();

	private readonly Dictionary<GameInfoBool, bool> bools = new Dictionary<GameInfoBool, bool>();

	private string password;

	public bool IsLobby;

	public bool IsFriends;

	public bool IsFavorite;

	public bool IsLAN;

	public bool IsNoResponse;

	// When this client last played there, in seconds since 1970; 0 if never.
	public int LastPlayedLinux;

	public bool IsHistory
	{
		get
		{
			return LastPlayedLinux > 0;
		}
	}

	public bool IsFavoriteHistory
	{
		get
		{
			return IsFavorite || IsHistory;
		}
	}

	public bool IsPeerToPeer
	{
		get
		{
			return !GetValue(GameInfoBool.IsDedicated);
		}
	}

	public bool IsDedicatedStock
	{
		get
		{
			return GetValue(GameInfoBool.IsDedicated) && GetValue(GameInfoBool.StockSettings) && GetValue(GameInfoBool.StockFiles);
		}
	}

	public bool IsDedicatedModded
	{
		get
		{
			return GetValue(GameInfoBool.IsDedicated) && !IsDedicatedStock;
		}
	}

	public string GetValue(GameInfoString _key)
	{
		string value;
		return strings.TryGetValue(_key, out value) ? value : string.Empty;
	}

	public int GetValue(GameInfoInt _key)
	{
		int value;
		return ints.TryGetValue(_key, out value) ? value : 0;
	}

	public bool GetValue(GameInfoBool _key)
	{
		bool value;
		return bools.TryGetValue(_key, out value) && value;
	}

	public void SetValue(GameInfoString _key, string _value)
	{
		strings[_key] = _value;
	}

	public void SetValue(GameInfoInt _key, int _value)
	{
		ints[_key] = _value;
	}

	public void SetValue(GameInfoBool _key, bool _value)
	{
		bools[_key] = _value;
	}

	// Takes one key/value pair as a lobby or server reports it; unknown keys are ignored.
	public void Parse(string _key, string _value)
	{
		GameInfoString s;
		GameInfoInt i;
		GameInfoBool b;
		int number;
		bool boolValue;
		if (Enum.TryParse(_key, out s))
		{
			SetValue(s, _value);
		}
		else if (Enum.TryParse(_key, out i) && int.TryParse(_value, out number))
		{
			SetValue(i, number);
		}
		else if (Enum.TryParse(_key, out b) && bool.TryParse(_value, out boolValue))
		{
			SetValue(b, boolValue);
		}
	}

	// Takes over the values of the same server found again through _source.
	public void Merge(GameServerInfo _other, ServerListSource _source)
	{
		foreach (KeyValuePair<GameInfoString, string> pair in _other.strings)
		{
			strings[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<GameInfoInt, int> pair in _other.ints)
		{
			ints[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<GameInfoBool, bool> pair in _other.bools)
		{
			bools[pair.Key] = pair.Value;
		}
		IsNoResponse = _other.IsNoResponse;
		IsLobby |= _other.IsLobby;
		IsFriends |= _source == ServerListSource.Friends || _other.IsFriends;
		IsLAN |= _source == ServerListSource.LAN || _other.IsLAN;
		IsFavorite |= _source == ServerListSource.Favorites || _other.IsFavorite;
		LastPlayedLinux = Math.Max(LastPlayedLinux, _other.LastPlayedLinux);
	}

	// Every value that is set, by its key's name.
	public Dictionary<string, string> GetDisplayValues()
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (KeyValuePair<GameInfoString, string> pair in strings)
		{
			values[pair.Key.ToString()] = pair.Value;
		}
		foreach (KeyValuePair<GameInfoInt, int> pair in ints)
		{
			values[pair.Key.ToString()] = pair.Value.ToString();
		}
		foreach (KeyValuePair<GameInfoBool, bool> pair in bools)
		{
			values[pair.Key.ToString()] = pair.Value.ToString();
		}
		return values;
	}

	public string GetPassword()
	{
		return password;
	}

	public void SavePassword(string _password)
	{
		password = _password;
	}

	public bool IsPasswordCached()
	{
		return !string.IsNullOrEmpty(password);
	}

	// The server's address and port, or empty while no address is known.
	public override string ToString()
	{
		string ip = GetValue(GameInfoString.IP);
		return ip.Length == 0 ? string.Empty : ip + ":" + GetValue(GameInfoInt.Port);
	}

	public override int GetHashCode()
	{
		return ToString().GetHashCode();
	}

	public override bool Equals(object _other)
	{
		GameServerInfo other = _other as GameServerInfo;
		return other != null && other.ToString() == ToString();
	}
}
