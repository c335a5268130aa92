/*
 * Runs the new-game window. Awake looks up its buttons by fixed child paths, registers this object
 * as their click delegate and fetches the game options panel. NGuiButtonOnClick dispatches by
 * comparing the clicked transform with each stored button. Start closes the window, saves the
 * options, prepares the weather and starts servers with the configured password, showing a message
 * box on error. Back returns to the title menu, and Defaults, Previous and Next are forwarded to
 * the options panel. OnOpen and OnClose register and unregister this object as a game-pref change
 * listener.
 */
using System;
using static Steam;
using UnityEngine;

public class NGuiWdwNewGame : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
	protected void Awake()
	{
		windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.NewGame);
		btnStart = window.Find("btn_Start");
		// Unity's object-to-bool conversion is false when Find returned nothing, so a missing
		// button simply gets no click delegate.
		if (btnStart)
		{
			btnStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnBack = window.Find("btn_Back");
		if (btnBack)
		{
			btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnDefaults = window.Find("Buttons/btn_Defaults");
		if (btnDefaults)
		{
			btnDefaults.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		// gameOptionPanel stays unset if the options panel is missing, and the Defaults, Previous
		// and Next clicks rely on it.
		optionsPanelTransform = window.Find("Primary_Panel/pnl_Game_Options");
		if (optionsPanelTransform)
		{
			gameOptionPanel = optionsPanelTransform.GetComponent<MonoGameOptionPanel>();
		}
		btnPrevious = window.FindInChilds("pnl_Content/pnl_Right/btn_Previous");
		if (btnPrevious)
		{
			btnPrevious.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnNext = window.FindInChilds("pnl_Content/pnl_Right/btn_Next");
		if (btnNext)
		{
			btnNext.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
	}
	
	private void UpdateView()
	{
	}
	
	protected void OnEnable()
	{
		// UpdateView is skipped on the very first enable and runs on each later re-enable.
		if (!isFirstEnable)
		{
			UpdateView();
		}
		isFirstEnable = false;
	}
	
	protected void OnOpen()
	{
		// The registration is paired with OnClose, so change notifications arrive only while the
		// window is open.
		GamePrefs.AddChangeListener(this);
	}
	
	protected void OnClose()
	{
		GamePrefs.RemoveChangeListener(this);
	}
	
	public void NGuiButtonOnClick(Transform _t)
	{
		// Start reacts only while its button is active.
		if (btnStart.gameObject.activeSelf && _t == btnStart)
		{
			// Game mode is persisted and the options are saved before the servers start, so the
			// server password is read after saving.
			windowManager.Close(EnumNGUIWindow.NewGame.ToString());
			GamePrefs.SetPersistent(EnumGamePrefs.GameMode, true);
			gameOptionPanel.SaveGameOptions();
			WeatherManager.InitForNewGame();
			NetworkConnectionError networkConnectionError = Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword));
			// On failure the window stays closed; a message box titled with a localisation key
			// shows the error enum's name as its message.
			if (networkConnectionError != NetworkConnectionError.NoError)
			{
				GUIWindowMessageBox guiwindowMessageBox = (GUIWindowMessageBox)windowManager.GetWindow(GUIWindowMessageBox.ID);
				guiwindowMessageBox.header = "FGUI_MB_SERVER_NOT_STARTED";
				guiwindowMessageBox.message = string.Empty + networkConnectionError;
				windowManager.Open(guiwindowMessageBox, true, false, true);
				return;
			}
		}
		else if (_t == btnBack)
		{
			windowManager.Close(EnumNGUIWindow.NewGame.ToString());
			// Back closes this window and opens the title menu in its place.
			windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
		}
		else if (_t == btnDefaults)
		{
			gameOptionPanel.ResetToDefaults();
		}
		else if (_t == btnPrevious)
		{
			gameOptionPanel.PreviousPage();
		}
		else if (_t == btnNext)
		{
			gameOptionPanel.NextPage();
		}
	}
	
	public void OnListSelected()
	{
	}
	
	public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
	{
	}
	
	private GUIWindowManager windowManager;
	private Transform btnStart;
	private Transform btnBack;
	private Transform spareTransform;
	private Transform btnDefaults;
	private Transform btnPrevious;
	private Transform btnNext;
	private NGuiListWorlds worldList;
	private UIInput uiInput;
	private UICheckbox firstCheckbox;
	private UICheckbox secondCheckbox;
	private UICheckbox thirdCheckbox;
	private UILabel uiDifficulty;
	private UILabel uiSize;
	private MonoGameOptionPanel gameOptionPanel;
	private Transform optionsPanelTransform;
	private bool isFirstEnable = true;
}
