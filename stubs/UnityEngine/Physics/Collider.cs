// Stands in for the engine (UnityEngine): the colliders; they keep their shape and settings, and no physics world ever touches them.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }

		// World-space box from the shape's local centre and extent (scale applied, rotation not).
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 size = LocalSize;
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)));
			}
		}

		protected virtual Vector3 LocalCenter => Vector3.zero;

		protected virtual Vector3 LocalSize => Vector3.zero;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Always misses and leaves the hit empty in this stub, unlike Unity, which tests the ray
		/// against this collider's shape.
		/// </summary>
		public bool Raycast(Ray _ray, out RaycastHit _hitInfo, float _maxDistance)
		{
			_hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		protected override Vector3 LocalCenter => center;
		protected override Vector3 LocalSize => size;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		protected override Vector3 LocalCenter => center;
		protected override Vector3 LocalSize => Vector3.one * (radius * 2f);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// The axis the capsule runs along: 0 = X, 1 = Y, 2 = Z.
		public int direction { get; set; } = 1;
		protected override Vector3 LocalCenter => center;

		protected override Vector3 LocalSize
		{
			get
			{
				float d = radius * 2f;
				float h = Math.Max(height, d);
				return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		protected override Vector3 LocalCenter => sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero;
		protected override Vector3 LocalSize => sharedMesh != null ? sharedMesh.bounds.size : Vector3.zero;
	}
}
