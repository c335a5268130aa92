/*
 * Handles the ban console command. Execute reads the first argument in lower case and hands the
 * whole argument list to the add, remove or list routine, so each routine reads its own arguments
 * from _params[1] onward. Adding resolves one target and turns an integer and a unit into an end
 * time counted from the local clock. It then kicks the target if they are connected and records
 * the ban through GameManager.Instance.adminTools. Removal and listing go through the same
 * adminTools object, and every result is written to the SdtdConsole output.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdBan : ConsoleCmdAbstract
{
    public override string[] GetCommands()
    {
        return new string[]
        {
            "ban"
        };
    }

    public override string GetDescription()
    {
        return "Add, remove or list steam ids of banned users";
    }

    public override string GetHelp()
    {
        return "Usage:\n   ban add <steamid> <duration:<int> <years|months|weeks|days|hours|minutes>> [reason]\n   ban remove <steamid>\n   ban list\n";
    }

    /// <summary>
    /// Subcommand matching ignores case because of ToLower. Any word other than add, remove or list
    /// falls through to the unknown-subcommand message, and an empty argument list gets the
    /// parameter-count message.
    /// </summary>
    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count >= 1)
        {
            string subCommand = _params[0].ToLower();
            if (subCommand != null)
            {
                if (!(subCommand == "add"))
                {
                    if (!(subCommand == "remove"))
                    {
                        if (subCommand == "list")
                        {
                            this.ListBannedUsers();
                            return;
                        }
                    }
                    else
                    {
                        this.RemoveBannedUser(_params);
                        return;
                    }
                }
                else
                {
                    this.AddBannedUser(_params);
                    return;
                }
            }
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unknown subcommand " + _params[0] + ".");
            return;
        }
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid number of parameters.");
    }

    /// <summary>
    /// Needs at least four arguments: add, target, amount and unit. A fifth argument becomes the
    /// reason, and anything after it is not used.
    /// </summary>
    private void AddBannedUser(List<string> _params)
    {
        if (_params.Count < 4)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments " + _params.Count + ". Expected ban add <steamid> <duration:<int> <years|months|weeks|days|hours|minutes>> [reason]");
            return;
        }
        string userid = null;
        string platformUserId = null;
        ClientInfo entityPlayer = null;
        // Goes on only when the lookup reports exactly one match. For zero or several matches the
        // method returns without printing anything itself.
        if (ConsoleHelper.ParseParamPartialNameOrId(_params[1], out userid, out entityPlayer, true) != 1)
        {
            return;
        }
        // The platform id is filled only when the lookup yields a connected client, so a ban for
        // an id with no client passes null for it.
        if (entityPlayer != null)
        {
            platformUserId = entityPlayer.ownerId;
        }
        int num;
        if (!int.TryParse(_params[2], out num))
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid integer number '" + _params[2] + "'.");
            return;
        }
        // The end time starts from DateTime.Now, and the unit picks one Add call, accepting
        // singular or plural in any case. For example, "3 weeks" gives num 3 and AddDays(21), and
        // "2 Hours" gives AddHours(2).
        DateTime bannedUntilTime = DateTime.Now;
        string a = _params[3].ToLower();
        if (a != null)
        {
            if (!(a == "minute") && !(a == "minutes"))
            {
                if (!(a == "hour") && !(a == "hours"))
                {
                    if (!(a == "day") && !(a == "days"))
                    {
                        if (!(a == "week") && !(a == "weeks"))
                        {
                            if (!(a == "month") && !(a == "months"))
                            {
                                if (!(a == "year") && !(a == "years"))
                                {
                                    SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid length of time: " + _params[3] + ", expected years, months, weeks, days, hours or minutes.");
                                    return;
                                }
                                bannedUntilTime = bannedUntilTime.AddYears(num);
                            }
                            else
                            {
                                bannedUntilTime = bannedUntilTime.AddMonths(num);
                            }
                        }
                        else
                        {
                            bannedUntilTime = bannedUntilTime.AddDays((double)(num * 7));
                        }
                    }
                    else
                    {
                        bannedUntilTime = bannedUntilTime.AddDays((double)num);
                    }
                }
                else
                {
                    bannedUntilTime = bannedUntilTime.AddHours((double)num);
                }
            }
            else
            {
                bannedUntilTime = bannedUntilTime.AddMinutes((double)num);
            }
        }
        string reason = string.Empty;
        if (_params.Count > 4)
        {
            reason = _params[4];
        }
        // A connected target is kicked first with the message "Banned", or "Banned: <reason>" when
        // a reason was given. The ban is recorded afterwards whether or not anyone was kicked.
        if (entityPlayer != null)
        {
            GameUtils.KickPlayerForClientInfo(entityPlayer, "Banned" + ((!string.IsNullOrEmpty(reason)) ? ": " + reason : string.Empty), GameManager.Instance);
        }
        GameManager.Instance.adminTools.AddBan(userid, platformUserId, bannedUntilTime, reason, true);
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("User '{0}' has been banned until {1} with reason: '{2}'", userid, bannedUntilTime.ToString(), reason));
    }

    /// <summary>
    /// Takes exactly two arguments and passes the id string unchanged to RemoveBan once
    /// ConsoleHelper.ParseParamSteamIdValid accepts it. Unlike add, no name lookup is done.
    /// </summary>
    private void RemoveBannedUser(List<string> _params)
    {
        if (_params.Count != 2)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments " + _params.Count + ". Expected ban remove <steamid>");
            return;
        }
        if (!ConsoleHelper.ParseParamSteamIdValid(_params[1]))
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid user id '" + _params[1] + "', expected a string.");
            return;
        }
        string userId = _params[1];
        GameManager.Instance.adminTools.RemoveBan(userId, true);
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("User '{0}' was unbanned and may connect again!", userId));
    }

    private void ListBannedUsers()
    {
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Banned users list:");
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unbanned date - Steam ID - Reason");
        foreach (AdminToolsClientInfo current in GameManager.Instance.adminTools.GetBanned())
        {
            // {1, -20} left-aligns the id in a 20-character column so the reasons line up. The end
            // time uses the default DateTime format.
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("{0} {1, -20} '{2}'", current.BannedUntil.ToString(), current.SteamID, current.BanReason));
        }
    }
}
