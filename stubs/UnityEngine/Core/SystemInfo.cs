// Stands in for the engine (UnityEngine): the machine as .NET sees it; no graphics device (the null device's plain values).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem => RuntimeInformation.OSDescription;

		public static int processorCount => Environment.ProcessorCount;

		public static string processorType
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
				if (string.IsNullOrEmpty(name) && File.Exists("/proc/cpuinfo"))
				{
					foreach (string line in File.ReadLines("/proc/cpuinfo"))
					{
						if (line.StartsWith("model name"))
						{
							name = line.Substring(line.IndexOf(':') + 1).Trim();
							break;
						}
					}
				}
				return string.IsNullOrEmpty(name) ? RuntimeInformation.ProcessArchitecture.ToString() : name;
			}
		}

		/// <summary>
		/// This is the memory the .NET garbage collector may use, which a container or heap limit
		/// can lower, unlike Unity, which reports the installed memory.
		/// </summary>
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

		public static string deviceName => Environment.MachineName;

		public static string deviceModel
		{
			get
			{
				const string dmi = "/sys/class/dmi/id/product_name";
				string model = File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : string.Empty;
				return model.Length > 0 ? model : RuntimeInformation.OSArchitecture.ToString();
			}
		}

		/// <summary>
		/// Fixed at Desktop, unlike Unity, which reports the type of the device it runs on.
		/// </summary>
		public static DeviceType deviceType => DeviceType.Desktop;

		// A hash of the machine and user name: stable on one machine, no hardware read.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		public static int graphicsDeviceID => 0;

		public static string graphicsDeviceName => "Null Device";

		public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;

		public static string graphicsDeviceVendor => string.Empty;

		public static int graphicsDeviceVendorID => 0;

		public static string graphicsDeviceVersion => "NULL 1.0";

		public static int graphicsMemorySize => 0;

		public static bool graphicsMultiThreaded => false;

		public static int graphicsShaderLevel => 0;

		public static int maxTextureSize => 0;

		public static NPOTSupport npotSupport => NPOTSupport.None;

		public static int supportedRenderTargetCount => 0;

		public static bool supports3DTextures => false;

		public static bool supportsAccelerometer => false;

		public static bool supportsComputeShaders => false;

		public static bool supportsGyroscope => false;

		public static bool supportsImageEffects => false;

		public static bool supportsInstancing => false;

		public static bool supportsLocationService => false;

		public static bool supportsRenderTextures => false;

		public static bool supportsRenderToCubemap => false;

		public static bool supportsShadows => false;

		public static bool supportsSparseTextures => false;

		public static bool supportsStencil => false;

		public static bool supportsVibration => false;
	}

	public enum DeviceType
	{
		Unknown,
		Handheld,
		Console,
		Desktop
	}

	public enum NPOTSupport
	{
		None,
		Restricted,
		Full
	}
}

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType
	{
		Null = 4
	}
}
