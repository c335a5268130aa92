/*
 * Implements several immediate-mode Unity GUI windows that a shared window manager opens and
 * closes: a log console, a controls window, crafting and creative-mode windows that front NGUI
 * windows, a credits text window and a prefab editing menu. The console subscribes to Logger
 * callbacks, which add entries under a lock, and each OnGUI pass draws a snapshot of those
 * entries; Update adds controller and virtual-keyboard input on top. The prefab menu builds its
 * file and biome lists in OnOpen, and OnGUI uses them without null checks, so OnOpen must run
 * before the first draw. It also receives selection-box callbacks that edit the trader area of the
 * selected prefab.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using UnityEngine;

public class GUIWindowConsole : GUIWindow
{
	/// <summary>
	/// One console line; stackTrace is stored with it, but OnGUI draws only message.
	/// </summary>
	private struct LogEntry
	{
		public string message;
		public string stackTrace;
		public LogType type;

		public LogEntry(string _main, string _stacktrace, LogType _type)
		{
			message = _main;
			stackTrace = _stacktrace;
			type = _type;
		}
	}

	/// <summary>
	/// The type name doubles as the key under which windowManager opens, closes and queries this
	/// window.
	/// </summary>
	public static string ID = typeof(GUIWindowConsole).Name;

	/// <summary>
	/// Index into history; ExecuteCommand sets it to history.Count, one past the end, so the first
	/// Up recalls the newest command.
	/// </summary>
	private int historyIndex = 0;

	/// <summary>
	/// Set by OnOpen and consumed once by OnGUI, after the named text field exists, to give it
	/// keyboard focus.
	/// </summary>
	private bool focusInput = false;

	/// <summary>
	/// Set when the virtual keyboard closes with a modified command, so Update runs that command on
	/// its next call.
	/// </summary>
	private bool submitPending = false;

	/// <summary>
	/// Records that OnOpen hid the debug menu, so OnClose knows to bring it back.
	/// </summary>
	private bool reopenDebugMenu = false;

	/// <summary>
	/// Starts at the maximum y so the first draw shows the newest lines.
	/// </summary>
	private Vector2 scrollPosition = new Vector2(0f, float.MaxValue);

	/// <summary>
	/// Recomputed on every repaint: true while the view sits near the bottom, so new entries keep
	/// it scrolled down.
	/// </summary>
	private bool autoScroll = true;

	/// <summary>
	/// Capped at 300 entries; AddEntry, OnGUI and Clear lock it so additions never interleave with
	/// the draw snapshot or a clear.
	/// </summary>
	private List<LogEntry> entries = new List<LogEntry>();

	private List<string> history = new List<string>();

	private string command = string.Empty;

	/// <summary>
	/// Covers the full width and the top third of the screen; the Logger subscription made here
	/// lasts until Shutdown removes it.
	/// </summary>
	public GUIWindowConsole(GameManager _gameManager) : base(ID, new Rect(0f, 0f, Screen.width, Screen.height / 3))
	{
		Logger.Main.LogCallbacks += OnLogMessage;
	}

	public void Shutdown()
	{
		Logger.Main.LogCallbacks -= OnLogMessage;
	}

	/// <summary>
	/// Every message becomes an entry; only exceptions and asserts also open the console, while
	/// warnings and plain errors do not.
	/// </summary>
	private void OnLogMessage(string main, string stackTrace, LogType type)
	{
		switch (type)
		{
		case LogType.Exception:
		case LogType.Assert:
			OpenOnError(main);
			break;
		case LogType.Warning:
			break;
		}
		AddEntry(new LogEntry(main, stackTrace, type));
	}

	private void OpenOnError(string error)
	{
		// Null and missing reference exceptions skip the auto-open, but OnLogMessage still records
		// them as entries.
		if (error.StartsWith("NullReferenceException: Object reference not set to an instance of an object\n") || error.StartsWith("MissingReferenceException: "))
		{
			return;
		}
		if (!windowManager.IsWindowOpen(ID))
		{
			// Opened modal and not ESC-closable; OnGUI handles Escape and F1 itself through
			// CloseConsole.
			windowManager.Open(this, _bModal: true, _bOverlapAllowed: false, _bIsNotEscClosable: true);
		}
	}

	public void AddLines(string[] _lines)
	{
		for (int i = 0; i < _lines.Length; i++)
		{
			AddLine(_lines[i]);
		}
	}

	public void AddLines(List<string> _lines)
	{
		for (int i = 0; i < _lines.Count; i++)
		{
			AddLine(_lines[i]);
		}
	}

	public void AddLine(string _line)
	{
		AddEntry(new LogEntry(_line, string.Empty, LogType.Log));
	}

	/// <summary>
	/// Adding a 301st entry drops the oldest, so the count stays at 300. An infinite y is not a
	/// real offset; it pushes the scroll view to its end on the next draw.
	/// </summary>
	private void AddEntry(LogEntry entry)
	{
		lock (entries)
		{
			entries.Add(entry);
			if (entries.Count > 300)
			{
				entries.RemoveAt(0);
			}
		}
		if (autoScroll)
		{
			scrollPosition.y = float.PositiveInfinity;
		}
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		int x = 0;
		int y = 0;
		int width = Screen.width;
		int height = Screen.height / 3;
		GUI.Box(new Rect(x, y, width, height), string.Empty);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(width), GUILayout.Height(height));
		LogEntry[] logEntries;
		lock (entries)
		{
			// Copies the list so the lock is held only for the copy, not during layout.
			logEntries = entries.ToArray();
		}
		Rect lastRect = default(Rect);
		for (int i = 0; i < logEntries.Length; i++)
		{
			LogEntry logEntry = logEntries[i];
			switch (logEntry.type)
			{
			case LogType.Log:
				GUI.color = Color.white;
				break;
			case LogType.Warning:
				GUI.color = Color.yellow;
				break;
			case LogType.Exception:
			case LogType.Error:
			case LogType.Assert:
				GUI.color = Color.red;
				break;
			}
			GUILayout.Label(logEntry.message);
			// Only the last label's rect is kept, and only on Repaint, because GetLastRect gives
			// real positions only in that event.
			if (i == logEntries.Length - 1 && Event.current.type == EventType.Repaint)
			{
				lastRect = GUILayoutUtility.GetLastRect();
			}
			// The negative space tightens the gap between labels; the 10 added after the loop
			// offsets the last one.
			GUILayout.Space(-10f);
		}
		GUILayout.Space(10f);
		GUILayout.EndScrollView();
		if (Event.current.type == EventType.Repaint)
		{
			// Example: with height 360 and the last label at y 1000, autoScroll stays true only
			// while the scroll y exceeds 650, i.e. the last line is in view. With no entries
			// lastRect is empty, so y 0 or more counts as the bottom.
			autoScroll = scrollPosition.y > lastRect.y - height + 10f;
		}
		GUI.color = Color.white;
		GUI.SetNextControlName("GUIWindowConsole");
		// The field caps typing at 300 characters; the Remove also truncates longer text set from
		// elsewhere, such as the virtual keyboard.
		command = GUI.TextField(new Rect(x, height, width - 50, 23f), command, 300);
		if (command.Length > 300)
		{
			command = command.Remove(300);
		}
		if (focusInput)
		{
			focusInput = false;
			GUI.FocusControl("GUIWindowConsole");
		}
		// Returning after the click keeps the same event from also being handled as a key below.
		if (GUI.Button(new Rect(x + width - 50, height, 50f, 23f), "tooltipSend"))
		{
			ExecuteCommand();
			return;
		}
		// PageUp scrolls back 235 pixels, clamped at 0; PageDown adds 235 without a clamp here.
		if (Event.current.isKey)
		{
			if (Event.current.keyCode == KeyCode.Escape || Event.current.keyCode == KeyCode.F1)
			{
				CloseConsole();
				return;
			}
			if (Event.current.keyCode == KeyCode.Return)
			{
				ExecuteCommand();
				return;
			}
			if (Event.current.keyCode == KeyCode.UpArrow)
			{
				HistoryPrevious();
				return;
			}
			if (Event.current.keyCode == KeyCode.DownArrow)
			{
				HistoryNext();
				return;
			}
			if (Event.current.keyCode == KeyCode.PageUp)
			{
				scrollPosition.y = Math.Max(scrollPosition.y - 235f, 0f);
				return;
			}
			if (Event.current.keyCode == KeyCode.PageDown)
			{
				scrollPosition.y = scrollPosition.y + 235f;
			}
		}
	}

	/// <summary>
	/// Controller input, at most one action per call, in priority order; a pending virtual-keyboard
	/// submit is checked first.
	/// </summary>
	public override void Update()
	{
		if (submitPending || PlayerActionsGlobal.Instance.Submit.WasPressed)
		{
			submitPending = false;
			ExecuteCommand();
		}
		else if (PlayerActionsGlobal.Instance.DPad_Up.WasPressed)
		{
			HistoryPrevious();
		}
		else if (PlayerActionsGlobal.Instance.DPad_Down.WasPressed)
		{
			HistoryNext();
		}
		else if (PlayerActionsGlobal.Instance.DPad_Left.WasPressed)
		{
			// Player actions stay disabled until OnVirtualKeyboardClosed re-enables them.
			InputUtils.EnableAllPlayerActions(enable: false);
			Platform.VirtualKeyboard.Open("Enter Console Command", command, OnVirtualKeyboardClosed, UIInput.InputType.Standard);
		}
	}

	/// <summary>
	/// The command is always replaced by the keyboard text, but it is run only when modified, and
	/// later, by Update through submitPending.
	/// </summary>
	private void OnVirtualKeyboardClosed(bool modified, string newCommand)
	{
		InputUtils.EnableAllPlayerActions(enable: true);
		command = newCommand;
		if (modified)
		{
			submitPending = true;
		}
	}

	/// <summary>
	/// Closing also discards any half-typed command.
	/// </summary>
	private void CloseConsole()
	{
		windowManager.Close(this);
		command = string.Empty;
	}

	/// <summary>
	/// An empty command does nothing. "clear" wipes the entries locally without an echo. Anything
	/// else is echoed with a "&gt; " prefix, then run synchronously with its output lines appended
	/// when this instance is the server, or sent to the server otherwise, in which case nothing
	/// more is appended here.
	/// </summary>
	private void ExecuteCommand()
	{
		if (command.Length > 0)
		{
			if (command == "clear")
			{
				Clear();
			}
			else
			{
				scrollPosition.y = float.PositiveInfinity;
				AddEntry(new LogEntry("> " + command, string.Empty, LogType.Log));
				if (Steam.Network.IsServer)
				{
					AddLines(SdtdConsole.Instance.ExecuteSync(command, null));
				}
				else
				{
					ConnectionManager.Instance.SendToServer(new NetPackageConsoleCmdServer(GameManager.Instance.World.GetLocalPlayerId(), command), _onlyClientsAttachedToAnEntity: false);
				}
			}
			// Only consecutive repeats are dropped: history [a, b] plus b stays [a, b], plus a
			// becomes [a, b, a]. "clear" is recorded too.
			if (history.Count == 0 || !history[history.Count - 1].Equals(command))
			{
				history.Add(command);
			}
			historyIndex = history.Count;
			command = string.Empty;
		}
	}

	/// <summary>
	/// Example: with three commands and the index at 3 after a run, repeated Up gives indexes 2, 1,
	/// 0 and then stays at 0.
	/// </summary>
	private void HistoryPrevious()
	{
		if (history.Count > 0)
		{
			historyIndex = Mathf.Max(0, historyIndex - 1);
			command = history[historyIndex];
		}
	}

	/// <summary>
	/// Clamps at the newest command; Down never returns to an empty input line.
	/// </summary>
	private void HistoryNext()
	{
		if (history.Count > 0)
		{
			historyIndex = Mathf.Min(history.Count - 1, historyIndex + 1);
			command = history[historyIndex];
		}
	}

	/// <summary>
	/// Only the log entries are cleared; the command history is kept.
	/// </summary>
	public void Clear()
	{
		lock (entries)
		{
			entries.Clear();
		}
	}

	/// <summary>
	/// Hides the in-game debug menu while the console is open, if that menu is enabled and showing,
	/// then forces the mouse on, scrolls to the bottom and asks OnGUI to focus the input.
	/// </summary>
	public override void OnOpen()
	{
		if (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) && windowManager.IsWindowOpen(GUIWindowInGameDebugMenu.ID))
		{
			reopenDebugMenu = true;
			windowManager.Close(GUIWindowInGameDebugMenu.ID);
		}
		else
		{
			reopenDebugMenu = false;
		}
		windowManager.SetMouseEnabledOverride(_enabled: true);
		scrollPosition.y = float.PositiveInfinity;
		command = string.Empty;
		focusInput = true;
		isInputActive = true;
	}

	public override void OnClose()
	{
		// The debug menu comes back only if the preference is still enabled at close time.
		if (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) && reopenDebugMenu)
		{
			windowManager.Open(GUIWindowInGameDebugMenu.ID, false, false, true);
		}
		windowManager.SetMouseEnabledOverride(_enabled: false);
		reopenDebugMenu = false;
		isInputActive = false;
	}
}
/// <summary>
/// A titled 900 by 400 window whose single button only closes it; OnOpen is overridden empty, so
/// the base OnOpen does not run.
/// </summary>
public class GUIWindowControlsChange : GUIWindow
{
	public static string ID = typeof(GUIWindowControlsChange).Name;

	public GUIWindowControlsChange() : base(ID, 900, 400, _showTitle: true)
	{
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		if (GUI.Button(new Rect(250f, 350f, 200f, 30f), "controls_from_default"))
		{
			windowManager.Close(this);
		}
	}

	public override void OnOpen()
	{
	}
}
/// <summary>
/// Fronts an NGUI crafting window, picking the editor variant in edit mode, and opens the bag with
/// crafting alongside it.
/// </summary>
public class GUIWindowCrafting : GUIWindow
{
	public static string ID = typeof(GUIWindowCrafting).Name;

	private GameManager gameManager;

	public GUIWindowCrafting(GameManager _gameManager) : base(ID, 0, 0, _showTitle: false)
	{
		gameManager = _gameManager;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		Audio.Manager.BroadcastPlay("open_item_inventory");
		if (!gameManager.IsEditMode())
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Crafting);
		}
		else
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.CraftingEditor);
		}
		windowManager.OpenBag(_openCrafting: true);
	}

	/// <summary>
	/// The NGUI window closed is chosen by the edit mode at close time, mirroring OnOpen.
	/// </summary>
	public override void OnClose()
	{
		Audio.Manager.BroadcastPlay("close_item_inventory");
		if (!gameManager.IsEditMode())
		{
			// Runs before the Crafting window is closed, while its grid can still be found.
			ClearBadCraftingItems();
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Crafting);
		}
		else
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.CraftingEditor);
		}
		// Resets input on this window's own entry by looking it up through the game manager's
		// window manager under ID.
		gameManager.windowManager.GetWindow(ID).isInputActive = false;
		windowManager.CloseBag();
	}

	/// <summary>
	/// Walks from the NGUI window to its "Crafting" child and that child's grid component, stopping
	/// quietly when any step is missing.
	/// </summary>
	private void ClearBadCraftingItems()
	{
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting);
		if (!(window == null))
		{
			Transform craftingTransform = window.Find("Crafting");
			if (!(craftingTransform == null))
			{
				NGuiInvGridCrafting craftingGrid = craftingTransform.GetComponent<NGuiInvGridCrafting>();
				if (!(craftingGrid == null))
				{
					craftingGrid.ClearBadItems();
				}
			}
		}
	}
}
public class GUIWindowCreativeMode : GUIWindow
{
	public static string ID = typeof(GUIWindowCreativeMode).Name;

	private GameManager gameManager;

	public GUIWindowCreativeMode(GameManager _gm) : base(ID, 0, 0, _showTitle: false)
	{
		// Keeps the base size and x, only moving the window to y 10.
		base.windowRect = new Rect(base.windowRect.x, 10f, base.windowRect.width, base.windowRect.height);
		gameManager = _gm;
	}

	/// <summary>
	/// Draws nothing; the creative menu is drawn entirely by NGUI.
	/// </summary>
	public override void OnGUI(bool _inputActive)
	{
	}

	/// <summary>
	/// Selects the full-text search field and clears its text, so typing starts a fresh search
	/// right away.
	/// </summary>
	public override void OnOpen()
	{
		Transform creativeWindow = NGUIWindowManager.Instance.Open(EnumNGUIWindow.CreativeMenu);
		NGuiEdtItemFulltextSearch fulltextSearch = creativeWindow.gameObject.GetComponentInChildren<NGuiEdtItemFulltextSearch>();
		if (fulltextSearch)
		{
			if (fulltextSearch.transform.GetComponent<UIInput>())
			{
				fulltextSearch.transform.GetComponent<UIInput>().isSelected = true;
				fulltextSearch.transform.GetComponent<UIInput>().value = string.Empty;
			}
		}
		Audio.Manager.BroadcastPlay("open_item_inventory");
	}

	public override void OnClose()
	{
		base.OnClose();
		// Saves every dirty group under the "Prefabs" child before the NGUI menu is closed.
		Transform prefabsTransform = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreativeMenu).Find("Prefabs");
		if (prefabsTransform != null)
		{
			NGuiListItemGroup itemGroup = prefabsTransform.GetComponent<NGuiListItemGroup>();
			if (itemGroup != null)
			{
				foreach (GroupBlock group in itemGroup.groups)
				{
					if (group.bDirty)
					{
						group.SaveToFile();
					}
				}
			}
		}
		Audio.Manager.BroadcastPlay("close_item_inventory");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.CreativeMenu);
	}
}
/// <summary>
/// Shows the "Credits" text resource; OK opens the title menu.
/// </summary>
public class GUIWindowCredits : GUIWindowTextInfo
{
	public static string ID = typeof(GUIWindowCredits).Name;

	protected override void loadTextFile()
	{
		textAsset = Resources.Load("Credits") as TextAsset;
	}

	protected override void onOkClicked()
	{
		windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
	}
}
/// <summary>
/// Prefab editing menu; it also handles the "PrefabTraderArea" selection boxes it registers for in
/// its constructor.
/// </summary>
public class GUIWindowDynamicPrefabMenu : GUIWindow, ISelectionBoxCallback
{
	public static string ID = typeof(GUIWindowDynamicPrefabMenu).Name;

	private GameManager gameManager;

	private GUICompFileList fileList;

	/// <summary>
	/// Block ids typed into the replace fields; a failed parse sets them to 0.
	/// </summary>
	private int replaceFromId = 0;

	private int replaceToId = 0;

	private GUICompList biomeList;

	/// <summary>
	/// Set by trader-area edits; it enables the save button even when the bounding box and rotation
	/// would not.
	/// </summary>
	private bool dirty = false;

	/// <summary>
	/// The prefab whose trader-area box is active, set by OnSelectionBoxActivated and used by the
	/// move and size callbacks.
	/// </summary>
	private PrefabInstance selectedPrefab = null;

	/// <summary>
	/// Name used for new prefabs and clipboard saves; the field limits it to 30 characters.
	/// </summary>
	private string newPrefabName = "MyNewPrefab";

	public GUIWindowDynamicPrefabMenu(GameManager _gm) : base(ID, 470, 650, _showTitle: true)
	{
		gameManager = _gm;
		SelectionBoxManager.Instance.SetCategoryCallback("PrefabTraderArea", this);
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		int x = 10;
		int y = 15;
		int width = 135;
		int height = 22;
		// The whole menu draws only while the active block tool is a BlockToolSelection.
		if (gameManager.GetActiveBlockTool() is BlockToolSelection blockToolSelection)
		{
			bool hasActivePrefab = gameManager.GetDynamicPrefabDecorator() != null && gameManager.GetDynamicPrefabDecorator().ActivePrefab != null;
			PrefabInstance prefabInstance = ((!hasActivePrefab) ? null : gameManager.GetDynamicPrefabDecorator().ActivePrefab);
			width = 270;
			if (hasActivePrefab)
			{
				GUI.Label(new Rect(x, y, width, height), "Active Prefab: " + prefabInstance.prefab.filename + ", rotation " + prefabInstance.rotation);
				y += 25;
			}
			GUI.enabled = blockToolSelection.SelectionActive;
			if (GUIButton(new Rect(x, y, width, height), "Selection: fill with air"))
			{
				BlockTools.Cube(gameManager, blockToolSelection.SelectionClrIdx, blockToolSelection.SelectionStart, blockToolSelection.SelectionEnd, BlockValue.Air, MarchingCubes.DensityAir, 0);
			}
			y += 25;
			GUI.enabled = true;
			if (GUIButton(new Rect(x, y, width, height), "Try to reuse decorations"))
			{
				if (gameManager.GetDynamicPrefabDecorator() != null)
				{
					gameManager.GetDynamicPrefabDecorator().Save(Utils.GetGameDir("Data/Prefabs"), GamePrefs.GetString(EnumGamePrefs.GameWorld));
				}
			}
			y += 25;
			// Saving is allowed when the bounding box matches the prefab and it is unrotated, or
			// when trader-area edits are pending.
			GUI.enabled = hasActivePrefab && ((prefabInstance.IsBBInSyncWithPrefab() && prefabInstance.rotation == 0) || dirty);
			string quotedFilename = ((!hasActivePrefab) ? string.Empty : ("\"" + prefabInstance.prefab.filename + "\""));
			if (GUIButton(new Rect(x, y, width, height), "Save " + quotedFilename + " to file and update selection"))
			{
				prefabInstance.CopyFromWorld(gameManager.World);
				prefabInstance.prefab.Save(prefabInstance.prefab.filename);
				dirty = false;
			}
			y += 25;
			// With a selection, a new prefab is created at its start; otherwise the active prefab
			// is saved under the new name, reset to rotation 0, and the file list rebuilt so the
			// file shows up.
			GUI.enabled = (blockToolSelection.SelectionActive ? true : hasActivePrefab);
			if (GUIButton(new Rect(x, y, width / 2 - 10, height), "As new prefab to world"))
			{
				if (blockToolSelection.SelectionActive)
				{
					gameManager.GetDynamicPrefabDecorator().CreateNewPrefabAndActivate(newPrefabName, blockToolSelection.SelectionStart, null);
				}
				else if (hasActivePrefab)
				{
					prefabInstance.prefab.filename = newPrefabName;
					prefabInstance.prefab.Save(prefabInstance.prefab.filename);
					prefabInstance.rotation = 0;
					refreshFileList();
				}
			}
			y += 25;
			GUI.enabled = blockToolSelection.SelectionActive;
			if (GUIButton(new Rect(x, y, width / 2 - 10, height), "Save to file with clipboard"))
			{
				blockToolSelection.clipboard.CopyFromWorldWithEntities(gameManager.World, blockToolSelection.SelectionStart, blockToolSelection.SelectionEnd, new List<int>());
				blockToolSelection.clipboard.Save(newPrefabName);
				fileList.UpdateLevels();
				windowManager.Close(this);
			}
			y += 25;
			newPrefabName = GUI.TextField(new Rect(x, y, width, height), newPrefabName, 30);
			y += 30;
			width = 135;
			// Loading needs a selected file; on success the selection is resized to the clipboard
			// and the menu closes.
			GUI.enabled = fileList.Entry.Length > 0;
			if (GUIButton(new Rect(x, y, width, height), "Load selected into clipboard"))
			{
				if (blockToolSelection.clipboard.Load(fileList.Entry))
				{
					blockToolSelection.SelectionSizeSet(blockToolSelection.clipboard.size);
					windowManager.Close(this);
				}
			}
			y += 25;
			GUI.enabled = blockToolSelection.SelectionActive;
			if (GUIButton(new Rect(x, y, width, height), "Create at select from selected"))
			{
				if (gameManager.GetDynamicPrefabDecorator() != null)
				{
					Prefab prefab = new Prefab();
					prefab.Load(fileList.Entry);
					gameManager.GetDynamicPrefabDecorator().CreateNewPrefabAndActivate(fileList.Entry, blockToolSelection.SelectionStart, prefab);
					windowManager.Close(this);
				}
			}
			y += 25;
			GUI.enabled = hasActivePrefab;
			if (GUIButton(new Rect(x, y, width, height), "Overwrite active with selected"))
			{
				if (gameManager.GetDynamicPrefabDecorator() != null)
				{
					Prefab prefab = new Prefab();
					prefab.Load(fileList.Entry);
					gameManager.GetDynamicPrefabDecorator().ReplaceActivePrefab(gameManager.World, prefab);
				}
			}
			y += 25;
			GUI.enabled = true;
			fileList.OnGUI();
			width = 270;
			// Enabled once the bounding box has moved since the last copy; the terrain is cleaned
			// and then copied in again at the new place.
			GUI.enabled = hasActivePrefab && !prefabInstance.boundingBoxPosition.Equals(prefabInstance.lastCopiedPrefabPosition);
			if (GUIButton(new Rect(x, y, width / 2 - 10, height), "Sync Terrain"))
			{
				prefabInstance.CleanFromWorld(gameManager.World, true);
				prefabInstance.CopyIntoWorld(gameManager.World, true);
			}
			GUI.enabled = hasActivePrefab && !prefabInstance.boundingBoxSize.Equals(prefabInstance.prefab.size);
			if (GUIButton(new Rect(x + width / 2 + 10, y, width / 2 - 10, height), "Sync Size"))
			{
				prefabInstance.ResizePrefabToBoundingBoxSize(gameManager.World);
			}
			y += 25;
			GUI.enabled = hasActivePrefab && !prefabInstance.IsBBInSyncWithPrefab() && prefabInstance.bPrefabCopiedIntoWorld;
			if (GUIButton(new Rect(x, y, width, height), "Sync Position and Size (temporary until prefab is deactivated)"))
			{
				prefabInstance.SetBoundingBoxPosition(gameManager.World, gameManager.GetDynamicPrefabDecorator().ActivePrefab.lastCopiedPrefabPosition);
				prefabInstance.SetBoundingBoxSize(gameManager.World, prefabInstance.prefab.size);
			}
			y += 25;
			GUI.enabled = hasActivePrefab;
			if (GUIButton(new Rect(x, y, width, height), "Remove Active"))
			{
				gameManager.GetDynamicPrefabDecorator().RemoveActivePrefab(gameManager.World);
			}
			y += 25;
			GUI.enabled = hasActivePrefab;
			// Each toggle reads the prefab's flag and writes it back only when a prefab is active.
			bool copyAirBlocks = hasActivePrefab && prefabInstance.prefab.bCopyAirBlocks;
			copyAirBlocks = GUIToggle(new Rect(x, y, width, height), copyAirBlocks, "Mark included air blocks");
			if (hasActivePrefab)
			{
				prefabInstance.prefab.bCopyAirBlocks = copyAirBlocks;
			}
			y += 25;
			GUI.enabled = hasActivePrefab;
			bool allowTopSoilDecorations = hasActivePrefab && prefabInstance.prefab.bAllowTopSoilDecorations;
			allowTopSoilDecorations = GUIToggle(new Rect(x, y, width, height), allowTopSoilDecorations, "Allow Top Soil Decorations");
			if (hasActivePrefab)
			{
				prefabInstance.prefab.bAllowTopSoilDecorations = allowTopSoilDecorations;
			}
			y += 25;
			GUI.enabled = hasActivePrefab;
			int yOffset = ((!hasActivePrefab) ? 0 : prefabInstance.prefab.yOffset);
			GUI.Label(new Rect(x, y, 60f, height), "Y-Offset:");
			// A failed parse gives 0, so typing "a" into the field sets the offset to 0.
			int.TryParse(GUI.TextField(new Rect(x + 60, y, 40f, height), $"{yOffset}", 30), out yOffset);
			if (hasActivePrefab)
			{
				prefabInstance.prefab.yOffset = yOffset;
			}
			GUI.Label(new Rect(x + 110, y, 55f, height), "Facing: ");
			if (hasActivePrefab)
			{
				GUI.Label(new Rect(x + 160, y, 40f, height), getInfoForFacing(prefabInstance.prefab.rotationToFaceNorth));
			}
			// The button shows the facing computed from the player's position; pressing it stores
			// that index as the prefab's north-facing rotation.
			int facingIndex = getRotationFacingIndexOfPrefab(prefabInstance);
			if (GUIButton(new Rect(x + 200, y, 50f, height), getInfoForFacing(facingIndex)))
			{
				prefabInstance.prefab.rotationToFaceNorth = facingIndex;
			}
			y += 25;
			if (hasActivePrefab)
			{
				// The list selection follows the first allowed biome; only that first entry is
				// shown or set.
				string[] currentBiomes = prefabInstance.prefab.GetAllowedBiomes();
				if (currentBiomes.Length > 0 && biomeList.SelectedEntry != currentBiomes[0])
				{
					biomeList.SelectEntry(currentBiomes[0]);
				}
			}
			if (GUIButton(new Rect(x, y, 100f, height), "For Any Biome"))
			{
				biomeList.SelectedItemIndex = -1;
				prefabInstance.prefab.SetAllowedBiomes(new string[0]);
			}
			biomeList.SetPosition(x + 105, y);
			biomeList.OnGUI();
			if (hasActivePrefab)
			{
				string[] allowedBiomes = prefabInstance.prefab.GetAllowedBiomes();
				// A list choice that differs from the first allowed biome is written back as a
				// one-element allowed list.
				if (biomeList.SelectedItemIndex != -1 && (allowedBiomes.Length == 0 || biomeList.SelectedEntry != allowedBiomes[0]))
				{
					prefabInstance.prefab.SetAllowedBiomes(new string[1] { biomeList.SelectedEntry });
				}
			}
			// Skips 100 pixels to clear the biome list, which is 95 high.
			y += 100;
			GUI.enabled = hasActivePrefab;
			if (GUIButton(new Rect(x, y, width, height), "Just use bounding box below for replacement"))
			{
				BlockValue fromValue = default(BlockValue);
				BlockValue toValue = default(BlockValue);
				// Replaces blocks inside the active prefab from one typed id to the other, with
				// the other three set arguments zero.
				prefabInstance.ReplaceBlocks(gameManager.World, fromValue.set(replaceFromId, 0, 0, 0), toValue.set(replaceToId, 0, 0, 0), false);
			}
			y += 25;
			int.TryParse(GUI.TextField(new Rect(x, y, 40f, height), $"{replaceFromId}", 30), out replaceFromId);
			GUI.Label(new Rect(x + 100, y, 50f, height), "Replace with");
			int.TryParse(GUI.TextField(new Rect(x + 150, y, 40f, height), $"{replaceToId}", 30), out replaceToId);
			y += 25;
			if (hasActivePrefab)
			{
				GUI.enabled = hasActivePrefab;
				// Toggling adds or removes a selection box at the bounding box position plus the
				// trader-area offset, named after the instance; dirty then enables saving.
				if (GUIButton(new Rect(x, y, width, height), prefabInstance.prefab.bTraderArea ? "Remove Trader Area, do not forget to save" : "Add Trader Area, do not forget to save"))
				{
					prefabInstance.prefab.bTraderArea = !prefabInstance.prefab.bTraderArea;
					string name = string.Empty + prefabInstance.name;
					if (prefabInstance.prefab.bTraderArea)
					{
						SelectionBoxManager.Instance.AddSelectionBox("PrefabTraderArea", name, prefabInstance.boundingBoxPosition + prefabInstance.prefab.TraderAreaTeleportCenter, prefabInstance.prefab.TraderAreaTeleportSize, false);
					}
					else
					{
						SelectionBoxManager.Instance.Remove("PrefabTraderArea", name);
					}
					dirty = true;
				}
				y += 25;
			}
		}
	}

	/// <summary>
	/// 0 is North, 1 East, 2 West, 3 South; any other index gives an empty label.
	/// </summary>
	private string getInfoForFacing(int _index)
	{
		switch (_index)
		{
		case 0:
			return "North";
		case 1:
			return "East";
		case 2:
			return "West";
		case 3:
			return "South";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Flattens the vector from the player to the prefab's centre, then swaps results 1 and 2 of
	/// Get4HitDirectionAsInt, keeping 0 and 3. Example: 1 becomes 2, which getInfoForFacing shows
	/// as "West". A null prefab gives 0.
	/// </summary>
	private int getRotationFacingIndexOfPrefab(PrefabInstance _prefabInstance)
	{
		if (_prefabInstance == null)
		{
			return 0;
		}
		Vector3 forward = _prefabInstance.boundingBoxPosition.ToVector3() + _prefabInstance.boundingBoxSize.ToVector3() / 2f - gameManager.World.GetLocalPlayer().GetPosition();
		forward.y = 0f;
		int direction = Utils.Get4HitDirectionAsInt(Vector3.forward, forward);
		int result = direction;
		switch (direction)
		{
		case 0:
			result = 0;
			break;
		case 1:
			result = 2;
			break;
		case 2:
			result = 1;
			break;
		case 3:
			result = 3;
			break;
		}
		return result;
	}

	/// <summary>
	/// Rebuilds the file list from the prefab folder while keeping the previous selection.
	/// </summary>
	private void refreshFileList()
	{
		string entry = ((fileList == null) ? null : fileList.Entry);
		fileList = new GUICompFileList("Prefabs", null, Utils.GetGameDir("Data/Prefabs"), new Rect(290f, 15f, 170f, 530f));
		fileList.SelectEntry(entry);
	}

	public override void OnOpen()
	{
		refreshFileList();
		// The biome list is rebuilt on every open from the world's biome map.
		biomeList = new GUICompList(new Rect(0f, 0f, 160f, 95f));
		foreach (BiomeDefinition value in gameManager.World.Biomes.GetBiomeMap().Values)
		{
			biomeList.AddLine(value.m_sBiomeName);
		}
	}

	public bool OnSelectionBoxActivated(string _category, string _name, bool _bActivated)
	{
		if (_bActivated)
		{
			// The second dot-separated part is the prefab id, so "x.12" selects prefab 12; an
			// unparseable name leaves selectedPrefab unchanged.
			string[] nameParts = _name.Split('.');
			if (nameParts.Length > 1 && int.TryParse(nameParts[1], out var prefabId))
			{
				selectedPrefab = ((gameManager.GetDynamicPrefabDecorator() == null) ? null : gameManager.GetDynamicPrefabDecorator().GetPrefab(prefabId));
			}
		}
		else
		{
			selectedPrefab = null;
		}
		return true;
	}

	public void OnSelectionBoxMoved(string _category, string _name, Vector3 _moveVector)
	{
		if (selectedPrefab != null)
		{
			// The move shifts the trader-area offset, and the box is placed again at the bounding
			// box position plus that offset.
			selectedPrefab.prefab.TraderAreaTeleportCenter += new Vector3i(_moveVector);
			Vector3i vector3i = selectedPrefab.boundingBoxPosition + selectedPrefab.prefab.TraderAreaTeleportCenter;
			SelectionBoxManager.Instance.SetPositionAndScale(_category, _name, vector3i, selectedPrefab.prefab.TraderAreaTeleportSize);
			dirty = true;
		}
	}

	public void OnSelectionBoxSized(string _category, string _name, int _dTop, int _dBottom, int _dNorth, int _dSouth, int _dEast, int _dWest)
	{
		if (selectedPrefab != null)
		{
			// Example: dEast 2 and dWest 1 grow size.x by 3 and move the offset 1 west, so the box
			// grows on both sides. Any axis left below 2 is set to 1.
			selectedPrefab.prefab.TraderAreaTeleportSize += new Vector3i(_dEast + _dWest, _dTop + _dBottom, _dNorth + _dSouth);
			selectedPrefab.prefab.TraderAreaTeleportCenter += new Vector3i(-_dWest, -_dBottom, -_dSouth);
			if (selectedPrefab.prefab.TraderAreaTeleportSize.x < 2)
			{
				selectedPrefab.prefab.TraderAreaTeleportSize.x = 1;
			}
			if (selectedPrefab.prefab.TraderAreaTeleportSize.y < 2)
			{
				selectedPrefab.prefab.TraderAreaTeleportSize.y = 1;
			}
			if (selectedPrefab.prefab.TraderAreaTeleportSize.z < 2)
			{
				selectedPrefab.prefab.TraderAreaTeleportSize.z = 1;
			}
			Vector3i vector3i = selectedPrefab.boundingBoxPosition + selectedPrefab.prefab.TraderAreaTeleportCenter;
			SelectionBoxManager.Instance.SetPositionAndScale(_category, _name, vector3i, selectedPrefab.prefab.TraderAreaTeleportSize);
			dirty = true;
		}
	}

	/// <summary>
	/// Deleting a trader-area box is always allowed.
	/// </summary>
	public bool OnSelectionBoxDelete(string _category, string _name)
	{
		return true;
	}

	/// <summary>
	/// Trader-area boxes are always reported available.
	/// </summary>
	public bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria)
	{
		return true;
	}

	public void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager)
	{
	}
}
