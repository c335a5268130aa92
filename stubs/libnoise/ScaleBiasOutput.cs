// Stands in for LibNoise's ScaleBiasOutput: its source module's value times Scale plus Bias.
namespace LibNoise.Modifiers
{
	public class ScaleBiasOutput : IModule
	{
		public IModule SourceModule;
		public double Scale = 1;
		public double Bias;

		public ScaleBiasOutput(IModule _source)
		{
			SourceModule = _source;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return SourceModule.GetValue(_x, _y, _z) * Scale + Bias;
		}
	}
}
