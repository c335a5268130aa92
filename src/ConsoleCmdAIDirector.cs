/*
 * Provides console commands that act on the world's AI director. Each class returns the command
 * word the console matches in GetCommands and does its work in Execute. Most commands fetch a
 * component from GameManager.Instance.World.aiDirector with GetComponent and call one method on
 * it. Only the wandering-horde timer command checks that the director exists first. Messages go
 * back through SdtdConsole.Instance.Output.
 */
using System.Collections.Generic;
using UnityEngine;

// Note: this file contains several different console commands relating to the AI Director system.

#region AIDirectorDebug
// AIDirectorDebug
public class ConsoleCmdAIDirectorDebug : ConsoleCmdAbstract
{
    public override string[] GetCommands() {
        return new string[]{"aidebug"};
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        // The flag is static and global, so toggling it affects all director debug output, not
        // just this sender's. Each run flips the current state.
        AIDirectorConstants.DebugOutput = !AIDirectorConstants.DebugOutput;
        if(AIDirectorConstants.DebugOutput)
            SdtdConsole.Instance.Output("Enabled AI Director debug.");
        else
            SdtdConsole.Instance.Output("Disabled AI Director debug.");
    }

    public override string GetDescription() {
        return "Toggles the AI Director's debug mode.";
    }
}
#endregion

#region AIDirectorShowNextWanderingHordeTime
// AIDirectorShowNextWanderingHordeTime
public class ConsoleCmdAIDirectorShowNextWanderingHordeTime : ConsoleCmdAbstract
{
    public override string[] GetCommands() {
        return new string[]{"aiwhtime"};
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        // When there is no director, the command returns silently and prints nothing.
        if(GameManager.Instance.World.aiDirector != null)
            GameManager.Instance.World.aiDirector.GetComponent<AIDirectorWanderingHordeComponent>().DisplayWanderingHordeTime();
    }

    public override string GetDescription() {
        return "Displays the time remaining until the next wandering horde event.";
    }
}
#endregion

#region AIDirectorSpawnAirDrop
// AIDirectorSpawnAirDrop
public class ConsoleCmdAIDirectorSpawnAirDrop : ConsoleCmdAbstract
{
    public override string[] GetCommands() {
        return new string[]{"aidspawnairdrop"};
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        GameManager.Instance.World.aiDirector.GetComponent<AIDirectorAirDropComponent>().SpawnAirDrop();
    }

    public override string GetDescription() {
        return "Spawns an air drop at a random location.";
    }
}
#endregion

#region AIDirectorSpawnHorde
// AIDirectorSpawnHorde
public class ConsoleCmdAIDirectorSpawnHorde : ConsoleCmdAbstract
{
    public override string[] GetCommands() {
        return new string[]{"aidspawnhorde"};
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        GameManager.Instance.World.aiDirector.GetComponent<AIDirectorWanderingHordeComponent>().SpawnWanderingHorde(false);
    }

    public override string GetDescription() {
        return "Spawns a wandering horde.";
    }
}
#endregion

#region AIDirectorSpawnScouts
// AIDirectorSpawnScouts
public class ConsoleCmdAIDirectorSpawnScouts : ConsoleCmdAbstract
{
    public override string[] GetCommands() {
        return new string[]{"aidspawnscouts"};
    }

