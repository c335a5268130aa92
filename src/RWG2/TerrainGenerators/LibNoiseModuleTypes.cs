/*
 * The noise modules a custom terrain module of the rules can be built from: the generators, which
 * take a seed, and the modifiers, which combine other modules.
 */
namespace RWG2.TerrainGenerators
{
	public enum LibNoiseModuleTypes
	{
		FastNoise,
		FastBillow,
		FastRidgedMultifractal,
		FastTurbulence,
		FastNoiseBasis,
		Billow,
		RidgedMultifractal,
		Voronoi,
		ScaleBiasOutput,
		Add
	}
}
