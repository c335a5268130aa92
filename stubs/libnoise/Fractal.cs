// Stands in for the libnoise package's generators (namespace libnoise.Generator): the fractal sums of gradient noise over octaves.
using System;

namespace libnoise.Generator
{
	public static class Fractal
	{
		/// <summary>
		/// Perlin sum: each octave doubles in frequency by _lacunarity and is weighted by
		/// _persistence to the octave's power.
		/// </summary>
		public static double Perlin(double _x, double _y, double _z, double _frequency, double _lacunarity, double _persistence, int _octaves, int _seed)
		{
			double value = 0;
			double amplitude = 1;
			_x *= _frequency;
			_y *= _frequency;
			_z *= _frequency;
			for (int octave = 0; octave < _octaves; octave++)
			{
				value += Noise.GradientCoherentNoise(_x, _y, _z, _seed + octave) * amplitude;
				_x *= _lacunarity;
				_y *= _lacunarity;
				_z *= _lacunarity;
				amplitude *= _persistence;
			}
			return value;
		}

		/// <summary>
		/// Billow sum: like Perlin with each octave folded to 2|n| - 1, which gives rounded lumps.
		/// </summary>
		public static double Billow(double _x, double _y, double _z, double _frequency, double _lacunarity, double _persistence, int _octaves, int _seed)
		{
			double value = 0;
			double amplitude = 1;
			_x *= _frequency;
			_y *= _frequency;
			_z *= _frequency;
			for (int octave = 0; octave < _octaves; octave++)
			{
				double signal = 2 * Math.Abs(Noise.GradientCoherentNoise(_x, _y, _z, _seed + octave)) - 1;
				value += signal * amplitude;
				_x *= _lacunarity;
				_y *= _lacunarity;
				_z *= _lacunarity;
				amplitude *= _persistence;
			}
			return value + 0.5;
		}

		/// <summary>
		/// Ridged multifractal: octaves of (1 - |n|)^2, each weighted by the one before it (gain 2)
		/// and by its frequency to the power -1, scaled to about [-1, 1].
		/// </summary>
		public static double Ridged(double _x, double _y, double _z, double _frequency, double _lacunarity, int _octaves, int _seed)
		{
			double value = 0;
			double weight = 1;
			double octaveFrequency = 1;
			_x *= _frequency;
			_y *= _frequency;
			_z *= _frequency;
			for (int octave = 0; octave < _octaves; octave++)
			{
				double signal = 1 - Math.Abs(Noise.GradientCoherentNoise(_x, _y, _z, _seed + octave));
				signal *= signal * weight;
				weight = Math.Min(1, Math.Max(0, signal * 2));
				value += signal / octaveFrequency;
				_x *= _lacunarity;
				_y *= _lacunarity;
				_z *= _lacunarity;
				octaveFrequency *= _lacunarity;
			}
			return value * 1.25 - 1;
		}
	}
}
