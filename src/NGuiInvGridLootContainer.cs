/*
 * Shows a loot container's items in an inventory grid and keeps the grid and the container in
 * step. SetTileEntityLootContainer binds a container, sizes and fills the grid, lays out the
 * surrounding widgets and may award looting experience. After that, grid edits flow back through
 * OnItemAdded and OnItemRemoved into UpdateItemSlot, and container changes flow in through
 * OnTileEntityChanged. TakeAll, run by the Activate action in Update, moves every stack to the
 * quick-take target and closes the window after a short delay once nothing is left behind. The
 * isClosing flag, shared by TakeAll, Update and the close coroutine, blocks repeat presses while
 * that close is pending.
 */
using System.Collections;
using System.Collections.Generic;
using Audio;
using UnityEngine;


public class NGuiInvGridLootContainer : NGuiInvGrid, ITileEntityChangedListener
{
    private TileEntityLootContainer te;
    private GameManager gameManager;

    private Transform parentTransform;

    /// <summary>
    /// Set while the delayed close is pending; Update ignores the Activate action until
    /// closeInventoryLater clears it.
    /// </summary>
    private bool isClosing = false;

    public PlayerActionsLocal playerInput;



    protected override void Awake()
    {
        base.Awake();
        playerInput = PlayerInputManager.Instance.PlayerList[0];
        isClosing = false;
        gameManager = (GameManager) FindObjectOfType(typeof (GameManager));
        parentTransform = transform.parent.transform;
        // The label's current text is used as a localization key, so the rewrite below starts from
        // the key set on the prefab.
        string takeAllText = parentTransform.FindChild("BtnTakeAll").GetComponent<UILabel>().text;

        // Shown in place of a key name when the Activate action has no bindings.
        string btnTakeAllActivateKey = "-";

        if (playerInput.GUIActions.Activate.Bindings.Count > 0)
        {
            btnTakeAllActivateKey = GUI_2.UIUtils.GetKeybindString(playerInput.GUIActions.Activate);
        }

        // For example, a localized text "Take All" and a binding string "E" give "Take All E".
        takeAllText = string.Format("{0} {1}", Localization.Get(takeAllText, string.Empty), btnTakeAllActivateKey);

        parentTransform.FindChild("BtnTakeAll").GetComponent<UILabel>().text = takeAllText;
    }

    public TileEntityLootContainer GetLootContainer()
    {
        return te;
    }

    public void SetTileEntityLootContainer(string _lootContainerName, TileEntityLootContainer _te)
    {
        // A null container only releases the one already bound: access is marked as ended and this
        // grid stops listening, and nothing else changes.
        if (_te == null)
        {
            if (te != null)
            {
                te.SetUserAccessing(false);
                te.listeners.Remove(this);
            }
            return;
        }
        te = _te;
        // Registering as a listener makes OnTileEntityChanged run when the container's contents
        // change.
        te.listeners.Add(this);
        // Grid size follows the container, with x as the column count and y as the row count. The
        // slots must be rebuilt before SetContent fills them.
        col = te.GetContainerSize().x;
        row = te.GetContainerSize().y;
        uiGrid.maxPerLine = col;
        createSlots();
        SetContent(te.GetItems());

        Transform lootNameTransform = parentTransform.Find("LblLootName");
        if (lootNameTransform != null)
        {
            if (lootNameTransform.GetComponent<UILabel>() != null)
            {
                lootNameTransform.GetComponent<UILabel>().text = _lootContainerName.ToUpper();
            }
        }
        ResizeBackground();

        // Runs after the grid is filled; GiveLootingExp itself decides whether any experience is
        // due.
        GiveLootingExp();
    }



    protected void GiveLootingExp()
    {
        // No experience is given once the container has been touched.
        if (te.bWasTouched)
        {
            return;
        }
        EntityPlayer entityPlayer = GameManager.Instance.World.GetLocalPlayer();
        if (entityPlayer == null)
        {
            return;
        }
        ItemStack[] items = te.GetItems();
        // Each stack adds LootExp times its count, scaled by Quality / 600 * 10 when it has
        // quality, and the sum is multiplied by half the player's level. Example: LootExp 2 and
        // count 3 give 6; quality 300 gives a factor of 5, so 30; at level 4 the total becomes 60.
        // An item id with no class adds 0.
        float totalExp = 0f;
        for (int i = 0; i < items.Length; i++)
        {
            ItemClass itemClass = ItemClass.GetForId(items[i].itemValue.type);
            float itemExp = 0f;
            if (itemClass != null)
            {
                itemExp = itemClass.LootExp * items[i].count;
            }
            if (items[i].itemValue.HasQuality)
            {
                float qualityFactor = items[i].itemValue.Quality / 600f * 10f;
                itemExp *= qualityFactor;
            }
            totalExp += itemExp;
        }
        totalExp *= entityPlayer.GetLevel() * 0.5f;
        // The cast truncates, so 59.9 awards 59.
        entityPlayer.AddExp((int)totalExp);
    }

