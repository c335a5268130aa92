using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

/// <summary>
/// Manages all server admin function.  That is: Admins, Moderators, bans and whitelists.
/// </summary>
public partial class AdminTools
{
  #region Members

  // stores all administrator clients
  private Dictionary<String, AdminToolsClientInfo> adminList;

  // if users are whitelisted, only users in this list are allowed to enter the server
  private Dictionary<String, AdminToolsClientInfo> whiteList;

  // stores all banned clients
  private Dictionary<String, AdminToolsClientInfo> banList;

  // stores information about what permission levels commands require to be executed
  private Dictionary<String, AdminToolsCommandPermissions> commands;

  // stores the permissions which are valid for a connected client who never signed in (no admin/mod/user)
  private AdminToolsClientInfo NormalClientPermissions = new AdminToolsClientInfo(string.Empty, 1000);

  // stores the permissions which are valid for a client who enters a command that is not in the permissions file
  private AdminToolsCommandPermissions CommandNotSpecified = new AdminToolsCommandPermissions(string.Empty, 0);

  // watches for changes to the admin config file
  private FileSystemWatcher fileWatcher;

#endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="AdminTools"/> class and attempts to load all
  /// administrators, users, bans and command permissions.
  /// </summary>
  public AdminTools()
  {
    // create the local save game directory if it doesn't already exist (required by FileSystemWatcher!)
    Directory.CreateDirectory(GetXMLDirectory());

    // start observing the file for changes
    ObserveFileChangesStart();

    // load the file from disk
    Load();
  }

  #endregion

  #region Public Interface

  /// <summary>
  /// Determines whether a command with the specified name is allowed for a specified player (client).
  /// </summary>
  /// <param name="_cmdNames">The command names to check.</param>
  /// <param name="_playerId">The player identifier.</param>
  /// <returns>
  /// <c>true</c> if the command is allowed for the specified player; otherwise, <c>false</c>.
  /// </returns>
  public bool CommandAllowedFor( string[] _cmdNames, string _playerId )
  {
    //first get command permission
    AdminToolsClientInfo client = GetAdminToolsClientInfo( _playerId );

    AdminToolsCommandPermissions perms = GetAdminToolsCommandPermission( _cmdNames );

    return perms.PermissionLevel >= client.PermissionLevel;
  }

  /// <summary>
  /// Gets the AdminToolsClientInfo for a given player.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <returns>
  /// The default client permissions if the player is no admin, otherwise AdminToolsClientInfo with that adminInfo.
  /// </returns>
  public AdminToolsClientInfo GetAdminToolsClientInfo( string _steamID )
  {
    if( IsAdmin( _steamID ) )
      return adminList[ _steamID ];
    else
      return NormalClientPermissions;
  }

  /// <summary>
  /// Gets the AdminToolsCommandPermissions for a given command.
  /// </summary>
  /// <param name="_cmdNames">The command names to check.</param>
  /// <returns>
  /// The default command permissions if not specified, otherwise AdminToolsCommandPermissions with that permission level.
  /// </returns>
  public AdminToolsCommandPermissions GetAdminToolsCommandPermission( string[] _cmdNames )
  {
    for( int i = 0; i < _cmdNames.Length; i++ )
    {
      String cmdName = _cmdNames[ i ];

      if( !String.IsNullOrEmpty( cmdName ) )
      {
        // if we found any perm
        if( commands.ContainsKey( cmdName ) )
          return commands[ cmdName ];
      }
    }

    return CommandNotSpecified;
  }

  /// <summary>
  /// Adds a player as an Administrator to the server.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_permissionLevel">The permission level.</param>
  /// <param name="_save">if set to <c>true</c> save the XML file after altering the list.</param>
  public void AddAdmin( String _steamID, Int32 _permissionLevel, Boolean _save = true )
  {
    AdminToolsClientInfo client = new AdminToolsClientInfo( _steamID, _permissionLevel );
    adminList[ _steamID ] = client;

    if( _save )
      Save();
  }

  /// <summary>
  /// Removes a player as an Administrator from the server.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_save">if set to <c>true</c> save the XML file after altering the list.</param>
  public void RemoveAdmin( String _steamID, Boolean _save = true )
  {
    adminList.Remove( _steamID );

    if( _save )
      Save();
  }

  /// <summary>
  /// Determines whether the specified user is admin.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <returns>
  /// <c>true</c> if the user is admin; otherwise, <c>false</c>.
  /// </returns>
  public bool IsAdmin( String _steamID )
  {
    return adminList.ContainsKey( _steamID );
  }

