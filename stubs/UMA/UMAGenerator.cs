// Stands in for UMA's UMAGenerator: the generator component the scene holds.
namespace UMA
{
	public class UMAGenerator : UMAGeneratorBuiltin
	{
	}
}
