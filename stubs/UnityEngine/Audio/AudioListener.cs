// Stands in for the engine (UnityEngine): the audio listener; it keeps the global volume and pause, and hears nothing.
using System;

namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }

		public static void GetSpectrumData(float[] _samples, int _channel, FFTWindow _window) => Array.Clear(_samples, 0, _samples.Length);

		public static void GetOutputData(float[] _samples, int _channel) => Array.Clear(_samples, 0, _samples.Length);
	}
}
