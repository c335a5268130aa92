// Stands in for the DeJson library: src/ imports its namespace (RuleSetData, RWGSurfaceCreator) and calls none of its members.
namespace DeJson
{
	public class Deserializer
	{
	}
}
