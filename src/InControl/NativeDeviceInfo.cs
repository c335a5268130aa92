// Stands in for InControl's NativeDeviceInfo (kept in src/ beside NativeDeviceTransportType): what the native library reports about a device, in its layout.
using System.Runtime.InteropServices;

namespace InControl
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct NativeDeviceInfo
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string name;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string location;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string serialNumber;

		public ushort vendorID;
		public ushort productID;
		public uint versionNumber;
		public NativeDeviceDriverType driverType;
		public NativeDeviceTransportType transportType;
		public uint numButtons;
		public uint numAnalogs;
	}
}
