/*
 * Plays the sounds loaded from the sounds config (audioData, filled by SoundsFromXml) through the
 * engine's audio sources. Each entity (by id) has one source per sound, made under the entity's
 * transform; sounds inside the player's head sit, unplaced, under the manager's own object. A
 * sound with a looping clip is a sequence: it plays until stopped. Unknown sounds play nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Audio
{
	public static class Manager
	{
		public static Dictionary<string, SoundGroup> audioData = new Dictionary<string, SoundGroup>();

		/// <summary>
		/// Whether sounds are muffled by what lies between them and the listener (the audio command).
		/// </summary>
		public static bool occlusionsOn = true;

		private const string cButtonClick = "ui_click";

		private static readonly Dictionary<int, Dictionary<string, AudioSource>> playing = new Dictionary<int, Dictionary<string, AudioSource>>();

		private static GameObject root;

		/// <summary>
		/// Stops every sound and forgets the loaded ones; the sounds config loads them again.
		/// </summary>
		public static void Reset()
		{
			foreach (Dictionary<string, AudioSource> sources in playing.Values)
			{
				foreach (AudioSource source in sources.Values)
				{
					if (source != null)
					{
						Object.Destroy(source.gameObject);
					}
				}
			}
			playing.Clear();
			audioData.Clear();
		}

		public static void PlayInsidePlayerHead(string _soundGroupName, int _entityId = -1, float _delay = 0f, bool _isLooping = false)
		{
			AudioSource source = start(_entityId, null, _soundGroupName, _delay);
			if (source != null && _isLooping)
			{
				source.loop = true;
			}
		}

		public static void PlayButtonClick()
		{
			PlayInsidePlayerHead(cButtonClick);
		}

		public static void Play(Entity _entity, string _soundGroupName)
		{
			start(_entity.entityId, _entity.transform, _soundGroupName, 0f);
		}

		/// <summary>
		/// Plays on the entity for every listener; here the local one is the only one.
		/// </summary>
		public static void BroadcastPlay(Entity _entity, string _soundGroupName)
		{
			Play(_entity, _soundGroupName);
		}

		public static void BroadcastPlay(string _soundGroupName)
		{
			PlayInsidePlayerHead(_soundGroupName);
		}

		public static void Stop(int _entityId, string _soundGroupName)
		{
			AudioSource source = find(_entityId, _soundGroupName);
			if (source != null)
			{
				source.Stop();
			}
		}

		public static bool IsASequence(Entity _entity, string _soundGroupName)
		{
			SoundGroup group;
			if (_soundGroupName == null || !audioData.TryGetValue(_soundGroupName, out group))
			{
				return false;
			}
			foreach (ClipSourceMap map in group.audioClipMap)
			{
				if (map.forceLoop)
				{
					return true;
				}
			}
			return false;
		}

		public static void RestartSequence(Entity _entity, string _soundGroupName)
		{
			Play(_entity, _soundGroupName);
		}

		public static void StopSequence(Entity _entity, string _soundGroupName)
		{
			Stop(_entity.entityId, _soundGroupName);
		}

		/// <summary>
		/// Plays one of the sound's clips, after _delay seconds, on the source of that entity and
		/// sound (made the first time); placed on _parent, or inside the player's head when null.
		/// </summary>
		private static AudioSource start(int _entityId, Transform _parent, string _soundGroupName, float _delay)
		{
			SoundGroup group;
			if (_soundGroupName == null || !audioData.TryGetValue(_soundGroupName, out group) || group.audioClipMap.Count == 0)
			{
				return null;
			}
			ClipSourceMap map = group.audioClipMap[Random.Range(0, group.audioClipMap.Count)];
			AudioSource source = find(_entityId, _soundGroupName);
			if (source == null)
			{
				if (root == null)
				{
					root = new GameObject("AudioManager");
					Object.DontDestroyOnLoad(root);
				}
				GameObject go = new GameObject(_soundGroupName);
				go.transform.parent = _parent != null ? _parent : root.transform;
				go.transform.localPosition = Vector3.zero;
				source = go.AddComponent<AudioSource>();
				Dictionary<string, AudioSource> sources;
				if (!playing.TryGetValue(_entityId, out sources))
				{
					sources = new Dictionary<string, AudioSource>();
					playing[_entityId] = sources;
				}
				sources[_soundGroupName] = source;
			}
			source.clip = Resources.Load<AudioClip>(map.clipName);
			source.loop = map.forceLoop;
			source.spatialBlend = _parent != null ? 1f : 0f;
			source.PlayDelayed(_delay);
			return source;
		}

		// A source whose object is gone (its entity was destroyed) counts as none.
		private static AudioSource find(int _entityId, string _soundGroupName)
		{
			Dictionary<string, AudioSource> sources;
			AudioSource source;
			if (_soundGroupName != null && playing.TryGetValue(_entityId, out sources) && sources.TryGetValue(_soundGroupName, out source) && source != null)
			{
				return source;
			}
			return null;
		}
	}
}
