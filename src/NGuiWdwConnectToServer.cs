/*
 * Runs the connect-to-server window. Awake looks up the window's child transforms and makes this
 * object the click delegate of each button it finds, so every click arrives at NGuiButtonOnClick,
 * which picks an action by comparing the clicked transform with the stored fields. OnOpen and
 * OnClose fill the IP and port inputs and add or remove this object as a GamePrefs listener. While
 * it is registered, OnGamePrefChanged keeps ConnectionManager's LastGameServerInfo in step with
 * the inputs. A connect passes through an optional password dialog and an anti-cheat check in
 * connectToServer before the window closes and LastGameServerInfo goes to
 * ConnectionManager.Connect.
 */
using System;
using UnityEngine;


public class NGuiWdwConnectToServer : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
	protected void Awake()
	{
		// The cast yields null if the scene holds no GUIWindowManager, and later Close and Open
		// calls depend on this reference.
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		// The logo is hidden in OnOpen and shown again in OnClose.
		this.mainLogo = GameObject.Find("UI_Main/MainMenu_LOGO").transform;
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);
		this.passwordWindow = window.Find("DlgPassword");
		this.eacWindow = window.Find("DlgEacWarning");
		// Unity's implicit bool on Transform lets a missing child just leave that button without a
		// click delegate instead of throwing.
		if (this.eacWindow != null)
		{
			this.eacDontAskAgainButton = this.eacWindow.FindChild("DontAskAgain_Button");
			if (this.eacDontAskAgainButton)
			{
				this.eacDontAskAgainButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			}
		}
		this.passwordWindowOkButton = this.passwordWindow.FindInChilds("DontAskAgain_Button");
		if (this.passwordWindowOkButton)
		{
			this.passwordWindowOkButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.passwordWindowCancelButton = window.FindInChilds("Cancel_Button");
		if (this.passwordWindowCancelButton)
		{
			this.passwordWindowCancelButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.connectToServerButton = window.Find("Connect_Button");
		if (this.connectToServerButton)
		{
			this.connectToServerButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.backButton = window.Find("ButtonBack");
		if (this.backButton)
		{
			this.backButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.switchServerListViewButton = window.Find("SwitchList");
		if (this.switchServerListViewButton)
		{
			this.switchServerListViewButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			// The text of this label doubles as the record of which list is showing, and
			// NGuiButtonOnClick reads it on every click.
			this.switchServerListViewButtonLabel = this.switchServerListViewButton.FindChild("LabelSwitchList").GetComponent<UILabel>();
		}
		this.refreshButton = window.Find("RefreshButton");
		if (this.refreshButton)
		{
			this.refreshButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.prevPageButton = window.Find("FallbackButton");
		if (this.prevPageButton)
		{
			this.prevPageButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.firstPageButton = window.Find("FirstButton");
		if (this.firstPageButton)
		{
			this.firstPageButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.nextPageButton = window.Find("AdvanceButton");
		if (this.nextPageButton)
		{
			this.nextPageButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.lastPageButton = window.Find("LastButton");
		if (this.lastPageButton)
		{
			this.lastPageButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.favouriteButton = window.Find("FavoriteButton");
		if (this.favouriteButton)
		{
			this.favouriteButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.searchButton = window.Find("SearchButton");
		if (this.searchButton)
		{
			this.searchButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		// These lookups have no null check, so a missing child makes Awake throw at GetComponent.
		this.serverListViewLabel = window.Find("LabelWindowTypeName").GetComponent<UILabel>();
		this.officalServerListView = window.Find("ServerFilteringResults");
		this.customServerListView = window.Find("CustomServerList");
		this.serverIpInput = window.Find("InputServerIP").GetComponent<UIInput>();
		this.serverPortInput = window.Find("InputServerPort").GetComponent<UIInput>();
		this.passwordInput = window.FindInChilds("InputPassword").GetComponent<UIInput>();
		this.serverNameInput = window.Find("InputServerName").GetComponent<UIInput>();
		// ShowPasswordWindow shows one of these two panels and hides the other.
		this.eacWarningWindow = window.FindInChilds("ContentBg");
		this.passwordWarningWindow = window.FindInChilds("ContentExtraBg");
	}

	protected void OnOpen()
	{
		this.mainLogo.gameObject.SetActive(false);
		GamePrefs.AddChangeListener(this);
		// A server picked earlier wins over the saved prefs, so reopening the window shows that
		// server's IP and port.
		if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo == null)
		{
			this.serverIpInput.value = GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP);
			this.serverPortInput.value = GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort).ToString();
		}
		else
		{
			this.serverIpInput.value = SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoString.IP);
			this.serverPortInput.value = SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoInt.Port).ToString();
		}
		// Called after the inputs are filled, so the Connect button's visibility matches the IP
		// text.
		this.RefreshConnectButton();
	}

	protected void OnClose()
	{
		this.mainLogo.gameObject.SetActive(true);
		GamePrefs.RemoveChangeListener(this);
		int port = 0;
		// The port is written back only when the text parses; for example "abc" leaves the saved
		// pref as it was, and the IP is not written back here.
		if (int.TryParse(this.serverPortInput.value, out port))
		{
			GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, port);
		}
	}

	/// <summary>
	/// GamePrefs calls this for any pref change while the window is open. When no server info
	/// exists, or its ToString is empty, it builds a new one that is not password protected from
	/// the inputs, with port 0 if the port text does not parse. An IP change that differs from the
	/// stored IP then replaces the info with one holding only the IP. A port change that differs
	/// updates only the port.
	/// </summary>
	public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
	{
		int port = 0;
		bool portParsed = int.TryParse(this.serverPortInput.value, out port);
		if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo == null || SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.ToString().Length == 0)
		{
			this.RefreshConnectButton();
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo = new GameServerInfo();
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SetValue(GameInfoBool.IsPasswordProtected, false);
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SetValue(GameInfoString.IP, this.serverIpInput.value);
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SetValue(GameInfoInt.Port, port);
		}
		// After the block above, LastGameServerInfo is non-null, so the GetValue calls here have
		// an object to read.
		if (_gamePrefEnum == EnumGamePrefs.ConnectToServerIP && this.serverIpInput.value != SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoString.IP))
		{
			this.RefreshConnectButton();
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo = new GameServerInfo();
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SetValue(GameInfoBool.IsPasswordProtected, false);
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SetValue(GameInfoString.IP, this.serverIpInput.value);
		}
		else if (_gamePrefEnum == EnumGamePrefs.ConnectToServerPort && this.serverPortInput.value != SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoInt.Port).ToString())
		{
			// Only the port is replaced, so the stored IP and password flag stay as they were.
			this.RefreshConnectButton();
			SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SetValue(GameInfoInt.Port, port);
		}
	}

	private void RefreshConnectButton()
	{
		bool active = true;
		// Only the IP is checked: an empty IP hides the Connect button, and any port text, even
		// unparsable, leaves it visible.
		active &= (this.serverIpInput.value.Length != 0);
		this.connectToServerButton.gameObject.SetActive(active);
	}

	/// <summary>
	/// badPassword true shows passwordWarningWindow and hides eacWarningWindow, and false does the
	/// reverse; then the dialog opens with focus on the password input.
	/// </summary>
	public void ShowPasswordWindow(bool badPassword)
	{
		if (badPassword)
		{
			this.eacWarningWindow.gameObject.SetActive(false);
			this.passwordWarningWindow.gameObject.SetActive(true);
		}
		else
		{
			this.eacWarningWindow.gameObject.SetActive(true);
			this.passwordWarningWindow.gameObject.SetActive(false);
		}
		this.passwordWindow.gameObject.SetActive(true);
		this.passwordInput.isSelected = true;
	}

	protected void connectToServer()
	{
		// If the server reports EAC enabled but the local anti-cheat client is off, the warning
		// window opens and the method returns, leaving this window open and not connecting.
		if (!SingletonMonoBehaviour<EACClient>.Instance.IsAntiCheatEnabled() && SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoBool.EACEnabled))
		{
			this.eacWindow.gameObject.SetActive(true);
			return;
		}
		this.windowManager.Close(EnumNGUIWindow.ConnectToServer.ToString());
		SingletonMonoBehaviour<ConnectionManager>.Instance.Connect(SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo);
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		// When the label offers "Custom Server List", the official view is the one showing, so
		// paging, refresh, search and favourite act on the official list, and otherwise on the
		// custom list.
		if (this.switchServerListViewButtonLabel.text == "Custom Server List")
		{
			this.activeServerList = this.officalServerListView.gameObject.GetComponent<MonoGameBrowserServerList>();
		}
		else
		{
			this.activeServerList = this.customServerListView.gameObject.GetComponent<MonoGameBrowserServerList>();
		}
		// Checking activeSelf means a click does nothing while the button is hidden for an empty
		// IP.
		if (this.connectToServerButton.gameObject.activeSelf && _t == this.connectToServerButton)
		{
			GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, this.serverIpInput.value);
			int portValue = 0;
			if (int.TryParse(this.serverPortInput.value, out portValue))
			{
				GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, portValue);
			}
			// For a password-protected server the connect is deferred: a cached password is put
			// into the input and the dialog opens, and the OK branch below does the actual
			// connect.
			if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo != null && SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoBool.IsPasswordProtected))
			{
				if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.IsPasswordCached())
				{
					this.passwordInput.value = SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetPassword();
				}
				this.ShowPasswordWindow(false);
			}
			else
			{
				this.connectToServer();
			}
		}
		else if (_t == this.passwordWindowOkButton)
		{
			if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo != null)
			{
				// The typed password is stored on LastGameServerInfo before connectToServer passes
				// that same object to Connect.
				SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SavePassword(this.passwordInput.value);
			}
			this.passwordWindow.gameObject.SetActive(false);
			this.connectToServer();
			// The input is cleared after the connect call so the next dialog starts empty unless a
			// cached password fills it.
			this.passwordInput.value = string.Empty;
		}
		else if (_t == this.passwordWindowCancelButton)
		{
			this.passwordInput.value = string.Empty;
			this.passwordWindow.gameObject.SetActive(false);
		}
		else if (_t == this.backButton)
		{
			// Going back resets to the official view and its label, so the next visit starts from
			// the official list.
			this.activeServerList.RefreshButtonEnable();
			this.officalServerListView.gameObject.SetActive(true);
			this.customServerListView.gameObject.SetActive(false);
			this.switchServerListViewButtonLabel.text = "Custom Server List";
			this.windowManager.Close(EnumNGUIWindow.ConnectToServer.ToString());
			this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
		}
		else if (_t == this.switchServerListViewButton)
		{
			if (this.switchServerListViewButtonLabel.text == "Custom Server List")
			{
				// Both branches call RefreshButtonEnable on the official list, whichever view is
				// being left.
				this.officalServerListView.GetComponent<MonoGameBrowserServerList>().RefreshButtonEnable();
				this.serverListViewLabel.text = "Server List";
				this.officalServerListView.gameObject.SetActive(false);
				this.customServerListView.gameObject.SetActive(true);
				// The custom list is refreshed each time it is shown, while the official list is
				// repopulated with PopulateServerListView.
				this.customServerListView.GetComponent<MonoGameBrowserServerList>().RefreshServerList();
				this.switchServerListViewButtonLabel.text = "Official Server List";
			}
			else
			{
				this.officalServerListView.GetComponent<MonoGameBrowserServerList>().RefreshButtonEnable();
				this.serverListViewLabel.text = "Server List";
				this.officalServerListView.gameObject.SetActive(true);
				this.officalServerListView.GetComponent<MonoGameBrowserServerList>().PopulateServerListView();
				this.customServerListView.gameObject.SetActive(false);
				this.switchServerListViewButtonLabel.text = "Custom Server List";
			}
		}
		else if (_t == this.refreshButton)
		{
			// The search text is cleared so the refreshed list is not shown as if still filtered.
			this.serverNameInput.value = string.Empty;
			this.activeServerList.RefreshServerList();
		}
		else if (_t == this.nextPageButton)
		{
			// Pages count from zero; with TotalPageCount 3 the pages are 0 to 2, and Next stops at
			// 2.
			if (this.activeServerList.CurrentPage < this.activeServerList.TotalPageCount - 1)
			{
				this.activeServerList.CurrentPage++;
			}
		}
		else if (_t == this.prevPageButton)
		{
			if (this.activeServerList.CurrentPage > 0)
			{
				this.activeServerList.CurrentPage--;
			}
		}
		else if (_t == this.firstPageButton)
		{
			this.activeServerList.CurrentPage = 0;
		}
		else if (_t == this.lastPageButton)
		{
			// With TotalPageCount 0 this assigns -1.
			this.activeServerList.CurrentPage = this.activeServerList.TotalPageCount - 1;
		}
		else if (_t == this.favouriteButton)
		{
			int port = 0;
			// The parse result is ignored, so unparsable port text gives port 0 and a GameName
			// ending in ":0".
			int.TryParse(this.serverPortInput.value, out port);
			GameServerInfo gameServerInfo = new GameServerInfo();
			gameServerInfo.SetValue(GameInfoString.IP, this.serverIpInput.value);
			gameServerInfo.SetValue(GameInfoInt.Port, port);
			// GameName is the IP text, a colon and the port, e.g. port 26900 gives a name ending
			// in ":26900".
			gameServerInfo.SetValue(GameInfoString.GameName, gameServerInfo.GetValue(GameInfoString.IP) + ":" + gameServerInfo.GetValue(GameInfoInt.Port));
			gameServerInfo.SetValue(GameInfoString.GameHost, "custom");
			this.activeServerList.SaveServerAsFavorite(gameServerInfo);
			this.activeServerList.RefreshServerList();
		}
		else if (_t == this.searchButton)
		{
			// The filter uses the server-name input, and the refresh button clears that input.
			this.activeServerList.FilterGameServers(this.serverNameInput.value);
		}
		else if (_t == this.eacDontAskAgainButton)
		{
			// This branch only hides the warning window and stores no setting.
			this.eacWindow.gameObject.SetActive(false);
		}
	}

	private GUIWindowManager windowManager;

	private Transform connectToServerButton;

	private Transform backButton;

	private Transform switchServerListViewButton;

	private Transform refreshButton;

	private Transform favouriteButton;

	private Transform nextPageButton;

	private Transform prevPageButton;

	private Transform searchButton;

	private Transform firstPageButton;

	private Transform lastPageButton;

	private Transform eacDontAskAgainButton;

	private Transform passwordWindowOkButton;

	private Transform passwordWindowCancelButton;

	/// <summary>
	/// Its text, "Custom Server List" or "Official Server List", is the state that decides which
	/// list is active.
	/// </summary>
	private UILabel switchServerListViewButtonLabel;

	private UILabel serverListViewLabel;

	private Transform officalServerListView;

	private Transform customServerListView;

	private Transform passwordWindow;

	private Transform eacWindow;

	private UIInput serverIpInput;

	private UIInput serverPortInput;

	private UIInput passwordInput;

	private UIInput serverNameInput;

	private Transform passwordWarningWindow;

	private Transform eacWarningWindow;

	/// <summary>
	/// Although public, it is overwritten in Awake by the lookup of "UI_Main/MainMenu_LOGO".
	/// </summary>
	public Transform mainLogo;

	/// <summary>
	/// Reassigned at the start of every click from the switch label, so it is null until the first
	/// click.
	/// </summary>
	private MonoGameBrowserServerList activeServerList;
}
