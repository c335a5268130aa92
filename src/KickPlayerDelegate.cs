/// <summary>
/// Callback taking a client and a reason string for kicking that player.
/// </summary>
public delegate void KickPlayerDelegate(ClientInfo _cInfo, string _reason);
