/*
 * P/Invoke bindings into the native InControl library, with each method mapped to an exported
 * InControl_ entry point. Init passes NativeInputOptions by value and Stop ends the native
 * session; device info, device state and pending device events are read through a uint device
 * handle, and haptic motors and light color or flash are set per device. Device state and events
 * come back as raw IntPtr values, so callers must read that memory in the layout the native side
 * writes.
 */
using System.Runtime.InteropServices;

namespace InControlNativeBindings
{
  internal static class NativeMethods
  {
    private const string LibraryName = "InControlNative";

    [DllImport("InControlNative", EntryPoint = "InControl_Init")]
    public static extern void Init(InControl.NativeInputOptions options);

    [DllImport("InControlNative", EntryPoint = "InControl_Stop")]
    public static extern void Stop();

    [DllImport("InControlNative", EntryPoint = "InControl_GetVersionInfo")]
    public static extern void GetVersionInfo(out InControl.NativeVersionInfo versionInfo);

    [DllImport("InControlNative", EntryPoint = "InControl_GetDeviceInfo")]
    public static extern bool GetDeviceInfo(uint handle, out InControl.NativeDeviceInfo deviceInfo);

    /// <summary>
    /// The bool result reports success; deviceState points into memory that the native side owns.
    /// </summary>
    [DllImport("InControlNative", EntryPoint = "InControl_GetDeviceState")]
    public static extern bool GetDeviceState(uint handle, out System.IntPtr deviceState);

    /// <summary>
    /// Returns an int count and writes a pointer to the event data into deviceEvents.
    /// </summary>
    [DllImport("InControlNative", EntryPoint = "InControl_GetDeviceEvents")]
    public static extern int GetDeviceEvents(out System.IntPtr deviceEvents);

    /// <summary>
    /// Motor strengths are bytes, so each ranges from 0 to 255.
    /// </summary>
    [DllImport("InControlNative", EntryPoint = "InControl_SetHapticState")]
    public static extern void SetHapticState(uint handle, byte leftMotor, byte rightMotor);

    [DllImport("InControlNative", EntryPoint = "InControl_SetLightColor")]
    public static extern void SetLightColor(uint handle, byte red, byte green, byte blue);

    [DllImport("InControlNative", EntryPoint = "InControl_SetLightFlash")]
    public static extern void SetLightFlash(uint handle, byte flashOnDuration, byte flashOffDuration);
  }
}
