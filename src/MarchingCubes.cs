/*
 * Density values of the terrain surface: air is 127, solid terrain -128, and the surface lies
 * where the density crosses zero between two blocks.
 */
public static class MarchingCubes
{
	public const sbyte DensityAir = 127;

	public const sbyte DensityTerrain = -128;

	/// <summary>
	/// How far below a block's bottom the terrain surface lies, from the block's density and the
	/// density of the block under it (0 when the surface is at the bottom, -1 a whole block down).
	/// </summary>
	public static float GetDecorationOffsetY(sbyte _density, sbyte _densityBelow)
	{
		if (_densityBelow >= 0 || _density < 0)
		{
			return 0f;
		}
		return (float)(-_densityBelow) / (float)(_density - _densityBelow) - 1f;
	}
}
