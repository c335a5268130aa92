/*
 * Shows one saved game as a selectable row and tracks which row in its parent is selected. A
 * click, routed through the background's button message, reports the save's details upward. On the
 * next Update the row turns grey and broadcasts to its siblings, and every other row resets its
 * colour and clears its selection.
 */
using System;

using UnityEngine;

public class SaveGameRowMono : MonoBehaviour
{
	public UILabel GameName;

	public UILabel GameDate;

	public UILabel GameLevel;

	public UILabel GameTime;

	string myGameName;
	string myGameLevel;
	string myGameMode;
	bool oldSave;
	bool selected;
	Color originalColor;
	UISprite __mysprite;
	UIButtonMessage __buttonMessage;

	protected void Awake()
	{
		__mysprite = transform.FindChild("Background").GetComponent<UISprite>();
		__buttonMessage = transform.FindChild("Background").GetComponent<UIButtonMessage>();
		originalColor = __mysprite.color;
	}

	/// <summary>
	/// The raw name is kept for reporting, while only the part before the first '#' is displayed.
	/// myGameMode is given the gameMode argument.
	/// </summary>
	public void SetData(string gameName, string gameDate, string gameLevel, string gameTime, string gameMode, bool isOldSave)
	{
		myGameName = gameName;
		myGameLevel = gameLevel;
		myGameMode = gameMode;
		oldSave = isOldSave;
		GameName.text = gameName.Split('#')[0];
		GameDate.text = gameDate + " " + gameTime;
		GameLevel.text = gameLevel;
		GameTime.text = gameMode;
		__buttonMessage.functionName = "SaveGameSelected";
		__buttonMessage.target = this.gameObject;
	}

	protected void SaveGameDeSelected(GameObject selectedObject)
	{
		// Every row receives the broadcast, including the sender, so the sender skips itself.
		if (selectedObject != this.gameObject)
		{
			originalColor.a = 1;
			transform.FindChild("Background").GetComponent<UISprite>().color = originalColor; ;
			this.selected = false;
		}
	}

	protected void SaveGameSelected()
	{
		// Parents receive four strings: name, level, the stored mode value and the old-save flag
		// as text.
		this.transform.parent.SendMessageUpwards("SelectedSaveGameChanged", new string[] { myGameName, myGameLevel, myGameMode, oldSave.ToString() }, SendMessageOptions.DontRequireReceiver);
		this.selected = true;
	}

	protected void Update()
	{
		if (this.selected)
		{
			// The grey check makes the broadcast happen only once per selection rather than every
			// frame.
			if (__mysprite.color != Color.grey)
			{
				__mysprite.color = Color.grey;
				transform.parent.gameObject.BroadcastMessage("SaveGameDeSelected", this.gameObject, SendMessageOptions.RequireReceiver);
			}
		}
	}
}
