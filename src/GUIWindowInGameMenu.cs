/*
 * Builds the in-game pause menu by filling two NGUI action lists in the constructor. One list
 * holds buttons for options, save and disconnect. The other holds fly, god and no-collision
 * toggles, a Map Settings toggle for terrain tools, one visibility toggle per selection box
 * category, and the actions of the active selection tool if there is one. On a dedicated server
 * the constructor returns after storing the game manager, so the other fields stay unset. OnOpen
 * shows the window, re-shows any terrain editor, attaches the mode-change handlers and hides the
 * HUD; OnClose undoes these and closes the debug menu.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowInGameMenu : GUIWindow
{
    public static string ID = typeof(GUIWindowInGameMenu).Name;
    protected GameManager gameManager;
    protected GameObject wdwTerrainTools;
    private NGuiAction flyModeAction;
    private NGuiAction godModeAction;
    private NGuiAction noCollisionAction;
    /// <summary>
    /// Handlers built in the constructor that call UpdateUI on the matching toggle, so its checked
    /// state follows the player's flag even when the flag changes without a menu click. They are
    /// attached only between OnOpen and OnClose.
    /// </summary>
    private DataItem<bool>.OnChangeDelegate onFlyModeChanged;
    private DataItem<bool>.OnChangeDelegate onGodModeChanged;
    private DataItem<bool>.OnChangeDelegate onNoCollisionChanged;
    /// <summary>
    /// Set only when the Map Settings toggle opens terrain tools, and kept after that window
    /// closes, so OnOpen and OnClose go on calling HideWindow on it.
    /// </summary>
    private NguiWdwTerrainEditor terrainEditor;
    /// <summary>
    /// HUD panel whose alpha is 0 while this menu is open and 1 otherwise.
    /// </summary>
    private UIPanel panelInGameHUD;

    public GUIWindowInGameMenu(GameManager _gm) : base(ID, new Rect(25f, 10f, 480f, 220f), false)
    {
        gameManager = _gm;

        if (GameManager.IsDedicatedServer)
        {
            return;
        }

        // Input actions of the first local player; Fly and God are passed to the fly and god
        // toggles below, while no-collision gets none.
        var playerActionsLocal = PlayerInputManager.Instance.PlayerList[0];
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu);
        NGuiActionList nGuiActionList = window.Find("Buttons").GetComponent<NGuiActionList>();

        nGuiActionList.Add(new List<NGuiAction>()
        {
            new NGuiAction(Localization.Get("btnOptions", string.Empty), null, false)
            .SetClickActionDelegate(delegate
            {
                gameManager.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true, false, true);
            }),
            new NGuiAction(Localization.Get("xuiMenuSave", string.Empty), null, false)
            .SetClickActionDelegate(delegate
            {
                gameManager.SaveLocalPlayerData();
                gameManager.SaveWorld();
            })
            .SetIsVisibleDelegate(new NGuiAction.IsVisibleDelegate(() => gameManager.IsEditMode())),
            new NGuiAction(Localization.Get("lblDisconnect2", string.Empty), null, false)
            .SetClickActionDelegate(delegate
            {
                gameManager.Disconnect();
                // Closing terrain tools here also clears the active block tool, matching what the
                // Map Settings toggle does on close.
                if (NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.TerrainTools))
                {
                    NGUIWindowManager.Instance.Close(EnumNGUIWindow.TerrainTools);
                    gameManager.SetActiveBlockTool(null);
                }
            }),
        });

        flyModeAction = new NGuiAction("lblFlyMode", null, null, true, playerActionsLocal.Fly);
        flyModeAction.SetClickActionDelegate(delegate
        {
            Audio.Manager.PlayButtonClick();
            gameManager.World.GetLocalPlayer().IsFlyMode.Value = !gameManager.World.GetLocalPlayer().IsFlyMode.Value;
        })
        .SetIsCheckedDelegate(delegate
        {
            // The checked query guards against a missing world or local player and reports false,
            // unlike the click delegate. Fly is enabled when the debug or creative menu pref is
            // on, or flying is enabled in the game stats.
            if (gameManager.World != null && gameManager.World.GetLocalPlayer() != null)
            {
                return gameManager.World.GetLocalPlayer().IsFlyMode.Value;
            }
            return false;
        })
        .SetIsEnabledDelegate(() => GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) || GamePrefs.GetBool(EnumGamePrefs.CreativeMenuEnabled) || GameStats.GetBool(EnumGameStats.IsFlyingEnabled))
        .SetIsVisibleDelegate(delegate
        {
            return gameManager.IsEditMode();
        });

        onFlyModeChanged = delegate
        {
            flyModeAction.UpdateUI();
        };

        godModeAction = new NGuiAction("lblGodMode", null, null, true, playerActionsLocal.God);
        godModeAction.SetClickActionDelegate(delegate
        {
            Audio.Manager.PlayButtonClick();
            // God mode drives the other two flags: after the flip, no-collision and fly are set to
            // the new god value. For example, toggling god from off to on leaves god, no-collision
            // and fly all true; toggling it off clears all three. It is enabled when the debug
            // menu is on or player damage is disabled.
            gameManager.World.GetLocalPlayer().IsGodMode.Value = !gameManager.World.GetLocalPlayer().IsGodMode.Value;
            gameManager.World.GetLocalPlayer().IsNoCollisionMode.Value = gameManager.World.GetLocalPlayer().IsGodMode.Value;
            gameManager.World.GetLocalPlayer().IsFlyMode.Value = gameManager.World.GetLocalPlayer().IsGodMode.Value;
        })
        .SetIsEnabledDelegate(() => GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) || !GameStats.GetBool(EnumGameStats.IsPlayerDamageEnabled))
        .SetIsCheckedDelegate(delegate
        {
            if (gameManager.World != null && gameManager.World.GetLocalPlayer() != null)
            {
                return gameManager.World.GetLocalPlayer().IsGodMode.Value;
            }
            return false;
        })
        .SetIsVisibleDelegate(delegate
        {
            return gameManager.IsEditMode();
        });

        onGodModeChanged = delegate
        {
            godModeAction.UpdateUI();
        };

        // Enabled when the debug menu is on or player collision is disabled; flipping it leaves
        // god and fly untouched.
        noCollisionAction = new NGuiAction("lblNoCollisionMode", null, null, true, null);
        noCollisionAction.SetClickActionDelegate(delegate
        {
            Audio.Manager.PlayButtonClick();
            gameManager.World.GetLocalPlayer().IsNoCollisionMode.Value = !gameManager.World.GetLocalPlayer().IsNoCollisionMode.Value;
        })
        .SetIsEnabledDelegate(() => GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) || !GameStats.GetBool(EnumGameStats.IsPlayerCollisionEnabled))
        .SetIsCheckedDelegate(delegate
        {
            if (gameManager.World != null && gameManager.World.GetLocalPlayer() != null)
            {
                return gameManager.World.GetLocalPlayer().IsNoCollisionMode.Value;
            }
            return false;
        })
        .SetIsVisibleDelegate(delegate
        {
            return gameManager.IsEditMode();
        });

        onNoCollisionChanged = delegate
        {
            noCollisionAction.UpdateUI();
        };


        // The label is a literal rather than a localization key. A click closes terrain tools and
        // clears the block tool if it is showing, or otherwise opens it and keeps its editor
        // component. The checked state mirrors whether the window is showing.
        NGuiAction nGuiAction = new NGuiAction("Map Settings", null, true).SetClickActionDelegate(delegate
        {
            if (NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.TerrainTools))
            {

                NGUIWindowManager.Instance.Close(EnumNGUIWindow.TerrainTools);
                gameManager.SetActiveBlockTool(null);
            }
            else
            {
                terrainEditor = NGUIWindowManager.Instance.Open(EnumNGUIWindow.TerrainTools).GetComponent<NguiWdwTerrainEditor>();
            }
        })
        .SetIsVisibleDelegate(() => gameManager.IsEditMode())
        .SetIsCheckedDelegate(() => NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.TerrainTools));

        List<NGuiAction> guiActionsDisplays = new List<NGuiAction>();

        // One toggle per selection box category, labelled with the category name. Clicks and
        // checked queries look visibility up by the action's current text, so that text must stay
        // equal to the category name.
        foreach (var item in SelectionBoxManager.Instance.GetCategories().Values)
        {
            NGuiAction nGuiAction2 = new NGuiAction(item.name, null, true);
            nGuiAction2.SetClickActionDelegate(delegate
            {
                // nGuiAction2 is declared inside the loop, so each closure captures its own
                // action, not the last one.
                SelectionBoxManager.Instance.SetVisible(nGuiAction2.GetText(), !SelectionBoxManager.Instance.IsVisible(nGuiAction2.GetText()));
            }).SetIsCheckedDelegate(() => SelectionBoxManager.Instance.IsVisible(nGuiAction2.GetText())).SetIsVisibleDelegate(() => gameManager.IsEditMode());
            guiActionsDisplays.Add(nGuiAction2);
        }

        // Final info list order: the three mode toggles, a separator, Map Settings, a separator,
        // the category toggles, then optionally a separator and the selection tool's actions.
        NGuiActionList nGuiActionList2 = window.Find("Info_List").GetComponent<NGuiActionList>();
        nGuiActionList2.Add(new List<NGuiAction>()
        {
            flyModeAction,
            godModeAction,
            noCollisionAction,
            NGuiAction.Separator,
            nGuiAction,
            NGuiAction.Separator,
        });
        nGuiActionList2.Add(guiActionsDisplays);

        // Checked once at construction: tool actions are added only if the tool active now is a
        // BlockToolSelection, and later tool changes do not alter the list.
        BlockToolSelection blockToolSelection = gameManager.GetActiveBlockTool() as BlockToolSelection;
        if (blockToolSelection != null)
        {
            nGuiActionList2.Add(new List<NGuiAction>
            {
                NGuiAction.Separator
            });
            nGuiActionList2.Add(blockToolSelection.GetActions());
        }

        // Only fly and god are handed to the window manager as global actions; no-collision is
        // not.
        gameManager.windowManager.AddGlobalActions(new List<NGuiAction>
        {
            flyModeAction,
            godModeAction
        });

        Transform hudWindow = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameHUD);
        panelInGameHUD = hudWindow.GetComponent<UIPanel>();
        if (panelInGameHUD != null)
        {
            // The HUD starts fully visible until the menu is first opened.
            panelInGameHUD.alpha = 1f;
        }
    }

    public override void OnOpen()
    {
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InGameMenu);
        if (terrainEditor != null)
        {
            terrainEditor.HideWindow(false);
        }
        // Runs only when the debug pref is on and the window manager reports this menu open. The
        // debug menu goes 150 units left of the right edge and 20 down; on a 1920-wide screen that
        // puts x at 1770.
        if (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) && gameManager.windowManager.IsWindowOpen(ID))
        {
            gameManager.windowManager.GetWindow(GUIWindowInGameDebugMenu.ID).SetPosition((float)Screen.width - 150f, 20f);
            gameManager.windowManager.Open(GUIWindowInGameDebugMenu.ID, false, false, true);
        }

        // Subscribed here and removed in OnClose with the same delegate instances, so repeated
        // open/close pairs do not stack handlers. If there is no local player, nothing is
        // attached.
        EntityPlayerLocal localPlayer = gameManager.World.GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.IsFlyMode.OnChangeDelegates += onFlyModeChanged;
            localPlayer.IsGodMode.OnChangeDelegates += onGodModeChanged;
            localPlayer.IsNoCollisionMode.OnChangeDelegates += onNoCollisionChanged;
        }
        // HUD hidden while the menu is showing.
        panelInGameHUD.alpha = 0f;
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InGameMenu);
        // The debug menu is closed whether or not OnOpen opened it.
        gameManager.windowManager.Close(GUIWindowInGameDebugMenu.ID);
        if (terrainEditor != null)
        {
            terrainEditor.HideWindow(true);
        }
        EntityPlayerLocal localPlayer = gameManager.World.GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.IsFlyMode.OnChangeDelegates -= onFlyModeChanged;
            localPlayer.IsGodMode.OnChangeDelegates -= onGodModeChanged;
            localPlayer.IsNoCollisionMode.OnChangeDelegates -= onNoCollisionChanged;
        }
        // HUD shown again once the menu closes.
        panelInGameHUD.alpha = 1f;
    }
}
