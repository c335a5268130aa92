// Stands in for the engine (UnityEngine): position, rotation and scale in a parent/child hierarchy, world values computed from the chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();

		private Transform parentRef;

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform _parent)
		{
			SetParent(_parent, true);
		}

		public void SetParent(Transform _parent, bool _worldPositionStays)
		{
			if (ReferenceEquals(_parent, parentRef))
			{
				return;
			}
			for (Transform t = _parent; (object)t != null; t = t.parentRef)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: '" + name + "' can not become a child of itself or of its own child");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = go.activeInHierarchy;
			if ((object)parentRef != null)
			{
				parentRef.children.Remove(this);
			}
			parentRef = _parent;
			if ((object)_parent != null)
			{
				_parent.children.Add(this);
			}
			if (_worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = (object)_parent == null ? Vector3.one : _parent.lossyScale;
				// As with lossyScale here, the kept scale is worked out per axis with no regard to
				// rotation, so under a rotated parent it can differ from Unity's result.
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			EngineLoop.ActiveChanged(go, wasActive);
		}

		// Drops this transform from its parent without any message (used when the object is destroyed).
		internal void Unlink()
		{
			if ((object)parentRef != null)
			{
				parentRef.children.Remove(this);
				parentRef = null;
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentRef != null)
				{
					t = t.parentRef;
				}
				return t;
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int _index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException, unlike Unity,
			// which throws a UnityException for a child out of bounds.
			return children[_index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// A child by name, or a path of names separated by '/'; inactive children are found too.
		public Transform Find(string _name)
		{
			Transform current = this;
			foreach (string part in _name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string _name)
		{
			return Find(_name);
		}

		public Vector3 position
		{
			get { return (object)parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
			set { localPosition = (object)parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set { localRotation = (object)parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				if ((object)parentRef == null)
				{
					return s;
				}
				Vector3 p = parentRef.lossyScale;
				// Scales are multiplied per axis, ignoring the rotations between them, unlike
				// Unity, whose lossyScale takes a rotated parent into account.
				return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 right => rotation * Vector3.right;

		public Vector3 up => rotation * Vector3.up;

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return (object)parentRef == null ? local : parentRef.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 TransformPoint(Vector3 _point)
		{
			Vector3 s = localScale;
			Vector3 p = localPosition + localRotation * new Vector3(_point.x * s.x, _point.y * s.y, _point.z * s.z);
			return (object)parentRef == null ? p : parentRef.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 _point)
		{
			Vector3 p = (object)parentRef == null ? _point : parentRef.InverseTransformPoint(_point);
			Vector3 s = localScale;
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Divide(p.x, s.x), Divide(p.y, s.y), Divide(p.z, s.z));
		}

		public void Rotate(Vector3 _axis, float _angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(_angle, _axis);
		}

		public void Rotate(float _x, float _y, float _z)
		{
			localRotation = localRotation * Quaternion.Euler(_x, _y, _z);
		}

		public void RotateAround(Vector3 _point, Vector3 _axis, float _angle)
		{
			Quaternion q = Quaternion.AngleAxis(_angle, _axis);
			position = _point + q * (position - _point);
			rotation = q * rotation;
		}

		public void LookAt(Transform _target)
		{
			LookAt(_target.position, Vector3.up);
		}

		public void LookAt(Vector3 _worldPosition)
		{
			LookAt(_worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 _worldPosition, Vector3 _worldUp)
		{
			Vector3 direction = _worldPosition - position;
			if (direction.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(direction, _worldUp);
			}
		}

		private static float Divide(float _a, float _b)
		{
			return _b == 0f ? 0f : _a / _b;
		}
	}
}
