/**
 *  Extension to the UITabbing class('source/NGUI-2.2.3/Scripts/Interaction/UITabbing.cs') to 
 * disable extra scripts to be added by default by NGUI. 
 **/
using UnityEngine;
/// <summary>
/// Moves keyboard focus between input widgets with Tab, and can claim the first selection when the
/// screen starts.
/// </summary>
[RequireComponent(typeof(Collider))]
public class UITabbingMono : MonoBehaviour
{
    /// <summary>
    /// When set, Start selects this object only if nothing active is already selected.
    /// </summary>
    public bool startsSelected = false;
    /// <summary>
    /// Target that receives selection on Tab; when null, Tab does nothing.
    /// </summary>
    public UITabbingMono nextInput = null;
    protected void Start()
    {
        if (startsSelected)
        {
            if (UICamera.selectedObject == null || !NGUITools.GetActive(UICamera.selectedObject))
            {
                UICamera.selectedObject = gameObject;
            }
        }
    }

    protected void OnKey(KeyCode key)
    {
        // Ignores keys while this component is disabled or its object is inactive.
        if (enabled && NGUITools.GetActive(gameObject))
        {
            if ( nextInput != null && key == KeyCode.Tab )
            {
                UICamera.selectedObject = nextInput.gameObject;
            }
        }
    }
}
