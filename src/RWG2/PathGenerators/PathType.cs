/*
 * Path kinds for path generators, with the same members in the same order as the global PathType.
 */
namespace RWG2.PathGenerators
{
  public enum PathType
  {
    None,
    Walking,
    CountryRoad,
    Highway,
    River,
    Cave
  }
}
