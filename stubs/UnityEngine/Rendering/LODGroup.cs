// Stands in for the engine (UnityEngine): LODGroup, kept as a plain value.
namespace UnityEngine
{
	public class LODGroup : Component
	{
		public float size = 1f;
	}
}
