/*
 * Drives the continue-game window, where the player hosts a saved game, deletes a save or pages
 * through the save list. Awake finds the window's child buttons by name and registers this
 * component as the click delegate for each one it finds. NGuiButtonOnClick then picks the action
 * by comparing the clicked transform with the stored buttons. Deleting takes two steps: Delete
 * only dims the save list and shows a confirmation container, and that container's Start button
 * does the actual removal. Hosting saves the panel's options and then starts the servers; any
 * error is shown in a warning box.
 */
using Steamworks;
using System;
using System.IO;
using UnityEngine;

public class NGuiWdwContinueGame : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager windowManager;

	private Transform btnHost;

	private Transform btnBack;

	private Transform btnDelete;

	private Transform btnStart;

	/// <summary>
	/// Holds the Start and Cancel buttons that confirm a delete; Delete shows it, and Start or
	/// Cancel hide it again.
	/// </summary>
	private Transform containerStart;

	private Transform btnCancelStart;

	private Transform btnPriorPage;

	private Transform btnNextPage;

	/// <summary>
	/// Owns the save-game list and the game options, and is used for saving options, paging and
	/// rebuilding the list after a delete.
	/// </summary>
	private MonoGameOptionPanel optionPanel;

	public NGuiWdwContinueGame()
	{
	}

	/// <summary>
	/// A button that isn't found leaves its field null and is not registered. ConfirmStart and
	/// OptionPanel are used without a check, so Awake needs those children to exist.
	/// </summary>
	protected void Awake()
	{
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ContinueGame);
		this.btnHost = window.Find("ButtonHost");
		if (this.btnHost)
		{
			this.btnHost.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.btnBack = window.Find("ButtonBack");
		if (this.btnBack)
		{
			this.btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.btnDelete = window.Find("Delete");
		if (this.btnDelete)
		{
			this.btnDelete.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.containerStart = window.Find("ConfirmStart");
		this.optionPanel = window.Find("OptionPanel").GetComponent<MonoGameOptionPanel>();
		this.btnStart = this.containerStart.FindChild("ButtonStart");
		if (this.btnStart)
		{
			this.btnStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.btnCancelStart = this.containerStart.FindChild("ButtonCancel");
		if (this.btnCancelStart)
		{
			this.btnCancelStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.btnPriorPage = Extensions.FindInChilds(window, "ButtonPageDown");
		if (this.btnPriorPage)
		{
			this.btnPriorPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		this.btnNextPage = Extensions.FindInChilds(window, "ButtonPageUp");
		if (this.btnNextPage)
		{
			this.btnNextPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
	}

	/// <summary>
	/// The first stored button that matches handles the click and returns; a click on any other
	/// transform does nothing.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == this.btnHost)
		{
			// The steps run in order: close this window, save the panel options, then start the
			// servers with the ServerPassword pref.
			this.windowManager.Close(EnumNGUIWindow.ContinueGame.ToString());
			this.optionPanel.SaveGameOptions();
			NetworkConnectionError networkConnectionError = Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword));
			// Concatenating the enum with an empty string gives the member's name, so the warning
			// text is the error's enum name.
			if (networkConnectionError != NetworkConnectionError.NoError)
			{
				GUIWindowMessageBox window = (GUIWindowMessageBox)this.windowManager.GetWindow(GUIWindowMessageBox.ID);
				window.header = "Warning";
				window.message = string.Empty + networkConnectionError;
				this.windowManager.Open(window, true, false, true);
				return;
			}
			return;
		}
		else
		{
			if (_t == this.btnBack)
			{
				this.windowManager.Close(EnumNGUIWindow.ContinueGame.ToString());
				this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
				return;
			}
			if (_t == this.btnDelete)
			{
				// Delete removes nothing here; it fades the list's panel to 0.23 alpha and shows
				// the confirmation container.
				this.optionPanel.SaveGameList.parent.gameObject.GetComponent<UIPanel>().alpha = 0.23f;
				this.containerStart.gameObject.SetActive(true);		
				return;
			}
			if (_t == this.btnCancelStart)
			{
				// Cancel restores full alpha and hides the confirmation without touching any
				// files.
				this.optionPanel.SaveGameList.parent.gameObject.GetComponent<UIPanel>().alpha = 1f;
				this.containerStart.gameObject.SetActive(false);
				return;
			}
			if (_t == this.btnStart)
			{
				this.optionPanel.SaveGameList.parent.gameObject.GetComponent<UIPanel>().alpha = 1f;
				this.containerStart.gameObject.SetActive(false);
				// The path is <game dir>/Saves/<GameWorld>/<GameName>, built from the current
				// prefs. If that folder is missing, the folder from GameUtils.GetSaveGameDir() is
				// removed instead. At most one folder is deleted, recursively with all its
				// contents.
				string saveDir = Utils.GetGameDir("Saves") + "/" + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "/" + GamePrefs.GetString(EnumGamePrefs.GameName);
				if (Directory.Exists(saveDir))
				{	
					Directory.Delete(saveDir, true);
				} else if (Directory.Exists(GameUtils.GetSaveGameDir()))
				{
					Directory.Delete(GameUtils.GetSaveGameDir(), true);
				}
				// The list is rebuilt so the deleted save no longer appears.
				this.optionPanel.SetUpSaveGameList();
				return;
			}
			if (_t == this.btnPriorPage)
			{
				this.optionPanel.PreviousPage();
				return;
			}
			if (_t == this.btnNextPage)
			{
				this.optionPanel.NextPage();
			}
			return;
		}
	}
}
