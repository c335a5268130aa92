/// <summary>
/// Selectable UI pages, from Crafting and Character through Climb, Campfire and Forge.
/// </summary>
public enum XUI_SelectorPages
{
  Crafting,
  Character,
  Map,
  Compass,
  Skills,
  Journal,
  Players,
  Climb,
  Campfire,
  Forge,
}
