/*
 * Three fixed lists of option prefs define what each reset group covers. A reset writes those
 * prefs' table defaults through GamePrefs, saves the persistent prefs and pushes values into the
 * engine. ApplyAllOptions pushes only the texture limit, vsync and field of view, while HUD
 * opacity goes through SetHUDMenuSettings. Key bindings bypass GamePrefs: each input action set is
 * stored as its own string under Controls followed by its index, so SaveControls and LoadControls
 * must see the same sets in the same order.
 */
using System.Collections.ObjectModel;
using InControl;
using UnityEngine;

/// <summary>
/// Applies the options the player sets (graphics, audio, controls) from the game prefs, resets a
/// group of them to their defaults and keeps the key bindings in the engine's PlayerPrefs.
/// </summary>
public static class GameOptionsManager
{
	public enum ResetType
	{
		Graphics,
		Audio,
		Controls
	}

	private const string cControlsKey = "Controls";

	private static readonly EnumGamePrefs[] graphicsPrefs = new EnumGamePrefs[]
	{
		EnumGamePrefs.OptionsAA, EnumGamePrefs.OptionsBackgroundGlobalOpacity, EnumGamePrefs.OptionsBloom, EnumGamePrefs.OptionsCameraRecoil,
		EnumGamePrefs.OptionsDOF, EnumGamePrefs.OptionsFieldOfView, EnumGamePrefs.OptionsForegroundGlobalOpacity, EnumGamePrefs.OptionsGamma,
		EnumGamePrefs.OptionsGraphicsQuality, EnumGamePrefs.OptionsGrassDistance, EnumGamePrefs.OptionsHudOpacity, EnumGamePrefs.OptionsHudSize,
		EnumGamePrefs.OptionsImageEffects, EnumGamePrefs.OptionsLODDistance, EnumGamePrefs.OptionsMotionBlur, EnumGamePrefs.OptionsObjectBlur,
		EnumGamePrefs.OptionsReflectedShadows, EnumGamePrefs.OptionsReflectionQuality, EnumGamePrefs.OptionsSSAO, EnumGamePrefs.OptionsShadowDistance,
		EnumGamePrefs.OptionsShowCompass, EnumGamePrefs.OptionsShowCrosshair, EnumGamePrefs.OptionsSunShafts, EnumGamePrefs.OptionsTextureQuality,
		EnumGamePrefs.OptionsTreeQuality, EnumGamePrefs.OptionsUMATextureQuality, EnumGamePrefs.OptionsViewDistance, EnumGamePrefs.OptionsVsync,
		EnumGamePrefs.OptionsWaterParticleLimiter, EnumGamePrefs.OptionsWaterQuality
	};

	private static readonly EnumGamePrefs[] audioPrefs = new EnumGamePrefs[]
	{
		EnumGamePrefs.OptionsAmbientVolumeLevel, EnumGamePrefs.OptionsMicVolumeLevel, EnumGamePrefs.OptionsMusicVolumeLevel,
		EnumGamePrefs.OptionsOverallAudioVolumeLevel, EnumGamePrefs.OptionsVoiceChatEnabled, EnumGamePrefs.OptionsVoiceVolumeLevel
	};

	private static readonly EnumGamePrefs[] controlsPrefs = new EnumGamePrefs[]
	{
		EnumGamePrefs.OptionsAllowController, EnumGamePrefs.OptionsInvertMouse, EnumGamePrefs.OptionsMouseSensitivity
	};

	// Sets the group's prefs back to their defaults, saves and applies them.
	public static bool ResetGameOptions(ResetType _type)
	{
		// Any group other than Graphics and Audio gets the controls list. Resetting Controls
		// touches only the three control prefs, and the bindings stored under the Controls keys
		// stay as they are.
		EnumGamePrefs[] prefs = _type == ResetType.Graphics ? graphicsPrefs : (_type == ResetType.Audio ? audioPrefs : controlsPrefs);
		foreach (EnumGamePrefs pref in prefs)
		{
			// Each SetObject call notifies every change listener, so listeners hear once per pref
			// in the group, before anything is saved.
			GamePrefs.SetObject(pref, GamePrefs.GetDefault(pref));
		}
		GamePrefs.Instance.Save();
		ApplyAllOptions();
		return true;
	}

	public static void ApplyAllOptions()
	{
		ApplyTextureQuality();
		QualitySettings.vSyncCount = GamePrefs.GetInt(EnumGamePrefs.OptionsVsync);
		// With no camera tagged MainCamera the field of view is not applied, and the pref keeps
		// its value for the next call.
		if (Camera.main != null)
		{
			Camera.main.fieldOfView = GamePrefs.GetInt(EnumGamePrefs.OptionsFieldOfView);
		}
	}

	// Texture quality 0 is full size; each step up halves the textures.
	public static void ApplyTextureQuality()
	{
		QualitySettings.masterTextureLimit = GamePrefs.GetInt(EnumGamePrefs.OptionsTextureQuality);
	}

	// The quality preset (0 lowest) sets the detail options that follow from it.
	public static void SetGraphicsQuality()
	{
		int quality = GamePrefs.GetInt(EnumGamePrefs.OptionsGraphicsQuality);
		// Worked: quality 0 gives texture limit 2, shadow distance 0, no AA and no SSAO. Quality 2
		// gives limit 0, shadow 2 and AA 1. Quality 3 or more adds SSAO, and Mathf.Max keeps the
		// limit at 0 rather than negative. Nothing is saved here.
		GamePrefs.Set(EnumGamePrefs.OptionsTextureQuality, Mathf.Max(0, 2 - quality));
		GamePrefs.Set(EnumGamePrefs.OptionsShadowDistance, quality);
		GamePrefs.Set(EnumGamePrefs.OptionsAA, quality >= 2 ? 1 : 0);
		GamePrefs.Set(EnumGamePrefs.OptionsSSAO, quality >= 3);
		ApplyAllOptions();
	}

	// The inventory menu takes the HUD opacity the player set.
	public static void SetHUDMenuSettings()
	{
		UIPanel panel = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InventoryMenu).GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = GamePrefs.GetFloat(EnumGamePrefs.OptionsHudOpacity);
		}
	}

	public static void SaveControls()
	{
		ReadOnlyCollection<PlayerActionSet> sets = PlayerInputManager.Instance.ActionSets;
		for (int i = 0; i < sets.Count; i++)
		{
			// Keys run Controls0, Controls1 and so on, one per action set, in the order ActionSets
			// lists them.
			PlayerPrefs.SetString(cControlsKey + i, sets[i].Save());
		}
		PlayerPrefs.Save();
	}

	public static void LoadControls()
	{
		ReadOnlyCollection<PlayerActionSet> sets = PlayerInputManager.Instance.ActionSets;
		for (int i = 0; i < sets.Count; i++)
		{
			// A set whose key was never saved gets the empty string that PlayerPrefs.GetString
			// returns for a missing key.
			sets[i].Load(PlayerPrefs.GetString(cControlsKey + i));
		}
	}
}
