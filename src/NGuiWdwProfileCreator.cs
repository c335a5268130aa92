/*
 * Drives the character creation window. It prepares the UMA base object for the customization
 * component and shows Save only for a usable profile name. It saves or discards the character,
 * then returns to player options. NGuiWdwOptionsPlayer.isEditMode decides whether the name is
 * prefilled and whether an existing name may be reused. It also decides whether a gender change
 * rebuilds the model from the stored profile or generates a fresh one. While open, the first
 * HideMenuItems entry is hidden, and OnDisable restores it.
 */
using UnityEngine;

using UMA; // for slot

public class NGuiWdwProfileCreator : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager guiWindowManager; // cached reference
	/// <summary>
	/// Only element 0 is toggled, so the array needs at least one entry.
	/// </summary>
	public Transform[] HideMenuItems;	
	public UMACustomization customization;

	Transform buttonReturn_playerOptions;	
	Transform buttonSave_playerOptions;
	Transform buttonRandomize;
    public UIInput uiInputProfileName;

	ProfileSDF profileStore;	
	bool bIsMale = false;

	/// <summary>
	/// While true, Update keeps the renderer hidden and re-dirties the UMA data until
	/// isTextureDirty clears, then shows the renderer and resets the flag.
	/// </summary>
	bool bHaveTakenScreenshot = false;

	int screenWidth;

	bool bIsFullscreen = false;

	public void Awake ()
	{
		profileStore = new ProfileSDF();
		screenWidth = Screen.width;
		bIsFullscreen = Screen.fullScreen;
		guiWindowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ProfileCreator);

        // Reuses an existing scene object with this name, otherwise instantiates the resource of
        // the same name; customization is wired and activated only when one is obtained.
        GameObject oUmaBase = GameObject.Find("KinaGirlBase");
        if (oUmaBase == null)
            oUmaBase = GameObject.Instantiate(Resources.Load("KinaGirlBase")) as GameObject;
        if( oUmaBase != null )
        {
            customization.UmaBase = oUmaBase;
            customization.transform.gameObject.SetActive(true);
        }

        buttonSave_playerOptions = window.Find("CharacterCreation/buttonSave").transform;
        if (buttonSave_playerOptions != null)
        {
            buttonSave_playerOptions.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }	

        buttonReturn_playerOptions = window.Find("CharacterCreation/buttonReturn_playerOptions").transform;
        if (buttonReturn_playerOptions != null)
        {
            buttonReturn_playerOptions.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }

		buttonRandomize = window.Find("CharacterCreation/buttonRandomize").transform;
		if (buttonRandomize != null)
		{
			buttonRandomize.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
	}
	
	public void Update()
	{
        // Re-evaluated every frame, so Save appears and disappears as the name is typed.
        buttonSave_playerOptions.gameObject.SetActive(NameAvailable());
		
		checkForScreenChange();

		if(bHaveTakenScreenshot)
		{
			if(!customization.umaData.isTextureDirty)
			{
				// reenable the renderer with the new texture
				customization.umaData.myRenderer.enabled = true;
	
				bHaveTakenScreenshot = false;
			}
			else
			{
				// clear out the old texture to remove the first frame trace
				customization.umaData.myRenderer.enabled = false;
				customization.umaData.Dirty();
			}
		}	
	}

	public void OnApplicationFocus(bool focus)
	{

	}

	protected void rebuildTextures()
	{
		customization.umaData.Dirty(false, true, false);
	}

	protected void checkForScreenChange ()
	{
	}

    private bool NameAvailable()
    {
        // Example: an empty name gives false; a name already stored gives false unless in edit
        // mode, where saving under an existing name is allowed.
        bool bHaveNameAndAvailable = true;
        string name = uiInputProfileName.value;
        bHaveNameAndAvailable &= name.Length > 0;
        bHaveNameAndAvailable &= !profileStore.ProfileExists(name) || NGuiWdwOptionsPlayer.isEditMode;

        return bHaveNameAndAvailable;
    }

    public void OnEnable()
    {
        // Edit mode prefills the stored selected profile name; creation starts blank, which keeps
        // Save hidden until a name is typed.
        if (NGuiWdwOptionsPlayer.isEditMode)
        {
            string selProfile = profileStore.GetSelectedProfile();          
            uiInputProfileName.value = selProfile;
        }
        else
        {
            uiInputProfileName.value = string.Empty;
        }

        toggleMenuItems(false);
    }

    public void OnDisable()
    {
        toggleMenuItems(true);
    }

	protected void toggleMenuItems( bool _show )
	{
	    HideMenuItems[0].gameObject.SetActive(_show);
	}

	public void OnGenderChanged( bool _isMale )
	{
		// Rebuilds only when the requested gender differs from the cached flag or from the
		// customization's own state; the previous camera target is destroyed first so the old
		// model does not linger.
		if(bIsMale != _isMale || customization.IsMale != _isMale)
		{
			bIsMale = _isMale;
			if(customization.cameraTrack.target != null)
				Destroy(customization.cameraTrack.target.gameObject);
				
			customization.IsMale = bIsMale;
				
            if (NGuiWdwOptionsPlayer.isEditMode)
            {
                // Edit mode builds the model from the stored profile; creation generates a new
                // one.
                customization.cameraTrack.target = customization.GenerateUMAFromProfile(bIsMale);
            }
            else
            {
				customization.cameraTrack.target = customization.GenerateOneUMA(bIsMale);
			}
            // Pulls the rebuilt model's values back into the customization component.
            customization.ReceiveValues();
        }
	}
	
	public void NGuiButtonOnClick (Transform _t)
	{    
		if(_t == buttonSave_playerOptions)
		{
            string name = uiInputProfileName.value;
			// Hair and beard slots are optional, and a missing slot is saved as an empty slot
			// name; the last argument is always an empty string.
			profileStore.SaveProfile(name, customization.HairColor, customization.SkinColor, customization.EyeColor,
			                         customization.HairSlot != null? customization.HairSlot.slotName: string.Empty,
                                     customization.BeardSlot != null ? customization.BeardSlot.slotName : string.Empty,
			                         customization.umaDna,
			                         customization.IsMale, string.Empty);

			// Both save and return go back to the player options window, whose OnEnable then
			// requests a list refresh.
			guiWindowManager.Close(EnumNGUIWindow.ProfileCreator.ToString());
			guiWindowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
		}
		
		if(_t == buttonReturn_playerOptions)
		{
			guiWindowManager.Close(EnumNGUIWindow.ProfileCreator.ToString());
			guiWindowManager.Open(EnumNGUIWindow.OptionsPlayer.ToString(), true, false, true);
		}

		if(_t == buttonRandomize)
		{
			// Randomizes colors and shapes, pulls the values back, then applies them with
			// UpdateAll.
			customization.RandomizeColors();
            customization.RegenerateUMAShapes();
			customization.ReceiveValues();
			customization.UpdateAll();
		}
    }
}
