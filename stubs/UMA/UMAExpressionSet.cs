// Stands in for UMA's UMAExpressionSet: the set of pose clips an expression player uses; held by reference only.
namespace UMA.PoseTools
{
	public class UMAExpressionSet
	{
	}
}
