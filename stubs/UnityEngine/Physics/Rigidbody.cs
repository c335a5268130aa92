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
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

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

		public void AddForce(Vector3 _force, ForceMode _mode = ForceMode.Force)
		{
			velocity = velocity + Change(_force, _mode);
			sleeping = false;
		}

		public void Sleep() => sleeping = true;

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
