/*
 * Opens a virtual keyboard whose callback receives a bool and the text; the mode defaults to
 * Standard.
 */
using System;

public interface VirtualKeyboard
{
  void Open(string _title, string _defaultText, Action<bool, string> _onTextRecieved, UIInput.InputType _mode = UIInput.InputType.Standard);
}
