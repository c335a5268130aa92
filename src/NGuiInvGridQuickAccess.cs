/*
 * Quick-access bar for the local player's inventory that moves a highlight over the focused slot.
 * Update attaches the player's inventory once the world and the player exist. When the game state
 * switches to the menu, the inventory is detached, so the next Update attaches it again. The
 * stat-change handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;


public class NGuiInvGridQuickAccess : NGuiInvGridInventory
{
    public Transform TransformHighlightSlot;
    private GameManager gameManager;
    private const float SLOT_SPACING = 140f;
    /// <summary>
    /// The highlight's x position at Start; slot offsets are added to it.
    /// </summary>
    private float InitialHighlightSlotLocalPosition;


    protected void Start()
    {
        gameManager = (GameManager) FindObjectOfType(typeof (GameManager));
        GameStats.OnChangedDelegates += CharacterStatChangedDelegate;
        if (TransformHighlightSlot != null)
        {
            InitialHighlightSlotLocalPosition = TransformHighlightSlot.localPosition.x;
        }
    }

    protected void Update()
    {
        if (TransformHighlightSlot == null)
        {
            return;
        }
        // Attached here rather than in Start, since the world or local player may not exist yet
        // when Start runs.
        if (attachedInventory == null)
        {
            if (gameManager.World != null)
            {
                if (gameManager.World.GetLocalPlayer() != null)
                {
                    SetInventory(gameManager.World.GetLocalPlayer().inventory);
                }
            }
        }
        if (attachedInventory != null && attachedInventory.holdingItemIdx >= 0)
        {
            // Hidden when the focused index is 8. Otherwise it is placed at the start position
            // plus 140 per slot, so index 3 sits 420 units to the right.
            TransformHighlightSlot.gameObject.SetActive(attachedInventory.GetFocusedItemIdx() != 8);
            TransformHighlightSlot.localPosition = new Vector3(InitialHighlightSlotLocalPosition + attachedInventory.GetFocusedItemIdx()*SLOT_SPACING, TransformHighlightSlot.localPosition.y, TransformHighlightSlot.localPosition.z);
        }
        else
        {
            // Hidden when there is no inventory or holdingItemIdx is negative.
            TransformHighlightSlot.gameObject.SetActive(false);
        }
    }

    protected void OnDestroy()
    {
        GameStats.OnChangedDelegates -= CharacterStatChangedDelegate;
    }

    private void CharacterStatChangedDelegate(EnumGameStats _enumGameStatsType, object _newValue)
    {
        if (_enumGameStatsType == EnumGameStats.GameState && (EnumGameState) _newValue == EnumGameState.Menu)
        {
            attachedInventory = null;
        }
    }
}
