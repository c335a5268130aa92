/*
 * Manages server admin entries through sub-commands. Execute lowercases the first parameter and
 * dispatches to add, remove or list, each of which checks its own argument count. Add and remove
 * resolve the player with ConsoleHelper.ParseParamPartialNameOrId and continue only on a single
 * match. They then update GameManager.Instance.adminTools. List joins each admin entry with the
 * connection manager to show names where possible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdAdmin : ConsoleCmdAbstract
{
    public override string[] GetCommands () {
        return new string[]{"admin"};
    }

    public override string GetDescription() {
        return "Add/remove admins from your server.";
    }

    public override string GetHelp ()
    {
        return @"Expected syntax: admin [add|remove|list] <SteamID>|<player name or part> [permission_level]
    admin add <id>|<name fragment> <level>	-- Sets player's permission level to level. Level is a value between 0 (God powers) and 1000 (Just another player).";
    }

    public override void Execute (List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count >= 1)
        {
            // Lowercasing makes sub-commands case-insensitive. The unknown-command message echoes
            // the original spelling.
            var cmd = _params[0].ToLower();

            switch (cmd)
            {
                case "add":
                    DoAdd (_params);
                    return;

                case "remove":
                    DoRemove (_params);
                    return;

                case "list":
                    DoList ();
                    return;
            }
            SdtdConsole.Instance.Output ("Unknown command \"" + _params[0] + "\".");
        }
        else
            SdtdConsole.Instance.Output ("A sub-command is required.");
    }

    private void DoAdd (List<string> _params)
    {
        if (_params.Count != 3)
        {
            SdtdConsole.Instance.Output ("Wrong number of arguments, expected 3, found " + _params.Count + ".");
            return;
        }

        string playerId = null;
        ClientInfo playerInfo = null;
        // The command continues only when the parse reports exactly one match. For any other count
        // it returns without a message of its own.
        if (ConsoleHelper.ParseParamPartialNameOrId (_params[1], out playerId, out playerInfo, true) != 1)
            return;

        int permissionLevel;
        // The level must parse as a 32-bit integer. For example, "5x" is rejected with a message
        // and nothing changes.
        if (!Int32.TryParse (_params[2], out permissionLevel))
        {
            SdtdConsole.Instance.Output ("Permission level \"" + _params [2] + "\" is not a valid integer.");
            return;
        }

        GameManager.Instance.adminTools.AddAdmin (playerId, permissionLevel, true);
        SdtdConsole.Instance.Output (string.Format ("Player \"{0}\" was added as admin with permission level {1}.", playerId, permissionLevel));
    }

    private void DoRemove (List<string> _params)
    {
        if (_params.Count != 2)
        {
            SdtdConsole.Instance.Output ("Wrong number of arguments, expected 2, found " + _params.Count + ".");
            return;
        }

        string exactMatch = null;
        ClientInfo exactMatchPlayerInfo = null;
        // This needs exactly two parameters, the sub-command and the player. A third parameter is
        // rejected by the count check above.
        if (ConsoleHelper.ParseParamPartialNameOrId (_params[1], out exactMatch, out exactMatchPlayerInfo, true) != 1)
            return;

        GameManager.Instance.adminTools.RemoveAdmin (exactMatch, true);
        SdtdConsole.Instance.Output (string.Format ("Player \"{0}\" was removed as admin.", exactMatch));
    }

    private void DoList ()
    {
        SdtdConsole.Instance.Output ("Server admins: ");
        SdtdConsole.Instance.Output ("Level  Steam Id               SteamID/SteamName");
        foreach (var info in GameManager.Instance.adminTools.GetAdmins ())
        {
            // A name is printed only for admins whose id belongs to a connected client. Others
            // show just the level and id, padded to widths of 5 and 20.
            var clientInfo = ConnectionManager.Instance.GetClientInfoForPlayerId(info.SteamID);
            if (clientInfo != null)
                SdtdConsole.Instance.Output(string.Format ("{0,5} {1, 20} {2}", info.PermissionLevel, info.SteamID, clientInfo.playerName));
            else
                SdtdConsole.Instance.Output(string.Format ("{0,5} {1, 20}", info.PermissionLevel, info.SteamID));
        }
    }
}
