/*
 * Base class for console commands, defaulting to server-side execution, permission level 0 and no
 * help text.
 */
using System.Collections.Generic;

public abstract class ConsoleCmdAbstract : IConsoleCommand
{
    public abstract string[] GetCommands();
    public abstract string GetDescription();

    public abstract void Execute(List<string> _params, CommandSenderInfo _senderInfo);

    virtual public bool IsExecuteOnClient {
        get { return false; }
    }
    virtual public int DefaultPermissionLevel {
        get { return 0; }
    }

    virtual public string GetHelp() {
        return null;
    }
}
