/*
 * Drives the player profile options window. Awake hooks its buttons to this component's click
 * handler. Update shows or hides them each frame, based on the stored profile selection and the
 * list selection. Clicks close this window and open another. The chosen profile is saved through
 * ProfileSDF. The profile's archetype is looked up on enable and on list selection, so Update can
 * also require CanCustomize before offering edit and delete. Deleting goes through a confirmation
 * panel, and the list is rebuilt on the next Update. The static isEditMode and
 * ProfileCreatedAction are shared with other windows.
 */
using UnityEngine;

public class NGuiWdwOptionsPlayer : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager guiWindowManager; // cached reference

	private Transform buttonReturn;	
	private Transform buttonCreateProfile;
	private Transform buttonAskDeleteProfile;
	private Transform buttonDeleteProfile;
	private Transform panelDeleteAreYouSure;
	private Transform buttonNo_DeleteProfile;
	private Transform buttonEditProfile;
	private Transform buttonEditProfileMain;

    /// <summary>
    /// Assigned outside this class; Update, OnListSelected and the delete branch all read its
    /// SelectedListEntry.
    /// </summary>
    public NGuiListProfiles profileList;

    /// <summary>
    /// Deferred refresh request: OnEnable and a confirmed delete set it, and the next Update calls
    /// UpdateList once and clears it.
    /// </summary>
    private bool bRefreshList = false;

	public delegate void ResumeUIAction();
	/// <summary>
	/// Read by NGuiWdwProfileCreator to prefill the name field and to allow saving under an
	/// existing name; OnEnable resets it to false and only the edit button sets it to true.
	/// </summary>
	public static bool isEditMode = false;
	/// <summary>
	/// One-shot callback: when Return is clicked it is invoked and cleared, and it takes precedence
	/// over NGuiWdwTitleMenu.ReturnToWindow.
	/// </summary>
	public static ResumeUIAction ProfileCreatedAction;
    
    /// <summary>
    /// Archetype of the locally loaded profile; when non-null, Update also requires its
    /// CanCustomize before showing the edit and delete buttons.
    /// </summary>
    Archetype playerArchetype = null;

	protected void Awake ()
	{
		guiWindowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));

		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsPlayer);

		// go back
		buttonReturn = window.Find(ProfBank_GUI.GUI_3.SB("buttonReturn_mainMenu")).transform;
		// Each button that is found registers this component as its click delegate, so
		// NGuiButtonOnClick receives that button's Transform.
		if(buttonReturn != null)
		{
			buttonReturn.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}		

		// create profile callbacks
		buttonCreateProfile = window.Find(ProfBank_GUI.GUI_3.SB("buttonCreateProfile")).transform;
		if(buttonCreateProfile != null)
		{
			buttonCreateProfile.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		// delete profile callbacks
		buttonAskDeleteProfile = window.Find(ProfBank_GUI.GUI_3.SB("buttonDeleteProfile")).transform;
		if(buttonAskDeleteProfile != null)
		{
			buttonAskDeleteProfile.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		
		// delete profile callbacks
		panelDeleteAreYouSure = window.Find(ProfBank_GUI.GUI_3.SB("loadingBar"));
		
		// The confirm and cancel delete buttons are children of the confirmation panel, so they
		// are searched from the panel rather than from the window root.
		buttonDeleteProfile = panelDeleteAreYouSure.FindChild(ProfBank_GUI.GUI_3.SB("buttonDeleteProfile"));
		if(buttonDeleteProfile)
		{
			buttonDeleteProfile.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		buttonNo_DeleteProfile = panelDeleteAreYouSure.FindChild(ProfBank_GUI.GUI_3.SB("buttonNo_DeleteProfile"));
		if(buttonNo_DeleteProfile)
		{
			buttonNo_DeleteProfile.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		
		// edit profile callbacks
		buttonEditProfile = window.Find(ProfBank_GUI.GUI_3.SB("buttonEditProfile")).transform;
		if(buttonEditProfile != null)
		{
			buttonEditProfile.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		// This button only has its visibility managed by Update; it gets no click delegate.
		buttonEditProfileMain = window.Find(ProfBank_GUI.GUI_3.SB("buttonEditProfileMain")).transform;
	}

	public void Update()
	{
        if( bRefreshList )
        {
            profileList.UpdateList();
            bRefreshList = false;
        }


        // set select label here
        ProfileSDF profileStore = new ProfileSDF();
        // A stored selection counts as present when GetSelectedProfile returns a non-empty string;
        // a fresh ProfileSDF is built every frame to read it.
        bool haveProfile = profileStore.GetSelectedProfile().Length == 0? false: true;
        bool haveListSelection = profileList.SelectedListEntry != string.Empty;

		// Return is shown only when both a stored profile and a list entry exist, so the player
		// cannot leave this window without a selection.
		buttonReturn.gameObject.SetActive( haveProfile && haveListSelection );
		// Shown only while no profile is stored.
		buttonEditProfileMain.gameObject.SetActive(!haveProfile);

		// Edit and delete share one condition; when no archetype was resolved, the CanCustomize
		// test is skipped.
		bool bEdit = haveProfile && haveListSelection;
        if (playerArchetype != null)
        {
            bEdit = bEdit && playerArchetype.CanCustomize;
        }

		// SetActive is called only when the wanted state differs from activeInHierarchy.
		if( buttonEditProfile.gameObject.activeInHierarchy != bEdit )
		{
			buttonEditProfile.gameObject.SetActive(bEdit);
		}

		if( buttonAskDeleteProfile.gameObject.activeInHierarchy != bEdit )
		{
			buttonAskDeleteProfile.gameObject.SetActive(bEdit);
		}
	}

    public void OnEnable()
    {
        // Opening this window always leaves edit mode, so a later ProfileCreator opening counts as
        // new-profile creation unless the edit button sets the flag again.
        isEditMode = false;
        bRefreshList = true;

        if (GameManager.Instance != null)
        {
            if (GameManager.Instance.windowManager != null)
            {
                // The overlay is opened only when both GameManager.Instance and its windowManager
                // exist.
                GameManager.Instance.windowManager.Open( ProfBank_GUI.GUI_3.SB("overlayCharacterCreation"), false, false, true );
            }
        }

        PlayerProfile prof = PlayerProfile.LoadLocalProfile();
        // If the profile's archetype name is not found, the fallback asks for Assault for male
        // profiles and Recon otherwise; a null result makes Update skip the CanCustomize test.
        playerArchetype = Archetypes.Instance.GetArchetype(prof.Archetype);
        if (playerArchetype == null)
            playerArchetype = Archetypes.Instance.GetArchetype(prof.IsMale ? "Assault" : "Recon");
    }

    public void OnDisable()
    {
        // Closes the overlay opened in OnEnable.
        GameManager.Instance.windowManager.Close( ProfBank_GUI.GUI_3.SB("overlayCharacterCreation") );
    }

    public void OnListSelected()
    {
        ProfileSDF profileStore = new ProfileSDF();
        // Saves the list's current entry as the selected profile, then reloads the local profile
        // so playerArchetype matches the new selection.
        profileStore.SetSelectedProfile(profileList.SelectedListEntry);
        profileStore.Save();

        PlayerProfile prof = PlayerProfile.LoadLocalProfile();
        playerArchetype = Archetypes.Instance.GetArchetype(prof.Archetype);
        if (playerArchetype == null)
            playerArchetype = Archetypes.Instance.GetArchetype(prof.IsMale ? "Assault" : "Recon");
    }
    					
	/// <summary>
	/// Each branch compares _t with one cached button; the checks are independent ifs, so a
	/// Transform matching none of them does nothing.
	/// </summary>
	public void NGuiButtonOnClick (Transform _t)
	{
		if(_t == buttonReturn)
		{
			guiWindowManager.Close(EnumNGUIWindow.OptionsPlayer.ToString());

			// Return precedence: a pending ProfileCreatedAction first; then a ReturnToWindow other
			// than OptionsSelect, which is reset to OptionsSelect after use; otherwise
			// OptionsSelect itself.
			if(ProfileCreatedAction != null)
			{
				ProfileCreatedAction();
				ProfileCreatedAction = null;
			}
			else if(NGuiWdwTitleMenu.ReturnToWindow != EnumNGUIWindow.OptionsSelect)
			{
				guiWindowManager.Open(NGuiWdwTitleMenu.ReturnToWindow.ToString(), true, false, true);
				NGuiWdwTitleMenu.ReturnToWindow = EnumNGUIWindow.OptionsSelect;
			}
			else
			{
				guiWindowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
			}
		}

		if(_t == buttonCreateProfile)
		{
			guiWindowManager.Close(EnumNGUIWindow.OptionsPlayer.ToString());
			guiWindowManager.Open(EnumNGUIWindow.ProfileCreator.ToString(), true, false, true);
		}
		
		if(_t == buttonAskDeleteProfile)
		{
			panelDeleteAreYouSure.gameObject.SetActive(true);
		}
		
		if(_t == buttonEditProfile)
		{
			// Set before ProfileCreator opens, because that window's OnEnable reads it to prefill
			// the profile name.
			isEditMode = true;
			guiWindowManager.Close(EnumNGUIWindow.OptionsPlayer.ToString());
			// Hands the currently loaded local profile to UMACustomization before the creator
			// window opens.
			UMACustomization.currentPlayerProfile = PlayerProfile.LoadLocalProfile();
			guiWindowManager.Open(EnumNGUIWindow.ProfileCreator.ToString(), true, false, true);
		}

		if(_t == buttonDeleteProfile)
		{
			// actual deletion of profile here
			ProfileSDF profileStore = new ProfileSDF();
			// Deletes whichever entry is selected in the list, which may differ from the stored
			// selected profile.
			profileStore.DeleteProfile(profileList.SelectedListEntry);

			// test if we deleted our currently selected profile
			if(profileList.SelectedListEntry == profileStore.GetSelectedProfile())
			{
				// if so, we need to set our persistent select profile to something new
				string[] profiles = profileStore.GetProfiles();
				// If no profiles remain, the stored selection becomes the empty string, which
				// Update then treats as having no profile.
				string newSelectedProfile = string.Empty;

				// set to first profile in the save file
				if(profiles.Length > 0)
				{
					newSelectedProfile = profiles[0];
				}

				// advance the persistent selection forwards
				profileStore.SetSelectedProfile(newSelectedProfile);
				profileStore.Save();
			}

            // The list is rebuilt on the next Update, and the confirmation panel is hidden again.
            bRefreshList = true;
			panelDeleteAreYouSure.gameObject.SetActive(false);			
		}

		if(_t == buttonNo_DeleteProfile)
		{
			panelDeleteAreYouSure.gameObject.SetActive(false);
		}
	}
}
