// Stands in for the engine (UnityEngine.Rendering): renderer and reflection-probe settings.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}

	public enum ReflectionProbeUsage
	{
		Off = 0,
		BlendProbes = 1
	}

	public enum ReflectionProbeRefreshMode
	{
		OnAwake = 0,
		EveryFrame = 1,
		ViaScripting = 2
	}

	public enum ReflectionProbeTimeSlicingMode
	{
		AllFacesAtOnce = 0,
		IndividualFaces = 1,
		NoTimeSlicing = 2
	}
}
