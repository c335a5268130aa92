// Stands in for LibNoise's Add: the sum of its two source modules' values.
namespace LibNoise.Modifiers
{
	public class Add : IModule
	{
		public IModule SourceModule1;
		public IModule SourceModule2;

		public Add(IModule _source1, IModule _source2)
		{
			SourceModule1 = _source1;
			SourceModule2 = _source2;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return SourceModule1.GetValue(_x, _y, _z) + SourceModule2.GetValue(_x, _y, _z);
		}
	}
}
