/*
 * The root of the XUi windows: a MonoBehaviour on the "XUi" object, whose "Overlay" child holds
 * one node per screen anchor that windows hang from. Initialize builds it, the layout loader adds
 * the window groups, and LateInitialize runs every controller's Init and hands the groups to the
 * window manager, which opens and closes them by name. While a group is showing, Update runs its
 * controllers each frame. The models here serve the local player.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUi : MonoBehaviour
{
	private static readonly string[] anchors = new string[]
	{
		"LeftTop", "CenterTop", "RightTop",
		"LeftCenter", "CenterCenter", "RightCenter",
		"LeftBottom", "CenterBottom", "RightBottom"
	};

	public static XUi Instance;

	public static MicroStopwatch Stopwatch;

	public List<XUiWindowGroup> WindowGroups = new List<XUiWindowGroup>();

	public XUiM_PlayerInventory PlayerInventory;

	public XUiM_Quest QuestTracker;

	public XUiM_AssembleItem AssembleItem;

	public XUiC_CollectedItemList CollectedItemList;

	public float BackgroundGlobalOpacity = 1f;

	public float ForegroundGlobalOpacity = 1f;

	private XUiM_PlayerEquipment playerEquipment;

	private UIRoot uiRoot;

	/// <summary>
	/// Built on first use once the local player exists, since it holds that player's equipment.
	/// </summary>
	public XUiM_PlayerEquipment PlayerEquipment
	{
		get
		{
			if (playerEquipment == null || playerEquipment.Equipment == null)
			{
				playerEquipment = new XUiM_PlayerEquipment();
			}
			return playerEquipment;
		}
	}

	public static void Initialize()
	{
		Shutdown();
		GameObject root = new GameObject("XUi");
		// Kept across level loads, as the loaded game data is.
		Object.DontDestroyOnLoad(root);
		Instance = root.AddComponent<XUi>();
		Instance.uiRoot = root.AddComponent<UIRoot>();
		Transform overlay = new GameObject("Overlay").transform;
		overlay.parent = root.transform;
		for (int i = 0; i < anchors.Length; i++)
		{
			new GameObject(anchors[i]).transform.parent = overlay;
		}
		Instance.PlayerInventory = new XUiM_PlayerInventory();
		Instance.QuestTracker = new XUiM_Quest();
		Instance.AssembleItem = new XUiM_AssembleItem();
	}

	/// <summary>
	/// Runs Init on every controller, then registers the groups with the window manager; a
	/// group's windows show once it is opened.
	/// </summary>
	public static void LateInitialize()
	{
		List<XUiWindowGroup> groups = Instance.WindowGroups;
		for (int i = 0; i < groups.Count; i++)
		{
			groups[i].Controller.Init();
			foreach (XUiController window in groups[i].Controller.Children)
			{
				window.ViewComponent.UiTransform.gameObject.SetActive(false);
			}
		}
		Instance.CollectedItemList = Instance.GetChildByType<XUiC_CollectedItemList>();
		for (int i = 0; i < groups.Count; i++)
		{
			GameManager.Instance.windowManager.Add(groups[i]);
		}
	}

	public static void Shutdown()
	{
		if (Instance == null)
		{
			return;
		}
		for (int i = 0; i < Instance.WindowGroups.Count; i++)
		{
			GameManager.Instance.windowManager.Remove(Instance.WindowGroups[i]);
		}
		// Hidden at once so that a new root built before the end of the frame is the one found.
		Instance.gameObject.SetActive(false);
		Object.Destroy(Instance.gameObject);
		Instance = null;
	}

	/// <summary>
	/// Screen heights between which the UI keeps its size; outside them it is scaled.
	/// </summary>
	public static void SetHeightRange(int _minHeight, int _maxHeight)
	{
		Instance.uiRoot.minimumHeight = _minHeight;
		Instance.uiRoot.maximumHeight = _maxHeight;
	}

	public static bool IsGameRunning()
	{
		return GameManager.Instance != null && GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null;
	}

	/// <summary>
	/// XUi units per screen pixel.
	/// </summary>
	public static float GetPixelRatioFactor()
	{
		return Instance.uiRoot.pixelSizeAdjustment;
	}

	/// <summary>
	/// The mouse position in XUi units from the centre of the screen.
	/// </summary>
	public static Vector2i GetMouseXUIPosition()
	{
		float factor = GetPixelRatioFactor();
		Vector3 mouse = Input.mousePosition;
		return new Vector2i((int)((mouse.x - Screen.width / 2f) * factor), (int)((mouse.y - Screen.height / 2f) * factor));
	}

	public static string UppercaseFirst(string _s)
	{
		if (string.IsNullOrEmpty(_s))
		{
			return string.Empty;
		}
		return char.ToUpper(_s[0]) + _s.Substring(1);
	}

	private void Update()
	{
		// The in-game groups are kept open while a game runs, and closed otherwise.
		bool gameRunning = IsGameRunning();
		for (int i = 0; i < WindowGroups.Count; i++)
		{
			XUiWindowGroup group = WindowGroups[i];
			if (group.OpenInGame && group.isShowing != gameRunning)
			{
				if (gameRunning)
				{
					GameManager.Instance.windowManager.Open(group.ID, false, false, true);
				}
				else
				{
					GameManager.Instance.windowManager.Close(group.ID);
				}
			}
		}
		for (int i = 0; i < WindowGroups.Count; i++)
		{
			if (WindowGroups[i].isShowing || WindowGroups[i].Controller.AlwaysUpdate())
			{
				WindowGroups[i].Controller.Update(Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// The first window of that name in any group.
	/// </summary>
	public XUiV_Window GetWindow(string _name)
	{
		for (int i = 0; i < WindowGroups.Count; i++)
		{
			XUiController window = WindowGroups[i].Controller.GetChildById(_name);
			if (window != null)
			{
				return (XUiV_Window)window.ViewComponent;
			}
		}
		return null;
	}

	/// <summary>
	/// The controller of the group with that name, or null.
	/// </summary>
	public XUiController FindWindowGroupByName(string _name)
	{
		for (int i = 0; i < WindowGroups.Count; i++)
		{
			if (WindowGroups[i].ID == _name)
			{
				return WindowGroups[i].Controller;
			}
		}
		return null;
	}

	public T GetChildByType<T>() where T : XUiController
	{
		for (int i = 0; i < WindowGroups.Count; i++)
		{
			T found = WindowGroups[i].Controller.GetChildByType<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public T[] GetChildrenByType<T>() where T : XUiController
	{
		List<T> list = new List<T>();
		for (int i = 0; i < WindowGroups.Count; i++)
		{
			WindowGroups[i].Controller.GetChildrenByType(list);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Lines the group's windows up side by side, centred on the screen's middle.
	/// </summary>
	public void RecenterWindowGroup(XUiWindowGroup _windowGroup)
	{
		List<XUiController> windows = _windowGroup.Controller.Children;
		int width = 0;
		for (int i = 0; i < windows.Count; i++)
		{
			width += windows[i].ViewComponent.Size.x;
		}
		int x = -width / 2;
		for (int i = 0; i < windows.Count; i++)
		{
			XUiView view = windows[i].ViewComponent;
			view.Position = new Vector2i(x, view.Position.y);
			x += view.Size.x;
		}
	}
}
