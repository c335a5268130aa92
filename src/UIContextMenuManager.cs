/*
 * Runs the cascading item context menu through a single instance that is set in Start. Open menu
 * levels are kept on a stack of game objects. The root sits at the bottom, and each new level is
 * pushed on top and linked to the level beneath it as parent and child. While any level is open, a
 * trigger collider four times the screen size is enabled, so a press outside the menu reaches
 * OnPress and closes it. The item and container that opened the menu are stored here. GetItem and
 * GetItemContainer return them, raycasting again at the original right-click point when they are
 * missing.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class UIContextMenuManager : MonoBehaviour
{
    public const int MenuMinWidth = 180;
    public const int MenuMaxWidth = 240;
    public const string MenuLevelOpenSound = "Crafting/craft_click_craft";
    /// <summary>
    /// Set in Start and cleared in OnDestroy. While it is null, the static methods do nothing or
    /// return false or 0.
    /// </summary>
    private static UIContextMenuManager instance;
    private NGuiDragAndDropItem m_itemSelecterAcrossContainers;
    private NGuiDragAndDropContainer m_containerSelecterAcrossContainers;
    private BoxCollider m_Collider;
    private GameObject m_ContextMenuRoot;
    private GameObject m_ContextMenuLevelPrefab;
    /// <summary>
    /// Set when a right press outside the menu was forwarded, so that the next right-button release
    /// is forwarded too.
    /// </summary>
    private bool m_enableMouseUpFire;
    private Stack<GameObject> m_ContextMenuLevelStack = new Stack<GameObject>();
    private Vector3 m_initialRightClickDownPoint = Vector3.zero;

    public static bool isConsuming;

	/// <summary>
	/// Any open menu is closed first, so only one menu exists at a time. The item, its container
	/// and the click point are stored before the root level opens.
	/// </summary>
	public static void ShowItemContextMenu( NGuiDragAndDropItem _item, NGuiDragAndDropContainer _itemContainer, Vector3 _initialRightClickDownPoint )
	{
        if (instance == null || instance.gameObject.activeInHierarchy == false)
            return;

        if (IsContextMenuOpen())
            HideContextMenu();

        instance.m_itemSelecterAcrossContainers = _item;
		instance.m_containerSelecterAcrossContainers = _itemContainer;
        instance.m_initialRightClickDownPoint = _initialRightClickDownPoint;
        instance.m_Collider.enabled = true;

		instance.OpenContextMenuLevel(typeof(NGUIItemContextMenuLevelRoot), _initialRightClickDownPoint);
	}

	public static void HideContextMenu()
	{
		// Levels are destroyed from the top down. Then the shared craft data is reset and the
		// full-screen collider is turned off.
		if (instance == null || instance.GetMenuLevelCount() == 0)
			return;

		while (instance.m_ContextMenuLevelStack.Count > 0)
		{
			GameObject.Destroy(instance.m_ContextMenuLevelStack.Pop());
		}

		ContextMenuLevel.CraftData.Reset();

		instance.m_Collider.enabled = false;
		instance.m_enableMouseUpFire = false;
	}

	public static bool IsContextMenuOpen()
	{
		return (instance != null && instance.m_ContextMenuLevelStack.Count > 0);
	}

	/// <summary>
	/// If the hit object has no NGuiDragAndDropItem, the item becomes null and the container keeps
	/// its previous value.
	/// </summary>
	void FindWhatUnderMouseCursor()
	{
		m_Collider.enabled = false;

		/// trick to force-move gameObject outside UI-raycast-area, so our BoxCollider is not in the way of the UI-raycast
		Vector3 oldLocalPosition = transform.localPosition;
		transform.localPosition = transform.localPosition + new Vector3(0.0f, -999999.0f, 0.0f);

		if (UICamera.Raycast(m_initialRightClickDownPoint) == true)
		{
			m_itemSelecterAcrossContainers = UICamera.lastHit.collider.gameObject.GetComponent<NGuiDragAndDropItem>();
			if (m_itemSelecterAcrossContainers != null)
			{
				m_containerSelecterAcrossContainers = m_itemSelecterAcrossContainers.getDragAndDropContainer();
			}
		}

		transform.localPosition = oldLocalPosition;
		m_Collider.enabled = true;
	}

    /// <summary>
    /// Returns the stored item and raycasts again only when none is stored.
    /// </summary>
    public NGuiDragAndDropItem GetItem()
    {
        if (m_itemSelecterAcrossContainers != null)
            return m_itemSelecterAcrossContainers;

        //try to recover from Stacks rendering issue
        FindWhatUnderMouseCursor();
        return m_itemSelecterAcrossContainers;
    }

    public ItemStack GetItemStack()
	{
        // Returns the Clone of the item's stack, or null when no item can be found.
        return (GetItem() != null) ? GetItem().GetItemStack().Clone() : null;
    }

    public NGuiDragAndDropContainer GetItemContainer()
    {
        if (m_containerSelecterAcrossContainers != null)
            return m_containerSelecterAcrossContainers;

        //try to recover from Stacks rendering issue
        FindWhatUnderMouseCursor();
        return m_containerSelecterAcrossContainers;
    }

	public int GetMenuLevelCount()
	{
		return m_ContextMenuLevelStack.Count;
	}

	public GameObject GetTopMostMenuLevel()
	{
		if (m_ContextMenuLevelStack.Count > 0)
			return m_ContextMenuLevelStack.Peek();
		return null;
	}

	/// <summary>
	/// Stack has no index access, so the top is popped, the level below is peeked and the top is
	/// pushed back, leaving the stack as it was.
	/// </summary>
	public GameObject GetSecondTopMostMenuLevel()
	{
		if (m_ContextMenuLevelStack.Count > 1)
		{
			GameObject top = m_ContextMenuLevelStack.Pop();
			GameObject second = m_ContextMenuLevelStack.Peek();
			m_ContextMenuLevelStack.Push(top);
			return second;
		}
		return null;
	}

	/// <summary>
	/// Destroys every level above the given one. If the given level is not on the stack, all levels
	/// are destroyed. The remaining top has its child link cleared because that child is gone.
	/// </summary>
	public void MakeTopMostMenuLevel(GameObject _contextMenuLevel)
	{
		while (m_ContextMenuLevelStack.Count > 0 && m_ContextMenuLevelStack.Peek() != _contextMenuLevel)
		{
			GameObject.Destroy(instance.m_ContextMenuLevelStack.Pop());
		}

		if (m_ContextMenuLevelStack.Count > 0)
		{
			m_ContextMenuLevelStack.Peek().GetComponent<ContextMenuLevel>().childContextMenuLevel = null;
		}
	}

    /// <summary>
    /// The type must be a ContextMenuLevel component. The new level is pushed before its parent is
    /// looked up, so GetSecondTopMostMenuLevel returns the level that was on top before.
    /// </summary>
    public void OpenContextMenuLevel(System.Type _contextMenuLevelType, Vector3 _openPoint, [Optional] Vector2 _openPointFlipOffsets)
    {
        var contextMenuLevel = ((GameObject)Instantiate(m_ContextMenuLevelPrefab)).AddComponent(_contextMenuLevelType) as ContextMenuLevel;
        // Levels are numbered by their stack position, so the root is named
        // NGUIItemContextMenuLevelRoot_1.
        contextMenuLevel.name = _contextMenuLevelType.Name + "_" + (GetMenuLevelCount() + 1);

        m_ContextMenuLevelStack.Push(contextMenuLevel.gameObject);

        GameObject parent = GetSecondTopMostMenuLevel();
        if (parent != null)
        {
            contextMenuLevel.parentContextMenuLevel = parent;
            parent.GetComponent<ContextMenuLevel>().childContextMenuLevel = contextMenuLevel.gameObject;
        }

        UIPanel panel = contextMenuLevel.GetComponent<UIPanel>();
        // Each level sits 3 depth steps above the one below it: the first gets depth 100 and
        // sorting order 200, the second gets 103 and 203.
        panel.depth = 100 + (m_ContextMenuLevelStack.Count - 1) * 3;
        panel.sortingOrder = 100 + panel.depth;

        contextMenuLevel.Initialize(this, m_ContextMenuRoot, _openPoint, _openPointFlipOffsets);

        // The open sound plays only when the world has a local player.
        if (GameManager.Instance != null && GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null)
            Audio.Manager.PlayInsidePlayerHead(MenuLevelOpenSound);
    }

    /// <summary>
    /// Returns 0 until both the instance and the UIRoot exist. The root's pixelSizeAdjustment is
    /// cached and read again only when Screen.height changes. The cached height starts at 0, so the
    /// first call with a nonzero screen height reads it.
    /// </summary>
    public static float GetPixelRatioFactor()
    {
        if (instance == null || instance.m_Root == null )
            return 0.0f;

        if (instance.m_screenHeight != Screen.height)
        {
            instance.m_screenHeight = Screen.height;
            instance.m_pixelSizeAdjustment = instance.m_Root.pixelSizeAdjustment;
        }

        return instance.m_pixelSizeAdjustment;
    }

    UIRoot m_Root;
    private int m_screenHeight;
    private float m_pixelSizeAdjustment;

	void Start()
	{
		instance = this;
        m_Root = GameObject.Find("GUI/2D").GetComponent<UIRoot>();
        m_ContextMenuLevelPrefab = (GameObject)Resources.Load("GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel");
        m_ContextMenuRoot = (GameObject)Resources.Load("GUI/NGUI/UI_Prefabs/ContextMenu_Root");

        m_Collider = instance.GetComponent<BoxCollider>();
		m_Collider.isTrigger = true;
		// The size is taken from the screen once, here, at four times its width and height. The
		// collider stays disabled until a menu opens.
		m_Collider.size = new Vector3(Screen.width * 4.0f, Screen.height * 4.0f, 1.0f);
		m_Collider.enabled = false;
    }

	void OnDestroy()
	{
		HideContextMenu();

		// set instance to NULL when Main Menu is loaded
		instance = null;
	}

	void OnDisable()
	{
		HideContextMenu();
    }

    // Raycasting over unused area of context menu will cause underlying items to get pressed
    void OnPress(bool _isPressed)
    {
        // A left or right press while a menu is open closes it. A right press is also sent on to
        // the object under the pointer, so that object still receives its press.
        if (IsContextMenuOpen() && _isPressed && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)))
        {
            HideContextMenu();

            if (Input.GetMouseButtonDown(1))
            {
                if (UICamera.Raycast(Input.mousePosition))
                {
                    UICamera.lastHit.collider.gameObject.SendMessage("OnPress", _isPressed);
                    m_enableMouseUpFire = true;
                }
            }
        }
        else //Do not mess with default button up actions
            if (m_enableMouseUpFire)
            {
                // The release is sent to whatever UICamera.lastHit holds at that moment.
                if (Input.GetMouseButtonUp(1))
                {
                    UICamera.lastHit.collider.gameObject.SendMessage("OnPress", _isPressed);
                    m_enableMouseUpFire = false;
                }
            }
    }
}
