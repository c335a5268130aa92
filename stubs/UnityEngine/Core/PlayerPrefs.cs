// Stands in for the engine (UnityEngine): player preferences kept in <persistentDataPath>/PlayerPrefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static readonly object sync = new object();

		/// <summary>
		/// Preferences live in a text file here, unlike Unity, which keeps them in a per-platform
		/// store such as the Windows registry.
		/// </summary>
		private static string FilePath => Application.persistentDataPath + "/PlayerPrefs.txt";

		// Lines of "type<TAB>key<TAB>value", key and value escaped.
		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
							{
								continue;
							}
							string key = Uri.UnescapeDataString(parts[1]);
							string text = Uri.UnescapeDataString(parts[2]);
							if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
							{
								values[key] = i;
							}
							else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
							{
								values[key] = f;
							}
							else if (parts[0] == "s")
							{
								values[key] = text;
							}
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string _key)
		{
			lock (sync)
			{
				return Values.ContainsKey(_key);
			}
		}

		public static int GetInt(string _key, int _defaultValue = 0)
		{
			lock (sync)
			{
				return Values.TryGetValue(_key, out object value) && value is int i ? i : _defaultValue;
			}
		}

		public static void SetInt(string _key, int _value)
		{
			lock (sync)
			{
				Values[_key] = _value;
			}
		}

		public static float GetFloat(string _key, float _defaultValue = 0f)
		{
			lock (sync)
			{
				return Values.TryGetValue(_key, out object value) && value is float f ? f : _defaultValue;
			}
		}

		public static void SetFloat(string _key, float _value)
		{
			lock (sync)
			{
				Values[_key] = _value;
			}
		}

		public static string GetString(string _key, string _defaultValue = "")
		{
			lock (sync)
			{
				return Values.TryGetValue(_key, out object value) && value is string text ? text : _defaultValue;
			}
		}

		public static void SetString(string _key, string _value)
		{
			lock (sync)
			{
				Values[_key] = _value;
			}
		}

		// Unsaved values are dropped; the file is read again on next use (EngineLoop.Reset).
		internal static void Forget()
		{
			lock (sync)
			{
				values = null;
			}
		}

		public static void Save()
		{
			lock (sync)
			{
				if (values == null)
				{
					return;
				}
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, object> pair in values)
				{
					string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
					string text = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
					lines.Add(type + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(text));
				}
				File.WriteAllLines(FilePath, lines);
			}
		}
	}
}
