// Stands in for the engine (UnityEngine): quality settings, kept as plain values.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount = 1;
		public static int masterTextureLimit;
		public static BlendWeights blendWeights = BlendWeights.FourBones;
	}

	public enum BlendWeights
	{
		OneBone = 1,
		TwoBones = 2,
		FourBones = 4
	}
}
