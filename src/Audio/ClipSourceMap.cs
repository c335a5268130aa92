/*
 * Maps a clip name to an audio source name, with a flag that forces looping.
 */
namespace Audio
{
  public struct ClipSourceMap
  {
    public string clipName;
    public string audioSourceName;
    public bool forceLoop;
  }
}
