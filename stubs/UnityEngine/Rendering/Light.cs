// Stands in for the engine (UnityEngine): Light, kept as plain values; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 1f;
		public float range = 10f;
	}

	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2
	}
}
