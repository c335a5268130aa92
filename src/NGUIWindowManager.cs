/*
 * Keeps a table of window transforms keyed by EnumNGUIWindow, shows and hides them by activating
 * their GameObjects, and lets ShowAll hide every showing window and later restore the same set.
 * The mbInitialized flag gates activation: while it is false, opening a window leaves it inactive.
 * Closing sends OnWindowClosed before deactivating, and opening sends the OnWindowOpen callback
 * 0.1 seconds later from a coroutine on this manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIWindowManager : MonoBehaviour {

    #region singleton instance
    public static NGUIWindowManager Instance = null;
    #endregion


    protected void Awake()
    {
        Instance = this;

        mbInitialized = true;

        foreach (Transform _transform in Windows)
        {
            if (_transform == null)
                continue;

            string _sWindowName = _transform.name.Substring(3); // gets rid of "Wdw" from start of name

            // Enum.Parse throws if the rest of the name is not an EnumNGUIWindow member; two
            // windows with the same name leave only the later one in the table.
            EnumNGUIWindow _eWindow = (EnumNGUIWindow)System.Enum.Parse(typeof(EnumNGUIWindow), _sWindowName); // converts to enum type

            mdicWindows[_eWindow] = _transform; // places this transform in mdicWindows for easy retrieval
        }

        // there is some initialization that needs to happen externally for specific windows...
        Transform _crafting;
        // Only the Crafting window gets this setup, and only when it is listed in Windows.
        if(mdicWindows.TryGetValue(EnumNGUIWindow.Crafting, out _crafting))
        {
            NGuiInvGridCrafting gridCrafting = _crafting.Find("InvGridCrafting").GetComponent<NGuiInvGridCrafting>();
            if (gridCrafting != null)
                gridCrafting.Initialize();
        }
    }

    #region members
    public Transform[] Windows = null;

    public Transform NGuiInvGridLootContainer = null;
    public Transform NGuiUpperBackpack = null;

    #endregion

    #region public interfac methods

    /// <summary>
    /// Unlike IsShowing and Show, this indexes the table directly and throws for a window that was
    /// never registered.
    /// </summary>
    public Transform GetWindow(EnumNGUIWindow _wdw)
    {
        return mdicWindows[_wdw];
    }

    public void ShowAll(bool _bShow)
    {
        mbInitialized = _bShow;

        // The flag is cleared first, so windows shown while hidden stay inactive; each window
        // showing at this point is remembered and closed, which sends it OnWindowClosed.
        if (_bShow == false)
        {
            msetOpenWindows.Clear();

            foreach (EnumNGUIWindow _windowEnum in mdicWindows.Keys)
            {
                if (IsShowing(_windowEnum))
                {
                    bool _bAdd = msetOpenWindows.Add(_windowEnum);
                    Transform _window = Show(_windowEnum, false);
                }
            }
        }
        else
        {
            // The flag is already true here, so each remembered window really activates; the set
            // is not cleared, so a second ShowAll(true) reopens the same windows.
            foreach (EnumNGUIWindow _windowEnum in msetOpenWindows)
            {
                Transform _window = Show(_windowEnum, true);
            }
        }
    }

    public bool IsShowing(EnumNGUIWindow _eWindow)
    {
        Transform _wdw = mdicWindows.ContainsKey(_eWindow) ? mdicWindows[_eWindow] : null;

        // activeSelf ignores the parents, so a window under an inactive parent still counts as
        // showing.
        if (_wdw != null)
            return _wdw.gameObject.activeSelf;

        return false;
    }

    public bool IsShowing(Transform _wdwTransform)
    {
        return _wdwTransform.gameObject.activeSelf;
    }

    public Transform Open(EnumNGUIWindow _eWindow)
    {
        return Show(_eWindow, true);
    }

    public void Close(EnumNGUIWindow _eWindow)
    {
        if (NGuiWdwInfoPopup.Instance != null)
            NGuiWdwInfoPopup.Instance.HideNow();

        Transform _wdwTransform = Show(_eWindow, false);
    }

    public Transform Show(EnumNGUIWindow _eWindow, bool _bEnable)
    {
        Transform _wdw = mdicWindows.ContainsKey(_eWindow) ? mdicWindows[_eWindow] : null;

        if(_wdw != null)
            Show(_wdw, _bEnable);

        return _wdw;
    }

    public void Show(Transform _wdw, bool _bEnable)
    {
        if (_bEnable == false)
            _wdw.gameObject.SendMessage("OnWindowClosed", SendMessageOptions.DontRequireReceiver);

        // Opening while mbInitialized is false still starts the coroutine, though the window stays
        // inactive.
        _wdw.gameObject.SetActive(_bEnable && mbInitialized);

        if (_bEnable == true)
            StartCoroutine(callOnOpenLater(_wdw.gameObject));
    }

    protected IEnumerator callOnOpenLater(GameObject _go)
    {
        yield return new WaitForSeconds(0.1f); // give it a bit extra to collect itself
        _go.SendMessage(EnumGUICallback.OnWindowOpen.ToString(), SendMessageOptions.DontRequireReceiver);
    }

    public void SetLabelText(EnumNGUIWindow _eElement, string _text)
    {
        SetLabelText(_eElement, _text, false);
    }

    public void SetLabelText(EnumNGUIWindow _eElement, string _text, bool _bLocalize)
    {
        Transform _wdw = mdicWindows.ContainsKey(_eElement) ? mdicWindows[_eElement] : null;

        if (_wdw == null)
            return;      

        // Empty or null text hides the element; non-empty text shows it only while mbInitialized
        // is true.
        _wdw.gameObject.SetActive((_text != null && _text.Length > 0) ? mbInitialized : false);

        if (_text == null || _text.Length == 0)
            return;

        UILabel _lblText = _wdw.GetComponent<UILabel>();

        if (_lblText)
        {
            if (_text != null)
                _lblText.text = _bLocalize ? Localization.Get(_text, "") : _text;
            else
                _lblText.text = "";

            // Upper-casing runs after localization, so the looked-up text is also shown in
            // capitals.
            _lblText.text = _lblText.text.ToUpper();
        }
    }

    #endregion

    #region private members
    private Dictionary<EnumNGUIWindow, Transform> mdicWindows = new Dictionary<EnumNGUIWindow, Transform>();
    private HashSet<EnumNGUIWindow> msetOpenWindows = new HashSet<EnumNGUIWindow>();

    private bool mbInitialized = false;

    #endregion
}
