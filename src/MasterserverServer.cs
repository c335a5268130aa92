/// <summary>
/// The Steam game server this process announces while it hosts; it comes up only when the Steam
/// API runs, and the Steam peer-to-peer server listens only while it is up.
/// </summary>
public class MasterserverServer
{
	public bool GameServerInitialized
	{
		get
		{
			return Steam.Network.IsServer && Steam.ApiStatus == Steam.EInitResult.Ok;
		}
	}
}
