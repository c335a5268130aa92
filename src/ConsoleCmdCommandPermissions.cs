/*
 * Manages per-command permission levels through GameManager.Instance.adminTools, using the same
 * dispatch shape as the ban command. Execute lowers the first argument and passes the full list to
 * the add, remove or list routine. Add and remove both require the named command to resolve
 * through SdtdConsole.GetCommand before anything changes. List prints the stored entries with
 * their levels.
 */
using System.Collections.Generic;

public class ConsoleCmdCommandPermissions : ConsoleCmdAbstract
{
    public override string[] GetCommands()
    {
        return new string[]
        {
            "commandpermission",
            "cp"
        };
    }

    public override string GetDescription()
    {
        return "Add, remove or list individual command permissions";
    }

    public override string GetHelp()
    {
        return "Usage:\n   commandpermission add <command> <permissionLevel:0-1000>\n   commandpermission remove <command>\n   commandpermission list\n";
    }

    /// <summary>
    /// Matching ignores case. An unrecognised subcommand gets the unknown-subcommand message, and
    /// an empty list gets the parameter-count message.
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
                            this.ListCommandPermissions();
                            return;
                        }
                    }
                    else
                    {
                        this.RemoveCommandPermission(_params);
                        return;
                    }
                }
                else
                {
                    this.AddCommandPermission(_params);
                    return;
                }
            }
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unknown subcommand " + _params[0] + ".");
            return;
        }
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid number of parameters.");
    }

    /// <summary>
    /// Requires exactly three arguments. A fourth argument makes the whole call stop with the count
    /// message rather than being ignored.
    /// </summary>
    private void AddCommandPermission(List<string> _params)
    {
        if (_params.Count != 3)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments " + _params.Count + ". Expected commandpermission add <command> <permissionLevel:0-1000>");
            return;
        }
        IConsoleCommand command = SingletonMonoBehaviour<SdtdConsole>.Instance.GetCommand(_params[1]);
        if (command == null)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Command string '" + _params[1] + "' does not match any command.");
            return;
        }
        // Any value that int.TryParse accepts is passed on as the level, while non-numeric text
        // stops here.
        int newPermissionLevel;
        if (!int.TryParse(_params[2], out newPermissionLevel))
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Invalid integer number '" + _params[2] + "'.");
            return;
        }
        // The entry is stored under the command string exactly as typed. For example, "cp add sgp
        // 0" records "sgp" with level 0, not every alias of the resolved command.
        GameManager.Instance.adminTools.AddCommandPermission(_params[1], newPermissionLevel, true);
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Added command permission for '{0}' with parmission level {1}", _params[1], newPermissionLevel));
    }

    private void RemoveCommandPermission(List<string> _params)
    {
        if (_params.Count != 2)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments " + _params.Count + ". Expected commandpermission remove <command>");
            return;
        }
        IConsoleCommand command = SingletonMonoBehaviour<SdtdConsole>.Instance.GetCommand(_params[1]);
        if (command == null)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Command string '" + _params[1] + "' does not match any command.");
            return;
        }
        // Removal passes the resolved command's full name array. The typed alias is used only to
        // find the command and in the confirmation text.
        GameManager.Instance.adminTools.RemoveCommandPermission(command.GetCommands(), true);
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Removed command permission for '{0}'", _params[1]));
    }

    private void ListCommandPermissions()
    {
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Special Command Permissions list:");
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Last Permission Level required - Commands");
        foreach (AdminToolsCommandPermissions current in GameManager.Instance.adminTools.GetCommands())
        {
            // Each entry prints its level followed by the command text stored for it.
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("   {0}           {1}", current.PermissionLevel, current.Command));
        }
    }
}
