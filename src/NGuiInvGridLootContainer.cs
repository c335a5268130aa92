using System.Collections;
using System.Collections.Generic;
using Audio;
using UnityEngine;


public class NGuiInvGridLootContainer : NGuiInvGrid, ITileEntityChangedListener
{
    private TileEntityLootContainer te;
    private GameManager localPlayerGameManager;

    private Transform findChild;

    private bool isClosing = false;

    public PlayerActionsLocal playerInput;



    protected override void Awake()
    {
        base.Awake();
        playerInput = PlayerInputManager.Instance.PlayerList[0];
        isClosing = false;
        localPlayerGameManager = (GameManager) FindObjectOfType(typeof (GameManager));
        findChild = transform.parent.transform;
        string button = findChild.FindChild("BtnTakeAll").GetComponent<UILabel>().text;

        string btnTakeAllActivateKey = "-";

        if (playerInput.GUIActions.Activate.Bindings.Count > 0)
        {
            btnTakeAllActivateKey = GUI_2.UIUtils.GetKeybindString(playerInput.GUIActions.Activate);
        }

        button = string.Format("{0} {1}", Localization.Get(button, string.Empty), btnTakeAllActivateKey);

        findChild.FindChild("BtnTakeAll").GetComponent<UILabel>().text = button;
    }

    public TileEntityLootContainer GetLootContainer()
    {
        return te;
    }

    public void SetTileEntityLootContainer(string _lootContainerName, TileEntityLootContainer _te)
    {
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
        te.listeners.Add(this);
        col = te.GetContainerSize().x;
        row = te.GetContainerSize().y;
        uiGrid.maxPerLine = col;
        createSlots();
        SetContent(te.GetItems());

        Transform transform = findChild.Find("LblLootName");
        if (transform != null)
        {
            if (transform.GetComponent<UILabel>() != null)
            {
                transform.GetComponent<UILabel>().text = _lootContainerName.ToUpper();
            }
        }
        ResizeBackground();

        GiveLootingExp();
    }



    protected void GiveLootingExp()
    {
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
        float num = 0f;
        for (int i = 0; i < items.Length; i++)
        {
            ItemClass forId = ItemClass.GetForId(items[i].itemValue.type);
            float num2 = 0f;
            if (forId != null)
            {
                num2 = forId.LootExp * items[i].count;
            }
            if (items[i].itemValue.HasQuality)
            {
                float num3 = items[i].itemValue.Quality / 600f * 10f;
                num2 *= num3;
            }
            num += num2;
        }
        num *= entityPlayer.GetLevel() * 0.5f;
        entityPlayer.AddExp((int)num);
    }

    protected void ResizeBackground()
    {
        Transform transform = findChild.Find("GridBacking");
        Transform transform2 = findChild.Find("LblHeader");
        Transform transform3 = findChild.Find("BtnTakeAll");
        Transform transform4 = findChild.Find("GridPagination");
        if (transform == null || transform2 == null || transform3 == null || transform4 == null)
        {
            return;
        }
        int num = 56;
        float num2 = (float)col * uiGrid.cellWidth + (float)num * 2f;
        float num3 = (float)row * uiGrid.cellHeight + (float)num * 4f;
        transform.GetComponent<UISprite>().width = (int)num2;
        transform.GetComponent<UISprite>().height = (int)(num3 - (float)num / 2f);
        float num4 = (float)col * uiGrid.cellWidth / 2f - uiGrid.cellWidth / 2f;
        float num5 = num3 / 2f - (float)num * 1.5f;
        float num6 = num3 / 2f - (float)num * 1.25f;
        Vector3 localPosition = new Vector3(-num4, num5 - uiGrid.cellHeight / 2f - num / 5, transform2.localPosition.z);
        Vector3 localPosition2 = new Vector3(transform3.localPosition.x, -(num5 - 6f), transform3.localPosition.z);
        Vector3 localPosition3 = new Vector3(transform4.localPosition.x, num6, transform4.localPosition.z);
        transform2.localPosition = localPosition;
        transform3.localPosition = localPosition2;
        transform4.localPosition = localPosition3;
    }

    public void TakeAll()
    {
        bool allMovedSuccessfully = true;
        bool somethingWasMoved = false;

        for (int i = 0; i < grid.childCount; i++)
        {
            Transform transform = grid.GetChild(i);
            if (transform != null)
            {
                NGuiDragAndDropItem dragAndDropItem;
                if ((dragAndDropItem = NGuiDragAndDropContainer.GetDragAndDropItem(transform)) != null)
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
            localPlayerGameManager.TriggerSendOfLocalPlayerDataFile(0f);
            Manager.BroadcastPlay("ui_loot_take_item");

        }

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
        yield return new WaitForSeconds(0.25f);
        localPlayerGameManager.windowManager.CloseBag();
        localPlayerGameManager.windowManager.Close(GUIWindowChest.ID);
        isClosing = false;
    }

    public void OnTileEntityChanged(TileEntity _te, int _dataObject)
    {
        TileEntityLootContainer groundStash = (TileEntityLootContainer) _te;
        ItemStack[] items = groundStash.items;
        for (int i = 0; i < items.Length; i++)
        {
            SetItemInSlot(i, items[i]);
        }
    }

    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        UpateItemSlot(_idx);
    }

    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        UpateItemSlot(_idx);

    }

    private void UpateItemSlot(int _idx)
    {
        bool isEmpty = te != null && te.IsEmpty();
        te.SetUserAccessing(true);
        te.UpdateSlot(_idx, items[_idx]);
        localPlayerGameManager.TriggerSendOfLocalPlayerDataFile(0f);
    }
}
