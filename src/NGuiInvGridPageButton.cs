/*
 * Page-turn button: on Awake it finds the first NGuiInvGrid among its parent's children, and on
 * click it shifts that grid's page by PageAdd; if no grid was found, the click does nothing.
 */
using UnityEngine;


public class NGuiInvGridPageButton : MonoBehaviour
{
    public int PageAdd;
    private NGuiInvGrid _parent;


    protected void Awake()
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            Transform child = transform.parent.GetChild(i);
            _parent = child.GetComponent<NGuiInvGrid>();
            if (_parent != null)
            {
                break;
            }
        }
    }

    protected void OnClick()
    {
        if (_parent)
        {
            _parent.SetPage(_parent.GetPage() + PageAdd);
        }
    }
}
