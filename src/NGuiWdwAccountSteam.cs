/*
 * Shows the last sign-in result when the window is enabled and handles its two buttons. Retry
 * starts a new sign-in, and its callback, onLoginDone, shows the returned message; on success it
 * swaps this window for the title menu. Quit ends the application. Awake must run before any
 * click, since it finds the label and buttons and registers this object as their click delegate.
 */
using UnityEngine;

/// <summary>
/// The account window: shows why signing in to the platform failed (sLoginResult, set by the
/// login check), lets the player try again, or quit.
/// </summary>
public class NGuiWdwAccountSteam : MonoBehaviour, INGuiButtonOnClick
{
	/// <summary>
	/// Static, so text set before this window exists is shown the next time it is enabled.
	/// </summary>
	public static string sLoginResult = string.Empty;

	private GUIWindowManager windowManager;

	private UILabel lblResult;

	private Transform btnRetry;

	private Transform btnQuit;

	protected void Awake()
	{
		windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.AccountSteam);
		lblResult = window.Find("lbl_Result").GetComponent<UILabel>();
		btnRetry = window.Find("btn_Retry");
		btnRetry.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		btnQuit = window.Find("btn_Quit");
		btnQuit.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
	}

	protected void OnEnable()
	{
		lblResult.text = sLoginResult;
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == btnRetry)
		{
			// Every retry reports back through onLoginDone, whose message replaces the label
			// whatever the result.
			Steam.User.LoginToSteam(new LoginUserCallback(onLoginDone));
		}
		else if (_t == btnQuit)
		{
			Application.Quit();
		}
	}

	private void onLoginDone(string _playerName, Steam.EInitResult _result, string _message)
	{
		sLoginResult = _message;
		lblResult.text = sLoginResult;
		if (_result == Steam.EInitResult.Ok)
		{
			windowManager.Close(EnumNGUIWindow.AccountSteam.ToString());
			windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
		}
	}
}
