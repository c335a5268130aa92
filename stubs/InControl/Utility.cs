// Stands in for InControl's Utility: the value helpers the binding listeners call.
namespace InControl
{
	public static class Utility
	{
		public static bool AbsoluteIsOverThreshold(this float _value, float _threshold)
		{
			return _value < -_threshold || _value > _threshold;
		}
	}
}
