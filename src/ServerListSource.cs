/// <summary>
/// Server list sources, numbered explicitly from 0 (Internet) to 5 (Spectator).
/// </summary>
public enum ServerListSource
{
  Internet = 0x00000000,
  LAN = 0x00000001,
  Friends = 0x00000002,
  Favorites = 0x00000003,
  History = 0x00000004,
  Spectator = 0x00000005
}
