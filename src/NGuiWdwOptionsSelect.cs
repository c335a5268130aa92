/*
 * Drives the options hub window. Awake registers this component as click delegate on six buttons.
 * OnEnable shows the player and log-out buttons only before a game starts, then hides log-out
 * unconditionally. NGuiButtonOnClick swaps this window for the chosen sub-window. Return resumes a
 * running game, and reopens the title menu only when no game has started.
 */
using UnityEngine;

public class NGuiWdwOptionsSelect : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager guiWindowManager; // cached reference
	
	// hierarchy references
	private Transform buttonGraphics;
	private Transform buttonSound;
	private Transform buttonControls;
	private Transform buttonPlayer;
	private Transform buttonReturn;
	private Transform buttonLogOut;
	
	protected void Awake ()
	{
		guiWindowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
		GameManager gm = (GameManager)FindObjectOfType(typeof(GameManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsSelect);

		// Each lookup follows the same pattern: find the child, then register this component so
		// the button's clicks reach NGuiButtonOnClick with its Transform.
		buttonGraphics = window.Find(ProfBank_GUI.GUI_3.SB("buttonGraphics_optionsMenu")).transform;
		if(buttonGraphics != null)
		{
			buttonGraphics.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}	
		
		buttonSound = window.Find(ProfBank_GUI.GUI_3.SB("buttonSound_optionsMenu")).transform;
		if(buttonSound != null)
		{
			buttonSound.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}	

		buttonControls = window.Find(ProfBank_GUI.GUI_3.SB("buttonControls_optionsMenu")).transform;
		if(buttonControls != null)
		{
			buttonControls.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}	

		buttonPlayer = window.Find(ProfBank_GUI.GUI_3.SB("buttonPlayer_optionsMenu")).transform;
		if(buttonPlayer != null)
		{
			buttonPlayer.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}	
	
		buttonLogOut = window.Find(ProfBank_GUI.GUI_3.SB("buttonLogOut_optionsMenu")).transform;
		if(buttonLogOut != null)
		{
			buttonLogOut.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}	
		
		buttonReturn = window.Find(ProfBank_GUI.GUI_3.SB("buttonReturn_mainMenu")).transform;
		if(buttonReturn != null)
		{
			buttonReturn.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}	
	}

	public void OnEnable()
	{
		if(buttonPlayer != null)
		{
			// Profile options are offered only in the NotStarted state and are hidden once the
			// game is in any other state.
			buttonPlayer.gameObject.SetActive(GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.NotStarted);
		}

		if(buttonLogOut != null)
		{
			buttonLogOut.gameObject.SetActive(GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.NotStarted);
		}

		// log out is disabled all together
		buttonLogOut.gameObject.SetActive(false);
	}
	
	public void NGuiButtonOnClick (Transform _t)
	{
		// Each sub-window branch closes this window before opening its target.
		if(_t == buttonGraphics)
		{
			guiWindowManager.Close(EnumNGUIWindow.OptionsSelect.ToString());
			guiWindowManager.Open(EnumNGUIWindow.OptionsGraphics.ToString(), true, false, true);
		}
		
		if(_t == buttonSound)
		{
			guiWindowManager.Close(EnumNGUIWindow.OptionsSelect.ToString());
			guiWindowManager.Open(EnumNGUIWindow.OptionsAudio.ToString(), true, false, true);
		}
		
		if(_t == buttonControls)
		{
			guiWindowManager.Close(EnumNGUIWindow.OptionsSelect.ToString());
			guiWindowManager.Open(EnumNGUIWindow.OptionsControls.ToString(), true, false, true);
		}

		if(_t == buttonPlayer)
		{
			guiWindowManager.Close(EnumNGUIWindow.OptionsSelect.ToString());
			guiWindowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
		}

		if(_t == buttonLogOut)
		{
			// Clears login data through GameAuthData before showing the AccountSteam window.
			GameAuthData.LoginReset();
			guiWindowManager.Close(EnumNGUIWindow.OptionsSelect.ToString());
			guiWindowManager.Open(EnumNGUIWindow.AccountSteam.ToString(), true, false, true);
		}
		
		if(_t == buttonReturn)
		{
			// In a running game, Return unpauses and only closes this window; in NotStarted it
			// returns to the title menu; in any other state it just closes.
			if(GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.Game)
			{
				GameManager.Instance.Pause(false);
			}

			guiWindowManager.Close(EnumNGUIWindow.OptionsSelect.ToString());
			
			if(GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.NotStarted)
			{
				guiWindowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
			}
		}
	}
}
