/*
 * Runs the version-check window. Awake finds the window through NGUIWindowManager, registers this
 * component as the OK button's click handler, points the URL button at the help link constant and
 * caches the version label. OnEnable shows the OK button again. Clicking OK closes the window by
 * name and then starts the main menu's login check.
 */
using UnityEngine;

public class NGuiWdwCheckingVersion : MonoBehaviour, INGuiButtonOnClick
{
	#region Local_Vars
	protected GUIWindowManager guiManager;
	protected Transform containerButtonOK;
	protected Transform containerButtonURL;
	protected UILabel labelActualVersion;
	protected MainMenuMono mainMenu;
	#endregion

    #region MonoBehaviours
	protected void Awake()
	{
		mainMenu = (MainMenuMono)FindObjectOfType(typeof(MainMenuMono));
		guiManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));

		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CheckingVersion);

		containerButtonOK = window.Find("ButtonOK");
		if(containerButtonOK) {
			NGuiButtonOnClickHandler btn = containerButtonOK.GetComponent<NGuiButtonOnClickHandler>();
			btn.OnClickDelegate = this;
		}
		containerButtonURL = window.Find("ButtonURL");
		if(containerButtonURL) {
			NGuiButtonWWW btn = containerButtonURL.GetComponent<NGuiButtonWWW>();
			btn.url = Constants.cURLHelp;
		}
		labelActualVersion = window.Find("LabelActualVersion").GetComponent<UILabel>();
    }
	
    protected void Update() 
	{

    }

	protected void OnEnable() 
	{
		containerButtonOK.gameObject.SetActive(true);
	}
	
	protected void OnOpen() 
	{
	}
	protected void OnClose() 
	{
	}
	#endregion

	#region NGUI

	public void NGuiButtonOnClick(Transform _t) {
		// A click counts only while the OK button is active.
		if(containerButtonOK.gameObject.activeSelf) {
			if(_t == containerButtonOK) {
				guiManager.Close(EnumNGUIWindow.CheckingVersion.ToString());
				mainMenu.CheckLogin();
			}
		}
	}
	#endregion
}
