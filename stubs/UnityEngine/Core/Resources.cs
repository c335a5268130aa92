// Stands in for the engine (UnityEngine): assets read from <game folder>/Data/Resources; text files load as TextAssets, PNG images as Texture2D, WAV sounds as AudioClips (their sizes only), .asset files (JSON) as the serialized object of the type asked for, the rest as null; a path without a file is asked of EngineLoop.ResourceHandler (prefabs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] textExtensions = { ".txt", ".xml", ".html", ".htm", ".json", ".bytes", ".csv", ".yaml", ".fnt" };

		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		private static string Root => Application.dataPath + "/Resources";

		public static Object Load(string _path)
		{
			return Load(_path, typeof(Object));
		}

		public static T Load<T>(string _path) where T : Object
		{
			return Load(_path, typeof(T)) as T;
		}

		public static Object Load(string _path, Type _type)
		{
			string path = Root + "/" + _path;
			string dir = Path.GetDirectoryName(path);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					// Resource names are matched without their extension, in any case.
					if (string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
					{
						Object asset = LoadFile(file, _type);
						if (asset != null && _type.IsInstanceOfType(asset))
						{
							return asset;
						}
					}
				}
			}
			Object prefab = EngineLoop.ResourceHandler?.Invoke(_path, _type);
			return prefab != null && _type.IsInstanceOfType(prefab) ? prefab : null;
		}

		public static Object[] LoadAll(string _path, Type _type)
		{
			List<Object> found = new List<Object>();
			string dir = Root + "/" + _path;
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					Object asset = LoadFile(file, _type);
					if (asset != null && _type.IsInstanceOfType(asset))
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// The asset is loaded at once, before the request is returned, unlike Unity, which loads
		/// it in the background.
		/// </summary>
		public static ResourceRequest LoadAsync(string _path)
		{
			return new ResourceRequest { asset = Load(_path) };
		}

		public static void UnloadAsset(Object _asset)
		{
			lock (loaded)
			{
				foreach (KeyValuePair<string, Object> pair in loaded)
				{
					if (ReferenceEquals(pair.Value, _asset))
					{
						loaded.Remove(pair.Key);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is unloaded and the cache of loaded files is kept, unlike Unity, which frees
		/// assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Clear()
		{
			lock (loaded)
			{
				loaded.Clear();
			}
		}

		// The same file gives the same asset until it is unloaded.
		private static Object LoadFile(string _file, Type _type)
		{
			string extension = Path.GetExtension(_file).ToLowerInvariant();
			bool serialized = extension == ".asset" && _type != typeof(Object) && !_type.IsAbstract;
			if (extension != ".png" && extension != ".wav" && !serialized && Array.IndexOf(textExtensions, extension) < 0)
			{
				return null;
			}
			lock (loaded)
			{
				if (!loaded.TryGetValue(_file, out Object asset))
				{
					if (serialized)
					{
						// Unity writes .asset files as YAML or binary; this stub reads only JSON,
						// with fields included.
						asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(_file), _type, new JsonSerializerOptions { IncludeFields = true });
					}
					else if (extension == ".png")
					{
						Texture2D texture = new Texture2D(1, 1);
						texture.LoadImage(File.ReadAllBytes(_file));
						asset = texture;
					}
					else if (extension == ".wav")
					{
						asset = LoadWav(File.ReadAllBytes(_file));
					}
					else
					{
						asset = new TextAsset(File.ReadAllBytes(_file));
					}
					asset.name = Path.GetFileNameWithoutExtension(_file);
					loaded[_file] = asset;
				}
				return asset;
			}
		}

		// A PCM WAV file's sizes from its "fmt " and "data" chunks.
		private static AudioClip LoadWav(byte[] _data)
		{
			int channels = 1, frequency = 0, bytesPerFrame = 1, samples = 0;
			for (int at = 12; at + 8 <= _data.Length; at += 8 + BitConverter.ToInt32(_data, at + 4))
			{
				string chunk = Encoding.ASCII.GetString(_data, at, 4);
				if (chunk == "fmt ")
				{
					channels = BitConverter.ToInt16(_data, at + 10);
					frequency = BitConverter.ToInt32(_data, at + 12);
					bytesPerFrame = Math.Max(1, (int)BitConverter.ToInt16(_data, at + 20));
				}
				else if (chunk == "data")
				{
					samples = BitConverter.ToInt32(_data, at + 4) / bytesPerFrame;
				}
			}
			return AudioClip.Create(string.Empty, samples, channels, frequency, false);
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset()
		{
			data = new byte[0];
		}

		internal TextAsset(byte[] _data)
		{
			data = _data;
		}

		public byte[] bytes => data;

		public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');

		public override string ToString()
		{
			return text;
		}
	}
}