  /// <summary>
  /// Gets a list of administrators for this server.
  /// </summary>
  public List<AdminToolsClientInfo> GetAdmins()
  {
    return adminList.Values.ToList();
  }

  /// <summary>
  /// Adds a player to the Whitelist.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_save">if set to <c>true</c> save the XML file after altering the list.</param>
  public void AddWhitelist( String _steamID, Boolean _save = true )
  {
    AdminToolsClientInfo client = new AdminToolsClientInfo( _steamID, 0 );
    whiteList[ _steamID ] = client;

    if( _save )
      Save();
  }

  /// <summary>
  /// Removes a player from the Whitelist.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_save">if set to <c>true</c> save the XML file after altering the list.</param>
  public void RemoveWhitelist( String _steamID, Boolean _save = true )
  {
    Boolean success = whiteList.Remove( _steamID );

    if( _save )
      Save();
  }

  /// <summary>
  /// Determines whether the specified user is whitelisted.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <returns>
  /// <c>true</c> if the user is whitelisted; otherwise, <c>false</c>.
  /// </returns>
  public bool IsWhitelisted( String _steamID )
  {
    return whiteList.ContainsKey( _steamID ) || IsAdmin( _steamID );
  }

  /// <summary>
  /// Gets a list of users who are whitelisted for this server.
  /// </summary>
  public List<AdminToolsClientInfo> GetWhitelisted()
  {
    return whiteList.Values.ToList();
  }

  /// <summary>
  /// Determines whether WhiteList is used.
  /// </summary>
  public Boolean IsWhiteListEnabled()
  {
    return ( whiteList.Count > 0 );
  }

  /// <summary>
  /// Bans a player from the server.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_banUntil">The date until the player will be banned.</param>
  /// <param name="_banReason">The reason for banning the player.</param>
  /// <param name="_save">if set to <c>true</c> save the XML file after altering the list.</param>

  public void AddBan( String _steamID, String _ownerID, DateTime _banUntil, String _banReason, Boolean _save = true )
  {
    AdminToolsClientInfo client = new AdminToolsClientInfo( _steamID, _banUntil, _banReason );
    banList[ _steamID ] = client;

    // remove as an admin (will be re-added if they join again)
    if( _banUntil > DateTime.Now ) RemoveAdmin( _steamID, false );

    // ban the owner too :)
    if( !String.IsNullOrEmpty( _ownerID ) )
    {
      if( _ownerID != _steamID )
      {
        client = new AdminToolsClientInfo( _ownerID, _banUntil, _banReason );
        banList[ _ownerID ] = client;

        // remove as an admin (will be re-added if they join again)
        if( _banUntil > DateTime.Now ) RemoveAdmin( _ownerID, false );
      }
    }

    if( _save )
      Save();
  }

  /// <summary>
  /// Removes a player from the ban list.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_save">if set to <c>true</c> save the XML file after altering the list.</param>
  public void RemoveBan( String _steamID, Boolean _save = true )
  {
    banList.Remove( _steamID );

    if( _save )
      Save();
  }

  /// <summary>
  /// Determines whether the specified user is banned.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <returns>
  /// <c>true</c> if the user is banned; otherwise, <c>false</c>.
  /// </returns>
  public bool IsBanned( String _steamID )
  {
    return banList.ContainsKey( _steamID ) && banList[ _steamID ].BannedUntil > DateTime.Now;
  }

  /// <summary>
  /// Determines whether the specified user is banned, and will also return the ban expiry date and reason.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_bannedUntil">Output paremeter, the date/time the ban expires.</param>
  /// <param name="_reason">Output parameter, the reason the player is banned.</param>
  /// <returns>
  /// <c>true</c> if the user is banned; otherwise, <c>false</c>.
  /// </returns>
  public bool IsBanned( String _steamID, out DateTime _bannedUntil, out String _reason )
  {
    if( banList.ContainsKey( _steamID ) )
    {
      AdminToolsClientInfo client = banList[ _steamID ];

      if( client.BannedUntil > DateTime.Now )
      {
        _bannedUntil = client.BannedUntil;
        _reason = client.BanReason;
        return true;
      }
    }

    _bannedUntil = DateTime.Now;
    _reason = String.Empty;
    return false;
  }

  /// <summary>
  /// Gets a list of banned users for this server.
  /// </summary>
  public List<AdminToolsClientInfo> GetBanned()
  {
    return banList.Values.Where( ( a ) => a.BannedUntil > DateTime.Now ).ToList();
  }

