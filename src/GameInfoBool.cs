/// <summary>
/// Keys for the yes/no fields of a server's game info, numbered from IsDedicated at 0 to
/// AirDropMarker at 9.
/// </summary>
public enum GameInfoBool
{
	IsDedicated,
	IsPasswordProtected,
	ShowFriendPlayerOnMap,
	BuildCreate,
	EACEnabled,
	Architecture64,
	StockSettings,
	StockFiles,
	RequiresMod,
	AirDropMarker
}
