/*
 * Runs the title menu window. On wake it finds the menu's buttons under the TitleMenu window and
 * registers itself as their click delegate. Each time it is enabled it shows the background and
 * logo, hides the load button while Steam is offline, and shows any pending global message once. A
 * click closes the title menu and opens the matching window. The new game, continue and load
 * buttons first need a selected profile; when there is none, they go through the player options
 * window with a callback that later opens the intended window.
 */
using System;
using UnityEngine;

public class NGuiWdwTitleMenu : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;

    public static EnumNGUIWindow ReturnToWindow;

    private Transform btnStartGame;
    private Transform btnContinueGame;
    private Transform btnLoadGame;
    private Transform btnQuitGame;
    private Transform btnCreateWorld;
    private Transform btnCredits;
    private Transform btnOptions;

    public GameObject Logo;

    public NGuiWdwTitleMenu()
    {
    }

    protected void Awake()
    {
        // Found by type in Awake; OnEnable and the click handler both use it, which works because
        // Unity calls Awake before the first OnEnable.
        this.windowManager = UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager)) as GUIWindowManager;
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.TitleMenu);
        // Each button is looked up by its child name and gets this component as its click
        // delegate, so NGuiButtonOnClick receives the clicked transform and compares it with these
        // fields.
        this.btnStartGame = window.Find("BTN_NewGame").transform;
        if (this.btnStartGame != null)
        {
            this.btnStartGame.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnContinueGame = window.Find("BTN_ContinueGame").transform;
        if (this.btnContinueGame != null)
        {
            this.btnContinueGame.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnLoadGame = window.Find("BTN_LoadGame").transform;
        if (this.btnLoadGame != null)
        {
            this.btnLoadGame.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnCreateWorld = window.Find("BTN_CreateWorld").transform;
        if (this.btnCreateWorld != null)
        {
            this.btnCreateWorld.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnQuitGame = window.Find("BTN_QuitGame").transform;
        if (this.btnQuitGame != null)
        {
            this.btnQuitGame.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnCredits = window.Find("BTN_Credits").transform;
        if (this.btnCredits != null)
        {
            this.btnCredits.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnOptions = window.Find("BTN_Options").transform;
        if (this.btnOptions != null)
        {
            this.btnOptions.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        return;
    }

    protected void OnEnable()
    {
        // Load game leads to the server connection window, so the button is hidden whenever the
        // Steam API status is OFFLINE; this is checked again on every enable.
        this.btnLoadGame.gameObject.SetActive(Steam.ApiStatus != Steam.EInitResult.OFFLINE);
        NGUIWindowManager.Instance.Show(EnumNGUIWindow.MainMenuBackground, true);
        // The global message is shown only once: it is read and then reset to an empty string, so
        // the next enable finds nothing to show.
        string s = GameStats.GetString(EnumGameStats.GlobalMessageToShow);
        GameStats.Set(EnumGameStats.GlobalMessageToShow, string.Empty);
        // A null or empty message opens no box.
        if (s != null && s.Length > 0)
        {
            GUIWindowMessageBox messageBox = (GUIWindowMessageBox)this.windowManager.GetWindow(GUIWindowMessageBox.ID);
            messageBox.message = s;
            this.windowManager.Open(messageBox, true, false, true);
        }
        this.Logo.SetActive(true);
        return;
    }

    protected void OnDisable()
    {
        // The logo is only visible while the menu component is enabled.
        this.Logo.SetActive(false);
        return;
    }

    /// <summary>
    /// Dispatches on which registered button transform was clicked; a transform matching none of
    /// them falls through every branch and does nothing.
    /// </summary>
    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == this.btnStartGame)
        {
            ProfileSDF profileSDF = new ProfileSDF();
            // An empty selected-profile name means no profile is chosen yet. openNewGame is stored
            // as the resume action and the player options window opens instead, so the player sets
            // up a profile before reaching the new game window.
            if (profileSDF.GetSelectedProfile().Length == 0)
            {
                NGuiWdwOptionsPlayer.ProfileCreatedAction = new NGuiWdwOptionsPlayer.ResumeUIAction(this.openNewGame);
                this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
                this.windowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
            }
            else
            {
                this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
                this.windowManager.Open(EnumNGUIWindow.NewGame.ToString(), true, false, true);
            }
        }
        else if (_t == this.btnContinueGame)
        {
            ProfileSDF profileSDF2 = new ProfileSDF();
            if (profileSDF2.GetSelectedProfile().Length == 0)
            {
                // Same profile check as new game, but resuming to the continue window.
                NGuiWdwOptionsPlayer.ProfileCreatedAction = new NGuiWdwOptionsPlayer.ResumeUIAction(this.openContinueGame);
                this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
                this.windowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
            }
            else
            {
                this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
                this.windowManager.Open(EnumNGUIWindow.ContinueGame.ToString(), true, false, true);
            }
        }
        else if (_t == this.btnLoadGame)
        {
            ProfileSDF profileSDF3 = new ProfileSDF();
            if (profileSDF3.GetSelectedProfile().Length == 0)
            {
                // Same profile check, resuming to the server connection window.
                NGuiWdwOptionsPlayer.ProfileCreatedAction = new NGuiWdwOptionsPlayer.ResumeUIAction(this.openConnectToServer);
                this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
                this.windowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
            }
            else
            {
                this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
                this.windowManager.Open(EnumNGUIWindow.ConnectToServer.ToString(), true, false, true);
            }
        }
        else if (_t == this.btnCreateWorld)
        {
            // World creation, credits and options need no profile and open directly.
            this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
            this.windowManager.Open(EnumNGUIWindow.CreateWorld.ToString(), true, false, true);
        }
        else if (_t == this.btnCredits)
        {
            this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
            this.windowManager.Open(EnumNGUIWindow.Credits.ToString(), true, false, true);
        }
        else if (_t == this.btnOptions)
        {
            this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
            this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
        }
        else if (_t == this.btnQuitGame)
        {
            // Application.Quit only ends a built player; it has no effect in the Unity editor.
            Application.Quit();
        }
    }

    /// <summary>
    /// The resume actions only open the target window, because the title menu was already closed
    /// when the profile step began.
    /// </summary>
    private void openNewGame()
    {
        this.windowManager.Open(EnumNGUIWindow.NewGame.ToString(), true, false, true);
        return;
    }

    private void openContinueGame()
    {
        this.windowManager.Open(EnumNGUIWindow.ContinueGame.ToString(), true, false, true);
        return;
    }

    private void openConnectToServer()
    {
        this.windowManager.Open(EnumNGUIWindow.ConnectToServer.ToString(), true, false, true);
        return;
    }
}
