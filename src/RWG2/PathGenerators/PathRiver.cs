/*
 * A river: the decorators fill the ground along it with its material up to the water level.
 */
namespace RWG2.PathGenerators
{
	public class PathRiver : PathAbstract
	{
	}
}
