// Stands in for InControl's NativeDeviceDriverType: the driver a native device is read through.
namespace InControl
{
	public enum NativeDeviceDriverType : ushort
	{
		Unknown,
		HID,
		USB,
		XInput,
	}
}
