// Stands in for LibNoise's module interface: a noise value for every point in space.
namespace LibNoise
{
	public interface IModule
	{
		double GetValue(double _x, double _y, double _z);
	}
}
