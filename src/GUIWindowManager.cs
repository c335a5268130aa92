using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's windows by id and opens and closes them. Open windows are updated each frame
/// and drawn each OnGUI, in the order they were opened; while a modal window is open only the
/// top modal window takes input. The mouse is free while a window is open (or an override asks).
/// </summary>
public class GUIWindowManager : MonoBehaviour
{
	private class OpenWindow
	{
		public GUIWindow window;

		public bool bModal;

		public bool bIsNotEscClosable;
	}

	public static GUIStyle DefaultGUIStyle = new GUIStyle();

	// While set (a window reads keys for itself) no hotkey of the global actions runs.
	public bool IsInputLocked;

	private readonly Dictionary<string, GUIWindow> windows = new Dictionary<string, GUIWindow>();

	private readonly List<OpenWindow> openWindows = new List<OpenWindow>();

	private readonly List<NGuiAction> globalActions = new List<NGuiAction>();

	private int mouseEnabledOverrides;

	private bool bMouseEnabled;

	public static bool IsHUDEnabled()
	{
		return NGUIWindowManager.Instance != null && NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.InGameHUD);
	}

	public void Add(GUIWindow _window)
	{
		windows[_window.id] = _window;
		_window.windowManager = this;
	}

	public void Remove(GUIWindow _window)
	{
		Close(_window);
		windows.Remove(_window.id);
	}

	public bool Contains(string _id)
	{
		return windows.ContainsKey(_id);
	}

	public GUIWindow GetWindow(string _id)
	{
		GUIWindow window;
		windows.TryGetValue(_id, out window);
		return window;
	}

	public T GetWindow<T>(string _id) where T : GUIWindow
	{
		return GetWindow(_id) as T;
	}

	public void Open(string _id, bool _bModal, bool _bOverlapAllowed = false, bool _bIsNotEscClosable = false)
	{
		GUIWindow window = GetWindow(_id);
		if (window == null)
		{
			Log.Warning("GUIWindowManager: no window " + _id);
			return;
		}
		Open(window, _bModal, _bOverlapAllowed, _bIsNotEscClosable);
	}

	// _bOverlapAllowed only concerns where the window is drawn.
	public void Open(GUIWindow _window, bool _bModal, bool _bOverlapAllowed, bool _bIsNotEscClosable)
	{
		if (indexOf(_window) >= 0)
		{
			return;
		}
		if (_window.windowManager == null)
		{
			Add(_window);
		}
		OpenWindow open = new OpenWindow();
		open.window = _window;
		open.bModal = _bModal;
		open.bIsNotEscClosable = _bIsNotEscClosable;
		openWindows.Add(open);
		Log.Out("Window " + _window.id + " opened");
		_window.OnOpen();
		updateMouse();
	}

	public void Close(string _id)
	{
		GUIWindow window = GetWindow(_id);
		if (window != null)
		{
			Close(window);
		}
	}

	public void Close(GUIWindow _window)
	{
		int idx = indexOf(_window);
		if (idx < 0)
		{
			return;
		}
		openWindows.RemoveAt(idx);
		_window.OnClose();
		updateMouse();
	}

	public bool IsWindowOpen(string _id)
	{
		GUIWindow window = GetWindow(_id);
		return window != null && indexOf(window) >= 0;
	}

	public bool IsModalWindowOpen()
	{
		for (int i = 0; i < openWindows.Count; i++)
		{
			if (openWindows[i].bModal)
			{
				return true;
			}
		}
		return false;
	}

	// Opens the window if it is closed, closes it if it is open.
	public void SwitchVisible(string _id, bool _bModal)
	{
		if (IsWindowOpen(_id))
		{
			Close(_id);
		}
		else
		{
			Open(_id, _bModal, false, false);
		}
	}

	// Closes every open window but _exceptThis (with _bOnlyEscClosable, those that Escape may close); true if any was closed.
	public bool CloseAllOpenWindows(GUIWindow _exceptThis = null, bool _bOnlyEscClosable = false)
	{
		bool closed = false;
		for (int i = openWindows.Count - 1; i >= 0; i--)
		{
			if (i >= openWindows.Count)
			{
				continue;
			}
			OpenWindow open = openWindows[i];
			if (open.window != _exceptThis && (!_bOnlyEscClosable || !open.bIsNotEscClosable))
			{
				Close(open.window);
				closed = true;
			}
		}
		return closed;
	}

	// The backpack window beside an inventory screen: the player's own screens pass _openCrafting,
	// containers and stations do not; the bag window is the same for both.
	public void OpenBag(bool _openCrafting)
	{
		Open(EnumNGUIWindow.Bag.ToString(), false, true, true);
	}

	public void CloseBag()
	{
		Close(EnumNGUIWindow.Bag.ToString());
	}

	public void SetMouseEnabledOverride(bool _enabled)
	{
		mouseEnabledOverrides = Mathf.Max(0, mouseEnabledOverrides + (_enabled ? 1 : -1));
		updateMouse();
	}

	public void RecenterAllWindows(int _screenWidth, int _screenHeight)
	{
		foreach (GUIWindow window in windows.Values)
		{
			window.SetPosition((_screenWidth - window.windowRect.width) / 2f, (_screenHeight - window.windowRect.height) / 2f);
		}
	}

	// Actions whose hotkeys work while no window takes the input.
	public void AddGlobalActions(List<NGuiAction> _actions)
	{
		globalActions.AddRange(_actions);
	}

	protected void Update()
	{
		OpenWindow[] open = openWindows.ToArray();
		for (int i = 0; i < open.Length; i++)
		{
			open[i].window.Update();
		}
		if (IsInputLocked || IsModalWindowOpen())
		{
			return;
		}
		for (int i = 0; i < globalActions.Count; i++)
		{
			NGuiAction action = globalActions[i];
			if (action.GetHotkey() != null && action.GetHotkey().WasPressed && action.IsEnabled())
			{
				action.OnClick();
			}
		}
	}

	protected void OnGUI()
	{
		ProfilerDisplay.DebugOnGUI();
		OpenWindow[] open = openWindows.ToArray();
		int inputWindow = -1;
		for (int i = open.Length - 1; i >= 0 && inputWindow < 0; i--)
		{
			if (open[i].bModal)
			{
				inputWindow = i;
			}
		}
		for (int i = 0; i < open.Length; i++)
		{
			open[i].window.OnGUI(inputWindow < 0 || inputWindow == i);
		}
		for (int i = 0; i < open.Length; i++)
		{
			IGUIWindowAfterLoopCallback callback = open[i].window as IGUIWindowAfterLoopCallback;
			if (callback != null)
			{
				callback.OnAfterWindowLoop();
			}
		}
	}

	private int indexOf(GUIWindow _window)
	{
		for (int i = 0; i < openWindows.Count; i++)
		{
			if (openWindows[i].window == _window)
			{
				return i;
			}
		}
		return -1;
	}

	private void updateMouse()
	{
		bool enabled = openWindows.Count > 0 || mouseEnabledOverrides > 0;
		if (enabled == bMouseEnabled)
		{
			return;
		}
		bMouseEnabled = enabled;
		Screen.lockCursor = !enabled;
		foreach (GUIWindow window in windows.Values)
		{
			IGUIWindowManagerEnableMouseCallback callback = window as IGUIWindowManagerEnableMouseCallback;
			if (callback != null)
			{
				callback.OnGUIWindowManagerMouseEnabled(enabled);
			}
		}
	}
}
