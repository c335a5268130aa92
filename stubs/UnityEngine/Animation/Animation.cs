// Stands in for the engine (UnityEngine): the legacy Animation component; it keeps its states and which play, and animates nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// A state comes into being on first use by name: no model is loaded whose clips would list them.
		public AnimationState this[string _name]
		{
			get
			{
				// Unity's Animation gives null for a name it holds no state for; this stub makes
				// and keeps one.
				AnimationState state = Find(_name);
				if (state == null)
				{
					state = new AnimationState(_name);
					states.Add(state);
				}
				return state;
			}
		}

		public bool isPlaying => states.Exists(_s => _s.enabled);

		public bool Play() => clip != null && Play(clip.name);

		public bool Play(string _name, PlayMode _mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[_name];
			foreach (AnimationState other in states)
			{
				if (other != state && (_mode == PlayMode.StopAll || other.layer == state.layer))
				{
					other.Stop();
				}
			}
			state.enabled = true;
			state.weight = 1f;
			// Always true here, even with no clip, while Unity returns false for an animation it
			// cannot play.
			return true;
		}

		// No fading: the state plays at once.
		public void CrossFade(string _name, float _fadeLength = 0.3f, PlayMode _mode = PlayMode.StopSameLayer) => Play(_name, _mode);

		public void Blend(string _name, float _targetWeight = 1f, float _fadeLength = 0.3f)
		{
			AnimationState state = this[_name];
			// Unity fades the weight in over _fadeLength; here it is set at once.
			state.enabled = true;
			state.weight = _targetWeight;
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				state.Stop();
			}
		}

		public void Stop(string _name) => Find(_name)?.Stop();

		/// <summary>
		/// Empty; in Unity this samples the playing states onto the object.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator() => states.GetEnumerator();

		private AnimationState Find(string _name) => states.Find(_s => _s.name == _name);
	}

	public class AnimationState
	{
		public AnimationState(string _name)
		{
			name = _name;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;

		public float normalizedTime
		{
			get => length > 0f ? time / length : 0f;
			set => time = value * length;
		}

		public void AddMixingTransform(Transform _mix, bool _recursive = true)
		{
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimationBlendMode
	{
		Blend,
		Additive
	}
}
