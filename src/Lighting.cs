/*
 * Packs per-block light into a small value type and turns it into a vertex colour. Sunlight times
 * the side factor goes to red, a stability fade goes to blue, and block light goes to alpha.
 */
using UnityEngine;

// This should be a struct because it will be pretty big array which will be filled very often
// and structs are not stored in heap. Thanks to that GC time is significantly lower.
public struct Lighting
{
	public static Lighting one;

	public static readonly float[] Ramp = new float[16];

	public static readonly float[] StabilityTable;

	public byte sun;
	public byte block;
	public float side;
	public byte stability;

	public Lighting (byte _sun, byte _block, byte _stability)
	{
		this.sun = _sun;
		this.block = _block;
		this.side = 1;
		this.stability = _stability;
	}

	static Lighting ()
	{
		// one has full sun and block light and stability 0, so its blue channel is the brightest
		// value, 1.0.
		one = new Lighting (15, 15, 0);

		for (int i = 0; i < Lighting.Ramp.Length; i++) {
			Lighting.Ramp [i] = i / 16f;
		}

		StabilityTable = new float[16];
		for (int i = 0; i < 16; i++) {
			// Index 0 gives 1.0 and index 15 gives 1/16, so a stability passed to ToColor must
			// stay within 0 to 15.
			StabilityTable[i] = 1.0f - ((float)i / 16.0f);
		}
	}

	public Color ToColor ()
	{
		return Lighting.ToColor (sun, block, side, stability);
	}

	public static Color ToColor (int _sunLight, int _blockLight, float _sideFactor)
	{
		return Lighting.ToColor (_sunLight, _blockLight, _sideFactor, 0);
	}

	public static Color ToColor (int _sunLight, int _blockLight, float _sideFactor, int _stability)
	{
		// Light levels are divided by 15, so sun 15 with a side factor of 0.8 gives red 0.8, and
		// block light 6 gives alpha 0.4.
		return new Color (_sunLight / 15f * _sideFactor, 0f, StabilityTable[_stability], _blockLight / 15f);
	}

	public static void FromColor (Color _c, out int _sunlight, out int _blockLight)
	{
		_sunlight = Mathf.RoundToInt (_c.r * 15f);
		_blockLight = (int) (_c.a * 256) & 15;
	}
}
