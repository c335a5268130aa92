// Stands in for the engine (UnityEngine): joints and physic materials; they keep their settings and join nothing.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
	}

	public class CharacterJoint : Joint
	{
	}

	public class PhysicMaterial : Object
	{
	}
}
