/*
 * Copies a text field's value on every change into the game preference whose enum name is
 * gamePrefEnumStr, and sends OnClick to btnStart on submit. The name is parsed again on each call.
 * An empty name turns saving off, and PlayerPassword is never written here.
 */
using System;
using UnityEngine;

public class NGuiEdtGamePref : MonoBehaviour
{
	public Transform btnStart;

	public string gamePrefEnumStr;

	protected void Start()
	{
		// Submit and change are hooked separately, so pressing Enter both saves the current text
		// through onChange history and triggers the start button.
		EventDelegate.Add(base.GetComponent<UIInput>().onSubmit, new EventDelegate.Callback(this.AutoClick));
		EventDelegate.Add(base.GetComponent<UIInput>().onChange, new EventDelegate.Callback(this.OnInputDelegate));
	}

	protected void OnInputDelegate()
	{
		this.OnInput(UIInput.current.value);
	}

	protected void OnInput(string input)
	{
		if (this.gamePrefEnumStr == null || this.gamePrefEnumStr.Length == 0)
		{
			return;
		}
		string value = base.GetComponent<UIInput>().value;
		EnumGamePrefs gamePref = (EnumGamePrefs)((int)Enum.Parse(typeof(EnumGamePrefs), this.gamePrefEnumStr));
		// The password stays in the field but is not passed to GamePrefs.
		if (gamePref == EnumGamePrefs.PlayerPassword)
		{
			return;
		}
		GamePrefs.Set(gamePref, value);
	}

	protected void AutoClick()
	{
		if (this.btnStart)
		{
			this.btnStart.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Receives pasted text, shows it in the field and saves it under the same rules as typed
	/// input.
	/// </summary>
	protected void PastedInput(string pastedInput)
	{
		if (this.gamePrefEnumStr == null || this.gamePrefEnumStr.Length == 0)
		{
			return;
		}
		base.GetComponent<UIInput>().value = pastedInput;
		EnumGamePrefs gamePref = (EnumGamePrefs)((int)Enum.Parse(typeof(EnumGamePrefs), this.gamePrefEnumStr));
		if (gamePref == EnumGamePrefs.PlayerPassword)
		{
			return;
		}
		GamePrefs.Set(gamePref, pastedInput);
	}
}
