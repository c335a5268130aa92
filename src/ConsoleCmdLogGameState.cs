/*
 * Console commands lgs and loggamestate write a report of the running game to standard output
 * rather than to the in-game console. The report opens with a banner naming the given location and
 * closes with a matching banner. Between them come sections for game data, object counts,
 * entities, players, threads, object counts by type and the scene hierarchy. Each section goes
 * through StartNewSectionLabel and SimpleLog on Console.Out, and only the final timing line goes
 * to SdtdConsole. With the write flag set, the command is instead sent back to the calling client.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ConsoleCmdLogGameState : ConsoleCmdAbstract
{
    /// <summary>
    /// Node in the scene-hierarchy tree; only nodes with IsLeaf set are printed or descended into,
    /// and NumInstances is the count shown beside DisplayText.
    /// </summary>
    private class DisplayTreeNode
    {
        public string DisplayText;

        public bool IsLeaf;

        public List<DisplayTreeNode> ChildList = new List<DisplayTreeNode>();

        public int NumInstances;

        public DisplayTreeNode(string _displayText, bool _isLeaf)
        {
            DisplayText = _displayText;
            IsLeaf = _isLeaf;
        }
    }

    /// <summary>
    /// Caches the indent string for each tree depth. The first offset computed for a depth is
    /// reused for every later node at that depth. The cache is never cleared, so it carries over
    /// between runs on the same instance.
    /// </summary>
    private Dictionary<int, string> displayPaddingByLevel = new Dictionary<int, string>();

    private static readonly string levelTwoPadding = Utils.Intern("     |-> ");

    private static readonly string levelOnePadding = Utils.Intern("  |-> ");

    /// <summary>
    /// Hundred-star banner written before and after each report.
    /// </summary>
    private static readonly string beginLocationPadding = new string('*', 100);

    /// <summary>
    /// Fifty-dash rule that opens each section.
    /// </summary>
    private static readonly string separatorLine = new string('-', 50);

    public override string[] GetCommands()
    {
        return new string[2]
        {
            Utils.Intern("lgs"),
            Utils.Intern("loggamestate")
        };
    }

    public override string GetDescription()
    {
        return "Logs information about the current game state such as GameObjects, EntityObjects, Threads, etc.";
    }

    public override string GetHelp()
    {
        return "Usage:\n  1. loggamestate [location] [write-flag]\n2: Write flag can be TRUE or FALSE (false by default). \nIf this flag is set to TRUE, output will be a tree format displaying what is actually in the Hierarchy log using GameObjects as the root units";
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        // One or two arguments are accepted; the first is only a label printed in the banners.
        if (_params.Count < 1 || _params.Count > 2)
        {
            SdtdConsole.Instance.Output("Wrong number of arguments, expected 1, found " + _params.Count + ".");
            return;
        }
        string location = _params[0];
        bool writeFlag = false;
        if (_params.Count == 2)
        {
            try
            {
                // ParseParamBool signals a bad value with an ArgumentException, which ends the
                // command with a message.
                writeFlag = ConsoleHelper.ParseParamBool(_params[1]);
            }
            catch (ArgumentException)
            {
                SdtdConsole.Instance.Output("Invalid value for enabled : " + _params[1] + ".");
                return;
            }
        }
        if (writeFlag)
        {
            // Only a sender connected as a remote client can take the write path, since the
            // command is forwarded over that connection.
            if (_senderInfo.RemoteClientInfo == null)
            {
                SdtdConsole.Instance.Output("Logging to file is not supported for non-client connected instances of the game");
                return;
            }
            // The command is rebuilt with True as its flag and sent to the client, and nothing is
            // logged here.
            _senderInfo.RemoteClientInfo.SendPackage(new NetPackageConsoleCmdClient("lgs " + location + " True", true));
            return;
        }
        // The sections run in this order between the banners, and the stopwatch covers all of
        // them, including the several full object scans.
        MicroStopwatch microStopwatch = new MicroStopwatch();
        BeginLocationText(location);
        LogGameStateData();
        LogGameStateGameObjects();
        LogGameStateEntities();
        LogGameStatePlayers();
        LogGameStateThreads();
        LogGameStateGameObjectDetailsByType();
        ShowGameObjectTreeList();
        EndLocationText(location);
        SdtdConsole.Instance.Output($"Logging game state at '{location}', took {microStopwatch.ElapsedMilliseconds}ms.");
    }

    private void LogGameStateData()
    {
        ulong worldTime = GameManager.Instance.World.worldTime;
        int days = GameUtils.WorldTimeToDays(worldTime);
        int hours = GameUtils.WorldTimeToHours(worldTime);
        int minutes = GameUtils.WorldTimeToMinutes(worldTime);
        // Seconds since the level loaded are split into parts: 3725 gives 1 hour, 62 % 60 = 2
        // minutes and 5 seconds.
        int levelTime = (int)Time.timeSinceLevelLoad;
        int levelSeconds = levelTime % 60;
        int levelMinutes = levelTime / 60 % 60;
        int levelHours = levelTime / 3600;
        StartNewSectionLabel("GAME DATA");
        // The wall-clock time uses a 12-hour clock with no AM/PM marker.
        SimpleLog("Current Time: {0}", DateTime.Now.ToString("hh:mm:ss.fff"));
        SimpleLog("    - Game Time\t DAYS {0}, HOURS {1}, MINUTES {2}", days, hours, minutes);
        SimpleLog("    - Level Time\t HOURS {0}, MINUTES {1}, SECONDS {2}", levelHours, levelMinutes, levelSeconds);
        SimpleLog("FPS: {0}", GameManager.Instance.fps.Counter);
        // GC.GetTotalMemory reports managed heap bytes without forcing a collection, and both
        // figures are cut to whole megabytes by integer division.
        SimpleLog("MEMORY: Using {0}MB, Max {1}MB", GC.GetTotalMemory(forceFullCollection: false) / 1024 / 1024, GameManager.MaxMemoryConsumption / 1024 / 1024);
    }

    private void LogGameStateGameObjects()
    {
        StartNewSectionLabel("GAME OBJECTS");
        // Each of these three counts is a separate FindObjectsOfType scan of the loaded objects.
        SimpleLog("GameObjects: {0}", UnityEngine.Object.FindObjectsOfType<GameObject>().Length);
        SimpleLog("MonoBehaviours: {0}", UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Length);
        SimpleLog("Objects: {0}", UnityEngine.Object.FindObjectsOfType<UnityEngine.Object>().Length);
        SimpleLog("Chunks: {0}", Chunk.InstanceCount);
        SimpleLog("ChunkGameObjects: {0}", GameManager.Instance.World.m_ChunkManager.GetDisplayedChunkGameObjectsCount());
        SimpleLog("Entity Players: {0}", GameManager.Instance.World.Players.Count);
        SimpleLog("Entity Enemy: {0}", GameStats.GetInt(EnumGameStats.EnemyCount));
        SimpleLog("Entities: {0}, Instantiated: {1}", GameManager.Instance.World.Entities.Count, Entity.InstanceCount);
        SimpleLog("EntityItems: {0}", EntityItem.ItemInstanceCount);
        SimpleLog("ObservedEntities: {0}", GameManager.Instance.World.m_ChunkManager.m_ObservedEntities.Count);
    }

    private void LogGameStateEntities()
    {
        StartNewSectionLabel("ENTITIES");
        int entityNumber = 0;
        // Entities are logged from the end of the list back, numbered upward from 1.
        for (int index = GameManager.Instance.World.Entities.list.Count - 1; index >= 0; index--)
        {
            Entity entity = GameManager.Instance.World.Entities.list[index];
            SimpleLog("{0}: id={1}, type={2}, pos={3}, lifetime={4}, remote={5}, dead={6}", ++entityNumber, entity.entityId, entity.ToString(), entity.GetPosition().ToString(), entity.lifetime, entity.isEntityRemote, entity.IsDead());
        }
    }

    private void LogGameStatePlayers()
    {
        StartNewSectionLabel("PLAYERS");
        int playerNumber = 0;
        foreach (KeyValuePair<int, EntityPlayer> playerEntry in GameManager.Instance.World.Players.dict)
        {
            string ip = "???";
            string steamId = "???";
            // Players with no client info are logged with ??? for ip and steamid; the steamid
            // value is the client's playerId.
            ClientInfo clientInfoForEntityId = ConnectionManager.Instance.GetClientInfoForEntityId(playerEntry.Key);
            if (clientInfoForEntityId != null)
            {
                ip = clientInfoForEntityId.ip;
                steamId = clientInfoForEntityId.playerId;
            }
            SimpleLog("{0}: id={1}, name={2}, pos={3}, remote={4}, steamid={5}, ip={6}, ping={7}", ++playerNumber, playerEntry.Value.entityId, playerEntry.Value.EntityName, playerEntry.Value.position.ToString(), playerEntry.Value.isEntityRemote, steamId, ip, playerEntry.Value.pingToServer);
        }
    }

    private void LogGameStateThreads()
    {
        StartNewSectionLabel("THREADS");
        int threadNumber = 0;
        foreach (string key in ThreadManager.ActiveThreads.Keys)
        {
            SimpleLog("{0}: {1}", ++threadNumber, key);
        }
    }

    private void LogGameStateGameObjectDetailsByType()
    {
        // Counts the found objects by full type name, and the sorted dictionary makes the section
        // come out ordered by name; for example, three Transforms log as 3 followed by
        // UnityEngine.Transform.
        SortedDictionary<string, int> countByTypeName = new SortedDictionary<string, int>();
        foreach (UnityEngine.Object sceneObject in UnityEngine.Object.FindObjectsOfType<UnityEngine.Object>())
        {
            string fullName = sceneObject.GetType().FullName;
            if (countByTypeName.ContainsKey(fullName))
            {
                countByTypeName[fullName] = countByTypeName[fullName] + 1;
            }
            else
            {
                countByTypeName[fullName] = 1;
            }
        }
        StartNewSectionLabel("GAME OBJECT DETAILS BY TYPE");
        foreach (KeyValuePair<string, int> typeCount in countByTypeName)
        {
            SimpleLog("{0}\t {1}", typeCount.Value, typeCount.Key);
        }
    }

    private void ShowGameObjectTreeList()
    {
        StartNewSectionLabel("GAME OBJECT HIERARCHY BY REFERENCE");
        // The root is marked IsLeaf so that the printer below prints it and walks its children.
        DisplayTreeNode displayTreeNode = new DisplayTreeNode("ROOT_SCENE", _isLeaf: true);
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            // Objects with a parent are skipped, so only scene roots are passed to
            // FillGameObjectTreeList.
            if ((bool)gameObject.transform.parent)
            {
                continue;
            }
            // The value each call returns is summed into the root's NumInstances, which the root
            // line prints.
            displayTreeNode.NumInstances += FillGameObjectTreeList(displayTreeNode, gameObject);
        }
        LogGameObjectTreeNodeToLog(displayTreeNode, 0, string.Empty);
    }

    private void LogGameObjectTreeNodeToLog(DisplayTreeNode treeNode, int levelDepth, string offSet)
    {
        // Nodes without IsLeaf print nothing, and their children are not visited.
        if (treeNode.IsLeaf)
        {
            SimpleLog("{0}{1} {2} Instances GameObjects Shown", offSet, treeNode.DisplayText, treeNode.NumInstances);
            if (!displayPaddingByLevel.ContainsKey(levelDepth + 1))
            {
                // Depth 1 indents with the parent offset plus levelOnePadding, giving the
                // two-space arrow. Deeper levels put levelTwoPadding before the parent offset, so
                // depth 2 becomes the five-space arrow followed by the depth-1 string.
                string padding = ((levelDepth == 0) ? (offSet + levelOnePadding) : (levelTwoPadding + offSet));
                displayPaddingByLevel[levelDepth + 1] = padding;
            }
            foreach (DisplayTreeNode child in treeNode.ChildList)
            {
                // Children are printed depth-first, each with its whole subtree before the next
                // sibling.
                LogGameObjectTreeNodeToLog(child, levelDepth + 1, displayPaddingByLevel[levelDepth + 1]);
            }
        }
    }

    private void BeginLocationText(string _location)
    {
        // The banners are written with Console.Out directly, so they land beside the sections on
        // standard output.
        Console.Out.WriteLine();
        Console.Out.WriteLine(beginLocationPadding);
        Console.Out.WriteLine("* " + _location);
    }

    private void EndLocationText(string _location)
    {
        Console.Out.WriteLine();
        Console.Out.WriteLine("END OF LOCATION: " + _location);
        Console.Out.WriteLine(beginLocationPadding);
        Console.Out.WriteLine();
    }

    private void StartNewSectionLabel(string _label)
    {
        Console.Out.WriteLine();
        Console.Out.WriteLine(separatorLine);
        // The header reads as the label followed by HARVEST!, for example GAME DATA HARVEST!,
        // between a dash rule and a blank line.
        Console.Out.WriteLine(_label + " HARVEST!");
        Console.Out.WriteLine();
    }

    private void SimpleLogText(string _msg, params object[] _args)
    {
        Console.Out.Write(string.Format(_msg, _args));
    }

    private void SimpleLog(string _msg, params object[] _args)
    {
        // Fills string.Format placeholders such as {0} and ends the line; a placeholder index past
        // the supplied arguments throws a FormatException.
        Console.Out.WriteLine(string.Format(_msg, _args));
    }
}
