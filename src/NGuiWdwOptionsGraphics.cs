/*
 * Runs the graphics options window. Awake finds the window's buttons, sliders, popups and
 * checkboxes by child name and fills each popup from a fixed string array. Each OnEnable then
 * loads the current GamePrefs and PlayerPrefs values into those widgets. Slider callbacks turn
 * slider positions into option values held in fields, and several callbacks also set the quality
 * preset pref to 4, the last preset entry. ApplyChanges maps each popup's text back to its index
 * in the matching array, writes every value to GamePrefs, applies them through GameOptionsManager,
 * saves, and raises the static OnGraphicsChanged event. NGuiButtonOnClick sends the OK, Cancel,
 * Apply, Reset and preset buttons to these steps.
 */
using UnityEngine;

public class NGuiWdwOptionsGraphics : MonoBehaviour, INGuiButtonOnClick
{
    /// <summary>
    /// Carries no arguments, so a subscriber learns only that ApplyChanges has finished and must
    /// read any values it needs from GamePrefs itself.
    /// </summary>
    public delegate void NGuiGraphicsOptionsChanged();
    /// <summary>
    /// Alpha applied to the view distance slider and its labels while a world is loaded, when
    /// OnEnable locks that slider.
    /// </summary>
    private const float DisabledAlpha = 0.35f;
    /// <summary>
    /// Found by type in Awake and used to close and open windows and to recenter them after a
    /// resolution change. The window transform itself comes from NGUIWindowManager.Instance
    /// instead.
    /// </summary>
    private GUIWindowManager windowManager;
    /// <summary>
    /// The button transforms are compared by reference in NGuiButtonOnClick to decide which action
    /// a click runs.
    /// </summary>
    private Transform        okButton;
    private Transform        cancelButton;
    private Transform        applyButton;
    private Transform        resetButton;
    private Transform        presetButton;
    /// <summary>
    /// Has 8 steps (set in Awake), so its positions are 0, 1/7 … 1, which map to view distances 5
    /// through 12.
    /// </summary>
    private UISlider         viewDistanceSlider;
    private UISlider         fovSlider;
    private UISlider         lodDistanceSlider;
    private UISlider         hudOpacitySlider;
    private UISlider         backgroundOpacitySlider;
    private UISlider         foregroundOpacitySlider;
    private UISlider         gammaSlider;
    private UISlider         waterParticleSlider;
    private UILabel          viewDistanceLockedLabel;
    private UILabel          viewDistanceValueLabel;
    private UILabel          viewDistanceTitleLabel;
    private UILabel          fovValueLabel;
    private UILabel          lodDistanceValueLabel;
    private UILabel          textureWarningLabel;
    private UILabel          hudOpacityValueLabel;
    private UILabel          backgroundOpacityValueLabel;
    private UILabel          foregroundOpacityValueLabel;
    private UILabel          gammaValueLabel;
    private UILabel          waterParticleValueLabel;
    private UIPopupList      resolutionPopup;
    private UIPopupList      vsyncPopup;
    private UIPopupList      antiAliasingPopup;
    private UIPopupList      shadowDistancePopup;
    private UIPopupList      textureQualityPopup;
    private UIPopupList      umaTextureQualityPopup;
    private UIPopupList      reflectionQualityPopup;
    private UIPopupList      treeQualityPopup;
    private UIPopupList      grassDistancePopup;
    private UIPopupList      motionBlurPopup;
    private UIPopupList      hudSizePopup;
    private UIPopupList      waterQualityPopup;
    private UIPopupList      qualityPresetPopup;
    private UICheckbox       fullscreenCheckbox;
    private UICheckbox       dofCheckbox;
    private UICheckbox       sunShaftsCheckbox;
    private UICheckbox       cameraRecoilCheckbox;
    private UICheckbox       ssaoCheckbox;
    private UICheckbox       objectBlurCheckbox;
    private UICheckbox       crosshairCheckbox;
    private UICheckbox       compassCheckbox;
    private UICheckbox       reflectedShadowsCheckbox;
    /// <summary>
    /// Pending values. ApplyChanges writes fieldOfView, viewDistance, lodDistance and the two
    /// global opacities to GamePrefs. gamma, waterParticleLimit and hudOpacity are also written at
    /// once by their slider handlers.
    /// </summary>
    private int              fieldOfView;
    private int              viewDistance;
    /// <summary>
    /// Holds the real opacity in the range cMinGlobalBackgroundOpacity to 1, not the slider
    /// position. OnEnable and OnGlobalOpacityBackgroundChange convert between the two.
    /// </summary>
    private float            backgroundOpacity;
    private float            foregroundOpacity;
    /// <summary>
    /// Kept between 0.25 and 1 by OnSliderLODDistChange. The slider position is used directly as
    /// this value.
    /// </summary>
    private float            lodDistance;
    private float            hudOpacity;
    private float            gamma;
    private float            waterParticleLimit;
    /// <summary>
    /// Localized once in Awake from the label's original text. OnEnable can then rebuild the title
    /// with or without the locked prefix, and repeated enables do not stack the prefix.
    /// </summary>
    private string           viewDistanceTitle;
    /// <summary>
    /// Static, so subscribers added through OnGraphicsChanged stay attached across window instances
    /// until they remove themselves.
    /// </summary>
    private static NGuiGraphicsOptionsChanged graphicsChanged;
    /// <summary>
    /// In each option array, a string's position is the integer stored in GamePrefs. OnEnable maps
    /// the stored index to a string, and ApplyChanges maps the popup text back to the first equal
    /// entry. Reordering an array changes what every saved value means.
    /// </summary>
    private string[] vsyncOptions = new string[] { A.IT.CC(308358), A.IT.CC(308365), A.IT.CC(308370) };
    private string[] antiAliasingOptions = new string[] { A.IT.CC(308358), A.IT.CC(308365) };
    private string[] shadowDistanceOptions = new string[] { A.IT.CC(308379), A.IT.CC(276579), A.IT.CC(276586), A.IT.CC(276599), A.IT.CC(308400) };
    private string[] textureQualityOptions = new string[] { A.IT.CC(308411), A.IT.CC(308430), A.IT.CC(308449), A.IT.CC(308474) };
    /// <summary>
    /// Lists some of the same entries as treeQualityOptions in reverse order. The entry at index 0
    /// here is at index 2 there, so the same text stores a different integer in each pref.
    /// </summary>
    private string[] umaTextureQualityOptions = new string[] { A.IT.CC(276599), A.IT.CC(276586), A.IT.CC(276579), A.IT.CC(308497) };
    private string[] reflectionQualityOptions = new string[] { A.IT.CC(308358), A.IT.CC(276579), A.IT.CC(276586), A.IT.CC(276599), A.IT.CC(308400) };
    private string[] treeQualityOptions = new string[] { A.IT.CC(276579), A.IT.CC(276586), A.IT.CC(276599), A.IT.CC(308400) };
    private string[] grassDistanceOptions = new string[] { A.IT.CC(308510), A.IT.CC(308519), A.IT.CC(308532), A.IT.CC(308539) };
    private string[] motionBlurOptions = new string[] { A.IT.CC(308358), A.IT.CC(308556), A.IT.CC(308519), A.IT.CC(308565) };
    private string[] waterQualityOptions = new string[] { A.IT.CC(276579), A.IT.CC(276599) };
    private string[] hudSizeOptions = new string[] { A.IT.CC(308590), A.IT.CC(308601), A.IT.CC(308614) };
    /// <summary>
    /// Five entries. Index 4, the last one, is the value the slider and popup change handlers write
    /// to OptionsGraphicsQuality.
    /// </summary>
    private string[] qualityPresetOptions = new string[] { A.IT.CC(276579), A.IT.CC(308601), A.IT.CC(276599), A.IT.CC(308400), A.IT.CC(160733) };

