/*
 * Logs startup diagnostics and turns command-line switches into GamePrefs values and join/connect
 * fields for the rest of the startup code. Init resets the lobby and connect flags, logs the
 * version, platform, bit width, hardware and time zone, and records the current version in
 * GamePrefs. ParseCommandLine masks passwords in its log line and then parses the switches only
 * once per process, because the guard flag is static. On a dedicated server the game-name check
 * done for -gamename= decides the outcome. A valid name leads to ApplyCommandLineProperties, which
 * keeps the server prefs from being saved. Anything else logs an error and quits.
 */
using System;
using System.Linq;
using UnityEngine;




public partial class GameStartupHelper
{
    /// <summary>
    /// Set only by -invitetolobby; the argument after it is converted to the ulong lobby id.
    /// </summary>
    public bool bJoinLobby;
    public ulong iLobbyToJoin;
    public bool bOpenMainMenuAfterAwake;

    /// <summary>
    /// Filled from the "host:port" argument after -ConnectToServer and mirrored into the
    /// ConnectToServer GamePrefs.
    /// </summary>
    public bool bConnectToIP;
    public string sIPToConnect;
    public int iPortToConnect;
    public string sPasswordToConnect;

 

    public GameStartupHelper()
    {
    }

    /// <summary>
    /// Calling this after ParseCommandLine would clear the bConnectToIP and bJoinLobby values that
    /// parsing set.
    /// </summary>
    public void Init()
    {
        Localization.Init();
        bConnectToIP = false;
        bJoinLobby = false;

        String sInfo = "Version: " + Constants.cVersion + " (Compatibility Nr. " + Constants.cCompatibilityVersion;
        // Platforms other than these three players, such as the editor, add no platform text.
        switch (Application.platform)
        {
            case RuntimePlatform.LinuxPlayer:
            sInfo += " / Linux";
            break;

            case RuntimePlatform.WindowsPlayer:
            sInfo += " / Windows";
            break;

            case RuntimePlatform.OSXPlayer:
            sInfo += " / OSX";
            break;
        }

        if (Constants.Is32BitOs)
            sInfo += " / 32-Bit";
        else
            sInfo += " / 64-Bit";

        Log.Out(sInfo);
            PrintComputerInfo();

        // The stored version is logged before it is overwritten, so the log shows the version left
        // in prefs by the previous run.
        Log.Out("PrefsVersion: "+GamePrefs.GetString(EnumGamePrefs.GameVersion));
        GamePrefs.Set(EnumGamePrefs.GameVersion, Constants.cVersion);

        // Only the whole-hour part of the offset is printed, so an offset of +5:30 shows as 5.
        Log.Out(String.Format("TimeZone: {0:+#} GMT", TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours));
       

        // call static constructors
        Utils.InitStatic();
    
    }

    // Print info about the user's operating system and computer
    private void PrintComputerInfo()
    {
        // The shader level is divided by ten for display, so a reported 50 prints as 5.0.
        Log.Out("==========System Information==========");

        //Operating System
        Log.Out("Operating System: {0}", SystemInfo.operatingSystem);
        //Processors
        Log.Out("Processors: {0}  Type: {1}", SystemInfo.processorType, SystemInfo.processorCount);
        //RAM
        Log.Out("Memory: {0}MB", SystemInfo.systemMemorySize);
        // Graphics
        Log.Out("Grahpics: {0} ({1}MB)", SystemInfo.graphicsDeviceName, SystemInfo.graphicsMemorySize);
        // EXTRA: Graphics Version and Graphics Shader Level
        Log.Out("Graphics Version: {0}, Shader-Level {1:0.0}", SystemInfo.graphicsDeviceVersion, ((float)SystemInfo.graphicsShaderLevel / 10.0f));
    }

