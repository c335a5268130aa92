// Stands in for the engine (UnityEngine): ReflectionProbe, kept as plain values; a render finishes at once since nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class ReflectionProbe : Behaviour
	{
		public int cullingMask = -1;
		public float farClipPlane = 1000f;
		public float shadowDistance = 100f;
		public ReflectionProbeRefreshMode refreshMode = ReflectionProbeRefreshMode.OnAwake;
		public ReflectionProbeTimeSlicingMode timeSlicingMode = ReflectionProbeTimeSlicingMode.AllFacesAtOnce;
		private int lastRenderId;

		public int RenderProbe()
		{
			return ++this.lastRenderId;
		}

		public bool IsFinishedRendering(int _renderId)
		{
			return true;
		}
	}
}
