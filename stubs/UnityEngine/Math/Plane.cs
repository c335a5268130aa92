// Stands in for the engine (UnityEngine): a plane in space, named by src/ and not yet used.
namespace UnityEngine
{
	public struct Plane
	{
	}
}
