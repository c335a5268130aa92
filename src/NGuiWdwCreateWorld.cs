/*
 * Drives the create-world window, where the player either picks an existing world from a list or
 * defines a new flat world by name and size, and then starts the servers in world-editor mode.
 * Awake finds the controls and makes regular mode the default. List selection, checkbox changes
 * and game-pref changes all lead into checkForCreate, which shows the Create button only when the
 * current mode's inputs are valid. When the window closes, the chosen or typed world name is
 * written to the GameWorld pref.
 */
using System;
using System.IO;
using UnityEngine;

public class NGuiWdwCreateWorld : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
	private GUIWindowManager windowManager;

	private Transform btnCreate;

	private Transform btnBack;

	private NGuiListWorlds cbWorlds;

	private UIInput gameInput;

	private UIInput flatInput;

	private UICheckbox btnRegular;

	private UICheckbox btnFlat;

	private Transform regularOptions;

	private Transform rightSideOptions;

	private Transform flatOptions;

	/// <summary>
	/// While this is true, the pref and checkbox callbacks return at once without re-checking the
	/// Create button.
	/// </summary>
	private bool isInitializing;

	/// <summary>
	/// OnEnable calls SetupGameWorlds only when this is false.
	/// </summary>
	private bool mWorldsReady = true;

	public NGuiWdwCreateWorld()
	{
	}

	protected void Awake()
	{
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreateWorld);
		this.btnCreate = window.Find("ButtonCreate");
		if (this.btnCreate)
		{
			this.btnCreate.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.btnBack = window.Find("ButtonBack");
		if (this.btnBack)
		{
			this.btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.btnRegular = window.Find("CheckboxRegular").GetComponent<UICheckbox>();
		// With regular mode checked, checkForCreate first judges only whether a list entry is
		// selected.
		this.btnRegular.isChecked = true;
		this.btnFlat = window.Find("CheckboxFlat").GetComponent<UICheckbox>();
		this.cbWorlds = window.Find("ListWorlds").GetComponent<NGuiListWorlds>();
		this.gameInput = window.Find("InputName").GetComponent<UIInput>();
		this.flatInput = window.Find("InputDim").GetComponent<UIInput>();
		this.regularOptions = window.Find("SelectionRegular");
		this.rightSideOptions = window.Find("Right Side Options");
		this.flatOptions = window.Find("SelectionFlat");
	}

	/// <summary>
	/// Because flag is false, only the regular-options panel stays visible; every other control,
	/// including the Create button, starts hidden.
	/// </summary>
	protected void OnEnable()
	{
		bool flag = false;
		this.regularOptions.gameObject.SetActive(!flag);
		this.rightSideOptions.gameObject.SetActive(flag);
		this.flatOptions.gameObject.SetActive(flag);
		this.btnCreate.gameObject.SetActive(flag);
		this.btnRegular.gameObject.SetActive(flag);
		this.btnFlat.gameObject.SetActive(flag);
		this.cbWorlds.gameObject.SetActive(flag);
		this.gameInput.gameObject.SetActive(flag);
		this.flatInput.gameObject.SetActive(flag);
		if (!this.mWorldsReady)
		{
			this.SetupGameWorlds();
			return;
		}
	}

	private void SetupGameWorlds()
	{
	}

	/// <summary>
	/// Opening this window closes it straight away and opens the continue-game window instead.
	/// </summary>
	protected void OnOpen()
	{
		this.windowManager.Close(EnumNGUIWindow.CreateWorld.ToString());
		GameManager.Instance.windowManager.Open(EnumNGUIWindow.ContinueGame.ToString(), true, false, true);
	}

	/// <summary>
	/// In flat mode the typed name, trimmed, becomes GameWorld; otherwise the selected list entry,
	/// trimmed, does. A null input or no selection leaves the pref unchanged.
	/// </summary>
	protected void OnClose()
	{
		GamePrefs.RemoveChangeListener(this);
		if (this.btnFlat.isChecked)
		{
			if (this.gameInput != null && this.gameInput.value != null)
			{
				GamePrefs.Set(EnumGamePrefs.GameWorld, this.gameInput.value.Trim());
				return;
			}
		}
		else if (this.cbWorlds != null && this.cbWorlds.SelectedListEntry != null)
		{
			GamePrefs.Set(EnumGamePrefs.GameWorld, this.cbWorlds.SelectedListEntry.Trim());
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		// A click on Create counts only while checkForCreate has left the button active.
		if (this.btnCreate.gameObject.activeSelf && _t == this.btnCreate)
		{
			this.windowManager.Close(EnumNGUIWindow.CreateWorld.ToString());
			// An entry containing "xuiNew" goes to the continue-game window without creating a
			// level or starting a server.
			if (this.cbWorlds.SelectedListEntry != null && this.cbWorlds.SelectedListEntry.Trim().Contains("xuiNew"))
			{
				GameManager.Instance.windowManager.Open(EnumNGUIWindow.ContinueGame.ToString(), true, false, true);
				return;
			}
			if (this.btnFlat.isChecked)
			{
				// int.Parse throws if the CreateLevelDim pref isn't an integer string.
				GameUtils.CreateEmptyFlatLevel(GamePrefs.GetString(EnumGamePrefs.CreateLevelName), int.Parse(GamePrefs.GetString(EnumGamePrefs.CreateLevelDim)));
			}
			// GameMode is set to the class name "GameModeEditWorld" before the servers start.
			GamePrefs.Set(EnumGamePrefs.GameMode, typeof(GameModeEditWorld).Name);
			NetworkConnectionError networkConnectionError = Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword));
			if (networkConnectionError != NetworkConnectionError.NoError)
			{
				GUIWindowMessageBox window = (GUIWindowMessageBox)this.windowManager.GetWindow(GUIWindowMessageBox.ID);
				window.header = "Warning";
				window.message = string.Empty + networkConnectionError;
				this.windowManager.Open(window, false, false, true);
				return;
			}
			return;
		}
		if (_t == this.btnBack)
		{
			this.windowManager.Close(EnumNGUIWindow.CreateWorld.ToString());
			this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
		}
	}

	/// <summary>
	/// Picking from the list switches back to regular mode and re-checks the Create button.
	/// </summary>
	public void OnListSelected()
	{
		this.btnRegular.isChecked = true;
		this.checkForCreate();
	}

	/// <summary>
	/// Only None or CreateLevelDim changes matter; they switch to flat mode and re-check, and other
	/// prefs are ignored.
	/// </summary>
	public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
	{
		if (this.isInitializing)
		{
			return;
		}
		if (_gamePrefEnum == EnumGamePrefs.None || _gamePrefEnum == EnumGamePrefs.CreateLevelDim)
		{
			if (!this.btnFlat.isChecked)
			{
				this.btnFlat.isChecked = true;
			}
			this.checkForCreate();
		}
	}

	protected void OnCbxChanged(bool _value)
	{
		if (this.isInitializing)
		{
			return;
		}
		this.checkForCreate();
	}

	/// <summary>
	/// Regular mode needs a selected index of 0 or more. Flat mode needs a non-empty name with no
	/// existing GeneratedWorlds/&lt;name&gt; folder, and a size that parses to an integer above 7.
	/// For example "8" passes, but "7" or "abc" fails.
	/// </summary>
	private void checkForCreate()
	{
		bool canCreate = true;
		if (this.btnRegular.isChecked)
		{
			canCreate = (this.cbWorlds.SelectedListIndex >= 0);
		}
		else
		{
			int flatSize;
			canCreate = (this.gameInput.value.Length > 0 && !Directory.Exists(Utils.GetGameDir("GeneratedWorlds")+"/"+ this.gameInput.value ) && int.TryParse(this.flatInput.value, out flatSize) && flatSize > 7);
		}
		this.btnCreate.gameObject.SetActive(canCreate);
	}
}
