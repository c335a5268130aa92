/*
 * Drives the controls options window. Awake builds a static table of control entries once, caches
 * widgets found under the window root, and makes this object the click delegate for the window's
 * buttons. OnEnable loads the widgets from GamePrefs and locks input. NGuiButtonOnClick chooses
 * what to do by which transform was clicked: apply, cancel, reset, switching tabs, or starting a
 * rebind on a row's PlayerAction. Update watches that action until it stops listening and then
 * rebuilds the rows one frame later. OnDisable stops any listening, reloads the action sets from
 * storedBindings and unlocks input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;

public partial class NGuiWdwOptionsControls : MonoBehaviour, INGuiButtonOnClick
{

    /// <summary>
    /// Found once in Awake by a scene search, then used both to lock and unlock input and to swap
    /// windows.
    /// </summary>
    private GUIWindowManager windowmanager;

    /// <summary>
    /// Root for every FindInChilds lookup, so it must be set before SetUpClickHandler runs.
    /// </summary>
    private Transform wdwMain;
    /// <summary>
    /// These button transforms are matched by reference in NGuiButtonOnClick to choose the action.
    /// </summary>
    private Transform wdwRebindPrimary;
    private Transform wdwCancel;
    private Transform wdwApply;
    private Transform wdwReset;
    private Transform wdwControllerSettings;
    private Transform wdwController;
    /// <summary>
    /// Popup root that SetWarnOverlaySettings shows or hides together with its two labels.
    /// </summary>
    private GameObject overlayControllerSettings;
    private UILabel infoCurrentControllerType;
    private UILabel currentControllerType;
    private UISlider sliderMouseSensitivity;
    private UILabel textMouseSensitivity;
    private UICheckbox invertMouse;
    private UICheckbox controller;
    private UILabel rebindKeyboard;
    private Transform parentArea;
    /// <summary>
    /// Holds the slider's sensitivity until applyChanges writes it to GamePrefs.
    /// </summary>
    private float sliderVal;
    private GameObject entryBindingKebapPrefab;
    private GameObject entryBindingPrefab;
    /// <summary>
    /// Maps a binding row's GameObject, the parent of the clicked transform, to its PlayerAction.
    /// </summary>
    private Dictionary<GameObject, PlayerAction> actionsToGameObjects;
    /// <summary>
    /// The action waiting for a new binding, or null when none is; Update polls it.
    /// </summary>
    private PlayerAction currentlyBindedAction;

    private KeyBindingSource escapeBindingSource = new KeyBindingSource(new[] { Key.Escape });
    private KeyBindingSource backspaceBindingSource = new KeyBindingSource(new[] { Key.Backspace });
    private KeyBindingSource[] functionKeySources = new[] {
        new KeyBindingSource(new[] { Key.F1 }),
        new KeyBindingSource(new[] { Key.F2 }),
        new KeyBindingSource(new[] { Key.F3 }),
        new KeyBindingSource(new[] { Key.F4 }),
        new KeyBindingSource(new[] { Key.F5 }),
        new KeyBindingSource(new[] { Key.F6 }),
        new KeyBindingSource(new[] { Key.F7 }),
        new KeyBindingSource(new[] { Key.F8 }),
        new KeyBindingSource(new[] { Key.F9 }),
        new KeyBindingSource(new[] { Key.F10 }),
        new KeyBindingSource(new[] { Key.F11 }),
        new KeyBindingSource(new[] { Key.F12 }),
    };
    /// <summary>
    /// True for the keyboard tab; the controller settings and back buttons flip it before the rows
    /// are rebuilt.
    /// </summary>
    private bool keyboardTab = true;
    /// <summary>
    /// One saved string per action set, paired by index with PlayerInputManager.Instance.ActionSets
    /// in discardChanges.
    /// </summary>
    private List<string> storedBindings = new List<string>();

    /// <summary>
    /// Key is the lowercased enum name and doubles as the dictionary key; HelpText stays null
    /// unless one is passed.
    /// </summary>
    struct ControlEntry
    {
        public string Key;
        public bool IsMoveControl;
        public string Name;
        public string HelpText;
    }

    /// <summary>
    /// Static, so every window instance shares one table, built lazily by InitControlEntries.
    /// </summary>
    private static Dictionary<string, ControlEntry> Controls;

    /// <summary>
    /// Builds a new array from the dictionary values on each access, so changing it leaves Controls
    /// untouched.
    /// </summary>
    private static ControlEntry[] controlEntries
    {
        get
        {
            return new List<ControlEntry>(Controls.Values).ToArray();
        }
    }


    /// <summary>
    /// Returns at once if the table already exists, so repeated Awake calls do not rebuild it.
    /// </summary>
    private static void InitControlEntries()
    {
        if (Controls != null)
            return;

        Controls = new Dictionary<string, ControlEntry>();
        // Only the four look entries pass false for IsMoveControl; all others pass true.
        addControlEntry(EnumControls.LookUp, false, EnumControls.LookUp.ToString(), "1234");
        addControlEntry(EnumControls.LookDown, false, EnumControls.LookDown.ToString());
        addControlEntry(EnumControls.LookLeft, false, EnumControls.LookLeft.ToString());
        addControlEntry(EnumControls.LookRight, false, EnumControls.LookRight.ToString());
        addControlEntry(EnumControls.Forward, true, EnumControls.Forward.ToString());
        addControlEntry(EnumControls.Back, true, EnumControls.Back.ToString());
        addControlEntry(EnumControls.Left, true, EnumControls.Left.ToString());
        addControlEntry(EnumControls.Right, true, EnumControls.Right.ToString());
        addControlEntry(EnumControls.Run, true, EnumControls.Run.ToString());
        addControlEntry(EnumControls.Jump, true, EnumControls.Jump.ToString());
        addControlEntry(EnumControls.Crouch, true, EnumControls.Crouch.ToString());
        addControlEntry(EnumControls.ToggleCrouch, true, EnumControls.ToggleCrouch.ToString());
        addControlEntry(EnumControls.Activate, true, EnumControls.Activate.ToString());
        addControlEntry(EnumControls.Drop, true, EnumControls.Drop.ToString());
        addControlEntry(EnumControls.Inventory, true, EnumControls.Inventory.ToString());
        // A custom display name does not change the key, which still comes from the enum value.
        addControlEntry(EnumControls.Reload, true, "Reload (coming in A17)");
        addControlEntry(EnumControls.Map, true, EnumControls.Map.ToString());
        addControlEntry(EnumControls.Chat, true, EnumControls.Chat.ToString());
        addControlEntry(EnumControls.FreeCameraMove, true, EnumControls.FreeCameraMove.ToString());
        addControlEntry(EnumControls.Scoreboard, true, EnumControls.Scoreboard.ToString());
        addControlEntry(EnumControls.Character, true, EnumControls.Character.ToString());
        addControlEntry(EnumControls.Skills, true, EnumControls.Skills.ToString());
        addControlEntry(EnumControls.Quests, true, EnumControls.Quests.ToString());
        addControlEntry(EnumControls.Journal, true, EnumControls.Journal.ToString());
        addControlEntry(EnumControls.Primary, true, EnumControls.Primary.ToString());
        addControlEntry(EnumControls.Secondary, true, EnumControls.Secondary.ToString());
        addControlEntry(EnumControls.ToggleFlashlight, true, EnumControls.ToggleFlashlight.ToString());
        addControlEntry(EnumControls.PushToTalk, true, EnumControls.PushToTalk.ToString());
        addControlEntry(EnumControls.HonkHorn, true, EnumControls.HonkHorn.ToString());
        addControlEntry(EnumControls.Menu, true, EnumControls.Menu.ToString(), "res.33534");
        addControlEntry(EnumControls.ScrollUp, true, EnumControls.ScrollUp.ToString());
        addControlEntry(EnumControls.ScrollDown, true, EnumControls.ScrollDown.ToString());
        addControlEntry(EnumControls.Creative, true, EnumControls.Creative.ToString(), "Use the gm command to change game mode");
        addControlEntry(EnumControls.God, true, EnumControls.God.ToString());
        addControlEntry(EnumControls.Fly, true, EnumControls.Fly.ToString());
        addControlEntry(EnumControls.SelectionFill, true, EnumControls.SelectionFill.ToString());
        addControlEntry(EnumControls.SelectionClear, true, EnumControls.SelectionClear.ToString());
        addControlEntry(EnumControls.SelectionSet, true, EnumControls.SelectionSet.ToString());
        addControlEntry(EnumControls.Prefab, true, EnumControls.Prefab.ToString());
        addControlEntry(EnumControls.DetachCamera, true, EnumControls.DetachCamera.ToString());
        addControlEntry(EnumControls.ToggleDCMove, true, EnumControls.ToggleDCMove.ToString());
        addControlEntry(EnumControls.LockFreeCamera, true, EnumControls.LockFreeCamera.ToString());
        addControlEntry(EnumControls.IncSpeed, true, EnumControls.IncSpeed.ToString());
        addControlEntry(EnumControls.DecSpeed, true, EnumControls.DecSpeed.ToString());

    }

    /// <summary>
    /// The key is lowercased, so EnumControls.ToggleCrouch is stored as "togglecrouch"; a duplicate
    /// key is ignored and the first entry is kept.
    /// </summary>
    private static void addControlEntry(EnumControls control, bool isMoveControl, string name, string helpText = null)
    {
        string key = control.ToString().ToLower();
        if (!Controls.ContainsKey(key))
        {
            // Every field is assigned before Add, so the struct local is definitely assigned.
            ControlEntry entry;
            entry.Key = key;
            entry.IsMoveControl = isMoveControl;
            entry.Name = name;
            entry.HelpText = helpText;
            Controls.Add(key, entry);
        }
    }

    /// <summary>
    /// Lowercases its input, so "LookUp" and "lookup" find the same entry; an unknown name gives an
    /// empty nullable (HasValue false) instead of throwing. Controls must already be built by
    /// InitControlEntries.
    /// </summary>
    private static ControlEntry? getControlEntry(string control)
    {
        Dictionary<string, NGuiWdwOptionsControls.ControlEntry> dictionary = Controls;
        string index = control.ToLower();

        if (!dictionary.ContainsKey(index))
            return new ControlEntry?();
        return new ControlEntry?(dictionary[index]);
    }

    /// <summary>
    /// Goes through the string overload, so the same lowercasing applies.
    /// </summary>
    private static ControlEntry? getControlEntry(EnumControls control)
    {
        return getControlEntry(control.ToString());
    }
    


    /// <summary>
    /// Order matters: wdwMain has to be set before the SetUpClickHandler calls, because they search
    /// under it.
    /// </summary>
    void Awake()
    {
        InitControlEntries();

        windowmanager = UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager)) as GUIWindowManager;

        wdwMain = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsControls);
        SetUpClickHandler("LabelRebindPrimary", ref wdwRebindPrimary);
        SetUpClickHandler("LabelApply", ref wdwApply);
        SetUpClickHandler("LabelCancel", ref wdwCancel);
        SetUpClickHandler("LabelReset", ref wdwReset);
        SetUpClickHandler("LabelCotrollerSettings", ref wdwControllerSettings);
        SetUpClickHandler("LabelBackFromControllerSettings", ref wdwController);

        // The back-from-controller button starts hidden.
        wdwController.gameObject.SetActive(false);

        textMouseSensitivity = wdwMain.FindInChilds("TextSlideMouseSensitivity").GetComponent<UILabel>();
        sliderMouseSensitivity = wdwMain.FindInChilds("SliderMouseSensitivity").GetComponent<UISlider>();
        // Limits the slider to 200 discrete positions.
        sliderMouseSensitivity.numberOfSteps = 200;
        invertMouse = wdwMain.FindInChilds("CheckboxInvertMosue").GetComponent<UICheckbox>();
        controller = wdwMain.FindInChilds("CheckboxController").GetComponent<UICheckbox>();
        rebindKeyboard = wdwMain.FindInChilds("LabelRebindPrimary").GetComponent<UILabel>();
        entryBindingKebapPrefab = wdwMain.FindInChilds("EntryBindingKebap").gameObject;
        entryBindingPrefab = wdwMain.FindInChilds("EntryBinding").gameObject;

        // The popup transform supplies both the overlay object and the two labels found beneath
        // it.
        Transform t = wdwMain.FindInChilds("popupConfirmApply");

        overlayControllerSettings = t.gameObject;
        infoCurrentControllerType = t.FindChild("TextApplyingWithInputType").GetComponent<UILabel>();
        currentControllerType = t.FindChild("CurrentInputType").GetComponent<UILabel>();
    }

    /// <summary>
    /// Stores the found transform in the ref field and registers this object as its click delegate,
    /// so clicks arrive at NGuiButtonOnClick.
    /// </summary>
    protected void SetUpClickHandler(string name, ref Transform trans)
    {
        trans = wdwMain.FindInChilds(name).transform;
        if (trans != null) trans.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
    }


    /// <summary>
    /// Each time the window opens, the widgets are refreshed first and storeCurrentBindings is
    /// called after.
    /// </summary>
    void OnEnable()
    {

        UpdateUiContents();
        storeCurrentBindings();
    }

    /// <summary>
    /// Stops any capture still in progress before discardChanges reloads the action sets from
    /// storedBindings, then releases the input lock taken in UpdateUiContents.
    /// </summary>
    void OnDisable()
    {
        unlistenForBinding();
        discardChanges();
        windowmanager.IsInputLocked = false;     
    }

    protected void UpdateUiContents()
    {
        invertMouse.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsInvertMouse);
        controller.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsAllowController);
        sliderVal = GamePrefs.GetFloat(EnumGamePrefs.OptionsMouseSensitivity);
        sliderMouseSensitivity.value = sliderVal;

        // The label ends up with the name of the last key binding source; with bindings [Key,
        // Mouse, Key] it shows the third. If there is none, the label keeps its earlier text.
        for (int i = 0; i < PlayerActionsGlobal.Instance.Console.Bindings.Count; i++)
        {
            if (PlayerActionsGlobal.Instance.Console.Bindings[i].BindingSourceType == BindingSourceType.KeyBindingSource)
                rebindKeyboard.text = PlayerActionsGlobal.Instance.Console.Bindings[i].Name;
        }

        CreateControlEntries();

        // Input stays locked while the window is open and is released in OnDisable.
        windowmanager.IsInputLocked = true;
    }

    /// <summary>
    /// As soon as the action stops listening, one refresh coroutine is started and the field is
    /// cleared, so it fires once per capture.
    /// </summary>
    void Update()
    {
        if(currentlyBindedAction != null)
            if (!currentlyBindedAction.IsListeningForBinding)
            {
                StartCoroutine(refreshBindings());
                currentlyBindedAction = null;
            }
    }


    /// <summary>
    /// Waits one frame before rebuilding the binding rows.
    /// </summary>
    IEnumerator refreshBindings()
    {
        yield return null;
        CreateControlEntries();
    }

    /// <summary>
    /// Stops the capture only if it is still active, but always clears the field so Update will not
    /// start a refresh afterwards.
    /// </summary>
    void unlistenForBinding()
    {
        if (currentlyBindedAction != null)
        {         
            if (currentlyBindedAction.IsListeningForBinding) 
                currentlyBindedAction.StopListeningForBinding();   
        }
        currentlyBindedAction = null;
    }

    /// <summary>
    /// Public so the slider's change event can call it; keeps sliderVal and the label in step.
    /// </summary>
    public void OnSliderMouseSensitivityChange()
    {
        sliderVal = sliderMouseSensitivity.value;
        onSliderSensitivityChanged();
    }

    private void onSliderSensitivityChanged()
    {
        // Formats to two decimals, so 0.4567 shows as "0.46".
        textMouseSensitivity.text = "" + sliderVal.ToString("0.00");
    }

    /// <summary>
    /// Writes the pending widget state to GamePrefs, saves the controls, calls
    /// storeCurrentBindings, saves the prefs, and then tells PlayerMoveController to reread its
    /// options.
    /// </summary>
    protected void applyChanges()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsMouseSensitivity, sliderVal);
        GamePrefs.Set(EnumGamePrefs.OptionsInvertMouse, invertMouse.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsAllowController, controller.isChecked);
        GameOptionsManager.SaveControls();
        storeCurrentBindings();

        GamePrefs.Instance.Save();

        // If controls change, then we need to change in the player move controller
        PlayerMoveController.UpdateControlsOptions();
    }


    /// <summary>
    /// Pairs stored strings and action sets by index and stops at the shorter list; with 3 strings
    /// and 2 sets, only 2 loads happen.
    /// </summary>
    protected void discardChanges()
    {
        for (int i = 0; i < storedBindings.Count && i < PlayerInputManager.Instance.ActionSets.Count; i++)
        {
            PlayerActionSet actionSet = PlayerInputManager.Instance.ActionSets[i];
            actionSet.Load(storedBindings[i]);
        }
    }


    /// <summary>
    /// A null current type shows as an empty string and a null switching type as "None", each put
    /// into its localized format string.
    /// </summary>
    private void SetWarnOverlaySettings(bool a, string _currentType = null, string _switchingType = null)
    {
        overlayControllerSettings.SetActive(a);
        infoCurrentControllerType.text = string.Format(Localization.Get("TextApplyingWithInputType"), _currentType ?? "");
        currentControllerType.text = string.Format(Localization.Get("CurrentInputType"), _switchingType ?? "None");
    }
     
    /// <summary>
    /// Picks the action by reference equality against the cached button transforms.
    /// </summary>
    public void NGuiButtonOnClick(Transform _t)
    {
        // Applies the changes, then closes this window and opens the options selection window.
        if (_t == wdwRebindPrimary)
        {
            applyChanges();
            
            windowmanager.Close(EnumNGUIWindow.OptionsControls.ToString());
            windowmanager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
        }
        else if (_t == wdwApply)
        {
            applyChanges();
        }
        else if (_t == wdwCancel)
        {
            // Reverts before closing; OnDisable reverts again as the window closes.
            discardChanges();

            windowmanager.Close(EnumNGUIWindow.OptionsControls.ToString());
            windowmanager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
        }
        else if (_t == wdwReset)
        {
            // After the reset, UpdateUiContents rereads the prefs into the widgets and rebuilds
            // the rows.
            bool result = GameOptionsManager.ResetGameOptions(GameOptionsManager.ResetType.Controls);
           
            UpdateUiContents();
        }
        else if (_t == wdwControllerSettings)
        {
            // Switches to the controller tab.
            keyboardTab = false;
            CreateControlEntries();
        }
        else if (_t == wdwController)
        {
            keyboardTab = true;
            CreateControlEntries();
        }
        else
        {
            // This might be a rebind.
            PlayerAction action = actionsToGameObjects[_t.parent.gameObject];
            // A null action ends here, and clicking the action that is already listening is
            // ignored, so its capture is not restarted.
            if (action == null) return;
            if (action == currentlyBindedAction) return;

            // Stops any other capture first, so only one action listens at a time.
            unlistenForBinding();

            currentlyBindedAction = action;

            // Update later sees this action stop listening and rebuilds the rows.
            getNewBinding(_t);
        }

    }

    /// <summary>
    /// Copies the row prefab, sets its label and parents it under parentArea. Setting
    /// transform.parent keeps the world position, so local position and scale are reset to zero and
    /// one to sit the row at the parent's origin. The copy is then activated.
    /// </summary>
    private void CreateEntryRow(string name = "")
    {
        GameObject entry = UnityEngine.Object.Instantiate(entryBindingPrefab);

        UILabel labelBindingName = entry.transform.FindChild("LabelBindingName").GetComponent<UILabel>();
        labelBindingName.text = name;

        entry.transform.parent = parentArea;
        entry.transform.localPosition = Vector3.zero;
        entry.transform.localScale = Vector3.one;
        entry.SetActive(true);
    }

}
