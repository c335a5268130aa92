/// <summary>
/// Describes a command's origin: local game flag, remote client, and console connection.
/// </summary>
public struct CommandSenderInfo
{
    public bool IsLocalGame;
    public ClientInfo RemoteClientInfo;
    public IConsoleConnection NetworkConnection;
}
