// Stands in for the engine (UnityEngine): Material and Shader, keeping the property values they are given; no shader runs.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		private readonly Dictionary<int, object> properties = new Dictionary<int, object>();

		public Material(Shader _shader)
		{
			this.shader = _shader;
			this.name = _shader != null ? _shader.name : string.Empty;
		}

		public Color color
		{
			get { return this.properties.TryGetValue(Shader.PropertyToID("_Color"), out object value) ? (Color)value : Color.white; }
			set { this.SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return this.properties.TryGetValue(Shader.PropertyToID("_MainTex"), out object value) ? (Texture)value : null; }
			set { this.SetTexture("_MainTex", value); }
		}

		// Only the properties given a value are known; no shader declares any.
		public bool HasProperty(string _name)
		{
			return this.properties.ContainsKey(Shader.PropertyToID(_name));
		}

		public void SetColor(string _name, Color _value)
		{
			this.properties[Shader.PropertyToID(_name)] = _value;
		}

		public void SetFloat(string _name, float _value)
		{
			this.properties[Shader.PropertyToID(_name)] = _value;
		}

		public void SetTexture(string _name, Texture _value)
		{
			this.properties[Shader.PropertyToID(_name)] = _value;
		}

		public float GetFloat(string _name)
		{
			return this.properties.TryGetValue(Shader.PropertyToID(_name), out object value) ? (float)value : 0f;
		}

		// No shader carries tags, so the answer is always the empty default.
		public string GetTag(string _tag, bool _searchFallbacks)
		{
			return string.Empty;
		}

		// No pass can be set up for drawing.
		public bool SetPass(int _pass)
		{
			return false;
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		private static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

		// The same name gives the same shader.
		public static Shader Find(string _name)
		{
			// Any name, even one that no shader has, yields a new shader in this stub, whereas
			// Unity's Shader.Find returns null for a name it cannot find.
			lock (Shader.shaders)
			{
				if (!Shader.shaders.TryGetValue(_name, out Shader shader))
				{
					shader = new Shader();
					shader.name = _name;
					Shader.shaders[_name] = shader;
				}
				return shader;
			}
		}

		public static int PropertyToID(string _name)
		{
			lock (Shader.ids)
			{
				if (!Shader.ids.TryGetValue(_name, out int id))
				{
					id = Shader.ids.Count + 1;
					Shader.ids[_name] = id;
				}
				return id;
			}
		}

		public static void SetGlobalFloat(string _name, float _value)
		{
			Shader.SetGlobal(Shader.PropertyToID(_name), _value);
		}

		public static void SetGlobalFloat(int _id, float _value)
		{
			Shader.SetGlobal(_id, _value);
		}

		public static void SetGlobalVector(string _name, Vector4 _value)
		{
			Shader.SetGlobal(Shader.PropertyToID(_name), _value);
		}

		public static void SetGlobalVector(int _id, Vector4 _value)
		{
			Shader.SetGlobal(_id, _value);
		}

		public static void SetGlobalMatrix(int _id, Matrix4x4 _value)
		{
			Shader.SetGlobal(_id, _value);
		}

		private static void SetGlobal(int _id, object _value)
		{
			lock (Shader.globals)
			{
				Shader.globals[_id] = _value;
			}
		}
	}

	// Per-renderer property values, kept as given; no shader reads them.
	public class MaterialPropertyBlock
	{
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		public void SetFloat(string _name, float _value)
		{
			this.floats[Shader.PropertyToID(_name)] = _value;
		}

		public void CopyFrom(MaterialPropertyBlock _other)
		{
			this.floats.Clear();
			foreach (KeyValuePair<int, float> pair in _other.floats)
			{
				this.floats[pair.Key] = pair.Value;
			}
		}
	}
}
