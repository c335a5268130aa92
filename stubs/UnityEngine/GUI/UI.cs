// Stands in for the engine's UI library (UnityEngine.UI): src/ imports the namespace but uses none of its types, so this base alone declares it.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
	}
}
