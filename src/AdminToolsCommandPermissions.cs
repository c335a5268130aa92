using System;

/// <summary>
/// Stores permission information for admin console commands.
/// </summary>
public struct AdminToolsCommandPermissions
{
  public string Command;
  public Int32 PermissionLevel;
  
  /// <summary>
  /// Initializes a new instance of the <see cref="AdminToolsCommandPermissions"/> struct.
  /// </summary>
  /// <param name="_cmd">Initial _cmd for this command permission.</param>
  /// <param name="_permissionLevel">Initial _permissionLevel for this command permission.</param>
  public AdminToolsCommandPermissions( string _cmd, Int32 _permissionLevel )
  {
    Command = _cmd;
    PermissionLevel = _permissionLevel;
  }
}
