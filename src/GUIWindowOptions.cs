/*
 * Draws an options window with GUILayout sliders and toggles, and moves its settings between the
 * window's fields and two persistent stores. OnOpen loads the fields from PlayerPrefs keys and
 * GamePrefs entries, OnGUI edits them each frame, and OnClose writes them back, so field-backed
 * edits persist only when the window closes. Shadows, music volume, overall volume and the camera
 * model bypass the fields and are read from and written to GamePrefs on every OnGUI pass. The last
 * button closes this window and opens the window named TitleMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowOptions : GUIWindow
{
	private bool showCrosshair;

	private bool imageEffects;

	private bool waterQuality;

	private GUICompList lightingQualityList;

	private bool physicallyBasedRendering;

	private Resolution[] resolutions;

	private float graphicsQuality;

	private int viewDistance = 7;

	private float cameraFov = 6f;

	private bool showAllPlayerNames = true;

	private string[] qualityNames = new string[] { "Level 0", "Level 1", "Level 2", "Level 3" };

	private string[] shadowDistanceNames = new string[] { "Level 0", "Shadow 1", "Shadow 2", "Shadow 3" };

	public static string ID = typeof(GUIWindowOptions).Name;

	public GUIWindowOptions() : base(ID, 600, 585, true)
	{
		// Keeps only display modes wider than 800 pixels; for example 800x600 is dropped and
		// 1024x768 is kept.
		List<Resolution> resolutionList = new List<Resolution>();
		Resolution[] screenResolutions = Screen.resolutions;
		foreach (Resolution resolution in screenResolutions)
		{
			if (resolution.width > 800)
			{
				resolutionList.Add(resolution);
			}
		}
		resolutions = resolutionList.ToArray();
		lightingQualityList = new GUICompList(new Rect(0f, 0f, 200f, 60f));
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		GUILayout.Space(10f);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("View Distance (" + viewDistance + ")", GUILayout.Width(180f));
		// Rounding the float slider keeps viewDistance a whole number from 3 to 15; a drag to 6.6
		// stores 7.
		viewDistance = (int)Mathf.Round(GUILayout.HorizontalSlider(viewDistance, 3f, 15f, GUILayout.Width(200f)));
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Lighting Quality", GUILayout.Width(180f));
		lightingQualityList.OnGUILayout();
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		physicallyBasedRendering = GUILayoutToggle(physicallyBasedRendering, "Physically-based Rendering");
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// The float is truncated to index qualityNames, so 2.7 shows the third name; the 0 to 3
		// slider range keeps the index within the four entries.
		GUILayout.Label("Resolution (" + qualityNames[(int)graphicsQuality] + ")", GUILayout.Width(180f));
		graphicsQuality = GUILayout.HorizontalSlider(graphicsQuality, 0f, 3f, GUILayout.Width(200f));
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Shadows (" + shadowDistanceNames[GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance)] + ")", GUILayout.Width(180f));
		// The stored shadow value is fed to the slider and written back rounded, so values set
		// here stay 0 to 3 and fit shadowDistanceNames.
		GamePrefs.Set(EnumGamePrefs.OptionsShadowDistance, Mathf.RoundToInt(GUILayout.HorizontalSlider(GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance), 0f, 3f, GUILayout.Width(200f))));
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// The label drops decimals, so 6.4 shows "6", but the unrounded float is kept and saved.
		GUILayout.Label("Camera FOV (" + $"{cameraFov:0}" + ")", GUILayout.Width(180f));
		cameraFov = GUILayout.HorizontalSlider(cameraFov, 1f, 15f, GUILayout.Width(200f));
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Music Volume (" + string.Format("{0:0}", GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel)) + ")", GUILayout.Width(180f));
		// The stored volume is floored to tenths before it goes to the slider: 0.57 becomes 5.7,
		// then 5, then 0.5. An untouched slider returns that input, so each frame writes the
		// floored value back. The label formats with no decimals, so 0.3 shows "0" and 0.8 shows
		// "1".
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, GUILayout.HorizontalSlider((int)(GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel) * 10f) / 10f, 0f, 1f, GUILayout.Width(200f)));
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Overall Volume (" + string.Format("{0:0}", GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel)) + ")", GUILayout.Width(180f));
		GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, GUILayout.HorizontalSlider((int)(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel) * 10f) / 10f, 0f, 1f, GUILayout.Width(200f)));
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		bool firstPerson = GUILayoutToggle(GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModel) == "function_clouds_noise", "First Person Camera");
		// Both toggles mirror one boolean, the second shown inverted, so clicking either flips it.
		// If firstPerson is true, the second toggle shows false, a click returns true, and
		// firstPerson becomes false. The result is written as one of two strings every frame.
		firstPerson = !GUILayoutToggle(!firstPerson, "Third Person Camera");
		GamePrefs.Set(EnumGamePrefs.OptionsPlayerModel, firstPerson ? "function_clouds_noise" : "player_model_alt");
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		showAllPlayerNames = GUILayoutToggle(showAllPlayerNames, "Show All Player Names");
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		imageEffects = GUILayoutToggle(imageEffects, "Show Nameplates");
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		waterQuality = GUILayoutToggle(waterQuality, "Draw damage");
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("CrossHair");
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(30f);
		showCrosshair = GUILayoutToggle(showCrosshair, "CrossHair");
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("OPTIONS_AUTO_SWAP");
		GUILayout.EndHorizontal();
		GUILayout.Space(3f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(30f);
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// Closing comes before opening TitleMenu, so this window is gone before the next one is
		// shown.
		if (GUILayoutButton("Ó€"))
		{
			windowManager.Close(this);
			windowManager.Open("TitleMenu", false, false, true);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// A missing key leaves the field at its current value, which starts as the declared
		// default, such as showAllPlayerNames true.
		if (PlayerPrefs.HasKey("savegraphicsquality"))
		{
			graphicsQuality = PlayerPrefs.GetInt("savegraphicsquality");
		}
		// The loaded value passes through Utils.FastMin with 12, while the slider itself allows up
		// to 15.
		viewDistance = Utils.FastMin(12, GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance));
		if (PlayerPrefs.HasKey("flyingblocks"))
		{
			showAllPlayerNames = PlayerPrefs.GetInt("flyingblocks") == 1;
		}
		imageEffects = GamePrefs.GetBool(EnumGamePrefs.OptionsImageEffects);
		// Water quality is stored as an int, and any value above zero turns the toggle on.
		waterQuality = GamePrefs.GetInt(EnumGamePrefs.OptionsWaterQuality) > 0;
		if (PlayerPrefs.HasKey("SavePlayerList"))
		{
			showCrosshair = PlayerPrefs.GetInt("SavePlayerList") == 1;
		}
		if (PlayerPrefs.HasKey("LS_device_FOV"))
		{
			cameraFov = PlayerPrefs.GetFloat("LS_device_FOV");
		}
		// With the key absent this is false; otherwise any nonzero stored int turns it on.
		physicallyBasedRendering = PlayerPrefs.HasKey("use_madam_manic_lighting") && PlayerPrefs.GetInt("use_madam_manic_lighting") != 0;
	}

	public override void OnClose()
	{
		base.OnClose();
		// These keys pair with the reads in OnOpen: showCrosshair is kept under "SavePlayerList"
		// and showAllPlayerNames under "flyingblocks".
		PlayerPrefs.SetInt("SavePlayerList", showCrosshair ? 1 : 0);
		PlayerPrefs.SetFloat("LS_device_FOV", cameraFov);
		PlayerPrefs.SetInt("flyingblocks", showAllPlayerNames ? 1 : 0);
		PlayerPrefs.SetInt("use_madam_manic_lighting", physicallyBasedRendering ? 1 : 0);
		GamePrefs.Set(EnumGamePrefs.OptionsImageEffects, imageEffects);
		GamePrefs.Set(EnumGamePrefs.OptionsWaterQuality, waterQuality ? 1 : 0);
		GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, viewDistance);
		// The slider float is truncated when saved, so 2.9 is stored as 2.
		PlayerPrefs.SetInt("savegraphicsquality", (int)graphicsQuality);
		// The overall volume is applied to the listener, capped at 1.
		AudioListener.volume = Math.Min(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel), 1f);
	}
}
