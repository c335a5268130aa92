/*
 * Loops a music clip whose fade level rises each frame unless the game state is 1 and play is
 * unpaused, when it falls; the music volume setting scales that level into the clip's volume.
 */
using UnityEngine;
using System;

public class BackgroundMusicMono : SingletonMonoBehaviour<BackgroundMusicMono>
{
	public AudioClip backgroundMusicClip;

	private enum FadeState
	{
		FadedOut,
		FadingIn,
		FadingOut
	}

	private FadeState fadeState;

	private float currentFadeLevel;

	private AudioSource sound;

	private float fadeOutTime = 3f;

	private float fadeInTime = 3f;

	protected void Start()
	{
		// The overall volume setting is capped at 1 before it is applied to every listener.
		AudioListener.volume = Mathf.Min(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel), 1f);
		sound = base.gameObject.AddComponent<AudioSource>();
		sound.volume = (currentFadeLevel = 0.1f);
		sound.clip = backgroundMusicClip;
		sound.loop = true;
		sound.Play();
		fadeState = FadeState.FadingIn;
		AudioListener[] listeners = UnityEngine.Object.FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
		for (int i = 0; i < listeners.Length; i++)
		{
			if (listeners[i].enabled)
			{
				base.transform.position = listeners[i].transform.position;
				break;
			}
		}
	}

	protected void Update()
	{
		int gameState = GameStats.GetInt(EnumGameStats.GameState);
		// A dedicated server unloads the clip and destroys this object on its first frame, before
		// any fading.
		if (GameManager.IsDedicatedServer)
		{
			Resources.UnloadAsset(backgroundMusicClip);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		if (gameState == (int)EnumGameState.Menu && !GameManager.Instance.IsPaused())
		{
			fadeState = FadeState.FadingOut;
		}
		else
		{
			fadeState = FadeState.FadingIn;
		}
		if (fadeState == FadeState.FadingIn)
		{
			if (currentFadeLevel < 1f)
			{
				// With fadeInTime 3 and 0.016 s frames the level gains about 0.0053 per frame,
				// going from the starting 0.1 to 1 in about 2.7 s.
				currentFadeLevel += Time.deltaTime / fadeInTime;
			}
		}
		else if (fadeState == FadeState.FadingOut && currentFadeLevel > 0f)
		{
			currentFadeLevel -= Time.deltaTime / fadeOutTime;
		}
		currentFadeLevel = Mathf.Clamp01(currentFadeLevel);
		sound.volume = Mathf.Clamp01(GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel) * currentFadeLevel);
		if (sound.isPlaying)
		{
			// Stopping at zero and replaying once the volume rises again restarts the clip from
			// its start.
			if (sound.volume <= 0f)
			{
				sound.Stop();
			}
		}
		else if (sound.volume > 0f)
		{
			sound.Play();
		}
	}
}
