/*
 * Keys for the text fields of a server's game info, numbered from GameType at 0 to Platform at 12.
 */
using System;

public enum GameInfoString
{
	GameType,
	GameName,
	GameHost,
	ServerDescription,
	ServerWebsiteURL,
	LevelName,
	GameMode,
	Version,
	IP,
	CountryCode,
	SteamID,
	CompatibilityVersion,
	Platform
}
