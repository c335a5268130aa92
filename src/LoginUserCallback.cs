/*
 * Reports a login attempt with the player name, an EInitResult outcome and a message.
 */
using static Steam;

public delegate void LoginUserCallback(string _playername, EInitResult _bLoginSuccessfull, string _msg);
