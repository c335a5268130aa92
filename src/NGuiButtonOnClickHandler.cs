/*
 * Forwards NGUI click and hover messages on this object to the assigned delegates, passing its own
 * transform; a delegate that is not assigned is skipped.
 */
using UnityEngine;

public class NGuiButtonOnClickHandler : MonoBehaviour
{
    public INGuiButtonOnClick OnClickDelegate;
    public INGuiButtonOnHover OnHoverDelegate;

    public virtual void OnClick()
    {
        if (OnClickDelegate != null)
        {
            OnClickDelegate.NGuiButtonOnClick(transform);
        }
    }

    public void OnHover(bool _isOver)
    {
        if (OnHoverDelegate != null)
        {
            OnHoverDelegate.NGuiButtonOnHover(transform, _isOver);
        }
    }
}
