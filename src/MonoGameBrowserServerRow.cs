/*
 * Shows one server in a pooled browser row and handles selecting and joining it. The list calls
 * SetGameInfo to fill the labels and icon colours, or HideGameInfo to blank the row. The active
 * flag drives Update, which clears the labels of inactive rows, and LateUpdate, which highlights
 * the row whose server matches the shared last-clicked server. A click copies the server's IP and
 * port into the connect window and game prefs, then requests details from the Steam client; a
 * double click does the same and presses the connect button.
 */
using System.Collections;
using UnityEngine;

public partial class MonoGameBrowserServerRow : MonoBehaviour
{

    /// <summary>
    /// Set by SetGameInfo; OnClick and OnDoubleClick do nothing while it is null.
    /// </summary>
    public GameServerInfo gameServerInfo;

    // NGUI Labels for the row
    public UILabel lblCurrentPlayers;

    public UILabel lblGameMode;
    public UILabel lblGameName;
    public UILabel lblLevelName;
    public UILabel lblMaxPlayers;
    public UILabel lblCountryCode;
    public UILabel lblPlayerName;

    public UITexture texLock;
    public UITexture texStar;
    public UISprite sprVAC;

    private UISprite selectedBackground;
    private UIInput serverAddress;
    private UIInput serverPort;
    private UIGrid rowGrid;
    /// <summary>
    /// Static, so all rows share one selection and LateUpdate highlights only the rows showing that
    /// server.
    /// </summary>
    private static GameServerInfo lastClickedServerInfo;

    /// <summary>
    /// True after SetGameInfo and false after HideGameInfo; Update and LateUpdate read it every
    /// frame.
    /// </summary>
    private bool active = false;

    #region Unity Callbacks
    public void SetGameInfo(GameServerInfo gameServerInfo)
    {
        this.gameServerInfo = gameServerInfo;

        active = true;

        //Loads the data into the ui labels
        lblGameName.text = gameServerInfo.GetValue(GameInfoString.GameName);
        lblPlayerName.text = gameServerInfo.GetValue(GameInfoString.GameHost);
        lblGameMode.text = gameServerInfo.GetValue(GameInfoString.GameMode);
        lblLevelName.text = gameServerInfo.GetValue(GameInfoString.LevelName);        
        lblMaxPlayers.text = gameServerInfo.GetValue(GameInfoInt.MaxPlayers).ToString();
        lblCurrentPlayers.text = gameServerInfo.GetValue(GameInfoInt.CurrentPlayers).ToString();
        lblCountryCode.text = gameServerInfo.GetValue(GameInfoString.CountryCode);

        //Loads the favorite star item and then the password item
        if (gameServerInfo.IsFavorite)
        {
            // A yellow star marks a favorite; the lock and EAC icons below are white when their
            // flag is set and grey otherwise.
            texStar.color = Color.yellow;
        }
        else
        {
            texStar.color = Color.gray;
        }

        if (gameServerInfo.GetValue(GameInfoBool.IsPasswordProtected))
        {
            texLock.color = Color.white;
        }
        else
        {
            texLock.color = Color.gray;
        }

        if (gameServerInfo.GetValue(GameInfoBool.EACEnabled))
        {
            sprVAC.color = Color.white;
        }
        else
        {
            sprVAC.color = Color.gray;
        }

        //Enables the row
        EnableChildren();
    }

    public void HideGameInfo()
    {
        active = false;
        // Removes any pending details handler so a hidden row does not act on a late result.
        Steam.Masterserver.Client.GameServerDetailsEvent -= GameInfoResult;
        DisableChildren();
    }

    protected IEnumerator RefreshLater()
    {
        // Waits until the end of the frame before activating and laying out rowGrid.
        yield return new WaitForEndOfFrame();
        rowGrid.gameObject.SetActive(true);
        rowGrid.Reposition();
        
    }

    protected void OnClick()
    {
        if (gameServerInfo == null)
            return;

        Transform wdwSteamServerBrowser = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);

        serverAddress = wdwSteamServerBrowser.Find("AddressTable/InputAddress/InputAddress").GetComponent<UIInput>();
        serverPort = wdwSteamServerBrowser.Find("AddressTable/InputPort/InputPort").GetComponent<UIInput>();

