/*
 * Runs the audio options window. Each slider or checkbox change is written to GamePrefs right
 * away, and the overall level is also applied to AudioListener, so changes are heard before
 * saving. OnEnable loads the current prefs into fields and controls and snapshots them as the
 * originals. Back and Apply persist the working values, while Cancel writes the originals back and
 * persists them. Defaults resets the audio options, reloads them through OnEnable, then saves.
 * While a world is loaded, the microphone, voice and voice chat controls are locked and dimmed.
 */
using System;
using UnityEngine;

public class NGuiWdwOptionsAudio : MonoBehaviour, INGuiButtonOnClick
{
	protected void Awake()
	{
		windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsAudio);
		// Paths are fixed to the window's hierarchy; a missing child makes the .transform access
		// throw before the null check is reached.
		btnBack = window.Find("pnl_Bottom_Middle/btn_Back").transform;
		if (btnBack != null)
		{
			btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnApply = window.Find("Buttons/btn_Apply").transform;
		if (btnApply != null)
		{
			btnApply.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnCancel = window.Find("pnl_Bottom_Middle/btn_Cancel").transform;
		if (btnCancel != null)
		{
			btnCancel.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnDefaults = window.Find("Buttons/btn_Defaults").transform;
		if (btnDefaults != null)
		{
			btnDefaults.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		lblOverallValue = window.Find("pnl_Body/pnl_Settings/pnl_Volume/lbl_OverallAudioValue").GetComponent<UILabel>();
		lblAmbientValue = window.Find("pnl_Body/pnl_Settings/pnl_Volume/lbl_AmbientValue").GetComponent<UILabel>();
		lblMusicValue = window.Find("pnl_Body/pnl_Settings/pnl_Volume/lbl_MusicValue").GetComponent<UILabel>();
		lblMicValue = window.Find("pnl_Body/pnl_Settings/pnl_Volume/lbl_MicrophoneValue").GetComponent<UILabel>();
		lblVoiceValue = window.Find("pnl_Body/pnl_Settings/pnl_Volume/lbl_VoiceValue").GetComponent<UILabel>();
		sldOverall = window.Find("pnl_Body/pnl_Settings/pnl_Volume/sld_OverallAudio").GetComponent<UISlider>();
		// A step count of 0 leaves each NGUI slider continuous rather than snapping to steps.
		sldOverall.numberOfSteps = 0;
		sldAmbient = window.Find("pnl_Body/pnl_Settings/pnl_Volume/sld_Ambient").GetComponent<UISlider>();
		sldAmbient.numberOfSteps = 0;
		sldMusic = window.Find("pnl_Body/pnl_Settings/pnl_Volume/sld_Music").GetComponent<UISlider>();
		sldMusic.numberOfSteps = 0;
		sldMic = window.Find("pnl_Body/pnl_Settings/pnl_Volume/sld_Microphone").GetComponent<UISlider>();
		sldMic.numberOfSteps = 0;
		sldVoice = window.Find("pnl_Body/pnl_Settings/pnl_Volume/sld_Voice").GetComponent<UISlider>();
		sldVoice.numberOfSteps = 0;
		chkVoiceChat = window.Find("pnl_Body/pnl_Settings/pnl_Misc/sld_Voice").GetComponent<UICheckbox>();
		EventDelegate dl = EventDelegate.Add(sldOverall.onChange, new EventDelegate.Callback(OnSliderOverallAudioChange));
		EventDelegate.Add(sldAmbient.onChange, new EventDelegate.Callback(OnSliderAmbientAudioChange));
		EventDelegate dm = EventDelegate.Add(sldMusic.onChange, new EventDelegate.Callback(OnSliderMusicAudioChange));
		EventDelegate dn = EventDelegate.Add(sldMic.onChange, new EventDelegate.Callback(OnSliderMicAudioChange));
		EventDelegate.Add(sldVoice.onChange, new EventDelegate.Callback(OnSliderVoiceAudioChange));
		chkVoiceChat.onStateChange += new UICheckbox.OnStateChange(OnVoiceChatEnableChange);
	}
	
	protected void OnDestroy()
	{
		// Each callback added in Awake is removed here, so destroyed windows are no longer called
		// by the sliders or the checkbox.
		bool overallRemoved = EventDelegate.Remove(sldOverall.onChange, new EventDelegate.Callback(OnSliderOverallAudioChange));
		EventDelegate.Remove(sldAmbient.onChange, new EventDelegate.Callback(OnSliderAmbientAudioChange));
		EventDelegate.Remove(sldMusic.onChange, new EventDelegate.Callback(OnSliderMusicAudioChange));
		bool micRemoved = EventDelegate.Remove(sldMic.onChange, new EventDelegate.Callback(OnSliderMicAudioChange));
		EventDelegate.Remove(sldVoice.onChange, new EventDelegate.Callback(OnSliderVoiceAudioChange));
		chkVoiceChat.onStateChange -= new UICheckbox.OnStateChange(OnVoiceChatEnableChange);
	}
	
	protected void OnEnable()
	{
		overallVolume = GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel);
		ambientVolume = GamePrefs.GetFloat(EnumGamePrefs.OptionsAmbientVolumeLevel);
		musicVolume = GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel);
		micVolume = GamePrefs.GetFloat(EnumGamePrefs.OptionsMicVolumeLevel);
		voiceVolume = GamePrefs.GetFloat(EnumGamePrefs.OptionsVoiceVolumeLevel);
		voiceChatEnabled = GamePrefs.GetBool(EnumGamePrefs.OptionsVoiceChatEnabled);
		// These snapshots are what Cancel restores; they are retaken on every enable, including
		// the call from Defaults.
		originalOverallVolume = overallVolume;
		originalAmbientVolume = ambientVolume;
		originalMusicVolume = musicVolume;
		originalMicVolume = micVolume;
		originalVoiceVolume = voiceVolume;
		originalVoiceChatEnabled = voiceChatEnabled;
		// A non-null World means a game is running; the locked controls are drawn at alpha 0.35
		// while it is, and at full alpha otherwise.
		bool noWorldLoaded = GameManager.Instance.World == null;
		float alpha = (!noWorldLoaded) ? 0.35f : 1f;
		UpdateLabels();
		sldOverall.value = overallVolume;
		sldAmbient.value = ambientVolume;
		sldMusic.value = musicVolume;
		sldMic.value = micVolume;
		sldVoice.value = voiceVolume;
		chkVoiceChat.isChecked = voiceChatEnabled;
		// Disabling the collider blocks input, and hiding the thumb sprite shows the slider as
		// locked.
		sldMic.transform.GetComponent<BoxCollider>().enabled = noWorldLoaded;
		sldMic.thumb.GetComponent<UISprite>().enabled = noWorldLoaded;
		sldVoice.transform.GetComponent<BoxCollider>().enabled = noWorldLoaded;
		sldVoice.thumb.GetComponent<UISprite>().enabled = noWorldLoaded;
		chkVoiceChat.transform.GetComponent<BoxCollider>().enabled = noWorldLoaded;
		chkVoiceChat.enabled = noWorldLoaded;
		sldMic.alpha = alpha;
		sldVoice.alpha = alpha;
		// The checkbox's UIButton component is disabled regardless of the world state.
		chkVoiceChat.transform.GetComponent<UIButton>().enabled = false;
	}
	
	protected void OnSliderOverallAudioChange()
	{
		// UIProgressBar.current is the slider raising this onChange, so its value is the new
		// level.
		overallVolume = UIProgressBar.current.value;
		UpdateLabels();
		GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, overallVolume);
		// AudioListener volume is capped at 1 even if the stored pref is larger.
		AudioListener.volume = Math.Min(overallVolume, 1f);
	}
	
