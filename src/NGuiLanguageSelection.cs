/*
 * Language dropdown: Start fills the popup list with the known localization languages, selects the
 * current one, and registers a handler that sets Localization.language to whichever entry is
 * picked.
 */
using UnityEngine;


public class NGuiLanguageSelection : MonoBehaviour
{
    private UIPopupList list;


    protected void Start()
    {
        list = GetComponent<UIPopupList>();
        SetupList();
        EventDelegate.Add(list.onChange, OnLanguageSelection);
    }

    private void SetupList()
    {
        // With no known languages, the list keeps its existing items.
        if (Localization.knownLanguages != null)
        {
            list.items.Clear();
            int i = 0;
            for (int count = Localization.knownLanguages.Length; i < count; i++)
            {
                list.items.Add(Localization.knownLanguages[i]);
            }
            list.value = Localization.language;
        }
    }

    protected void OnLanguageSelection()
    {
        Localization.language = UIPopupList.current.value;
    }
}
