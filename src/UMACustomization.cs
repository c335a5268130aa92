using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UMA;

public partial class UMACustomization : MonoBehaviour, INGuiButtonOnClick
{
    private const string femalePrefix = "female_";
    private const string malePrefix = "male_";
    private const string unisexPrefix = "unisex_";

    public Transform sliderPrefab;
    public Transform colorPickerPrefab;
    public Transform extrasPickerPrefab;

    public Transform btnHead;
    public Transform btnBody;

    public UMAData umaData;
    public UMADynamicAvatar umaDynamicAvatar;
    public CameraTrack cameraTrack;

    public UMADnaHumanoid umaDna;

    // Checkboxes
    public UICheckbox cbxMale;
    public UICheckbox cbxFemale;


    // All the sliders created
    public UISlider[] sliderControlList;

    float[] sliderValues;

    enum TabId
    {
        BC,
        CC
    }
    TabId tabId;

    public UMAGeneratorBase generator;
    public SlotLibrary slotLibrary;
    public OverlayLibrary overlayLibrary;
    public RaceLibrary raceLibrary;

    public RuntimeAnimatorController animationController;

    private Archetype playerProfileArchetype;

    // Useful to adapt the range of scales
    public float atlasResolutionScale;

    public bool randomDna = false;

    public GameObject UmaBase;

    // Tone
    public float SkinTone = 0.6f;

    // Colors
    public Color SkinColor = new Color(1f, 1f, 1f, 1f);
    public Color HairColor = new Color(1f, 1f, 1f, 1f);
    public Color EyeColor = new Color(1f, 1f, 1f, 1f);

    // Palettes
    public Color[] SkinColors;
    public Color[] HairColors;
    public Color[] EyeColors;

    // Selections
    public string[] HairSelectionsFemale;
    public string[] HairSelectionsMale;
    public string[] BeardSelectionsMale;

    // Options choices
    private Transform hairColorT;
    private Transform skinColorT;
    private Transform eyeColorT;

    public SlotData HairSlot;
    public SlotData BeardSlot;

    public NGuiExtrasSelector HairSelector;
    public NGuiExtrasSelector BeardSelector;

    private bool isMale = true;
    private bool isUpdating = false;

    public bool IsMale
    {
        get { return isMale; }
        set { 
            isMale = value;
            SetUpTab();
        }
    }

    // Profile
    public static PlayerProfile currentPlayerProfile;

    public bool editing = true;