	protected void OnSliderAmbientAudioChange()
	{
		ambientVolume = UIProgressBar.current.value;
		UpdateLabels();
		// Ambient, music, mic and voice levels are only stored in prefs here; this window applies
		// none of them to an audio source.
		GamePrefs.Set(EnumGamePrefs.OptionsAmbientVolumeLevel, ambientVolume);
	}
	
	protected void OnSliderMusicAudioChange()
	{
		musicVolume = UIProgressBar.current.value;
		UpdateLabels();
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, musicVolume);
	}
	
	protected void OnSliderMicAudioChange()
	{
		micVolume = UIProgressBar.current.value;
		UpdateLabels();
		GamePrefs.Set(EnumGamePrefs.OptionsMicVolumeLevel, micVolume);
	}
	
	protected void OnSliderVoiceAudioChange()
	{
		voiceVolume = UIProgressBar.current.value;
		UpdateLabels();
		GamePrefs.Set(EnumGamePrefs.OptionsVoiceVolumeLevel, voiceVolume);
	}
	
	protected void OnVoiceChatEnableChange(bool _isChecked)
	{
		voiceChatEnabled = _isChecked;
		UpdateLabels();
		GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, voiceChatEnabled);
	}
	
	private void UpdateLabels()
	{
		// Casting truncates rather than rounds: 0.756 displays as "75%".
		lblOverallValue.text = string.Format("{0}%", (int)(overallVolume * 100f));
		lblAmbientValue.text = string.Format("{0}%", (int)(ambientVolume * 100f));
		lblMusicValue.text = string.Format("{0}%", (int)(musicVolume * 100f));
		lblMicValue.text = string.Format("{0}%", (int)(micVolume * 100f));
		lblVoiceValue.text = string.Format("{0}%", (int)(voiceVolume * 100f));
		// The checkbox is re-synced from the field, which matters after OnEnable reloads values.
		chkVoiceChat.isChecked = voiceChatEnabled;
	}
	
	private void RestoreOriginalSettings()
	{
		// Cancel undoes the live preview: every pref, plus the listener volume, goes back to its
		// snapshot, and the result is saved to storage.
		GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, originalOverallVolume);
		AudioListener.volume = Math.Min(originalOverallVolume, 1f);
		GamePrefs.Set(EnumGamePrefs.OptionsAmbientVolumeLevel, originalAmbientVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, originalMusicVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsMicVolumeLevel, originalMicVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsVoiceVolumeLevel, originalVoiceVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, originalVoiceChatEnabled);
		GamePrefs.Instance.Save();
	}
	
	private void SaveCurrentSettings()
	{
		GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, overallVolume);
		AudioListener.volume = Math.Min(overallVolume, 1f);
		GamePrefs.Set(EnumGamePrefs.OptionsAmbientVolumeLevel, ambientVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, musicVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsMicVolumeLevel, micVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsVoiceVolumeLevel, voiceVolume);
		GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, voiceChatEnabled);
		GamePrefs.Instance.Save();
	}
	
	public void NGuiButtonOnClick(Transform _t)
	{
		// Back and Apply both persist the working values; only Back also leaves for the options
		// menu.
		if (_t == btnBack)
		{
			SaveCurrentSettings();
			windowManager.Close(EnumNGUIWindow.OptionsAudio.ToString());
			windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
		}
		else if (_t == btnCancel)
		{
			RestoreOriginalSettings();
			windowManager.Close(EnumNGUIWindow.OptionsAudio.ToString());
			windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
		}
		else if (_t == btnApply)
		{
			SaveCurrentSettings();
		}
		else if (_t == btnDefaults)
		{
			// After the reset, OnEnable rereads the prefs into the fields and sliders and retakes
			// the snapshot, so a later Cancel keeps the defaults; SaveCurrentSettings then
			// persists them.
			bool optionsReset = GameOptionsManager.ResetGameOptions(GameOptionsManager.ResetType.Audio);
			OnEnable();
			SaveCurrentSettings();
		}
	}
	
	private GUIWindowManager windowManager;

	private Transform btnBack;
	private Transform btnApply;
	private Transform btnCancel;
	private Transform btnDefaults;
	
	private UISlider sldOverall;
	private UISlider sldAmbient;
	private UISlider sldMusic;
	private UISlider sldMic;
	private UISlider sldVoice;
	
	private UILabel lblOverallValue;
	private UILabel lblAmbientValue;
	private UILabel lblMusicValue;
	private UILabel lblMicValue;
	private UILabel lblVoiceValue;
	
	private UICheckbox chkVoiceChat;
	
	/// <summary>
	/// The working values edited by the controls; the original* fields hold the values from the
	/// last enable.
	/// </summary>
	private float overallVolume;
	private float ambientVolume;
	private float musicVolume;
	private float micVolume;
	private float voiceVolume;
	private bool voiceChatEnabled;
	
	private float originalOverallVolume;
	private float originalAmbientVolume;
	private float originalMusicVolume;
	private float originalMicVolume;
	private float originalVoiceVolume;
	private bool originalVoiceChatEnabled;
}
