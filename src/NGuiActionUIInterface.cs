/*
 * Base class for per-button components that bind one NGuiAction from an NGuiActionList and forward
 * NGUI clicks to that list. SetAction runs initialize once per binding and then UpdateUI. Binding
 * null resets this, so the next non-null action initializes again.
 */
using UnityEngine;

public class NGuiActionUIInterface : MonoBehaviour
{
    protected NGuiAction action;
    protected NGuiActionList actionList;
    private bool IsSetup;

    protected virtual void Awake()
    { }

    protected virtual void initialize()
    { }

    protected void OnClick()
    {
        if (action == null)
        {
            return;
        }

        actionList.OnClick(action);
    }

    protected void OnDoubleClick()
    {
        if (action == null)
        {
            return;
        }

        actionList.OnDoubleClick(action);
    }
    public virtual void SetAction(NGuiAction _action, NGuiActionList _actionList)
    {
        action = _action;
        actionList = _actionList;

        if (action == null)
        {
            IsSetup = false;
            return;
        }

        if (!IsSetup)
        {
            initialize();
            IsSetup = true;
        }

        UpdateUI();
    }

    public virtual void UpdateUI()
    { }
}
