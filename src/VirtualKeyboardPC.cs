/*
 * Shows Steam's gamepad text input and hands the result back through a callback. Open stores the
 * caller's callback and asks SteamUtils to show a normal, single-line input of up to 200
 * characters. When Steam reports the dialog dismissed, the registered handler reads the entered
 * text and passes on the submitted flag and the text. Only one pending callback is kept, so a
 * second Open before dismissal replaces the first.
 */
using Steamworks;
using System;
using UnityEngine;

public class VirtualKeyboardPC : VirtualKeyboard
{
    private Callback<GamepadTextInputDismissed_t> m_GamepadTextInputDismissed;

    private static VirtualKeyboardPC m_instance;

    public static VirtualKeyboardPC Instance
    {
        get { return m_instance; }
        private set { m_instance = value; }
    }

    public static VirtualKeyboardPC Create()
    {
        if (Instance != null)
        {
            throw new Exception("Tried to create new singleton when one already existed.");
        }

        Instance = new VirtualKeyboardPC();
        return Instance;
    }

    public static void Destroy()
    {
        if (Instance == null)
        {
            throw new Exception("Tried to destroy singleton when none existed.");
        }

        // Disposing the registration stops Steam from calling into the discarded instance.
        if (Instance.m_GamepadTextInputDismissed != null)
        {
            Instance.m_GamepadTextInputDismissed.Dispose();
            Instance.m_GamepadTextInputDismissed = null;
        }

        Instance = null;
    }

    private VirtualKeyboardPC()
    {
        if( null == m_GamepadTextInputDismissed )
        {
            m_GamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(GamePadTextInputDismissed_Callback);
        }
    }

    private Action<bool, string> m_textReceivedCallback;

    public void Open(string _title, string _defaultText, Action<bool, string> _onTextRecieved, UIInput.InputType _mode = UIInput.InputType.Standard)
    {
        m_textReceivedCallback = _onTextRecieved;

        Log.Out("Calling Show gamepad text input: " + SteamUtils.ShowGamepadTextInput(EGamepadTextInputMode.k_EGamepadTextInputModeNormal, EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine, _title, 200, _defaultText));
    }


    protected void GamePadTextInputDismissed_Callback(GamepadTextInputDismissed_t _result)
    {
        // The callback is taken and cleared before it is invoked, so a handler that calls Open
        // again installs a new callback that is not wiped afterward.
        Action<bool, string> textReceived = m_textReceivedCallback;
        m_textReceivedCallback = null;
        string enteredText;
        // The buffer size passed is one more than the reported length, which leaves room for a
        // terminator.
        bool recievedTextResult = SteamUtils.GetEnteredGamepadTextInput(out enteredText, SteamUtils.GetEnteredGamepadTextLength() + 1);
        Log.Out("Recieved text result: " + recievedTextResult + " Submitted: " + _result.m_bSubmitted + " with value: " + enteredText);

        // If no Open is pending, the text is only read and logged.
        if (textReceived != null)
        {
            textReceived(_result.m_bSubmitted, enteredText);
        }
    }

}
