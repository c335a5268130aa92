/*
 * Produces repeatable 3D gradient noise from a seed-shuffled permutation table, and sums several
 * octaves of it into fractal noise. The constructor builds the 512-entry table once. noise hashes
 * the eight corners of the unit cube around a point through that table, then blends their gradient
 * values with a smooth fade curve. fBm calls noise once per octave at ever higher frequencies and
 * caches the octave weights until setOctaves changes their number.
 */
using System;
using UnityEngine;


// Seeded 3D Perlin noise generator.
//
// use a single instance of this class for generating terrain data so that the permutation 
// array stays the same for all samples.
public class TS_PerlinNoise
{
	// frequency multiplier applied between octaves
	const float LACUNARITY = 2.1379201f;
	// exponent used for the octave amplitudes
	const float H = 0.836281f;

	// octave amplitudes
	float[] persistenceAmp;
	// permutation table
	private int[] p;
	// set when the octave amplitudes have to be recalculated, so pow isn't called on every sample
	private bool needsCalc = true;
	// use a sensible number which is quick to calculate by default
	private int octaves = 9;

	public TS_PerlinNoise(int seed)
	{
		// The same seed always gives the same shuffle, and so the same terrain.
		System.Random rand = new System.Random(seed);
		p = new int[512];

		// create initial perlin table
		int[] perm = new int[256];
		for (int i = 0; i < 256; i++)
		{
			perm[i] = i;
		}

		for (int i = 0; i < 256; i++)
		{
			int rndIdx = rand.Next(0, 255);
			rndIdx = rndIdx < 0 ? -rndIdx : rndIdx;
			var a = perm[i];
			perm[i] = perm[rndIdx];
			perm[rndIdx] = a;
		}

		// duplicate the shuffled table so lookups don't need to wrap
		for (int i = 0; i < 256; i++)
		{
			p[i] = p[256 + i] = perm[i];
		}
	}

	// generating perlin noise using the permutation array
	public float noise(float x, float y, float z)
	{
		// Masking with 255 wraps each cell index into 0..255, so the noise repeats every 256
		// units. For x = -1.25, the floor is -2, X = -2 & 255 = 254, and x becomes 0.75.
		int X = (int)TeraMath.fastFloor(x) & 255, // FIND UNIT CUBE THAT 
			Y = (int)TeraMath.fastFloor(y) & 255, // CONTAINS POINT.
			Z = (int)TeraMath.fastFloor(z) & 255;
		x -= TeraMath.fastFloor(x); // FIND RELATIVE X,Y,Z
		y -= TeraMath.fastFloor(y); // OF POINT IN CUBE.
		z -= TeraMath.fastFloor(z);
		float u = fade(x), // COMPUTE FADE CURVES
			v = fade(y), // FOR EACH OF X,Y,Z.
			w = fade(z);
		// p[X]+Y can reach 255+255 = 510, and p[A+1] then reads index 511, which is why p holds
		// 512 entries.
		int	A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z, // HASH COORDINATES OF
				B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z; // THE 8 CUBE CORNERS,

		return lerp(w, lerp(v, lerp(u, grad(p[AA], x, y, z), // AND ADD
									grad(p[BA], x - 1, y, z)), // BLENDED
							lerp(u, grad(p[AB], x, y - 1, z), // RESULTS
									grad(p[BB], x - 1, y - 1, z))), // FROM  8
					lerp(v, lerp(u, grad(p[AA + 1], x, y, z - 1), // CORNERS
									grad(p[BA + 1], x - 1, y, z - 1)), // OF CUBE
							lerp(u, grad(p[AB + 1], x, y - 1, z - 1),
									grad(p[BB + 1], x - 1, y - 1, z - 1))));
	}

	/*
	 *  Fractal noise
	 */
	public float fBm(float x, float y, float z)
	{
		float total = 0;
		// The weights are rebuilt only after construction or setOctaves, so the array length
		// always matches octaves.
		if( needsCalc ) {
			persistenceAmp = new float[octaves];
			for( int i = 0; i < octaves; i++ ) {
				// Octave 0 gets weight 1, and each later octave gets a weight LACUNARITY^-H times
				// the one before.
				persistenceAmp[i] = Mathf.Pow(LACUNARITY, -H * i);
			}

			needsCalc = false;
		}
		for( int i = 0; i < octaves; i++ ) {
			total += this.noise(x, y, z) * persistenceAmp[i];
			x *= LACUNARITY;
			y *= LACUNARITY;
			z *= LACUNARITY;
		}
		return total;
	}

	static float fade(float t)
	{
		// 6t^5 - 15t^4 + 10t^3 maps 0 to 0 and 1 to 1, with flat slope and curvature at both ends,
		// so neighbouring cells join smoothly.
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	static float lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	static float grad(int hash, float x, float y, float z)
	{
		int h = hash & 15; // CONVERT LO 4 BITS OF HASH CODE
		float u = h >= 8 ? y : x, // INTO 12 GRADIENT DIRECTIONS.
				v = h >= 4 ? h == 12 || h == 14 ? x : z : y;
		// For h = 5, u = x and v = z; bit 0 flips u and bit 1 does not, giving -x + z.
		return ((h & 1) != 0 ? -u : u) + ((h & 2) != 0 ? -v : v);
	}

	public void setOctaves(int octaves)
	{
		this.octaves = octaves;
		needsCalc = true;
	}

	public int getOctaves()
	{
		return octaves;
	}
}