  /// <summary>
  /// Adds the command as having a specific permission level required.
  /// </summary>
  /// <param name="_cmd">The command as entered into the game console.</param>
  /// <param name="_permissionLevel">The permission level.</param>
  /// <param name="_save">if set to <c>true</c> [save].</param>
  public void AddCommandPermission( string _cmd, int _permissionLevel, bool _save = true )
  {
    AdminToolsCommandPermissions perms = new AdminToolsCommandPermissions( _cmd, _permissionLevel );
    commands[ _cmd ] = perms;

    if( _save )
      Save();
  }

  /// <summary>
  /// Removes the command as having a specific permission level required.
  /// </summary>
  /// <param name="_cmds">The commands to remove.</param>
  /// <param name="_save">if set to <c>true</c> [save].</param>
  public void RemoveCommandPermission( string[] _cmds, bool _save = true )
  {
    for( int i = 0; i < _cmds.Length; i++ )
    {
      bool success = commands.Remove( _cmds[ i ] );
    }

    if( _save )
      Save();
  }

  /// <summary>
  /// Determines whether any of the specified commands colide with commands already in the list.
  /// </summary>
  /// <param name="_cmds">The _cmds to check.</param>
  /// <returns>
  /// 	<c>true</c> if the any of the commands colide; otherwise, <c>false</c>.
  /// </returns>
  public bool IsPermissionDefinedForCommand( string[] _cmds )
  {
    for( int i = 0; i < _cmds.Length; i++ )
    {
      if( commands.ContainsKey( _cmds[ i ] ) )
        return true;
    }

    return false;
  }

  /// <summary>
  /// Gets the commands added to the permissions list.
  /// </summary>
  public List<AdminToolsCommandPermissions> GetCommands()
  {
    return commands.Values.ToList();
  }

  #endregion

  #region Private Methods

  /// <summary>
  /// Sets up the administrator file watcher events.
  /// </summary>
  private void ObserveFileChangesStart()
  {
    fileWatcher = new FileSystemWatcher( GetXMLDirectory(), GetXMLFilename() );
    fileWatcher.Changed += new FileSystemEventHandler( fileWatcher_Changed );
    fileWatcher.Created += new FileSystemEventHandler( fileWatcher_Changed );
    fileWatcher.Deleted += new FileSystemEventHandler( fileWatcher_Changed );
    fileWatcher.EnableRaisingEvents = true;
  }

  /// <summary>
  /// Handles Changed; Created and Deleted events for the administrator file watcher.
  /// </summary>
  private void fileWatcher_Changed( object sender, FileSystemEventArgs e )
  {
    Log.Out( "Reloading administration tool list due to file update on disk" );

    Load();
  }

  /// <summary>
  /// Gets the configuration directory as configured in the global save game folder.
  /// </summary>
  private String GetXMLDirectory()
  {
    return GamePrefs.GetString( EnumGamePrefs.SaveGameFolder );
  }

  /// <summary>
  /// Gets the configuration file name as configured in the global save game folder.
  /// </summary>
  private String GetXMLFilename()
  {
    return GamePrefs.GetString( EnumGamePrefs.AdminFileName );
  }

  /// <summary>
  /// Gets the configuration file path as configured in the global save game folder, prepending the directory.
  /// </summary>
  private String GetXMLPath()
  {
    return GetXMLDirectory() + "/" + GetXMLFilename();
  }

