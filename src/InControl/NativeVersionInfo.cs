/*
 * Filled by native GetVersionInfo with major, minor, patch and build as uints.
 */
namespace InControl
{
  public struct NativeVersionInfo
  {
    public uint major;
    public uint minor;
    public uint patch;
    public uint build;
  }
}
