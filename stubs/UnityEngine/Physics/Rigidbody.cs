// Stands in for the engine (UnityEngine): a rigid body; forces add to its velocity at once, and no simulation moves it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// The physics step a Force or Acceleration acts over (the engine's default fixed step).
		private const float Step = 0.02f;
		private bool sleeping;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyInterpolation interpolation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 centerOfMass { get; set; }

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}

		public void MovePosition(Vector3 _position) => transform.position = _position;

		public void MoveRotation(Quaternion _rotation) => transform.rotation = _rotation;

		public void AddForce(Vector3 _force, ForceMode _mode = ForceMode.Force)
		{
			velocity = velocity + Change(_force, _mode);
			sleeping = false;
		}

		public void AddTorque(Vector3 _torque, ForceMode _mode = ForceMode.Force)
		{
			angularVelocity = angularVelocity + Change(_torque, _mode);
			sleeping = false;
		}

		// The push falls off linearly to nothing at the radius; the upwards modifier lowers the centre.
		public void AddExplosionForce(float _explosionForce, Vector3 _explosionPosition, float _explosionRadius, float _upwardsModifier = 0f, ForceMode _mode = ForceMode.Force)
		{
			Vector3 dir = position - (_explosionPosition - Vector3.up * _upwardsModifier);
			float distance = dir.magnitude;
			if (_explosionRadius > 0f && distance > _explosionRadius)
			{
				return;
			}
			float scale = _explosionRadius > 0f ? 1f - distance / _explosionRadius : 1f;
			AddForce(dir.normalized * (_explosionForce * scale), _mode);
		}

		public void Sleep() => sleeping = true;

		public void WakeUp() => sleeping = false;

		public bool IsSleeping() => sleeping;

		private Vector3 Change(Vector3 _amount, ForceMode _mode)
		{
			switch (_mode)
			{
				case ForceMode.Force:
					return _amount * (Step / mass);
				case ForceMode.Acceleration:
					return _amount * Step;
				case ForceMode.Impulse:
					return _amount / mass;
				default:
					return _amount;
			}
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}
}
