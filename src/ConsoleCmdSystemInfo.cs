/*
 * Console command that, when run with no arguments, dumps Unity's SystemInfo properties to the
 * console, one labelled line per property. The lines cover the device, the graphics adapter,
 * texture limits, the processor, a run of feature-support flags and system memory. Each value is
 * turned into text by string concatenation, so enum properties such as deviceType and
 * graphicsDeviceType print as their member names and boolean flags print as True or False. Output
 * goes through the SdtdConsole singleton, so it reaches whoever issued the command.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdSystemInfo : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"si"
		};
	}

	public override string GetDescription()
	{
		return "shows system_info and optionall allows to change certrain settings";
	}

	public override string GetHelp()
	{
		return string.Empty;
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count == 0)
		{
			// Device identity comes first: the model, the machine name, the device type, and
			// Unity's per-device unique identifier, which is echoed verbatim to the console.
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("deviceModel: " + SystemInfo.deviceModel);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("deviceModel: " + SystemInfo.deviceModel);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("deviceName: " + SystemInfo.deviceName);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("deviceType: " + SystemInfo.deviceType);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier);
			// These lines give the graphics adapter details: the numeric device and vendor IDs,
			// the adapter and vendor names, the rendering API, the driver version string, video
			// memory in megabytes, whether rendering is multithreaded, and the shader model level
			// as an integer, for example 50 for shader model 5.0.
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsDeviceID: " + SystemInfo.graphicsDeviceID);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsDeviceName: " + SystemInfo.graphicsDeviceName);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsDeviceType: " + SystemInfo.graphicsDeviceType);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsDeviceVendor: " + SystemInfo.graphicsDeviceVendor);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsDeviceVendorID: " + SystemInfo.graphicsDeviceVendorID);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsMemorySize: " + SystemInfo.graphicsMemorySize);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsMultiThreaded: " + SystemInfo.graphicsMultiThreaded);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("graphicsShaderLevel: " + SystemInfo.graphicsShaderLevel);
			// maxTextureSize is the largest texture dimension in pixels, and npotSupport prints
			// the enum level of support for non-power-of-two texture sizes.
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("maxTextureSize: " + SystemInfo.maxTextureSize);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("npotSupport: " + SystemInfo.npotSupport);
			// These are the host operating system description, the logical processor count and the
			// processor name as reported by Unity.
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("operatingSystem: " + SystemInfo.operatingSystem);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("processorCount: " + SystemInfo.processorCount);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("processorType: " + SystemInfo.processorType);
			// The number of simultaneous render targets is followed by the supports* capability
			// flags, each printed as True or False.
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportedRenderTargetCount: " + SystemInfo.supportedRenderTargetCount);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supports3DTextures: " + SystemInfo.supports3DTextures);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsAccelerometer: " + SystemInfo.supportsAccelerometer);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsComputeShaders: " + SystemInfo.supportsComputeShaders);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsGyroscope: " + SystemInfo.supportsGyroscope);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsImageEffects: " + SystemInfo.supportsImageEffects);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsInstancing: " + SystemInfo.supportsInstancing);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsLocationService: " + SystemInfo.supportsLocationService);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsRenderTextures: " + SystemInfo.supportsRenderTextures);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsRenderToCubemap: " + SystemInfo.supportsRenderToCubemap);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsShadows: " + SystemInfo.supportsShadows);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsSparseTextures: " + SystemInfo.supportsSparseTextures);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsStencil: " + SystemInfo.supportsStencil);
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("supportsVibration: " + SystemInfo.supportsVibration);
			// System RAM is reported in megabytes.
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("systemMemorySize: " + SystemInfo.systemMemorySize);
			// Returning here keeps the dump separate from the argument handling below.
			return;
		}
		string command = _params[0].ToLower();
		if (_params.Count == 1)
		{
			if (command.Equals("help".ToLower()))
			{
			}
			return;
		}
		float delay = Utils.ParseFloat(_params[1]);
		if (_params[0].ToLower().Equals("qt"))
		{
		}
	}
}
