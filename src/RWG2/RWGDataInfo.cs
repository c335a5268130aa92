/*
 * World generation settings: world and game names, seed, and the client, debug and pregeneration
 * flags.
 */
namespace RWG2
{
  public struct RWGDataInfo
  {
    public string worldName;
    public string gameName;
    public int seed;
    public bool isClient;
    public bool isDebugMode;
    public bool isPregenerating;
  }
}
