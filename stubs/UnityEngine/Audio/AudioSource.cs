// Stands in for the engine (UnityEngine): a sound emitter; it keeps its settings and tracks play time by the clock, and sounds nothing.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private float volumeValue = 1f;
		private bool playing;
		private bool paused;
		private float startTime;
		private float pausedAt;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public int priority { get; set; } = 128;

		public float volume
		{
			get => volumeValue;
			set => volumeValue = Math.Clamp(value, 0f, 1f);
		}

		// A clip plays from Play until Stop, or until its length has passed unless it loops.
		public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);

		public float time
		{
			get
			{
				if (!playing || clip == null)
				{
					return 0f;
				}
				float elapsed = Elapsed;
				return loop && clip.length > 0f ? elapsed % clip.length : Math.Min(elapsed, clip.length);
			}
			set
			{
				startTime = Now - value / (pitch != 0f ? pitch : 1f);
			}
		}

		private float Now => paused ? pausedAt : Time.time;

		private float Elapsed => Math.Max(0f, (Now - startTime) * pitch);

		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float _delay)
		{
			playing = true;
			paused = false;
			startTime = Time.time + _delay;
		}

		// One-shots overlap the source's own clip; nothing here keeps them.
		public void PlayOneShot(AudioClip _clip, float _volumeScale = 1f)
		{
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				pausedAt = Time.time;
				paused = true;
			}
		}

		public void GetSpectrumData(float[] _samples, int _channel, FFTWindow _window) => Array.Clear(_samples, 0, _samples.Length);

		public void GetOutputData(float[] _samples, int _channel) => Array.Clear(_samples, 0, _samples.Length);
	}
}