    public void ParseCommandLine(String[] args)
    {
        sPasswordToConnect = null;

        // Any argument whose predecessor starts with "-Password" is replaced, so "-Password
        // secret" logs as "-Password; ***".
        Log.Out(String.Format("Commandline arguments: {0}", String.Join("; ", args.Select((arg, i) => i > 0 && args[i - 1].StartsWith("-Password") ? "***" : arg))));


		// Reset to true on every call; ApplyCommandLineProperties is the only code here that sets
		// it to false.
		this.bOpenMainMenuAfterAwake = true;
        // The flag is static, so a second call on any instance skips both parsing and the
        // dedicated-server check.
        if (!mbCommandLineParsed)
        {
            mbCommandLineParsed = true;

            for (int i = 0; i < args.Length; i++)
            {
                // If the text does not parse, TryParse writes 0 into port, so "-port=abc" stores 0
                // and not cDefaultPort; the same holds for maxPlayers.
                if (args[i].StartsWith("-port="))
                {
                    int port = Constants.cDefaultPort;
                    bool parseSuccess = int.TryParse(args[i].Substring(args[i].IndexOf('=') + 1), out port);
                    GamePrefs.Set( EnumGamePrefs.ServerPort, port );
                }
                else if (args[i].StartsWith("-ip="))
                {
                    GamePrefs.Set( EnumGamePrefs.ServerIP, args[i].Substring(args[i].IndexOf('=') + 1));
                }
                else if (args[i].StartsWith("-maxPlayers="))
                {
                    int players = 8;
                    bool parseSuccess = int.TryParse(args[i].Substring(args[i].IndexOf('=') + 1), out players);
                    GamePrefs.Set( EnumGamePrefs.ServerMaxPlayerCount, players );
                }
                else if (args[i].StartsWith("-gamemode="))
                {
                    int mode = 0;
                    bool parseSuccess = int.TryParse(args[i].Substring(args[i].IndexOf('=') + 1), out mode);
                    // The numeric id is stored as the mode's type name, which
                    // GameStateManager.StartGame resolves with Type.GetType. An unknown id keeps
                    // the current GameMode pref.
                    GamePrefs.Set(EnumGamePrefs.GameMode, GameMode.GetGameModeForId(mode)?.GetType().Name ?? GamePrefs.GetString(EnumGamePrefs.GameMode));
                }
                else if (args[i].StartsWith("-difficulty="))
                {
                    int difficulty = 0;
                    bool parseSuccess = int.TryParse(args[i].Substring(args[i].IndexOf('=') + 1), out difficulty);
                    // Values outside 1 to 9 are ignored, and so is unparsable text, which yields
                    // 0.
                    if(difficulty >= 1 && difficulty <= 9)
                        GamePrefs.Set(EnumGamePrefs.GameDifficulty, difficulty);
                }
                else if (args[i].StartsWith("-gamename="))
                {
                    GamePrefs.Set( EnumGamePrefs.GameName, args[i].Substring(args[i].IndexOf('=') + 1).Trim() );
                    // This is the only place validity is set, so if -gamename appears twice, the
                    // last one decides.
                    bCommandLineValid = CheckValidGameName();
                }
                else if (args[i].StartsWith("-world="))
                {
                    GamePrefs.Set(EnumGamePrefs.GameWorld, args[i].Substring(args[i].IndexOf('=') + 1).Trim());
                }
                else if (args[i].StartsWith("-worldgenfile="))
                {
                    // The value is the text between the first and second '='. A name without a dot
                    // gets ".xml", so "Forest" becomes "Forest.xml". A failed load returns at
                    // once, before the remaining arguments and the dedicated-server check.
                    var file = args[i].Split('=')[1];
                    if (!file.Contains("."))
                        file = file + ".xml";
                    if(!LoadWorldGenOptions(file)) return;
                }
				else if (args[i].StartsWith("-invitetolobby") && args.Length > (i + 1))
				{
                    Log.Out("GOT A INVITE! " + args[i + 1]);
					if (args[i + 1].Length > 1)
					{
						bJoinLobby = true;
						iLobbyToJoin = Convert.ToUInt64(args[i + 1]);
					}
				}
                else if (args[i] == ("-ConnectToServer") || args[i].StartsWith("-ConnectToServer"))
                {
                    if (args.Length > (i + 1))
                    {
                        Log.Out("ConnectToServer " + args[i + 1]);
                        if (args[i + 1].Length > 1)
                        {
                            string[] serverparam = args[i + 1].Split(new char[] { ':' });
                            if (serverparam.Length == 2)
                            {
                                bConnectToIP = true;
                                sIPToConnect = serverparam[0];
                                iPortToConnect = Convert.ToInt32(serverparam[1]);
                                GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, sIPToConnect);
                                GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, iPortToConnect);
                            }
                        }
                    }

                }
                else if (args[i].StartsWith("-Password") && args.Length > (i + 1))
                {
                    Log.Out("Password ***");
                    if (args[i + 1].Length > 1)
                    {
                        // The password is kept only in this field, not in GamePrefs. Values of one
                        // character or less are ignored.
                        sPasswordToConnect = args[i + 1];
                    }
                }
                else if (args[i].StartsWith("-pilot"))
                {
                    string autoPilotType = args[i];
                    // The level is the text after "-pilot": "-pilot3" gives 3 and a bare "-pilot"
                    // gives 1. A suffix that is not numeric makes int.Parse throw.
                    int lvl = autoPilotType.Length > "-pilot".Length ? int.Parse(autoPilotType.Substring("-pilot".Length)) : 1;
                    GamePrefs.Set(EnumGamePrefs.AutopilotMode, lvl);
                }
                else if (args[i].StartsWith("-nographics"))
                {
                    GamePrefs.Set(EnumGamePrefs.NoGraphicsMode, true);
                }

                
            }
            if (GameManager.IsDedicatedServer)
            {
                if (bCommandLineValid)
                {
                    ApplyCommandLineProperties();
                }
                else
                {
                    Log.Error(
                        " -------- !!!!! C O M M A N D L I N E   E R R O R !!!!! ---------\n" +
                        "  Invalid or missing settings. Use one of the following params: \n" +
                        " -dedicated [-newgame] -gamename=NAME [-port=PORT] [-password=PASSWORD]\n" +
                        " -dedicated -gamename=NAME [-port=PORT] [-password=PASSWORD]\n" +
                        " Server Name only!: [a-zA-Z0-9][a-zA-Z0-9 \\s_\\-]+ \n" +
                        "-------------------------------------------------" );

                    Application.Quit();
                    return;
                }
            }

        }
    }

    /// <summary>
    /// An empty or whitespace-only name fails before the regex runs. The regex needs a letter or
    /// digit first and at least two characters, so "My Server" passes while "A" and "_x" fail.
    /// </summary>
    private bool CheckValidGameName()
    {
        string game_name = GamePrefs.GetString(EnumGamePrefs.GameName);
        var regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9][a-zA-Z0-9 \s_\-]+$");
        if (String.IsNullOrEmpty(game_name.Trim()))
        {
            return false;
        }
        else
        {
            if (!regex.IsMatch(game_name))
                return false;
        }

        return true;
    }

    private void HandleCommadlineError( String setting, String invalid_value, Exception e = null )
    {
        // A null invalid_value means the setting was missing, so the message asks for it instead
        // of quoting a bad value.
        if( invalid_value != null )
            Log.Error( "Error: Invalid " + setting + " set on command line: " + invalid_value );
        else
            Log.Error( "Error: Invalid " + setting + ", you must define it on the command line." );

        if( e != null )
            Log.Exception( e );

        Log.Out( "Command line syntax: -gamename=NAME" );
        Log.Out( "*** SERVER SHUTTING DOWN ***" );
        Application.Quit();
    }


    private void ApplyCommandLineProperties()
    {
        Log.Out(String.Format("Preset game name and world for Dedicated Server: GameWorld: {0}, GameName: {1}", GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName)));

        Log.Out(String.Format("Clients limit: {0}", GamePrefs.GetInt(EnumGamePrefs.ServerMaxPlayerCount)));
        Log.Out(String.Format("GameMode: {0}", GamePrefs.GetString(EnumGamePrefs.GameMode)));

        // keep these GamePrefs from being saved
        GamePrefs.SetPersistent(EnumGamePrefs.GameWorld, false);
        // With these prefs not persistent, values taken from the command line do not replace the
        // saved settings.
        GamePrefs.SetPersistent(EnumGamePrefs.GameName, false);
        GamePrefs.SetPersistent(EnumGamePrefs.GameDifficulty, false);
        GamePrefs.SetPersistent(EnumGamePrefs.GameMode, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ServerMaxPlayerCount, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ServerIP, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ServerPort, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ServerPassword, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ServerName, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ControlPanelPort, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ControlPanelPassword, false);
        GamePrefs.SetPersistent(EnumGamePrefs.ServerIsPublic, false);
        this.bOpenMainMenuAfterAwake = false;
       
    }


    // Remember whether the command line has already been processed.
    static bool mbCommandLineParsed = false;
    /// <summary>
    /// This is an instance field that defaults to false, so a dedicated server started without
    /// -gamename always takes the error-and-quit branch.
    /// </summary>
    bool bCommandLineValid = false;


}
