// Stands in for InControl's NativeInputDeviceMatcher: the ids a native profile matches; an id left unset matches any device.
namespace InControl
{
	public class NativeInputDeviceMatcher
	{
		public ushort? VendorID;
		public ushort? ProductID;
		public uint? VersionNumber;
		public NativeDeviceDriverType? DriverType;
	}
}
