using System;

public struct AdminToolsClientInfo
{
  public string SteamID;
  public Int32 PermissionLevel;
  public DateTime BannedUntil;
  public string BanReason;

  /// <summary>
  /// Initializes a new instance of the <see cref="AdminToolsClientInfo"/> struct.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_permissionLevel">The permission level.</param>
  public AdminToolsClientInfo( string _steamID, Int32 _permissionLevel )
  {
    SteamID = _steamID;
    PermissionLevel = _permissionLevel;
    BannedUntil = DateTime.Now;
    BanReason = String.Empty;
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="AdminToolsClientInfo"/> struct.
  /// </summary>
  /// <param name="_steamID">The platform specific player identifier.</param>
  /// <param name="_banUntil">The date/time until the ban expires.</param>
  /// <param name="_banReason">The reason for the ban.</param>
  public AdminToolsClientInfo( string _steamID, DateTime _banUntil, string _banReason )
  {
    SteamID = _steamID;
    PermissionLevel = 10000;
    BannedUntil = _banUntil;
    BanReason = _banReason ?? String.Empty;
  }
}
