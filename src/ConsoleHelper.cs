using System;
using System.Collections.Generic;

/// <summary>
/// Reads the console commands' parameters: players by entity id, player id or name, booleans and
/// player ids. Errors go to the console output.
/// </summary>
public static class ConsoleHelper
{
	/// <summary>
	/// The connected client with the entity id, player id or name (any case if _ignoreCase, any
	/// part of it if _partialName); null if none.
	/// </summary>
	public static ClientInfo ParseParamIdOrName(string _param, bool _ignoreCase, bool _partialName)
	{
		ConnectionManager connectionManager = SingletonMonoBehaviour<ConnectionManager>.Instance;
		int entityId;
		ClientInfo cInfo = int.TryParse(_param, out entityId) ? connectionManager.GetClientInfoForEntityId(entityId) : null;
		if (cInfo == null)
		{
			cInfo = connectionManager.GetClientInfoForPlayerId(_param);
		}
		List<ClientInfo> named = (cInfo == null) ? clientsNamed(_param, _ignoreCase, _partialName) : null;
		return (named == null) ? cInfo : (named.Count > 0 ? named[0] : null);
	}

	/// <summary>
	/// Whether the parameter names the local player, by entity id or name.
	/// </summary>
	public static bool ParamIsLocalPlayer(string _param, bool _ignoreCase, bool _partialName)
	{
		EntityPlayerLocal player = GameManager.Instance.World.GetLocalPlayer();
		return player != null && (_param == player.entityId.ToString() || nameMatches(player.EntityName, _param, _ignoreCase, _partialName));
	}

	/// <summary>
	/// Finds the player a parameter means: a connected client by entity id, player id or exact
	/// name, else the one connected player whose name holds it, else a player id of someone not
	/// connected (_cInfo null). Returns the number of matches; only with 1 are _id and _cInfo set.
	/// </summary>
	public static int ParseParamPartialNameOrId(string _param, out string _id, out ClientInfo _cInfo, bool _sendError = true)
	{
		_id = null;
		_cInfo = ParseParamIdOrName(_param, true, false);
		if (_cInfo == null)
		{
			List<ClientInfo> matches = clientsNamed(_param, true, true);
			if (matches.Count > 1)
			{
				if (_sendError)
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output(matches.Count + " players match \"" + _param + "\", please give more of the name:");
					foreach (ClientInfo match in matches)
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("  " + match.entityId + ", " + match.playerId + ", " + match.playerName);
					}
				}
				return matches.Count;
			}
			if (matches.Count == 1)
			{
				_cInfo = matches[0];
			}
		}
		if (_cInfo != null)
		{
			_id = _cInfo.playerId;
			return 1;
		}
		if (ParseParamSteamIdValid(_param))
		{
			_id = _param;
			return 1;
		}
		if (_sendError)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("\"" + _param + "\" is not a valid entity id, player name or player id.");
		}
		return 0;
	}

	/// <summary>
	/// A player id: the 17 digits of a Steam id.
	/// </summary>
	public static bool ParseParamSteamIdValid(string _param)
	{
		ulong id;
		return _param.Length == 17 && ulong.TryParse(_param, out id);
	}

	/// <summary>
	/// true/false, on/off, yes/no or 1/0 (any case); throws ArgumentException for anything else.
	/// </summary>
	public static bool ParseParamBool(string _param)
	{
		switch (_param.ToLowerInvariant())
		{
		case "true":
		case "on":
		case "yes":
		case "1":
			return true;
		case "false":
		case "off":
		case "no":
		case "0":
			return false;
		default:
			throw new ArgumentException("Not a boolean: " + _param);
		}
	}

	// The connected clients whose player has the name, on its entity or as its client's name.
	private static List<ClientInfo> clientsNamed(string _param, bool _ignoreCase, bool _partialName)
	{
		List<ClientInfo> found = new List<ClientInfo>();
		foreach (EntityPlayer player in GameManager.Instance.World.Players.list)
		{
			ClientInfo cInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForEntityId(player.entityId);
			if (cInfo != null && (nameMatches(player.EntityName, _param, _ignoreCase, _partialName) || nameMatches(cInfo.playerName, _param, _ignoreCase, _partialName)))
			{
				found.Add(cInfo);
			}
		}
		return found;
	}

	/// <summary>
	/// Whether a show command's parameter names _name: "all", the name itself, or the start of
	/// names followed by "*" (in any case).
	/// </summary>
	public static bool NameFilterMatches(string _name, string _filter)
	{
		if (_filter.Equals("all", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}
		return _filter.EndsWith("*") ? _name.StartsWith(_filter.TrimEnd('*'), StringComparison.OrdinalIgnoreCase) : _name.Equals(_filter, StringComparison.OrdinalIgnoreCase);
	}

	private static bool nameMatches(string _name, string _param, bool _ignoreCase, bool _partialName)
	{
		if (_name == null)
		{
			return false;
		}
		StringComparison comparison = _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
		return _partialName ? _name.IndexOf(_param, comparison) >= 0 : string.Equals(_name, _param, comparison);
	}
}
