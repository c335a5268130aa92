/// <summary>
/// Callback receiving a client and the outcome of its authentication attempt.
/// </summary>
public delegate void AuthenticateUserCallback(ClientInfo _cInfo, EnumAuthenticationResult _enumAuthResult);
