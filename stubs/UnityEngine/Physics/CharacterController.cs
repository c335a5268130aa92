// Stands in for the engine (UnityEngine): the character controller; Move shifts the transform with nothing in the way.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public float stepOffset { get; set; } = 0.3f;
		protected override Vector3 LocalCenter => center;
		protected override Vector3 LocalSize => new Vector3(radius * 2f, System.Math.Max(height, radius * 2f), radius * 2f);

		// With no ground to meet, a move that does not go up counts as landing on it.
		public CollisionFlags Move(Vector3 _motion)
		{
			transform.position = transform.position + _motion;
			velocity = Time.deltaTime > 0f ? _motion / Time.deltaTime : Vector3.zero;
			isGrounded = _motion.y <= 0f;
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}
	}

	[System.Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