    protected void ResizeBackground()
    {
        Transform backing = parentTransform.Find("GridBacking");
        Transform header = parentTransform.Find("LblHeader");
        Transform takeAllButton = parentTransform.Find("BtnTakeAll");
        Transform pagination = parentTransform.Find("GridPagination");
        // Layout is skipped entirely if any of the four widgets is missing.
        if (backing == null || header == null || takeAllButton == null || pagination == null)
        {
            return;
        }
        // Example with 5 columns and 4 rows of 100 by 100 cells: width 500 + 112 = 612, height 400
        // + 224 = 624, backing height 624 - 28 = 596, headerX 250 - 50 = 200 and headerY 312 - 84
        // = 228.
        int margin = 56;
        float width = (float)col * uiGrid.cellWidth + (float)margin * 2f;
        float height = (float)row * uiGrid.cellHeight + (float)margin * 4f;
        backing.GetComponent<UISprite>().width = (int)width;
        backing.GetComponent<UISprite>().height = (int)(height - (float)margin / 2f);
        float headerX = (float)col * uiGrid.cellWidth / 2f - uiGrid.cellWidth / 2f;
        float headerY = height / 2f - (float)margin * 1.5f;
        float paginationY = height / 2f - (float)margin * 1.25f;
        // margin / 5 is integer division, giving 11 for a margin of 56.
        Vector3 localPosition = new Vector3(-headerX, headerY - uiGrid.cellHeight / 2f - margin / 5, header.localPosition.z);
        Vector3 localPosition2 = new Vector3(takeAllButton.localPosition.x, -(headerY - 6f), takeAllButton.localPosition.z);
        Vector3 localPosition3 = new Vector3(pagination.localPosition.x, paginationY, pagination.localPosition.z);
        header.localPosition = localPosition;
        takeAllButton.localPosition = localPosition2;
        pagination.localPosition = localPosition3;
    }

    public void TakeAll()
    {
        // allMovedSuccessfully stays true unless some non-empty slot fails to move.
        // somethingWasMoved also catches partial moves by comparing the stack count before and
        // after.
        bool allMovedSuccessfully = true;
        bool somethingWasMoved = false;

        for (int i = 0; i < grid.childCount; i++)
        {
            Transform slot = grid.GetChild(i);
            if (slot != null)
            {
                NGuiDragAndDropItem dragAndDropItem;
                if ((dragAndDropItem = NGuiDragAndDropContainer.GetDragAndDropItem(slot)) != null)
                {
                    if (!dragAndDropItem.GetItemStack().IsEmpty())
                    {
                        int count = dragAndDropItem.GetItemStack().count;

                        if (!dragAndDropItem.MoveItemToQuickTakeTarget())
                        {
                            allMovedSuccessfully = false;
                        }
                        somethingWasMoved = somethingWasMoved || (count != dragAndDropItem.GetItemStack().count);
                    }
                }
            }
        }
        if (somethingWasMoved)
        {
            // The save and the sound happen once per TakeAll, not once per slot.
            gameManager.TriggerSendOfLocalPlayerDataFile(0f);
            Manager.BroadcastPlay("ui_loot_take_item");

        }

        // If any stack stayed behind, the window stays open.
        if (allMovedSuccessfully)
        {
            isClosing = true;
            StartCoroutine(closeInventoryLater());
        }
    }

    protected void Update()
    {
        if (!isClosing)
        {
            if (playerInput.GUIActions.Activate.WasPressed)
            {
                TakeAll();
            }
        }
    }

    protected IEnumerator closeInventoryLater()
    {
        // The close happens 0.25 seconds after TakeAll; isClosing is cleared only after that.
        yield return new WaitForSeconds(0.25f);
        gameManager.windowManager.CloseBag();
        gameManager.windowManager.Close(GUIWindowChest.ID);
        isClosing = false;
    }

    public void OnTileEntityChanged(TileEntity _te, int _dataObject)
    {
        // Any tile entity other than a loot container makes this cast throw. Every slot is
        // refreshed from the container's array, whichever one changed.
        TileEntityLootContainer lootContainer = (TileEntityLootContainer) _te;
        ItemStack[] items = lootContainer.items;
        for (int i = 0; i < items.Length; i++)
        {
            SetItemInSlot(i, items[i]);
        }
    }

    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        // Each grid edit is written back to the bound container's slot, and the local player data
        // is sent.
        UpdateItemSlot(_idx);
    }

    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        UpdateItemSlot(_idx);

    }

    private void UpdateItemSlot(int _idx)
    {
        bool isEmpty = te != null && te.IsEmpty();
        // Marks the container as in use before the slot is written.
        te.SetUserAccessing(true);
        te.UpdateSlot(_idx, items[_idx]);
        gameManager.TriggerSendOfLocalPlayerDataFile(0f);
    }
}