    /// <summary>
    /// Accepts 0, 1 or 3 parameters. For example, 2 parameters, or 4 or more, print the error and
    /// the help, then return.
    /// </summary>
    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo) {

        // Parse parameters {{
        if(_params.Count > 1 && _params.Count != 3) {
            SdtdConsole.Instance.Output("Invalid number of arguments, expected 0, 1 or 3, found "+_params.Count+".");
            SdtdConsole.Instance.Output("Expected console syntax: aidss [<x> <y> <z>] | [<playername or entityId>]");
            SdtdConsole.Instance.Output(GetHelp());
            return;
        }

        // Determine spawn target
        Vector3 spawnPosition = new Vector3();

        // No parameters, spawn on local player
        if(_params.Count == 0)
        {
            // Ensure multiplayer/dedicated server is running so the RemoteClientInfo is available
            if(!_senderInfo.IsLocalGame && _senderInfo.RemoteClientInfo == null) {
                SdtdConsole.Instance.Output("This command only works in single-player games or multiplayer games when run by a user.");
                return;
            }

            // A local game uses the local player's position. Otherwise the sender's entityId
            // selects the player from the world's player dictionary.
            if(_senderInfo.IsLocalGame) {
                spawnPosition = GameManager.Instance.World.GetLocalPlayer().GetPosition();
            }
            else {
                EntityPlayer player = GameManager.Instance.World.Players.dict[_senderInfo.RemoteClientInfo.entityId];
                spawnPosition = player.GetPosition();
            }
        }

        // Single parameter, attempt to find player
        else if(_params.Count == 1)
        {
            // A null result means no connected client matched the name or id, so nothing is
            // spawned.
            ClientInfo cInfo = ConsoleHelper.ParseParamIdOrName(_params[0], true, false);
            if(cInfo == null) {
                SdtdConsole.Instance.Output("Couldn't match the player name or id provided.");
                return;
            }

            EntityPlayer player = GameManager.Instance.World.Players.dict[cInfo.entityId];
            spawnPosition = player.GetPosition();
        }

        // Three parameters: X, Y, Z
        else if(_params.Count == 3)
        {
            // int.TryParse sets its out value to 0 on failure, so the report shows 0 for a bad
            // value. For example, "12 abc 5" prints X 12, Y 0, Z 5.
            int x = int.MinValue, y = int.MinValue, z = int.MinValue;
            bool xParsed = int.TryParse(_params[0], out x);
            bool yParsed = int.TryParse(_params[1], out y);
            bool zParsed = int.TryParse(_params[2], out z);
            if(!xParsed || !yParsed || !zParsed) {
                SdtdConsole.Instance.Output("Error parsing x, y and z parameters.");
                SdtdConsole.Instance.Output("   Parsed X: "+x);
                SdtdConsole.Instance.Output("   Parsed Y: "+y);
                SdtdConsole.Instance.Output("   Parsed Z: "+z);
                SdtdConsole.Instance.Output("Was there a typo or invalid character in the parameters?");
                return;
            }
            // Only whole numbers are accepted, so the target is always on integer coordinates.
            spawnPosition = new Vector3(x, y, z);
        }
        // }}

        // Display info and attempt spawn
        SdtdConsole.Instance.Output("Spawning scouts at "+spawnPosition.x+", "+spawnPosition.y+", "+spawnPosition.z);
        // The position is printed before the spawn, so the message appears even if spawning fails.
        GameManager.Instance.World.aiDirector.GetComponent<AIDirectorChunkEventComponent>().SpawnScouts(spawnPosition);
    }

    public override string GetDescription() {
        return "Spawns the scouts of a wandering horde.";
    }

    public override string GetHelp()
    {
        return @"Expected syntax: aidss [<x> <y> <z>] | [<player name or id>]
    If no parameters are provided, the local player will be used as a center point.";
    }
}
#endregion

#region AIDirectorSpawnSupplyCrate
// AIDirectorSpawnSupplyCrate
public class ConsoleCmdAIDirectorSpawnSupplyCrate : ConsoleCmdAbstract
{
    public override string[] GetCommands() {
        return new string[]{"aidspawnsupplycrate"};
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        // With no local player the command does nothing, so it has no effect when there is no
        // local player in the world.
        if (GameManager.Instance.World.GetLocalPlayer() != null)
        {
            // The entity is placed 5 units above the player. Its yaw is random, because
            // Random.value in [0,1] scaled by 360 gives 0 to 360 degrees.
            Vector3 position = GameManager.Instance.World.GetLocalPlayer().position + new Vector3(0.0f, 5.0f, 0.0f);
            int classId = EntityClass.FromString("sleepingBag");
            Entity entity = EntityFactory.CreateEntity(classId, position, new Vector3(0.0f, Random.value * 360f, 0.0f));
            GameManager.Instance.World.SpawnEntityInWorld(entity);
        }
    }

    public override string GetDescription() {
        return "Spawns a free supply crate on top of your player.";
    }
}
#endregion
