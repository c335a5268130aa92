// Stands in for the engine (UnityEngine): the Mecanim animator; it keeps parameters and played states, and animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		private float lookAtWeight;
		private Vector3 lookAtPosition;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public bool applyRootMotion { get; set; }
		public Vector3 deltaPosition => Vector3.zero;

		// FNV-1a over the name's characters: stable across runs.
		public static int StringToHash(string _name)
		{
			uint hash = 2166136261;
			foreach (char c in _name)
			{
				hash = (hash ^ c) * 16777619;
			}
			return (int)hash;
		}

		/// <summary>
		/// Any name is kept here; Unity warns about and ignores a parameter the controller lacks.
		/// </summary>
		public void SetFloat(string _name, float _value) => floats[StringToHash(_name)] = _value;
		public void SetFloat(int _id, float _value) => floats[_id] = _value;
		public float GetFloat(string _name) => GetFloat(StringToHash(_name));
		public float GetFloat(int _id) => floats.TryGetValue(_id, out float value) ? value : 0f;

		public void SetInteger(string _name, int _value) => ints[StringToHash(_name)] = _value;
		public void SetInteger(int _id, int _value) => ints[_id] = _value;
		public int GetInteger(string _name) => GetInteger(StringToHash(_name));
		public int GetInteger(int _id) => ints.TryGetValue(_id, out int value) ? value : 0;

		public void SetBool(string _name, bool _value) => bools[StringToHash(_name)] = _value;
		public void SetBool(int _id, bool _value) => bools[_id] = _value;
		public bool GetBool(string _name) => GetBool(StringToHash(_name));
		public bool GetBool(int _id) => bools.TryGetValue(_id, out bool value) && value;

		// A trigger stays set until reset; no state machine consumes it.
		public void SetTrigger(string _name) => bools[StringToHash(_name)] = true;
		public void SetTrigger(int _id) => bools[_id] = true;
		public void ResetTrigger(string _name) => bools[StringToHash(_name)] = false;
		public void ResetTrigger(int _id) => bools[_id] = false;

		public void SetLayerWeight(int _layer, float _weight) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer)
		{
			return states.TryGetValue(_layer, out AnimatorStateInfo info) ? info : default(AnimatorStateInfo);
		}

		/// <summary>
		/// Always false: CrossFade below jumps straight to the state instead of blending over the
		/// duration as Unity does.
		/// </summary>
		public bool IsInTransition(int _layer) => false;

		public void Play(string _stateName, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(_stateName), _layer, _normalizedTime);
		}

		public void Play(int _stateNameHash, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
		{
			float time = float.IsNegativeInfinity(_normalizedTime) ? 0f : _normalizedTime;
			// Layer -1 is kept as layer 0, whereas Unity plays the first state of that name on any
			// layer.
			states[_layer < 0 ? 0 : _layer] = new AnimatorStateInfo(_stateNameHash, time);
		}

		public void CrossFade(string _stateName, float _transitionDuration, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(_stateName), _layer, _normalizedTime);
		}

		public void CrossFade(int _stateNameHash, float _transitionDuration, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
		{
			Play(_stateNameHash, _layer, _normalizedTime);
		}

		public void SetIKPosition(AvatarIKGoal _goal, Vector3 _position) { }
		public void SetIKPositionWeight(AvatarIKGoal _goal, float _weight) { }
		public void SetIKRotation(AvatarIKGoal _goal, Quaternion _rotation) { }
		public void SetIKRotationWeight(AvatarIKGoal _goal, float _weight) { }

		public void SetLookAtWeight(float _weight, float _bodyWeight = 0f, float _headWeight = 1f, float _eyesWeight = 0f, float _clampWeight = 0.5f) => lookAtWeight = _weight;

		public void SetLookAtPosition(Vector3 _position) => lookAtPosition = _position;

		public void Rebind()
		{
		}

		/// <summary>
		/// Empty; Unity's Update steps the animator by the time given.
		/// </summary>
		public void Update(float _deltaTime)
		{
		}
	}
}
