/*
 * Options passed by value to native Init, so the field order and types make up the native layout.
 */
namespace InControl
{
  public struct NativeInputOptions
  {
    public ushort updateRate;

    public bool enableXInput;

    public bool preventSleep;
  }
}