	/// <summary>
	/// Static add and remove accessors that forward to the static graphicsChanged field, so
	/// subscribers need no instance of this window.
	/// </summary>
	public static event NGuiGraphicsOptionsChanged OnGraphicsChanged
	{
		add
		{
			NGuiWdwOptionsGraphics.graphicsChanged += value;
		}
		remove
		{
			NGuiWdwOptionsGraphics.graphicsChanged -= value;
		}
	}

    protected void Awake()
    {
        // FindObjectOfType searches the loaded scene and returns the first active GUIWindowManager
        // it finds.
        this.windowManager = (GUIWindowManager) FindObjectOfType(typeof(GUIWindowManager));
        string okName = A.IT.CC(305759);
        string cancelName = A.IT.CC(303482);
        string applyName = A.IT.CC(305770);
        string resetName = A.IT.CC(305787);
        string presetName = A.IT.CC(307046);
        // Every widget lookup below is relative to this window transform, or to the HUD panel
        // child found under it.
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsGraphics);
        // Assigning this as OnClickDelegate makes each button's click handler call
        // NGuiButtonOnClick with that button's transform.
        this.okButton = window.Find(okName).transform;
        if (this.okButton != null)
        {
            this.okButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.cancelButton = window.Find(cancelName).transform;
        if (this.cancelButton != null)
        {
            this.cancelButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.applyButton = window.Find(applyName).transform;
        if (this.applyButton != null)
        {
            this.applyButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.resetButton = window.Find(resetName).transform;
        if (this.resetButton != null)
        {
            this.resetButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        // The preset button is looked up under the same child name as qualityPresetPopup, so both
        // refer to the same object. Its click runs the preset branch of NGuiButtonOnClick.
        this.presetButton = window.Find(presetName).transform;
        if (this.presetButton != null)
        {
            this.presetButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.viewDistanceLockedLabel = window.Find(A.IT.CC(307083)).GetComponent<UILabel>();
        this.viewDistanceValueLabel = window.Find(A.IT.CC(307130)).GetComponent<UILabel>();
        this.viewDistanceTitleLabel = window.Find(A.IT.CC(307161)).GetComponent<UILabel>();
        this.viewDistanceSlider = window.Find(A.IT.CC(307202)).GetComponent<UISlider>();
        // Saves the localized title before OnEnable starts rewriting viewDistanceTitleLabel.text.
        this.viewDistanceTitle = Localization.Get(this.viewDistanceTitleLabel.text, string.Empty);
        // With 8 steps, the slider positions line up with the formulas in OnEnable and
        // OnSliderViewDistanceChange, which cover view distances 5 to 12.
        this.viewDistanceSlider.numberOfSteps = 8;
        this.fovValueLabel = window.Find(A.IT.CC(307243)).GetComponent<UILabel>();
        this.fovSlider = window.Find(A.IT.CC(307266)).GetComponent<UISlider>();
        this.backgroundOpacityValueLabel = window.Find(A.IT.CC(307279)).GetComponent<UILabel>();
        this.backgroundOpacitySlider = window.Find(A.IT.CC(307320)).GetComponent<UISlider>();
        this.foregroundOpacityValueLabel = window.Find(A.IT.CC(307351)).GetComponent<UILabel>();
        this.foregroundOpacitySlider = window.Find(A.IT.CC(307392)).GetComponent<UISlider>();
        this.gammaValueLabel = window.Find(A.IT.CC(307423)).GetComponent<UILabel>();
        this.gammaSlider = window.Find(A.IT.CC(307450)).GetComponent<UISlider>();
        this.waterParticleValueLabel = window.Find(A.IT.CC(307467)).GetComponent<UILabel>();
        this.waterParticleSlider = window.Find(A.IT.CC(307524)).GetComponent<UISlider>();
        this.lodDistanceValueLabel = window.Find(A.IT.CC(307571)).GetComponent<UILabel>();
        this.lodDistanceSlider = window.Find(A.IT.CC(307594)).GetComponent<UISlider>();
        // The crosshair, compass, HUD size and HUD opacity widgets are children of this panel, not
        // direct children of the window.
        Transform hudPanel = window.Find(A.IT.CC(307623));
        this.hudOpacityValueLabel = hudPanel.Find(A.IT.CC(307654)).GetComponent<UILabel>();
        this.hudOpacitySlider = hudPanel.Find(A.IT.CC(307691)).GetComponent<UISlider>();
        this.resolutionPopup = window.Find(A.IT.CC(307718)).GetComponent<UIPopupList>();
        this.vsyncPopup = window.Find(A.IT.CC(307745)).GetComponent<UIPopupList>();
        this.antiAliasingPopup = window.Find(A.IT.CC(307762)).GetComponent<UIPopupList>();
        this.shadowDistancePopup = window.Find(A.IT.CC(307773)).GetComponent<UIPopupList>();
        this.textureQualityPopup = window.Find(A.IT.CC(307794)).GetComponent<UIPopupList>();
        this.umaTextureQualityPopup = window.Find(A.IT.CC(307829)).GetComponent<UIPopupList>();
        this.reflectionQualityPopup = window.Find(A.IT.CC(307870)).GetComponent<UIPopupList>();
        this.treeQualityPopup = window.Find(A.IT.CC(307911)).GetComponent<UIPopupList>();
        this.grassDistancePopup = window.Find(A.IT.CC(307940)).GetComponent<UIPopupList>();
        this.motionBlurPopup = window.Find(A.IT.CC(307973)).GetComponent<UIPopupList>();
        this.waterQualityPopup = window.Find(A.IT.CC(308000)).GetComponent<UIPopupList>();
        this.hudSizePopup = hudPanel.Find(A.IT.CC(308031)).GetComponent<UIPopupList>();
        this.qualityPresetPopup = window.Find(A.IT.CC(307046)).GetComponent<UIPopupList>();
        this.fullscreenCheckbox = window.Find(A.IT.CC(308052)).GetComponent<UICheckbox>();
        this.dofCheckbox = window.Find(A.IT.CC(308079)).GetComponent<UICheckbox>();
        this.sunShaftsCheckbox = window.Find(A.IT.CC(308092)).GetComponent<UICheckbox>();
        this.cameraRecoilCheckbox = window.Find(A.IT.CC(308117)).GetComponent<UICheckbox>();
        this.ssaoCheckbox = window.Find(A.IT.CC(308156)).GetComponent<UICheckbox>();
        this.objectBlurCheckbox = window.Find(A.IT.CC(308171)).GetComponent<UICheckbox>();
        this.reflectedShadowsCheckbox = window.Find(A.IT.CC(308198)).GetComponent<UICheckbox>();
        this.crosshairCheckbox = hudPanel.Find(A.IT.CC(308237)).GetComponent<UICheckbox>();
        this.compassCheckbox = hudPanel.Find(A.IT.CC(308270)).GetComponent<UICheckbox>();
        {
            // Walks Screen.resolutions from the last entry to the first, so the popup lists them
            // in reverse order. Entries narrower or shorter than cMinResolution in either
            // dimension are skipped.
            this.resolutionPopup.items.Clear();
            int counter = Screen.resolutions.Length - 1;
            Resolution resolution;
            while (0 <= counter)
            {
                resolution = Screen.resolutions[counter];
                if (resolution.width >= Constants.cMinResolution.x && resolution.height >= Constants.cMinResolution.y)
                {
                    // Builds the item as width, separator and height. ApplyChanges later splits
                    // this text on 'x' and parses both parts, so the two must stay in step.
                    this.resolutionPopup.items.Add(resolution.width.ToString() + A.IT.CC(35962) + resolution.height.ToString());
                }
                --counter;
            }
            this.vsyncPopup.items.Clear();
            string[] options = this.vsyncOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.vsyncPopup.items.Add(options[i]);
            }
            this.antiAliasingPopup.items.Clear();
            options = this.antiAliasingOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.antiAliasingPopup.items.Add(options[i]);
            }
            this.shadowDistancePopup.items.Clear();
            options = this.shadowDistanceOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.shadowDistancePopup.items.Add(options[i]);
            }
            this.textureQualityPopup.items.Clear();
            options = this.textureQualityOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.textureQualityPopup.items.Add(options[i]);
            }
            // The texture warning label is assigned only when the child exists. Otherwise the
            // field stays null.
            string warningName = A.IT.CC(308299);
            Transform warningLabel = window.Find(warningName);
            if (warningLabel)
            {
                this.textureWarningLabel = warningLabel.GetComponent<UILabel>();
            }
            this.umaTextureQualityPopup.items.Clear();
            options = this.umaTextureQualityOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.umaTextureQualityPopup.items.Add(options[i]);
            }
            this.reflectionQualityPopup.items.Clear();
            options = this.reflectionQualityOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.reflectionQualityPopup.items.Add(options[i]);
            }
            this.treeQualityPopup.items.Clear();
            options = this.treeQualityOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.treeQualityPopup.items.Add(options[i]);
            }
            this.grassDistancePopup.items.Clear();
            options = this.grassDistanceOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.grassDistancePopup.items.Add(options[i]);
            }
            this.motionBlurPopup.items.Clear();
            options = this.motionBlurOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.motionBlurPopup.items.Add(options[i]);
            }
            this.qualityPresetPopup.items.Clear();
            options = this.qualityPresetOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.qualityPresetPopup.items.Add(options[i]);
            }
            this.waterQualityPopup.items.Clear();
            options = this.waterQualityOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.waterQualityPopup.items.Add(options[i]);
            }
            this.hudSizePopup.items.Clear();
            options = this.hudSizeOptions;
            for (int i = 0; i < options.Length; ++i)
            {
                this.hudSizePopup.items.Add(options[i]);
            }
        }
    }

    protected void OnEnable()
    {
        // Caps the stored view distance at 12, the slider's top. For example, 9 gives (9−5)/7 ≈
        // 0.571, and a stored 15 becomes 12, which gives 1.0.
        this.viewDistance = Utils.FastMin(12, GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance)); 
        this.viewDistanceSlider.value =  (float) (this.viewDistance - 5) / 7f;
        this.fieldOfView = GamePrefs.GetInt(EnumGamePrefs.OptionsFieldOfView);
        // Normalizes the field of view into the slider's 0–1 range. This is the inverse of
        // OnSliderFOVChange, apart from that method's truncation.
        this.fovSlider.value = (float) (this.fieldOfView - Constants.cMinCameraFieldOfView) / (float) (Constants.cMaxCameraFieldOfView - Constants.cMinCameraFieldOfView);
        this.lodDistance = GamePrefs.GetFloat(EnumGamePrefs.OptionsLODDistance);
        // The LOD pref is used directly as the slider position. The label shows that position
        // times 100 as an integer, so 0.75 shows 75.
        this.lodDistanceSlider.value = this.lodDistance;
        this.lodDistanceValueLabel.text = string.Format(A.IT.CC(187424), (int) ((double) this.lodDistanceSlider.value * 100.0));
        this.backgroundOpacity = GamePrefs.GetFloat(EnumGamePrefs.OptionsBackgroundGlobalOpacity);
        // Inverse of OnGlobalOpacityBackgroundChange. With a minimum of 0.2, a stored 0.6 gives
        // (0.6−0.2)/0.8 = 0.5 on the slider, and the label shows the opacity as 60, not the slider
        // position.
        this.backgroundOpacitySlider.value = (float) (((double) this.backgroundOpacity - (double) Constants.cMinGlobalBackgroundOpacity) / (1.0 - (double) Constants.cMinGlobalBackgroundOpacity));
        this.backgroundOpacityValueLabel.text = string.Format(A.IT.CC(187424), (int) ((double) this.backgroundOpacity * 100.0));
        this.foregroundOpacity = GamePrefs.GetFloat(EnumGamePrefs.OptionsForegroundGlobalOpacity);
        this.foregroundOpacitySlider.value = (float) (((double) this.foregroundOpacity - (double) Constants.cMinGlobalForegroundOpacity) / (1.0 - (double) Constants.cMinGlobalForegroundOpacity));
        this.foregroundOpacityValueLabel.text = string.Format(A.IT.CC(187424), (int) ((double) this.foregroundOpacity * 100.0));
        this.gamma = GamePrefs.GetFloat(EnumGamePrefs.OptionsGamma);
        this.gammaSlider.value = this.gamma;
        // Gamma is scaled by 200 for display, so a slider value of 0.5 shows 100.
        this.gammaValueLabel.text = string.Format(A.IT.CC(187424), (int) ((double) this.gammaSlider.value * 200.0));
        this.waterParticleLimit = GamePrefs.GetFloat(EnumGamePrefs.OptionsWaterParticleLimiter);
        this.waterParticleSlider.value = this.waterParticleLimit;
        this.waterParticleValueLabel.text = string.Format(A.IT.CC(187424), (int) ((double) this.waterParticleSlider.value * 100.0));
        string resolutionText = null;
        // Width and height saved by ApplyChanges take priority. Otherwise the first qualifying
        // entry in Screen.resolutions order is used, which is the last popup item because Awake
        // added them in reverse.
        if (PlayerPrefs.HasKey(A.IT.CC(282324)) && PlayerPrefs.HasKey(A.IT.CC(282385)))
        {
            resolutionText = PlayerPrefs.GetInt(A.IT.CC(282324)) + A.IT.CC(35962) + PlayerPrefs.GetInt(A.IT.CC(282385));
        }
        else
        {
            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                Resolution resolution = Screen.resolutions[i];
                if (resolution.width >= Constants.cMinResolution.x && resolution.height >= Constants.cMinResolution.y)
                {
                    resolutionText = resolution.width + A.IT.CC(35962) + resolution.height;
                    break;
                }
            }
        }
        this.resolutionPopup.value = resolutionText;
        // The checkbox is ticked only when the key exists and holds a nonzero value. A missing key
        // leaves it unticked.
        this.fullscreenCheckbox.isChecked = PlayerPrefs.HasKey(A.IT.CC(276499)) && PlayerPrefs.GetInt(A.IT.CC(276499)) != 0;
		// A stored index at or above the array length falls back to entry 0 instead of indexing
		// past the end.
		this.antiAliasingPopup.value = this.antiAliasingOptions[(GamePrefs.GetInt(EnumGamePrefs.OptionsAA) < this.antiAliasingOptions.Length) ? GamePrefs.GetInt(EnumGamePrefs.OptionsAA) : 0];
		this.shadowDistancePopup.value = this.shadowDistanceOptions[(GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance) < this.shadowDistanceOptions.Length) ? GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance) : 0];
		this.textureQualityPopup.value = this.textureQualityOptions[(GamePrefs.GetInt(EnumGamePrefs.OptionsTextureQuality) < this.textureQualityOptions.Length) ? GamePrefs.GetInt(EnumGamePrefs.OptionsTextureQuality) : 0];
		// Shows the warning only when texture quality is index 0 and Constants.Is32BitOs is true.
		this.textureWarningLabel.gameObject.SetActive(GamePrefs.GetInt(EnumGamePrefs.OptionsTextureQuality) == 0 && Constants.Is32BitOs);
		this.umaTextureQualityPopup.value = this.umaTextureQualityOptions[(GamePrefs.GetInt(EnumGamePrefs.OptionsUMATextureQuality) < this.umaTextureQualityOptions.Length) ? GamePrefs.GetInt(EnumGamePrefs.OptionsUMATextureQuality) : 0];
		// These lookups use the stored index directly, with no length check.
		this.reflectionQualityPopup.value = this.reflectionQualityOptions[GamePrefs.GetInt(EnumGamePrefs.OptionsReflectionQuality)];
		this.treeQualityPopup.value = this.treeQualityOptions[GamePrefs.GetInt(EnumGamePrefs.OptionsTreeQuality)];
		this.grassDistancePopup.value = this.grassDistanceOptions[GamePrefs.GetInt(EnumGamePrefs.OptionsGrassDistance)];
		this.motionBlurPopup.value = this.motionBlurOptions[GamePrefs.GetInt(EnumGamePrefs.OptionsMotionBlur)];
		this.qualityPresetPopup.value = this.qualityPresetOptions[GamePrefs.GetInt(EnumGamePrefs.OptionsGraphicsQuality)];
		this.waterQualityPopup.value = this.waterQualityOptions[GamePrefs.GetInt(EnumGamePrefs.OptionsWaterQuality)];
        this.dofCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsDOF);
        this.reflectedShadowsCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsReflectedShadows);
        this.sunShaftsCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsSunShafts);
		this.hudSizePopup.value = this.hudSizeOptions[(GamePrefs.GetInt(EnumGamePrefs.OptionsHudSize) < this.hudSizeOptions.Length) ? GamePrefs.GetInt(EnumGamePrefs.OptionsHudSize) : 0];
        this.crosshairCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsShowCrosshair);
        this.compassCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsShowCompass);
        this.hudOpacity = GamePrefs.GetFloat(EnumGamePrefs.OptionsHudOpacity);
        this.hudOpacitySlider.value = this.hudOpacity;
        this.hudOpacityValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.hudOpacity * 100f));
        this.cameraRecoilCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsCameraRecoil);
        this.ssaoCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsSSAO);
        this.objectBlurCheckbox.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsObjectBlur);
		this.vsyncPopup.value = this.vsyncOptions[(GamePrefs.GetInt(EnumGamePrefs.OptionsVsync) < this.vsyncOptions.Length) ? GamePrefs.GetInt(EnumGamePrefs.OptionsVsync) : 0];
        // No loaded world means the window is opened from the menu. Only there can the view
        // distance be changed.
        bool inMenu = (GameManager.Instance.World == null);
		float alpha = (!inMenu) ? DisabledAlpha : 1f;
        // Disabling the collider stops the slider from receiving input. Hiding the thumb and
        // dimming the slider and labels to DisabledAlpha shows it as locked, and the locked label
        // is shown alongside.
        this.viewDistanceSlider.transform.GetComponent<BoxCollider>().enabled = inMenu;
        this.viewDistanceSlider.thumb.GetComponent<UISprite>().enabled = inMenu;
        this.viewDistanceSlider.alpha = alpha;
        this.viewDistanceTitleLabel.alpha = alpha;
        this.viewDistanceValueLabel.alpha = alpha;
        // Rebuilt from the saved viewDistanceTitle each time, so the prefix appears only while
        // locked and never accumulates.
        this.viewDistanceTitleLabel.text = ((!inMenu) ? (A.IT.CC(68528) + this.viewDistanceTitle) : this.viewDistanceTitle);
        this.viewDistanceLockedLabel.gameObject.SetActive(!inMenu);
    }

    /// <summary>
    /// NGUI value-change callback. UIProgressBar.current is the slider raising the notification.
    /// Marks the preset as index 4, then converts the slider position.
    /// </summary>
    public void OnViewDistValueChanged()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        this.OnSliderViewDistanceChange(UIProgressBar.current.value);
    }

    /// <summary>
    /// For widgets with no conversion of their own: it only sets the stored preset to index 4.
    /// </summary>
    public void OnCustomValueChanged()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
    }

    /// <summary>
    /// The opacity, gamma, water particle and HUD opacity callbacks leave the quality preset
    /// untouched.
    /// </summary>
    public void OnGlobalOpacityBackgroundChanged()
    {
        this.OnGlobalOpacityBackgroundChange(UIProgressBar.current.value);
    }

    public void OnGammaChanged()
    {
        this.OnGammaChange(UIProgressBar.current.value);
    }

    public void OnWaterParticleLimiterChanged()
    {
        this.OnWaterParticleLimiterChange(UIProgressBar.current.value);
    }

    public void OnGlobalOpacityForegroundChanged()
    {
        this.OnGlobalOpacityForegroundChange(UIProgressBar.current.value);
    }

    public void OnLODDistValueChanged()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        this.OnSliderLODDistChange(UIProgressBar.current.value);
    }

    public void OnHudOpacityValueChanged()
    {
        this.OnSliderHudOpacityChange(UIProgressBar.current.value);
    }

    public void OnFOVValueChanged()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        this.OnSliderFOVChange(UIProgressBar.current.value);
    }

    /// <summary>
    /// Adds 0.5 before the int cast, so truncation becomes rounding to the nearest of 5..12. For
    /// example, 0.571×7 + 0.5 + 5 = 9.5 gives 9.
    /// </summary>
    protected void OnSliderViewDistanceChange(float _v)
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        this.viewDistance = (int)(_v * 7f + 0.5f + 5f);
        this.viewDistanceValueLabel.text = string.Empty + this.viewDistance;
    }

    /// <summary>
    /// Written to GamePrefs straight away, so the new gamma is already stored even if the window is
    /// then cancelled.
    /// </summary>
    protected void OnGammaChange(float _v)
    {
        this.gamma = _v;
        this.gammaValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.gamma * 200f));
        GamePrefs.Set(EnumGamePrefs.OptionsGamma, this.gamma);
    }

    /// <summary>
    /// Besides storing the pref, pushes the limit into WaterSplashCubes.particleLimiter, so splash
    /// effects pick it up before Apply.
    /// </summary>
    protected void OnWaterParticleLimiterChange(float _v)
    {
        this.waterParticleLimit = _v;
        this.waterParticleValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.waterParticleLimit * 100f));
        GamePrefs.Set(EnumGamePrefs.OptionsWaterParticleLimiter, this.waterParticleLimit);
        WaterSplashCubes.particleLimiter = this.waterParticleLimit;
    }

    /// <summary>
    /// Maps slider 0–1 onto the minimum–1 range. With a minimum of 0.2, a slider value of 0.5 gives
    /// 0.2 + 0.5×0.8 = 0.6, shown as 60. It is stored only by ApplyChanges, which then also updates
    /// XUi.
    /// </summary>
    protected void OnGlobalOpacityBackgroundChange(float _v)
    {
        this.backgroundOpacity = Constants.cMinGlobalBackgroundOpacity + _v * (1f - Constants.cMinGlobalBackgroundOpacity);
        this.backgroundOpacityValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.backgroundOpacity * 100f));
    }

    protected void OnGlobalOpacityForegroundChange(float _v)
    {
        this.foregroundOpacity = Constants.cMinGlobalForegroundOpacity + _v * (1f - Constants.cMinGlobalForegroundOpacity);
        this.foregroundOpacityValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.foregroundOpacity * 100f));
    }

    /// <summary>
    /// Positions below 0.25 push the slider back to 0.25 and are clamped. For example, 0.1 gives an
    /// LOD distance of 0.25, shown as 25.
    /// </summary>
    protected void OnSliderLODDistChange(float _v)
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        if (_v < 0.25f)
        {
            this.lodDistanceSlider.value = 0.25f;
        }
        this.lodDistance = Mathf.Clamp(_v, 0.25f, 1f);
        this.lodDistanceValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.lodDistance * 100f));
    }

    /// <summary>
    /// Clamped to 0–1 and written to GamePrefs at once, like gamma.
    /// </summary>
    protected void OnSliderHudOpacityChange(float _v)
    {
        this.hudOpacity = Mathf.Clamp01(_v);
        this.hudOpacityValueLabel.text = string.Format(A.IT.CC(187424), (int) (this.hudOpacity * 100f));
        GamePrefs.Set(EnumGamePrefs.OptionsHudOpacity, this.hudOpacity);
    }

    /// <summary>
    /// Truncates rather than rounds. If the min–max span were 40, a slider value of 0.51 would give
    /// 20.4, so the minimum plus 20.
    /// </summary>
    protected void OnSliderFOVChange(float _v)
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        this.fieldOfView = Constants.cMinCameraFieldOfView + (int) (_v * (Constants.cMaxCameraFieldOfView - Constants.cMinCameraFieldOfView));
        this.fovValueLabel.text = string.Empty + this.fieldOfView;
    }

    /// <summary>
    /// Marks the quality preset as index 4 when the texture popup changes.
    /// </summary>
    public void OnTextureQualityChanged()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        for (int i = 0; i < this.textureQualityOptions.Length; i++)
        {
            if (this.textureQualityOptions[i].Equals(this.textureQualityPopup.value))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Shows the warning when the UMA choice is index 0 or 1 of umaTextureQualityOptions and the OS
    /// is 32-bit, and hides it for any other match.
    /// </summary>
    public void OnUMATextureQualityChanged()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, 4);
        for (int i = 0; i < this.umaTextureQualityOptions.Length; i++)
        {
            if (this.umaTextureQualityOptions[i].Equals(this.umaTextureQualityPopup.value))
            {
                this.textureWarningLabel.gameObject.SetActive((i < 2) ? Constants.Is32BitOs : false);
                break;
            }
        }
    }

    public void TurnOffPauseScreenEffect()
    {
        GameManager.Instance.SetPauseWindowEffects(false);
    }

    /// <summary>
    /// Widgets and fields are written to GamePrefs first. ApplyAllOptions then runs on the new
    /// values, the prefs are saved, XUi reads the stored opacities back, and the event fires last,
    /// so subscribers see the applied state.
    /// </summary>
    private void ApplyChanges()
    {
        // An empty or null resolution text skips the whole block. Then neither the size nor the
        // fullscreen flag is stored or applied.
        string resolutionText = this.resolutionPopup.value;
        if (!A.CollectionUtils.IsNullOrEmpty<char>(resolutionText))
        {
            string[] parts = this.resolutionPopup.value.Split('x');
            // int.Parse throws unless the popup text is two integers around an 'x'. A text with no
            // 'x' has no parts[1].
            int width = int.Parse(parts[0].Trim());
            int height = int.Parse(parts[1].Trim());
            PlayerPrefs.SetInt(A.IT.CC(282324), width);
            PlayerPrefs.SetInt(A.IT.CC(282385), height);
            // Applies the size together with the fullscreen flag, then recenters all windows for
            // the new width and height.
            Screen.SetResolution(width, height, this.fullscreenCheckbox.isChecked);
            this.windowManager.RecenterAllWindows(width, height);
            PlayerPrefs.SetInt(A.IT.CC(276499), this.fullscreenCheckbox.isChecked ? 1 : 0);
        }
        // Each popup-to-index loop stores the first matching position. If the popup text matches
        // no entry, that pref keeps its old value.
        for (int i = 0; i < this.vsyncOptions.Length; i++)
        {
            if (this.vsyncOptions[i].Equals(this.vsyncPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsVsync, i);
                // The vsync index doubles as QualitySettings.vSyncCount, so array position 0 means
                // no sync and 1 or 2 means waiting for that many vertical blanks.
                QualitySettings.vSyncCount = i;
                break;
            }
        }
        for (int i = 0; i < this.antiAliasingOptions.Length; i++)
        {
            if (this.antiAliasingOptions[i].Equals(this.antiAliasingPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsAA, i);
                break;
            }
        }
        for (int i = 0; i < this.shadowDistanceOptions.Length; i++)
        {
            if (this.shadowDistanceOptions[i].Equals(this.shadowDistancePopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsShadowDistance, i);
                break;
            }
        }
        for (int i = 0; i < this.textureQualityOptions.Length; i++)
        {
            if (this.textureQualityOptions[i].Equals(this.textureQualityPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsTextureQuality, i);
                break;
            }
        }
        for (int i = 0; i < this.umaTextureQualityOptions.Length; i++)
        {
            if (this.umaTextureQualityOptions[i].Equals(this.umaTextureQualityPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsUMATextureQuality, i);
                break;
            }
        }
        for (int i = 0; i < this.reflectionQualityOptions.Length; i++)
        {
            if (this.reflectionQualityOptions[i].Equals(this.reflectionQualityPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsReflectionQuality, i);
                bool reflectedShadows = GamePrefs.GetBool(EnumGamePrefs.OptionsReflectedShadows);
                // Pushes the newly stored reflection index and the current reflected-shadows pref
                // into PlayerReflectionProbe.
                PlayerReflectionProbe.SetReflectionSettings(GamePrefs.GetInt(EnumGamePrefs.OptionsReflectionQuality), reflectedShadows);
                break;
            }
        }
        for (int i = 0; i < this.treeQualityOptions.Length; i++)
        {
            if (this.treeQualityOptions[i].Equals(this.treeQualityPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsTreeQuality, i);
                break;
            }
        }
        for (int i = 0; i < this.grassDistanceOptions.Length; i++)
        {
            if (this.grassDistanceOptions[i].Equals(this.grassDistancePopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsGrassDistance, i);
                break;
            }
        }
        for (int i = 0; i < this.motionBlurOptions.Length; i++)
        {
            if (this.motionBlurOptions[i].Equals(this.motionBlurPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsMotionBlur, i);
                // Motion blur is applied at once only when a main camera exists and carries an
                // AmplifyMotionEffect. Otherwise only the pref is stored.
                if (Camera.main != null)
                {
                    AmplifyMotionEffect effect = Camera.main.GetComponent<AmplifyMotionEffect>();
                    if (effect != null)
                    {
                        effect.SetQualityLevel(GamePrefs.GetInt(EnumGamePrefs.OptionsMotionBlur));
                    }
                }
                break;
            }
        }
        // The stored preset comes from the popup's current text.
        for (int i = 0; i < this.qualityPresetOptions.Length; i++)
        {
            if (this.qualityPresetOptions[i].Equals(this.qualityPresetPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, i);
                break;
            }
        }
        for (int i = 0; i < this.waterQualityOptions.Length; i++)
        {
            if (this.waterQualityOptions[i].Equals(this.waterQualityPopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsWaterQuality, i);
                // Water quality is applied at once through MeshDescription as well as stored.
                MeshDescription.SetWaterQuality(null, i);
                break;
            }
        }
        // The pending slider values from the fields are stored here, together with the checkbox
        // states.
        GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, this.viewDistance);
        GamePrefs.Set(EnumGamePrefs.OptionsFieldOfView, this.fieldOfView);
        GamePrefs.Set(EnumGamePrefs.OptionsLODDistance, this.lodDistance);
        // Bloom is always stored as on, whatever the window shows.
        GamePrefs.Set(EnumGamePrefs.OptionsBloom, true);
        GamePrefs.Set(EnumGamePrefs.OptionsDOF, this.dofCheckbox.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsReflectedShadows, this.reflectedShadowsCheckbox.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsSunShafts, this.sunShaftsCheckbox.isChecked);
        for (int i = 0; i < this.hudSizeOptions.Length; i++)
        {
            if (this.hudSizeOptions[i].Equals(this.hudSizePopup.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsHudSize, i);
                break;
            }
        }
        GamePrefs.Set(EnumGamePrefs.OptionsBackgroundGlobalOpacity, this.backgroundOpacity);
        GamePrefs.Set(EnumGamePrefs.OptionsForegroundGlobalOpacity, this.foregroundOpacity);
        GamePrefs.Set(EnumGamePrefs.OptionsHudOpacity, this.hudOpacity);
        GamePrefs.Set(EnumGamePrefs.OptionsShowCrosshair, this.crosshairCheckbox.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsShowCompass, this.compassCheckbox.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsCameraRecoil, this.cameraRecoilCheckbox.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsSSAO, this.ssaoCheckbox.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsObjectBlur, this.objectBlurCheckbox.isChecked);
        // Must run after every Set above so it sees the new values. Save follows, so what is
        // written to disk matches what was applied.
        GameOptionsManager.ApplyAllOptions();
        GamePrefs.Instance.Save();
        // XUi may not exist, for example when there is no XUi instance. When it does, its
        // opacities are read back from the prefs just stored.
        if (XUi.Instance != null)
        {
            XUi.Instance.BackgroundGlobalOpacity = GamePrefs.GetFloat(EnumGamePrefs.OptionsBackgroundGlobalOpacity);
            XUi.Instance.ForegroundGlobalOpacity = GamePrefs.GetFloat(EnumGamePrefs.OptionsForegroundGlobalOpacity);
        }
        // Null when nothing has subscribed, so the check avoids invoking an empty delegate.
        if (NGuiWdwOptionsGraphics.graphicsChanged != null)
        {
            NGuiWdwOptionsGraphics.graphicsChanged();
        }
    }

    /// <summary>
    /// Dispatches on transform identity. A transform that matches none of the five buttons does
    /// nothing.
    /// </summary>
    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == this.okButton)
        {
            // OK applies and then returns to the options selection window.
            this.ApplyChanges();
            this.windowManager.Close(EnumNGUIWindow.OptionsGraphics.ToString());
            this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
        }
        else if (_t == this.cancelButton)
        {
            // Cancel skips ApplyChanges, but values the handlers wrote straight to GamePrefs, such
            // as gamma, HUD opacity, the water limiter and preset index 4, remain set.
            this.windowManager.Close(EnumNGUIWindow.OptionsGraphics.ToString());
            this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
        }
        else if (_t == this.applyButton)
        {
            this.ApplyChanges();
        }
        else if (_t == this.resetButton)
        {
            // Resets the graphics prefs. OnEnable then reloads every widget and field from them,
            // and ApplyChanges writes those values back and applies them. The order matters
            // because ApplyChanges reads widgets and fields, not prefs.
            bool reset = GameOptionsManager.ResetGameOptions(GameOptionsManager.ResetType.Graphics);
            this.OnEnable();
            this.ApplyChanges();
        }
        else if (_t == this.presetButton)
        {
            // Stores the chosen preset index and lets GameOptionsManager.SetGraphicsQuality act on
            // it. OnEnable then refreshes the widgets. This branch neither calls ApplyChanges nor
            // saves.
            for (int i = 0; i < this.qualityPresetOptions.Length; i++)
            {
                if (this.qualityPresetOptions[i].Equals(this.qualityPresetPopup.value))
                {
                    GamePrefs.Set(EnumGamePrefs.OptionsGraphicsQuality, i);
                    break;
                }
            }
            GameOptionsManager.SetGraphicsQuality();
            this.OnEnable();
        }
    }
}
