// Stands in for the engine (UnityEngine): the base of every engine object; a destroyed object compares equal to null.
using System;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		private static int lastInstanceId;

		private int instanceId = Interlocked.Increment(ref lastInstanceId);

		private string objectName = string.Empty;

		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return objectName;
		}

		internal virtual void SetName(string _value)
		{
			objectName = _value;
		}

		public override bool Equals(object _other)
		{
			Object other = _other as Object;
			if (_other != null && (object)other == null)
			{
				return false;
			}
			return this == other;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object _a, Object _b)
		{
			bool aNull = (object)_a == null || _a.destroyed;
			bool bNull = (object)_b == null || _b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b)
		{
			return !(_a == _b);
		}

		public static implicit operator bool(Object _o)
		{
			return (object)_o != null && !_o.destroyed;
		}

		public static Object Instantiate(Object _original)
		{
			return Cloner.Clone(_original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
		{
			return Cloner.Clone(_original, true, _position, _rotation);
		}

		public static T Instantiate<T>(T _original) where T : Object
		{
			return (T)Cloner.Clone(_original, false, default(Vector3), default(Quaternion));
		}

		// A copy of a plain asset: same fields, own identity.
		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = Interlocked.Increment(ref lastInstanceId);
			copy.objectName = objectName + "(Clone)";
			return copy;
		}

		public static void Destroy(Object _obj)
		{
			Destroy(_obj, 0f);
		}

		public static void Destroy(Object _obj, float _delay)
		{
			if (_obj == null)
			{
				return;
			}
			EngineLoop.ScheduleDestroy(_obj, Time.time + _delay);
		}

		public static void DestroyImmediate(Object _obj)
		{
			EngineLoop.DestroyNow(_obj);
		}

		/// <summary>
		/// The flag is ignored and the object is always destroyed, unlike Unity, which refuses to
		/// destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object _obj, bool _allowDestroyingAssets)
		{
			EngineLoop.DestroyNow(_obj);
		}

		public static void DontDestroyOnLoad(Object _target)
		{
			GameObject go = _target as GameObject;
			if ((object)go == null && _target is Component component)
			{
				go = component.gameObject;
			}
			if (go != null)
			{
				// A child is handled by flagging its root, unlike Unity, which only warns and does
				// nothing for an object that is not a root.
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type _type)
		{
			Object[] found = EngineLoop.FindObjects(_type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type _type)
		{
			return EngineLoop.FindObjects(_type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])EngineLoop.FindObjects(typeof(T), false);
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
