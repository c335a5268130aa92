/// <summary>
/// Kinds of generated path: None, Walking, CountryRoad, Highway, River and Cave.
/// </summary>
public enum PathType
{
  None,
  Walking,
  CountryRoad,
  Highway,
  River,
  Cave
}
