/*
 * Password prompt window. A caller configures it with SetPasswordWindow, passing submit and cancel
 * callbacks and the text to show. A button click closes the window, then passes the entered text
 * to the submit callback or invokes cancel. The input field is cleared on either choice.
 */
using System;
using UnityEngine;

public class NGuiWdwServerPassword : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager guiWindowManager; // cached reference

    // hierarchy references
    private Transform okButton;
    private Transform cancelButton;
    private Transform IncorrectPasswordLabel, InputPasswordLabel;

    private UIInput uiInput;
    /// <summary>
    /// SetPasswordWindow must run before a click, because the click handler calls these delegates
    /// directly.
    /// </summary>
    private Action<string> OnSubmitDelegate;
    private Action OnCancelDelegate;

    protected void Awake ()
	{
        guiWindowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));

        okButton = transform.Find("primaryButton");
        okButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        cancelButton = transform.Find("secondaryButton");
        cancelButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        // Two alternative labels; SetPasswordWindow makes exactly one of them active.
        IncorrectPasswordLabel = this.transform.Find("label_de");
        InputPasswordLabel = this.transform.Find("label_am");
        uiInput = this.transform.Find("InputField").GetComponent<UIInput>();
	}

	public void NGuiButtonOnClick ( Transform _t )
	{
        // The window is closed before either callback runs, so each callback runs with this window
        // already closed.
        guiWindowManager.Close(EnumNGUIWindow.ServerPassword.ToString());

        if (_t == okButton)
        {
            string password = uiInput.value;
            // The text is read before clearing, so the field starts empty next time unless
            // SetPasswordWindow refills it.
            uiInput.value = string.Empty;
            OnSubmitDelegate(password);
        }
        else if (_t == cancelButton)
        {
            uiInput.value = string.Empty;
            OnCancelDelegate();
        }
    }

    public void SetPasswordWindow( bool _badPassword, string _currentPwd, Action<string> _onSubmitDelegate, Action _onCancelDelegate )
    {
        OnSubmitDelegate = _onSubmitDelegate;
        OnCancelDelegate = _onCancelDelegate;
      
        // _badPassword decides which of the two labels is shown.
        if( _badPassword )
        {
            IncorrectPasswordLabel.gameObject.SetActive(true);
            InputPasswordLabel.gameObject.SetActive(false);
        }
        else
        {
            IncorrectPasswordLabel.gameObject.SetActive(false);
            InputPasswordLabel.gameObject.SetActive(true);
		}
        // Prefills the field with the current password and gives it input focus.
        uiInput.value = _currentPwd;
		uiInput.isSelected = true;
    }
}