  /// <summary>
  /// Saves the current configuration to disk.
  /// </summary>
  public void Save()
  {
    // stop the file monitor firing
    fileWatcher.EnableRaisingEvents = false;
    try
    {

    using( StreamWriter SW = new StreamWriter( GetXMLPath() ) )
    {
      // Header
      SW.WriteLine( "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" );
      SW.WriteLine( "<!-- List can be modified while the server is running. To apply restart or reload admin list. -->" );
      SW.WriteLine( "<!-- Command permission levels can also be modified while the server is running. To apply restart or reload admin list. -->" );
      SW.WriteLine( "<!-- The whitelist and ban list only work if WhitelistEnabled in serverconfig.xml is set to true! -->" );
      SW.WriteLine( "<!-- Changes made from within the game are written back to this file. -->" );
      SW.WriteLine();

      SW.WriteLine( "  <!-- Administrators -->" );
      SW.WriteLine( "  <!-- ================================================== -->" );
      SW.WriteLine( "  <!-- Lower permission level means higher clearance. Valid permission levels are 0-1000. -->" );
      SW.WriteLine( "  <!-- Admins are given the permission level specified.  -->" );
      SW.WriteLine( "  <!-- Moderators are given permission level 1000.  -->" );
      SW.WriteLine( "  <!-- Regular players (no listed user) are unrestricted user group (permission level 1000). -->" );
      SW.WriteLine( "  <!-- Admins who get banned are removed from this list. -->" );
      SW.WriteLine();

      SW.WriteLine( "  <!-- Command permissions -->" );
      SW.WriteLine( "  <!-- ================================================== -->" );
      SW.WriteLine( "  <!-- Entries are identified by the platform specific player identifier or the command name. -->" );
      SW.WriteLine( "  <!-- To see which commands are available in your version, type 'admin cmd list'. Valid permission levels are again 0-1000. -->" );
      SW.WriteLine();

      SW.WriteLine( "  <!-- Blacklist/Ban list -->" );
      SW.WriteLine( "  <!-- ================================================== -->" );
      SW.WriteLine( "  <!-- Defines players who are not allowed to join the server until their unban date has passed. -->" );
      SW.WriteLine( "  <!-- Entries are identified by the platform specific player identifier or the command name. -->" );
      SW.WriteLine( "  <!-- Banning an admin removes them from the admin list. -->" );
      SW.WriteLine();

      SW.WriteLine( "  <!-- Ban dates are written in the server's standard date format, see the example below." );
      SW.WriteLine( "  -->" );
      SW.WriteLine();

      SW.WriteLine( "<adminTools>" );
      SW.WriteLine( "  <admins>" );
      SW.WriteLine( "    <!-- <admin steamID=\"76561190000000001\" role=\"\" permission_level=\"0\"/> -->" );

      foreach( AdminToolsClientInfo client in adminList.Values )
        SW.WriteLine( string.Format( "    <admin steamID=\"{0}\" role=\"\" permission_level=\"{1}\"/>", client.SteamID, client.PermissionLevel ) );

      SW.WriteLine( "  </admins>" );
      SW.WriteLine();

      SW.WriteLine( "  <command_permissions>" );
      SW.WriteLine( "    <!-- <command_permission command=\"metricsshow\" permission_level=\"1000\" /> -->" );
      SW.WriteLine( "    <!-- <command_permission command=\"admin|adminsave|adminrld\" permission_level=\"0\" /> -->" );
      SW.WriteLine( "    <!-- WARNING: You'll lose 'admin' command access with a value higher than 0 here! -->" );

      foreach( AdminToolsCommandPermissions perm in commands.Values )
        SW.WriteLine( string.Format( "    <command_permission command=\"{0}\" permission_level=\"{1}\" />", perm.Command, perm.PermissionLevel ) );

      SW.WriteLine( "  </command_permissions>" );
      SW.WriteLine();

      SW.WriteLine( "  <!-- Whitelist -->" );
      SW.WriteLine( "  <!-- Defines players who can play on the server while the whitelist is in use. -->" );
      SW.WriteLine( "  <!-- Admins are always allowed to join, even when they are not listed here. -->" );
      SW.WriteLine();

      SW.WriteLine( "  <whitelist>" );
      SW.WriteLine( "    <!-- <whitelist steamID=\"76561190000000002\" /> -->" );

      foreach( AdminToolsClientInfo client in whiteList.Values )
        SW.WriteLine( string.Format( "    <whitelist steamID=\"{0}\"/>", client.SteamID ) );

      SW.WriteLine( "  </whitelist>" );
      SW.WriteLine();

      SW.WriteLine( "  <blacklist>" );
      SW.WriteLine( "    <!-- <blacklist steamID=\"76561190000000003\" unbandate=\"2013-07-24 13:29:59\" reason=\"\"/> -->" );

      foreach( AdminToolsClientInfo client in banList.Values )
        SW.WriteLine( string.Format( "    <blacklist steamID=\"{0}\" unbandate=\"{1}\" reason=\"{2}\" />", client.SteamID, client.BannedUntil.ToString( Utils.StandardCulture ), SecurityElement.Escape( client.BanReason ) ) );

      SW.WriteLine( "  </blacklist>" );
      SW.WriteLine( "</adminTools>" );

      SW.Flush();
      SW.Close();
    }
    }
    finally
    {
    fileWatcher.EnableRaisingEvents = true;
    }
  }

  #endregion
}
