/*
 * How a native device is connected, stored as a ushort to match the native layout.
 */
namespace InControl
{
  public enum NativeDeviceTransportType : ushort
  {
    Unknown,
    USB,
    Bluetooth
  }
}