    public void Awake() 
    {
        if (btnHead != null)
        {
            btnHead.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        if (btnBody != null)
        {
            btnBody.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }

        Texture2D skinPalette = Resources.Load("UMA/colors/skin") as Texture2D;
        Texture2D hairPalette = Resources.Load("UMA/colors/hair") as Texture2D;
	    Texture2D eyePalette = Resources.Load("UMA/colors/eyes") as Texture2D;

	    SkinColors = new Color[skinPalette.width];
        for    (int n =0 ; n < SkinColors.Length; n++)
        {
		    SkinColors[n] = skinPalette.GetPixel( n , 0 );
	    }
	    HairColors = new Color[hairPalette.width];
	    for (int n =0 ; n < HairColors.Length; n++)
	    {
    	    HairColors[n] = hairPalette.GetPixel( n , 0 );
	    }
        EyeColors = new Color[eyePalette.width];
        for (int n = 0; n < EyeColors.Length; n++)
        {
            EyeColors[n] = eyePalette.GetPixel(n, 0);
        }

        HairSelectionsFemale = new string[] { "None", "FHair_c0301_01", "FHair_f0101_01", "FHair_f0201_01", "FHair_f0403_01", "FHair_f0405_01", 
                                        "FHair_f0501_01", "FHair_f0502_01", "FHair_f0602_01", "FHair_f0603_01", "FHair_f0804_01",
                                        "FHair_f0906_01", "FHair_f1108_01", "FHair_f1509_01", "FHair_f1710_01", "FHair_f1811_01",
                                        "none" };
        HairSelectionsMale = new string[] { "MHair_h0115_01", "MHair_h0115_02", "MHair_h0114_01", "FHair_f0201_01", "FHair_f0403_01",
                                        "MHair_h0104_01", "MHair_h0105_01", "MHair_h0201_01", "MHair_h0202_01", "FHair_f1710_01",
                                        "MHair_h0310_01", "FHair_f1811_01", "none"
                                        };
        BeardSelectionsMale = new string[] { "Beard_0", "Beard_1", "Beard_2", "Beard_3", "Beard_4", "none" };
    }

    void OnEnable()
    {
        generator = UmaBase.GetComponentInChildren<UMAGeneratorBase>();
        slotLibrary = UmaBase.GetComponentInChildren<SlotLibrary>();
        overlayLibrary = UmaBase.GetComponentInChildren<OverlayLibrary>();
        raceLibrary = UmaBase.GetComponentInChildren<RaceLibrary>();

        HairSlot = null;
        BeardSlot = null;

        if (cameraTrack.target != null) {
            Destroy(cameraTrack.target.gameObject);
        }

        if(!NGuiWdwOptionsPlayer.isEditMode)
        {
            cameraTrack.target = GenerateOneUMA(isMale);
        }
        else
        {
            cameraTrack.target = GenerateUMAFromProfile();
        }

        tabId = TabId.BC;
        if (tabId == TabId.BC) 
        {
            btnBody.GetComponent<UISprite>().color = Color.white;
            btnHead.GetComponent<UISprite>().color = Color.grey;

            btnBody.GetComponent<Collider>().enabled = false;
            btnHead.GetComponent<Collider>().enabled = true;
        } 
        else if (tabId == TabId.CC) 
        {
            btnHead.GetComponent<UISprite>().color = Color.white;
            btnBody.GetComponent<UISprite>().color = Color.grey;

            btnHead.GetComponent<Collider>().enabled = false;
            btnBody.GetComponent<Collider>().enabled = true;
        }

        if (currentPlayerProfile != null)
        {
            umaDna = currentPlayerProfile.Dna;
        }

        SetUpTab();

        isUpdating = true;

        generator.IsDedicatedServer = GameManager.IsDedicatedServer;
    }

    public void SetUpTab()
    {
        // Destroy Previous sliders
        for (int z = 0; z < umaDna.Names.Length; z++)
        {
            Transform t = transform.FindChild(umaDna.Names[z]);
            if (t != null)
            {
                UISlider s = t.GetComponent<UISlider>();
                EventDelegate.Remove(s.onChange, TransferValues);
                Destroy(t.gameObject);
            }
        }

        // Kill everything (Progress bars and UI buttons too)
        for (int n=0;n< transform.childCount; n++)
        {
            Destroy(transform.GetChild(n).gameObject);
        }

        if (tabId == TabId.CC) 
        {
            // These will go inside the head tab
            // Bone name referenced in bladder slot
            UISlider browInSize = InstantiateSlider("browInSize", 0, 0);                // (+) Makes brows be more extended (-) Makes brows look more like two pimples
            UISlider browOutSize = InstantiateSlider("browOutSize", 1, 0);              // (+) Makes brows be longer. (-) Makes brows be shorter
            UISlider noseSize = InstantiateSlider("noseSize", 0,1);                     // (+) Nose becomes wider towards the end and larger overall. (-) Nose becomes perky and thinner (weird, but sometimes looks like a closed snout)
            UISlider noseWidth = InstantiateSlider("noseWidth", 1, 1);                  // (+) Nose becomes wider towards the end but stays about the same overall. (-) Nose becomes wider at the top but thinner at the bottom (has a very cartoon like look)
            UISlider noseInclination = InstantiateSlider("noseInclination", 0 , 2);     // (+) Increases the lenth of the upper bridge of the nose. It pushes the bottom of the nose down. (-) Makes the nose more rounded towards the end (very fat looking)
            UISlider nosePosition = InstantiateSlider("nosePosition",1, 2);             // (+) Pushes the nose bridge up. (-) Pushes the nose bridge down alot
            UISlider nosePronounced = InstantiateSlider("nosePronounced", 2, 2);        // (+) Makes the nose jut our 90 degrees from the nose bridge. (-) Reduces that effect but pushes the nose towards the face alot
            InstantiateSlider("nostrilSize", 0, 3);                                     // Always at appears to be zero. No change besides a tiny curve at the "bottom" to form the nostrils.
            UISlider noseFlatten = InstantiateSlider("noseFlatten", 1,3);               // (+) Makes the nose like a flat plane in the center. (-) Makes the nose not cartoonish (wide at the middle towards the bottom) It makes nose look more pointy and slim
            UISlider eyeSize = InstantiateSlider("eyeSize",2,3);                        // (+) Enlarges the eyes proportional to the head. (-) Eyes kinda shrink. Same with the eyes 
            UISlider foreheadSize = InstantiateSlider("foreheadSize", 0, 4);            // (+) Protrudes the forehead forward (-) makes forehead flappers more so than changing the shape of the forehead
            UISlider chinSize = InstantiateSlider("chinSize", 0, 5);                    // (+) Extends the chin towards the bottom (can be overwhelming at large increments) (-) Eliminates chin but makes the jaw more pronounced towards the bottom of the face
            InstantiateSlider("chinPronounced", 1, 5);                                  // (+) Enlarges the chin forward. Again lootks better with less % than more. (-) Same as chin size but retains the more the chin's original outline. It somewhat makes it look weird.
            UISlider chinPosition = InstantiateSlider("chinPosition", 2, 5);            // (+) Pushes chin down, but also gives it width. (-) Just pushed the chin up
            UISlider mandibleSize = InstantiateSlider("mandibleSize", 0, 6);            // Appears to just size the mandible large uniformly proportionally to the rest of the head. No effects on the face besides some jaw lines. A look in the rear shows that it grows the back of the head too
            UISlider jawsSize = InstantiateSlider("jawsSize", 1, 6);                    // (+) Makes the jawbones much more pronounced (-) makes the jaw bones disappear completely; overwrites the definition that the chin created (chin kinda disappears)
            UISlider jawsPosition = InstantiateSlider("jawsPosition", 2, 6);            // (+) moves the whole jawline forward (-) moves whole jawline down
            UISlider cheekSize = InstantiateSlider("cheekSize", 0, 7);                  // (+) Enlarges the cheeks (pops out) (-) no effect
            UISlider cheekPosition = InstantiateSlider("cheekPosition", 0, 8);          // (+) pushes the cheeks forward (-) no effect
            InstantiateSlider("lowCheekPronounced", 1, 8);                              // (+) Enlarges the low cheeks. (-) Makes them appear more recessed, may apear with more zomby like features
            UISlider lowCheekPosition = InstantiateSlider("lowCheekPosition", 2, 8);    // (+) Pushes the low cheeks up. (-) Pushes them down. Alot of negative increments may look inappropiate. Double their respective (+) if you want a loose skin look for the zombies
            InstantiateSlider("lipsSize", 0, 9);                                        // (+) Enlarges the lips in a very awkward way. (-) Hides the bottom lip and only exposes the upper lip giving it like a more rounded look.
            InstantiateSlider("foreheadPosition", 1, 9);                                // Tiny affect. Moves forhead down. only use at small increments (2 -4 points). Anuything else is starts messing with the face/hair
            InstantiateSlider("mouthSize", 0, 10);                                      // (+) Enlarges the mouth overall (-) Will elongate mouth towards the back of the head in a huge way to make mouth smaller
            UISlider eyeRotation = InstantiateSlider("eyeRotation", 1, 10);             // (+) Moves eyes up (-) moves eyes down
            InstantiateSlider("earsSize", 2, 10);                                       // (+) Enlarges the ears proportionally (-) Same for negative
            InstantiateSlider("earsPosition", 0, 11);                                   // (+) Pushes the ears forward (-) Pushes them down proportionally
            UISlider earsRotation = InstantiateSlider("earsRotation", 1, 11);           // (+) Pushes/rotates ears forward creating the wolf look exposing the entire back interior of the ears (-) Pushes ears back to the back of the head hiding the interior of the ears as much as possible.
            UISlider breastSize = InstantiateSlider("breastSize", 2, 11);               // (+) Makes breasts bigger proportionally. (-) Makes breasts smaller proportionally

            // -----------------------------------------------------------------------------
            // Color Pickers
            InstantiateColorPicker("UMACustomization.EyeColorLabel", EyeColors, EyeColors[0], 0f, 12.5f);
            InstantiateColorPicker("UMACustomization.HairColorLabel", HairColors, HairColors[0], 0f, 14f);

            // Extras 
            if (isMale)
            {
                HairSelector = InstantiateExtrasPicker("UMACustomization.HairStyleLabel", HairSelectionsMale, 0, 23);
                BeardSelector = InstantiateExtrasPicker("UMACustomization.FacialHairLabel", BeardSelectionsMale, 0, 25);
            }
            else
            {
                HairSelector = InstantiateExtrasPicker("UMACustomization.HairStyleLabel", HairSelectionsFemale, 0, 23);
            }
            ReceiveValues();
        } 
        else if (tabId == TabId.BC) 
        {
            // Head size is very sensitive!
            UISlider headSize = InstantiateSlider("headSize", 0, 0);            // (+) Makes the head bigger proportionally (-) Makes the head smaller proportionally but it looks like the head and neck disconnects
            UISlider headWidth = InstantiateSlider("headWidth", 1, 0);          // (+) Makes the head wider at the chin, back of the head at the ear spot, and down the upper neck (-) Makes the the head thinner proportionally
            UISlider neckThickness = InstantiateSlider("neckThickness", 0, 1);  // (+) Makes the neck bigger but mainly makes the top of neck bigger that fades to the bottom. (-) Makes the top o fthe neck thinner (not as dramatic as male and female counterparts)
            UISlider handsSize = InstantiateSlider("handsSize", 1, 1);          // (+) Makes the hands the bigger proportionally (-) Makes the hands smaller proportionally
            UISlider feetSize = InstantiateSlider("feetSize", 0, 2);            // (+) Makes the feet bigger proportionally  (-) Makes the feet smaller proportionally
            InstantiateSlider("legSeparation", 1, 2);                           // (+) Very slight widening of pelvis area towards the top of legs (-) no effect
            InstantiateColorPicker("UMACustomization.SkinColorLabel", SkinColors, SkinColors[0], 0f, 4f);
            ReceiveValues();
        }

    }

    // Update the slider control values.
    public void Update() 
    {
        if (cameraTrack.target == null)
            return;

        if (isUpdating)
        {
            ReceiveValues();
            isUpdating = false;
        }

        Animator animator = cameraTrack.target.GetComponent<Animator>();

        if (animator != null)
        {
            if (animator.applyRootMotion == true)
                animator.applyRootMotion = false;
        }

        if (!umaData)
        {
            for (int z = 0; z < umaDna.Names.Length; z++)
            {
                Transform t = transform.FindChild(umaDna.Names[z]);
                if (t != null)
                {
                    UISlider s = t.GetComponent<UISlider>();
                    EventDelegate.Remove(s.onChange, TransferValues);
                }
            }
            umaData = cameraTrack.target.GetComponent<UMAData>();
         
            ModifyNewCharacter();
        }

        umaDna = umaData.GetDna<UMADnaHumanoid>();

        if (umaData && umaDna != null && !umaData.dirty)
        {
            for (int i = 0; i < umaDna.Names.Length; i++) 
            {
                Transform t = transform.FindChild(umaDna.Names[i]);
                if (t != null) 
                {
                    UISlider s = t.GetComponent<UISlider>();
                    t.transform.FindChild("UMACustomization.sliderLabel").GetComponent<UILabel>().text = s.value.ToString().Substring(0, Mathf.Min(s.value.ToString().Length, 4));
                    EventDelegate.Add(s.onChange, TransferValues);
                }
            }

            if (editing)
            {
                ReceiveValues();
                UpdateUMAShape();
            }
        }
    }

    public void AvatarSetup() {
        umaDynamicAvatar = umaData.gameObject.GetComponent<UMADynamicAvatar>();

        // Load UMA DNA
        if (NGuiWdwOptionsPlayer.isEditMode)
        {
            PlayerProfile pp = PlayerProfile.LoadLocalProfile();

            Archetype archetype = Archetypes.Instance.GetArchetype(pp.Archetype);
            if(archetype == null)
            {
                archetype = Archetypes.Instance.GetArchetype((pp.IsMale) ? "MaleMain" : "FemaleMain");
            }

            isMale = archetype.IsMale;
            umaDna = archetype.Dna;
            DefineSlots();
        }
        else
        {
            umaDna = umaData.umaRecipe.GetDna<UMADnaHumanoid>();
            RegenerateUMAShapes();
        }

        ReceiveValues();

        if (umaDna != null) {
            for (int i = 0; i < umaDna.Names.Length; i++) {
                Transform t = transform.FindChild(umaDna.Names[i]);
                if (t != null) {
                    UISlider s = t.GetComponent<UISlider>();
                    t.transform.FindChild("UMACustomization.sliderLabel").GetComponent<UILabel>().text = s.value.ToString().Substring(0, Mathf.Min(s.value.ToString().Length, 4));
                    EventDelegate.Add(t.GetComponent<UISlider>().onChange, TransferValues);
                }
            }
        }
    }

    public NGuiExtrasSelector InstantiateExtrasPicker(string _name, string[] _slots, int X, int Y) 
    {
        Transform sT = Instantiate(extrasPickerPrefab, Vector3.zero, Quaternion.identity) as Transform;
        sT.parent = transform;
        sT.gameObject.name = _name;

        NGuiExtrasSelector extraSelector = sT.GetComponent("NGuiExtrasSelector") as NGuiExtrasSelector;
        extraSelector.SelectionSlots = _slots;

        if (_name == "UMACustomization.HairStyleLabel")
        {
            extraSelector.SelectedIndex = 0;
            extraSelector.Value = _slots[0];
        }
        else if (_name == "UMACustomization.FacialHairLabel")
        {
            extraSelector.SelectedIndex = (_slots.Length-1);
            extraSelector.Value = _slots[_slots.Length-1];
        }

        sT.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        UILabel sL = sT.FindChild("3D Text").GetComponent("UILabel") as UILabel;
        sL.text = Localization.Get(_name);

        sT.transform.localPosition = new Vector3(50 + X * 320, -100 - Y * 36, 0);
        sT.transform.localScale = Vector3.one;

        sT.gameObject.SetActive(true);

        return extraSelector;
    }

    public void InstantiateColorPicker(string _name, Color[] _colors, Color _defaultColor,float X, float Y)
    {
        Transform sT = Instantiate(colorPickerPrefab, Vector3.zero, Quaternion.identity) as Transform;
        sT.parent = transform;
        sT.name = _name;

        NGuiColorPicker colorPicker = sT.GetComponent<NGuiColorPicker>();
        colorPicker.Colors = _colors;
        colorPicker.Value = _defaultColor;
        colorPicker.OnClickDelegate = this;

        if (_name == "UMACustomization.HairColorLabel")
        {
            hairColorT = sT;
        }
        else if (_name == "UMACustomization.SkinColorLabel")
        {
            skinColorT = sT;
        }
        else if (_name == "UMACustomization.EyeColorLabel")
        {
            eyeColorT = sT;
        }

        UILabel sL = sT.FindChild("3D Text").GetComponent("UILabel") as UILabel;
        sL.text = Localization.Get(_name);

        sT.transform.localPosition = new Vector3(210f + X * 160f, -155f - Y * 50f, 0);
        sT.transform.localScale = Vector3.one;

        sT.gameObject.SetActive(true);
    }

    public UISlider InstantiateSlider(string name, int X, int Y) {
        Transform sT = Instantiate(sliderPrefab, Vector3.zero, Quaternion.identity) as Transform;
        sT.parent = transform;
        sT.gameObject.name = name;

        UISlider sC = sT.GetComponent("UISlider") as UISlider;
        sC.value = 0.5f;

        UILabel sL = sT.FindChild("3D Text").GetComponent("UILabel") as UILabel;
        sL.text = Localization.Get(name);

        sT.transform.localPosition = new Vector3(50 + X * 300, -100 - Y * 54, 0);
        sT.transform.localScale = Vector3.one;

        sT.gameObject.SetActive(true);

        return sC;
    }

    // Update UMA's textures
    public void UpdateUMAAtlas() 
    {
        umaData.isTextureDirty = true;
        umaData.Dirty();
    }

    // Update UMA's shape
    public void UpdateUMAShape() 
    {
        umaData.isShapeDirty = true;
        umaData.Dirty();
    }

    public void UpdateAll() 
    {
        umaData.Dirty(true, true, true);
    }

    public UMADnaHumanoid GetDNAFromProfile()
    {
        PlayerProfile pp = PlayerProfile.LoadLocalProfile();
        return pp.Dna;
    }

    public void ReceiveValues() 
    {
        if (umaDna != null)
        {
            for (int i = 0; i < umaDna.Names.Length; i++)
            {
                Transform t = transform.FindChild(umaDna.Names[i]);
                if (t != null)
                {
                    t.GetComponent<UISlider>().value = umaDna.Values[i];
                }
            }
        }

        if (hairColorT != null)
        {
            hairColorT.GetComponent<NGuiColorPicker>().Value = HairColor;
        }
        if (skinColorT != null)
        {
            skinColorT.GetComponent<NGuiColorPicker>().Value = SkinColor;
        }
        if (eyeColorT != null)
        {
            eyeColorT.GetComponent<NGuiColorPicker>().Value = EyeColor;
        }

        if (HairSelector != null)
        {
            if (HairSlot != null)
            {
                HairSelector.SetValueNoUpdate(HairSlot.asset.slotName);
            }
            else
            {
                HairSelector.SetValueNoUpdate("none");
            }
        }

        if (BeardSelector != null)
        {
            if (BeardSlot != null)
            {
                BeardSelector.SetValueNoUpdate(BeardSlot.asset.slotName);
            }
            else
            {
                BeardSelector.SetValueNoUpdate("none");
            }
        }

        if(cbxMale != null)
        {
            cbxMale.gameObject.SetActive(!NGuiWdwOptionsPlayer.isEditMode);
        }

        if(cbxFemale != null)
        {
            cbxFemale.gameObject.SetActive(!NGuiWdwOptionsPlayer.isEditMode);
        }
    }
    /// <summary>
    /// Transfers UMA Value based on current Slider Value
    /// </summary>
    public void TransferValues() 
    {
        if (umaDna != null)
        {
            editing = true;

            UISlider changedSlider = UIProgressBar.current as UISlider;

            if (changedSlider != null)
            {
                for (int i = 0; i < umaDna.Names.Length; i++)
                {
                    if (umaDna.Names[i] == changedSlider.transform.name)
                    {
                        umaDna.SetValue(i, changedSlider.value);

                        UISlider sC = changedSlider.GetComponent<UISlider>();
                        changedSlider.transform.FindChild("UMACustomization.sliderLabel").GetComponent<UILabel>().text = sC.value.ToString().Substring(0, Mathf.Min(sC.value.ToString().Length, 4));

                        UpdateUMAShape();
                        break;
                    }
                }
            }
        }
    }

    private void ModifyNewCharacter()
    {
        // Cambiar los valores del avatar generico
        PlayerProfile pp = PlayerProfile.LoadLocalProfile();
        Archetype archetype = Archetypes.Instance.GetArchetype(pp.Archetype);
        if (archetype == null)
        {
            archetype = Archetypes.Instance.GetArchetype((pp.IsMale) ? "MaleMain" : "FemaleMain");
        }

        PlayerProfile profile = new PlayerProfile();

        profile.Dna = umaData.GetDna<UMADnaHumanoid>();
        profile.HairColor = HairColor;
        profile.HairName = (HairSlot != null) ? HairSlot.asset.slotName : string.Empty;
        profile.BeardName = (BeardSlot != null) ? BeardSlot.asset.slotName : string.Empty;
        profile.EyeColor = EyeColor;
        profile.Archetype = archetype.Name;
        profile.SkinColor = SkinColor;

        // Con el profile se sobreescribe el colorde los ojos.
        Archetypes.BuildUMA(archetype, umaData, slotLibrary, overlayLibrary, null , string.Empty, false, true,
            HairColor, EyeColor, SkinColor, profile);
    }

    // Change tabs. Needs improvement
    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == btnBody)
        {
            tabId = TabId.BC;
            btnBody.GetComponent<UISprite>().color = Color.white;
            btnHead.GetComponent<UISprite>().color = Color.grey;

            btnBody.GetComponent<Collider>().enabled = false;
            btnHead.GetComponent<Collider>().enabled = true;
            SetUpTab();
        }
        else if (_t == btnHead)
        {
            tabId = TabId.CC;
            btnHead.GetComponent<UISprite>().color = Color.white;
            btnBody.GetComponent<UISprite>().color = Color.grey;

            btnHead.GetComponent<Collider>().enabled = false;
            btnBody.GetComponent<Collider>().enabled = true;
            SetUpTab();
        }
        else if (_t == hairColorT)
        {
            NGuiColorPicker colorPicker = _t.GetComponent<NGuiColorPicker>();
            HairColor = colorPicker.Value;
            DefineSlots();
            UpdateAll();
        }
        else if (_t == skinColorT)
        {
            NGuiColorPicker colorPicker = _t.GetComponent<NGuiColorPicker>();
            SkinColor = colorPicker.Value;
            DefineSlots();
            UpdateAll();
        }
        else if (_t == eyeColorT)
        {
            NGuiColorPicker colorPicker = _t.GetComponent<NGuiColorPicker>();
            EyeColor = colorPicker.Value;
            DefineSlots();
            UpdateAll();
        }
        else if (_t.GetComponent<NGuiExtrasSelector>() != null)
        {
            string _name = _t.name;

            if ( _name == "UMACustomization.HairStyleLabel")
            {
                string _slot = _t.GetComponent<NGuiExtrasSelector>().Value;
                if(slotLibrary.ContainsSlot(_slot))
                {
                    HairSlot = slotLibrary.InstantiateSlot(_slot);
                }
                else
                {
                    HairSlot = null;
                }
            }
            else if (_name == "UMACustomization.FacialHairLabel")
            {
                string _slot = _t.GetComponent<NGuiExtrasSelector>().Value;
                if (slotLibrary.ContainsSlot(_slot))
                {
                    BeardSlot = slotLibrary.InstantiateSlot(_slot);
                }
                else
                {
                    BeardSlot = null;
                }
            }

            DefineSlots();
            UpdateAll();
        }
    }

    /// <summary>
    /// Regenerates the UMA shapes.
    /// </summary>
    public void RegenerateUMAShapes() 
    {
        if (umaDna != null)
        {
            umaDna.height = UnityEngine.Random.Range(0.3f, 0.5f);

            // umaDna.head
            umaDna.headSize = UnityEngine.Random.Range(0.485f, 0.515f);
            umaDna.headWidth = UnityEngine.Random.Range(0.4f, 0.6f);
            umaDna.neckThickness = UnityEngine.Random.Range(0.495f, 0.51f);

            if (isMale)
            {
                // Randomize HAIR
                string rndHair = HairSelectionsMale[UnityEngine.Random.Range(0, HairSelectionsMale.Length)];
                if (slotLibrary.ContainsSlot(rndHair))
                {
                    HairSlot = slotLibrary.InstantiateSlot(rndHair);
                }
                else
                {
                    HairSlot = null;
                }

                // Randomize Beard
                string rndBeard = BeardSelectionsMale[UnityEngine.Random.Range(0, BeardSelectionsMale.Length)];
                if(slotLibrary.ContainsSlot(rndBeard))
                {
                    BeardSlot = slotLibrary.InstantiateSlot(rndBeard);
                }
                else
                {
                    BeardSlot = null;
                }
            }
            else
            {
                // Randomize HAIR
                string rndHair = HairSelectionsFemale[UnityEngine.Random.Range(0, HairSelectionsFemale.Length)];
                if (slotLibrary.ContainsSlot(rndHair))
                {
                    HairSlot = slotLibrary.InstantiateSlot(rndHair);
                }
                else
                {
                    HairSlot = null;
                }
            }

            if(umaData.umaRecipe.raceData.raceName == "HumanMaleDCS")
            {
                umaDna.handsSize = UnityEngine.Random.Range(0.485f, 0.515f);
                umaDna.feetSize = UnityEngine.Random.Range(0.485f, 0.515f);
                umaDna.legSeparation = UnityEngine.Random.Range(0.4f, 0.6f);
                umaDna.waist = 0.5f;
            }
            else
            {
                umaDna.handsSize = UnityEngine.Random.Range(0.485f, 0.515f);
                umaDna.feetSize = UnityEngine.Random.Range(0.485f, 0.515f);
                umaDna.legSeparation = UnityEngine.Random.Range(0.485f, 0.515f);
                umaDna.waist = UnityEngine.Random.Range(0.3f, 0.8f);
            }

            umaDna.armLength = UnityEngine.Random.Range(0.485f, 0.515f);
            umaDna.forearmLength = UnityEngine.Random.Range(0.485f, 0.515f);
            umaDna.armWidth = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.forearmWidth = UnityEngine.Random.Range(0.3f, 0.8f);

            // Body Composition
            umaDna.upperMuscle = UnityEngine.Random.Range(0f, 1f);
            umaDna.upperWeight = UnityEngine.Random.Range(-0.2f, 0.2f) + umaDna.upperMuscle;
            if (umaDna.upperWeight > 1)
                umaDna.upperWeight = 1;
            if (umaDna.upperWeight < 0)
                umaDna.upperWeight = 0;

            umaDna.lowerMuscle = UnityEngine.Random.Range(-0.2f, 0.2f) + umaDna.upperMuscle;
            if (umaDna.lowerMuscle > 1)
                umaDna.lowerMuscle = 1;
            if (umaDna.lowerMuscle < 0)
                umaDna.lowerMuscle = 0f;

            umaDna.lowerWeight = UnityEngine.Random.Range(-0.1f, 0.1f) + umaDna.upperWeight;
            if (umaDna.lowerWeight > 1)
                umaDna.lowerWeight = 1;
            if (umaDna.lowerWeight < 0)
                umaDna.lowerWeight = 0;

            umaDna.belly = umaDna.upperWeight;
            umaDna.legsSize = UnityEngine.Random.Range(0.4f, 0.6f);
            umaDna.gluteusSize = UnityEngine.Random.Range(0.4f, 0.6f);

            // Ears
            umaDna.earsSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.earsPosition = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.earsRotation = UnityEngine.Random.Range(0.3f, 0.8f);

            // Face
            umaDna.noseSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.noseCurve = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.noseWidth = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.noseInclination = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.nosePosition = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.nosePronounced = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.noseFlatten = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.chinSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.chinPronounced = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.chinPosition = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.mandibleSize = UnityEngine.Random.Range(0.45f, 0.52f);
            umaDna.jawsSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.jawsPosition = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.cheekSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.cheekPosition = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.lowCheekPronounced = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.lowCheekPosition = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.foreheadSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.foreheadPosition = UnityEngine.Random.Range(0.15f, 0.65f);
            umaDna.lipsSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.mouthSize = UnityEngine.Random.Range(0.3f, 0.8f);

            umaDna.eyeRotation = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.eyeSize = UnityEngine.Random.Range(0.3f, 0.8f);
            umaDna.breastSize = UnityEngine.Random.Range(0.3f, 0.8f);

            DefineSlots();
        }
    }

    // Randomize Colors
    public void RandomizeColors() {
        SkinColor = SkinColors[UnityEngine.Random.Range(0, SkinColors.Length)];
        HairColor = HairColors[UnityEngine.Random.Range(0, HairColors.Length)];
        EyeColor = EyeColors[UnityEngine.Random.Range(0, EyeColors.Length)];
    }

    protected string getMeshName(bool isMale , string name)
    {
        if (slotLibrary.ContainsSlot(name))
        {
            return name;
        }

        string result = ((isMale) ? malePrefix : femalePrefix) + name;
        if (!slotLibrary.ContainsSlot(result))
        {
            result = unisexPrefix + name;
        }
        if (!slotLibrary.ContainsSlot(result))
        {
            result = string.Empty;
        }

        return result;
    }

    protected string getOverlayName(bool isMale, string name)
    {
        if (overlayLibrary.ContainsOverlay(name))
        {
            return name;
        }

        string result = ((isMale) ? malePrefix : femalePrefix) + name;
        if (!overlayLibrary.ContainsOverlay(result))
        {
            result = unisexPrefix + name;
        }
        if (!overlayLibrary.ContainsOverlay(result))
        {
            result = string.Empty;
        }

        return result;
    }

    public void DefineSlots()
    {      
        if (isMale)
        {
            playerProfileArchetype = Archetypes.Instance.GetArchetype("MaleMain");
        }
        else
        {
            playerProfileArchetype = Archetypes.Instance.GetArchetype("FemaleMain");
        }

        if (umaData != null) 
        {
            umaData.umaRecipe.ClearDna();
            umaData.umaRecipe.AddDna(umaDna);
        }

        // Se utiliza el perfil como base (acholement ineficiente), pero no se pierde nada en el proceso.
        PlayerProfile pp = new PlayerProfile();

        pp.Dna = umaData.GetDna<UMADnaHumanoid>();
        pp.HairColor = HairColor;
        pp.HairName = (HairSlot != null) ? HairSlot.asset.slotName : string.Empty;
        pp.BeardName = (BeardSlot != null) ? BeardSlot.asset.slotName : string.Empty;
        pp.EyeColor = EyeColor;
        pp.Archetype = playerProfileArchetype.Name;
        pp.SkinColor = SkinColor;

        Archetypes.BuildUMA(playerProfileArchetype, umaData, slotLibrary, overlayLibrary, null, string.Empty, false, true,
                    HairColor, EyeColor, SkinColor, pp);

        if (playerProfileArchetype.CanCustomize)
        {
            int hairSlotIndex = 8;
            int beardSlotIndex = 26;

            // Set the Hair Model for the race
            if (HairSlot != null && slotLibrary.ContainsSlot(HairSlot.asset.slotName))
            {
                SlotData slotData = slotLibrary.InstantiateSlot(HairSlot.asset.slotName);

                if (slotData != null && slotData.asset.tags.Length > 0)
                {
                    OverlayData overlayData = overlayLibrary.InstantiateOverlay(slotData.asset.tags[0]);
                    overlayData.SetColor(0, HairColor);  // apply Hair Color

                    slotData.AddOverlay(overlayData);

                    // Set Hair to character.
                    umaData.umaRecipe.SetSlot(hairSlotIndex, slotData);
                }
            }
            else
            {
                // Remove current Hair
                umaData.umaRecipe.slotDataList[hairSlotIndex] = null;
            }

            // Change Beard
            if (isMale && BeardSlot != null && slotLibrary.ContainsSlot(BeardSlot.asset.slotName))
            {
                SlotData slotData = slotLibrary.InstantiateSlot(BeardSlot.asset.slotName);

                if (slotData != null && slotData.asset.tags.Length > 0)
                {
                    OverlayData overlayData = overlayLibrary.InstantiateOverlay(slotData.asset.tags[0]);
                    overlayData.SetColor(0, HairColor);  // apply Hair Color

                    slotData.AddOverlay(overlayData);

                    // Set Beard to character.
                    umaData.umaRecipe.SetSlot(beardSlotIndex, slotData);
                }
            }
            else
            {
                // Remove current Beard
                umaData.umaRecipe.slotDataList[beardSlotIndex] = null;
            }
        }


        UpdateAll();
    }

    public void SetUMAData() 
    {
        return;
    }

    public void GenerateUMAShapes() 
    {
        if (umaDna == null) 
        {
            umaDna = new UMADnaHumanoid();
            umaData.umaRecipe.ClearDna();
            umaData.umaRecipe.AddDna(umaDna);
        }
    }

    /// <summary>
    /// Create an Model form the current player profile 
    /// </summary>
    /// <returns></returns>
    public Transform GenerateUMAFromProfile()
    {
        return GenerateUMAFromProfile(false, false);
    }

    public Transform GenerateUMAFromProfile(bool _isMale)
    {
        return GenerateUMAFromProfile(true, _isMale);
    }

    public Transform GenerateUMAFromProfile(bool _overrideSex, bool _isMale )
    {
        // Loading current profile from disk
        PlayerProfile pp = PlayerProfile.LoadLocalProfile();
        
        // Initialization ...
        GameObject avatarHolder = new GameObject("UMACustomization.CreatureLabel");
        avatarHolder.transform.parent = transform.parent;
        umaDynamicAvatar = avatarHolder.AddComponent<UMADynamicAvatar>();
        umaDynamicAvatar.Initialize();
        umaData = umaDynamicAvatar.umaData;
        umaDna = pp.Dna;
        umaDynamicAvatar.umaGenerator = generator;
        umaData.umaGenerator = generator;

        UMAData.UMARecipe umaRecipe = umaDynamicAvatar.umaData.umaRecipe;

        // Read values and assign them to the UMA Models
        ReceiveValues();

        // "asing Colors"
        HairColor = pp.HairColor;
        SkinColor = pp.SkinColor;
        EyeColor = pp.EyeColor;

        //Set the race   
        if (!_overrideSex)
        {
            isMale = pp.IsMale;
        }
        else
        {
            isMale = _isMale;
        }

        // hack force the DCS race
        if (isMale)
        {
            umaRecipe.SetRace(raceLibrary.GetRace("HumanMaleDCS"));

            // Set Hair
            if (slotLibrary.ContainsSlot(pp.HairName))
            {
                HairSlot = slotLibrary.InstantiateSlot(pp.HairName);
            }

            // Set Beard
            if (slotLibrary.ContainsSlot(pp.BeardName))
            {
                BeardSlot = slotLibrary.InstantiateSlot(pp.BeardName);
            }
        }
        else
        {
            umaRecipe.SetRace(raceLibrary.GetRace("HumanFemale"));

            // Set Hair
            if (slotLibrary.ContainsSlot(pp.HairName))
            {
                HairSlot = slotLibrary.InstantiateSlot(pp.HairName);
            }
        }
        DefineSlots();

        // Generate Shapes (Modify the bones)
        GenerateUMAShapes();

        if (animationController != null)
        {
            umaDynamicAvatar.animationController = animationController;
        }

        // Costruir model.
        umaDynamicAvatar.UpdateNewRace(true);

        setupAnimator(avatarHolder.transform);

        return avatarHolder.transform;
    }

    /// <summary>
    /// Create a random model
    /// </summary>
    /// <returns></returns>
    public Transform GenerateOneUMA(bool isMale) 
    {
        GameObject avatarHolder = new GameObject("UMACustomization.CreatureLabel");
        avatarHolder.transform.parent = transform.parent;
        UMADynamicAvatar avatar = avatarHolder.AddComponent<UMADynamicAvatar>();
        avatar.Initialize();

        umaData = avatar.umaData;

        umaDna = new UMADnaHumanoid();
        umaData.umaRecipe.AddDna(umaDna);

        if (isMale)
        {
            umaData.umaRecipe.raceData = raceLibrary.GetRace("HumanMaleDCS");
        }
        else
        {
            umaData.umaRecipe.raceData = raceLibrary.GetRace("HumanFemale");
        }
     
        avatar.umaGenerator = generator;
        umaData.umaGenerator = generator;

        UMAData.UMARecipe umaRecipe = avatar.umaData.umaRecipe;

        // Create an Avatar
        if (isMale)
        {
            umaRecipe.SetRace(raceLibrary.GetRace("HumanMaleDCS"));
            // Randomize HAIR
            string rndHair = HairSelectionsMale[UnityEngine.Random.Range(0, HairSelectionsMale.Length)];

            // Randomize Beard
            string rndBeard = BeardSelectionsMale[UnityEngine.Random.Range(0, BeardSelectionsMale.Length)];

            if (slotLibrary.ContainsSlot(rndHair))
            {
                HairSlot = slotLibrary.InstantiateSlot(rndHair);
            }
            else { HairSlot = null; }

            if (slotLibrary.ContainsSlot(rndBeard))
            {
                BeardSlot = slotLibrary.InstantiateSlot(rndBeard);
            }
            else { BeardSlot = null; }

        }
        else
        {
            umaRecipe.SetRace(raceLibrary.GetRace("HumanFemale"));
            // Randomize HAIR
            string rndHair = HairSelectionsFemale[UnityEngine.Random.Range(0, HairSelectionsFemale.Length)];

            if (slotLibrary.ContainsSlot(rndHair))
            {
                HairSlot = slotLibrary.InstantiateSlot(rndHair);
            }
            else { HairSlot = null; }
        }
        
        RandomizeColors();
        DefineSlots();

        SetUMAData();
        GenerateUMAShapes();

        if (animationController != null)
        {
            avatar.animationController = animationController;
        }

        avatar.UpdateNewRace(true);

        setupAnimator(avatarHolder.transform);

        return avatarHolder.transform;
    }
}
