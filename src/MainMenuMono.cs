/*
 * Runs game startup. On a dedicated server, Start begins hosting with the configured password and
 * quits if that fails. On a client, Start sets the version label and shows the loading window.
 * Update then runs every frame: while static data loads it shows the current load step, and once
 * loading is done it calls CheckLogin a single time. The login callback picks the account window,
 * a lobby join, a direct connect or the title menu. The bEnableCreateGame flag is what Update uses
 * to open the title menu once.
 */
using System;
using static Steam;
using UnityEngine;

public class MainMenuMono : MonoBehaviour, IGUIWindowMessageBoxCallback
{
	private GUIWindowManager windowManager;

	private GUIWindow wdwConnectFriends;

	private GUIWindow wdwLogin;

	private GUIWindow wdwAchievementsListUnlocked;

	private GUIWindow wdwAchievementListAll;

	public GUISkin gameGUISkin;

	public GameStartupHelper gameStartup;

	private bool bEnableCreateGame;

	private bool bJoinStateDone;

	private string loadingWaitingForData = string.Empty;

	protected void Awake()
	{
	}

	protected void Start()
	{
		// Takes the startup helper from the scene's GameManager; its lobby, address and password
		// settings are read later in OnLoginCheckDone.
		this.gameStartup = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager).gameStartup;
		if (GameManager.IsDedicatedServer)
		{
			NetworkConnectionError networkConnectionError = global::Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword));
			if (networkConnectionError != NetworkConnectionError.NoError)
			{
				Log.Out("Server Start: " + networkConnectionError);
				Application.Quit();
			}
			// Returning here skips all client window setup, so windowManager is left unassigned on
			// a dedicated server.
			return;
		}
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		this.init();
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.MainMenuBackground);
		Transform window2 = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Version);
		// The label gets the version constant followed by a second fixed line.
		window2.GetComponent<UILabel>().text = Constants.cVersion + "\nZombieRage V1.8.1";
		Screen.lockCursor = false;
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Loading);
	}

	private void init()
	{
		GameStats.Set(EnumGameStats.IsVersionCheckDone, true);
	}

	public bool CheckLogin()
	{
		// Setting this first makes Update call CheckLogin only once.
		this.bJoinStateDone = true;
		this.bEnableCreateGame = false;
		if (GameManager.IsDedicatedServer)
		{
			this.bEnableCreateGame = true;
		}
		else
		{
			// Login finishes through the callback, so on a client this method always returns false
			// and OnLoginCheckDone sets bEnableCreateGame later.
			global::Steam.User.LoginToSteam(new LoginUserCallback(this.OnLoginCheckDone));
		}
		return this.bEnableCreateGame;
	}

	protected void Update()
	{
		// Nothing happens until the startup helper asks for the main menu.
		if (!this.gameStartup.bOpenMainMenuAfterAwake)
		{
			return;
		}
		if (!GameManager.Instance.bStaticDataLoaded)
		{
			// The localized prefix is fetched once and cached; an empty string means it has not
			// been fetched yet.
			if (this.loadingWaitingForData == string.Empty)
			{
				this.loadingWaitingForData = Localization.Get("loadingWaitingForData", string.Empty);
			}
			NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Loading).GetComponent<UILabel>().text = string.Format("{0} {1}", this.loadingWaitingForData, GameManager.Instance.CurrentLoadAction);
		}
		else
		{
			if (!GameManager.Instance.gameStateManager.IsGameStarted())
			{
				if (NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Loading))
				{
					NGUIWindowManager.Instance.Close(EnumNGUIWindow.Loading);
				}
			}
			// Because of the short-circuit, CheckLogin runs only on the first pass; after that
			// only the flag is checked.
			if (this.bJoinStateDone || this.CheckLogin())
			{
				if (this.bEnableCreateGame)
				{
					this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
					// Clearing the flag opens the title menu once each time the flag is set.
					this.bEnableCreateGame = false;
				}
			}
		}
	}

	/// <summary>
	/// The message box OK callback sets the flag again, so the next Update reopens the title menu.
	/// </summary>
	public void GUIWindowMessageBox_OnOkPressed()
	{
		this.bEnableCreateGame = true;
	}

	private void OnLoginCheckDone(string _displayName, global::Steam.EInitResult _result, string _sResultMessage)
	{
		// The result message is stored for the account window before any branch runs.
		NGuiWdwAccountSteam.sLoginResult = _sResultMessage;
		if (_result != global::Steam.EInitResult.Ok)
		{
			this.windowManager.Open(EnumNGUIWindow.AccountSteam.ToString(), true, false, true);
		}
		else if (this.gameStartup.bJoinLobby)
		{
			ProfileSDF profileSDF = new ProfileSDF();
			// If no profile is selected, the player options window opens and the join waits until
			// that window calls the stored resume action.
			if (profileSDF.GetSelectedProfile().Length == 0)
			{
				this.windowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
				NGuiWdwOptionsPlayer.ProfileCreatedAction = new NGuiWdwOptionsPlayer.ResumeUIAction(this.JoinLobbyAfterProfileCreate);
			}
			else
			{
				global::Steam.User.JoinLobby(this.gameStartup.iLobbyToJoin);
			}
		}
		else if (this.gameStartup.bConnectToIP)
		{
			ProfileSDF profileSDF2 = new ProfileSDF();
			if (profileSDF2.GetSelectedProfile().Length == 0)
			{
				this.windowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
				NGuiWdwOptionsPlayer.ProfileCreatedAction = new NGuiWdwOptionsPlayer.ResumeUIAction(this.ConnectToIPAfterProfileCreate);
			}
			else
			{
				GameServerInfo gameServerInfo = new GameServerInfo();
				gameServerInfo.SetValue(GameInfoString.IP, this.gameStartup.sIPToConnect);
				gameServerInfo.SetValue(GameInfoInt.Port, this.gameStartup.iPortToConnect);
				// A password is saved only when one was given, so a null leaves the server info
				// without one.
				if (this.gameStartup.sPasswordToConnect != null)
				{
					gameServerInfo.SavePassword(this.gameStartup.sPasswordToConnect);
				}
				ConnectionManager.Instance.Connect(gameServerInfo);
			}
		}
		else
		{
			this.bEnableCreateGame = true;
		}
	}

	/// <summary>
	/// Resume action that performs the same join as the direct path.
	/// </summary>
	private void JoinLobbyAfterProfileCreate()
	{
		global::Steam.User.JoinLobby(this.gameStartup.iLobbyToJoin);
	}

	private void ConnectToIPAfterProfileCreate()
	{
		GameServerInfo gameServerInfo = new GameServerInfo();
		gameServerInfo.SetValue(GameInfoString.IP, this.gameStartup.sIPToConnect);
		gameServerInfo.SetValue(GameInfoInt.Port, this.gameStartup.iPortToConnect);
		if (this.gameStartup.sPasswordToConnect != null)
		{
			gameServerInfo.SavePassword(this.gameStartup.sPasswordToConnect);
		}
		ConnectionManager.Instance.Connect(gameServerInfo);
	}
}