        serverAddress.value = gameServerInfo.GetValue(GameInfoString.IP);
        serverPort.value = gameServerInfo.GetValue(GameInfoInt.Port).ToString();
        

        GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, gameServerInfo.GetValue(GameInfoString.IP));
        GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, gameServerInfo.GetValue(GameInfoInt.Port));

        lastClickedServerInfo = gameServerInfo;
        ConnectionManager.Instance.LastGameServerInfo = lastClickedServerInfo;

        // Unsubscribing first keeps a single handler even after repeated clicks, so one result
        // triggers one GameInfoResult.
        Steam.Masterserver.Client.GameServerDetailsEvent -= GameInfoResult;
        Steam.Masterserver.Client.GameServerDetailsEvent += GameInfoResult;
        Steam.Masterserver.Client.GetGameServerInfo(gameServerInfo);

        // LateUpdate also sets this colour each frame from the shared selection;
        // selectedBackground is assigned in Start, so Start must have run before a click.
        selectedBackground.color = Color.white;
    }

    protected void GameInfoResult(GameServerInfo info,bool success)
    {
        // One-shot: the handler removes itself before acting on the result.
        Steam.Masterserver.Client.GameServerDetailsEvent -= GameInfoResult;

        if (success)
        {
            ShowDetailedInfo();
        }
        else
        {
            Log.Out("FAILED Recieving Game Info");
        }
    }

    protected void OnDoubleClick()
    {
        if (gameServerInfo == null)
            return;

        Transform wdwSteamServerBrowser = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);

        serverAddress = wdwSteamServerBrowser.Find("AddressTable/InputAddress/InputAddress").GetComponent<UIInput>();
        serverPort = wdwSteamServerBrowser.Find("AddressTable/InputPort/InputPort").GetComponent<UIInput>();

        serverAddress.value = gameServerInfo.GetValue(GameInfoString.IP);
        serverPort.value = gameServerInfo.GetValue(GameInfoInt.Port).ToString();

        GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, gameServerInfo.GetValue(GameInfoString.IP));
        GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, gameServerInfo.GetValue(GameInfoInt.Port));

        lastClickedServerInfo = gameServerInfo;
        ConnectionManager.Instance.LastGameServerInfo = lastClickedServerInfo;

        selectedBackground.color = Color.white;

        // Invokes the connect window's click handler as if its BtnConnect child had been pressed,
        // using the address and port just set.
        wdwSteamServerBrowser.gameObject.GetComponent<NGuiWdwConnectToServer>().NGuiButtonOnClick(wdwSteamServerBrowser.FindChild("BtnConnect"));
    }

    protected void Start()
    {
        selectedBackground = transform.FindChild("sprButtonSelectedBackground").gameObject.GetComponent<UISprite>();
    }

    protected void OnDestroy()
    {
        // Unsubscribes so the Steam client holds no handler on a destroyed row.
        Steam.Masterserver.Client.GameServerDetailsEvent -= GameInfoResult;
    }

    protected void Update()
    {
        // Inactive rows have their labels blanked every frame, on top of DisableChildren in
        // HideGameInfo.
        if (!active)
        {
            lblGameName.text = string.Empty;
            lblPlayerName.text = string.Empty;
            lblGameMode.text = string.Empty;
            lblLevelName.text = string.Empty;
            lblMaxPlayers.text = string.Empty;
            lblCurrentPlayers.text = string.Empty; 
            lblCountryCode.text = string.Empty;
        }
    }
    #endregion

    #region Update Selection and Row
    protected void LateUpdate()
    {
        //If the control is active
        if(active && gameServerInfo != null && lastClickedServerInfo != null)
        {
            //if the hash codes are same , change the color
            if (gameServerInfo.GetHashCode() == lastClickedServerInfo.GetHashCode())
            {
                selectedBackground.color = Color.white;
            }
            else
            {
                selectedBackground.color = Color.gray;
            }
        }
        else
        {
            selectedBackground.color = Color.gray;
        }
    }
    #endregion
}
