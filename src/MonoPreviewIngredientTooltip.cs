/*
 * Shows the localized name of one crafting ingredient in the shared info popup while the pointer
 * hovers, and hides the popup when it leaves.
 */
using UnityEngine;

public class MonoPreviewIngredientTooltip : MonoBehaviour
{
    string ingredientName = string.Empty;

    public void SetIngredientName(string _name)
    {
        ingredientName = _name;
    }

    protected void OnHover(bool isOver)
    {
        if(isOver)
            SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Show(Localization.Get(ingredientName, ""), "");
        else
            SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Hide();
    }
}
