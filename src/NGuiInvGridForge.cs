/*
 * Forge screen grid that shows and edits one part of a forge tile entity, chosen by GridType:
 * fuel, metal input, mold or output. As a listener on the forge, it reloads its stacks when the
 * forge reports a change. After each add or remove it writes its stacks back, with isChangingItems
 * set so that its own write does not trigger a reload. Each role finds its own sibling widgets in
 * Awake, decides which dragged items it accepts, and animates its labels and fill bars in Update
 * while enabled and attached to a forge. Removing the mold drops any metal input and finished
 * output near the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiInvGridForge : NGuiInvGrid, ITileEntityChangedListener
{
    public EnumForgeGridType GridType;
    private TileEntityForge teForge;
    private Transform BurnRateBg;
    private Transform ForgedFe;
    private UILabel FuelLabel;
    private UILabel ForgedWeightLabel;
    private UILabel ForgingTimeLabel;
    private UILabel MoldTargetWeightLabel;
    private UILabel MoldModeLabel;
    private UILabel ModTimeLabel;
    private UISprite Mold;
    private UISprite MoldProgress;
    private UISprite MoldProgress2;
    private UISprite Output;
    /// <summary>
    /// Fuel left as seen in the previous Update; a larger value now means new fuel began burning.
    /// </summary>
    private int fuelLevel;
    /// <summary>
    /// Metal forged so far at the previous Update, used to spot when a forging run restarts from a
    /// lower value.
    /// </summary>
    private int metalForgedSoFar;
    private int burningMetalCount;
    private World world;
    /// <summary>
    /// True only while this grid writes to the forge, so change callbacks raised during that write
    /// are ignored.
    /// </summary>
    private bool isChangingItems;
    /// <summary>
    /// Fuel value of the item currently burning, set when the mold view reloads; it is the
    /// denominator of the burn bar.
    /// </summary>
    private int totalFuel;
    /// <summary>
    /// Forge category of the mold target's material, or null when no usable mold is set; the input
    /// grid accepts only metal of this category.
    /// </summary>
    private string ForgeCategory;
    private GameManager GameManager;
    /// <summary>
    /// Repeating one-second timer; Update resets it in the fuel view once it has passed.
    /// </summary>
    private CountdownTimer ctUpdateGuiFuel = new CountdownTimer(1f, true);

    public NGuiInvGridForge()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        this.IsExchangeable = false;
        this.GameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        Transform parent = base.transform.parent;
        // Widget names differ per role, and each role looks up only its own widgets, so the fields
        // of other roles stay null.
        if (this.GridType == EnumForgeGridType.Fuel)
        {
            this.BurnRateBg = parent.Find("BurnFu");
            this.BurnRateBg.gameObject.SetActive(false);
            this.ForgedFe = parent.Find("unit");
            this.FuelLabel = parent.Find("OutputWeight").GetComponent<UILabel>();
        }
        else if (this.GridType == EnumForgeGridType.Input)
        {
            this.ForgedWeightLabel = parent.Find("ForgedSoFar").GetComponent<UILabel>();
            this.ForgingTimeLabel = parent.Find("ForgingTime").GetComponent<UILabel>();
        }
        else if (this.GridType == EnumForgeGridType.Mold)
        {
            this.MoldTargetWeightLabel = parent.Find("forgeContent").GetComponent<UILabel>();
            this.MoldProgress = parent.Find("ModProgressBg").GetComponent<UISprite>();
            this.MoldProgress.gameObject.SetActive(false);
            this.Mold = parent.Find("ModProgress").GetComponent<UISprite>();
            this.MoldProgress2 = parent.Find("ModProgress2").GetComponent<UISprite>();
            this.Output = parent.Find("FinalItem").GetComponent<UISprite>();
            this.MoldModeLabel = parent.Find("Speed").GetComponent<UILabel>();
            this.ModTimeLabel = parent.Find("ModTime").GetComponent<UILabel>();
            this.MoldModeLabel.gameObject.SetActive(false);
            this.ModTimeLabel.gameObject.SetActive(false);
        }
    }

    protected void OnEnable()
    {
        // Update does nothing until world is set here, and OnDisable clears it again, so the grid
        // animates only while shown.
        this.world = this.GameManager.World;
        if (this.GridType == EnumForgeGridType.Mold)
        {
            this.MoldProgress2.fillAmount = 0f;
        }
        if (this.GridType == EnumForgeGridType.Fuel)
        {
            this.BurnRateBg.gameObject.SetActive(false);
        }
        // Passing 0 leaves the lowest bit clear, so a reload on enable never plays the add-fuel
        // sound.
        this.updateGuiItemStack(0);
    }

    protected void OnDisable()
    {
        this.world = null;
    }

    public override bool IsDragEnabled()
    {
        // Dragging out is blocked while no forge is attached or while the forge is waiting for a
        // server reply.
        return this.teForge != null && (!this.teForge.bWaitingForServerResponse);
    }

    public override bool IsDropEnabled()
    {
        if (!base.IsDropEnabled())
        {
            return false;
        }

        if (this.teForge == null || this.teForge.bWaitingForServerResponse)
        {
            return false;
        }
        if (NGuiDragAndDropItemRoot.item == null)
        {
            return false;
        }
        bool canDrop = false;

        // Fuel takes items with a positive fuel value, and Mold takes items that have a mold
        // target. Input takes items with positive weight whose material category equals
        // ForgeCategory. Output and any other type accept nothing.
        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                canDrop = ItemClass.GetFuelValue(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue) > 0;
                break;
            case EnumForgeGridType.Mold:
                canDrop = (ItemClass.GetForId(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type).MoldTarget != null);
                break;
            case EnumForgeGridType.Input:

                ItemValue itemValue = NGuiDragAndDropItemRoot.item.GetItemStack().itemValue;
                // With no mold set, ForgeCategory is null, so no metal can be dropped into the
                // input.
                canDrop = (ItemClass.GetForId(itemValue.type).GetWeight() > 0 && this.ForgeCategory != null && this.ForgeCategory.Equals(ItemClass.GetForId(itemValue.type).MadeOfMaterial.ForgeCategory));
                break;
        }

        return canDrop;
    }

    public override bool IsRMBPickupSingleItem()
    {
        return this.GridType == EnumForgeGridType.Output;
    }

    public override bool IgnoreStackLimits()
    {
        return this.GridType == EnumForgeGridType.Input;
    }

    protected void Update()
    {
        if (this.world == null || this.teForge == null)
        {
            return;
        }

        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                if (this.ctUpdateGuiFuel.HasPassed())
                {
                    this.ctUpdateGuiFuel.Reset();
                }
                // Burning fuel plus stored fuel is shown as a pair: 125 is formatted as 2 and
                // "05".
                int fuelTime = this.teForge.GetFuelLeft(GameTimer.Instance.ticks) + this.teForge.GetFuelInStorage();
                this.FuelLabel.text = string.Format(Localization.Get("dynamicItemFuelMinutes", string.Empty), fuelTime / 60, (fuelTime % 60).ToString("00"));
                break;
            case EnumForgeGridType.Input:
                {
                    string recipeKey = this.GetSelectedRecipe();
                    if (recipeKey != null)
                    {
                        // Builds a localization key from the category with its first letter
                        // upper-cased, so category "iron" gives "selectedRecipeIron". The label
                        // stays empty when that key does not exist.
                        recipeKey = string.Concat(new object[]
                        {
                            "selectedRecipe",
                            char.ToUpper(recipeKey[0]),
                            recipeKey.Substring(1)
                        });
                    }
                    else
                    {
                        recipeKey = string.Empty;
                    }
                    // Unmelted input plus metal in the forge, divided by 16: a total of 40 shows
                    // as 2.5.
                    float forgedWeight = (float)(this.teForge.GetInputWeight() + this.teForge.GetCurrentMetalInForge(GameTimer.Instance.ticks)) / 16f;
                    this.ForgedWeightLabel.text = string.Format(Localization.Get("RMForgedSoFar", string.Empty), forgedWeight.ToString());
                    this.ForgingTimeLabel.text = string.Format(Localization.Get("RMForJobType", string.Empty), (recipeKey == null) ? string.Empty : ((!Localization.Exists(recipeKey)) ? string.Empty : Localization.Get(recipeKey, string.Empty)));
                }
                break;
            case EnumForgeGridType.Mold:
                // The burn bar snaps full when fuel left rose since the last frame and empty when
                // no fuel is left. It then eases toward fuel left over totalFuel, with Lerp by
                // Time.deltaTime closing only that fraction of the gap each frame.
                if (this.teForge.GetFuelLeft(GameTimer.Instance.ticks) > this.fuelLevel)
                {
                    this.MoldProgress.fillAmount = 1f;
                }
                if (this.teForge.GetFuelLeft(GameTimer.Instance.ticks) == 0)
                {
                    this.MoldProgress.fillAmount = 0f;
                }
                this.fuelLevel = this.teForge.GetFuelLeft(GameTimer.Instance.ticks);
                this.MoldProgress.fillAmount = Mathf.Lerp(this.MoldProgress.fillAmount, (float)this.teForge.GetFuelLeft(GameTimer.Instance.ticks) / (float)this.totalFuel, Time.deltaTime);
                float moldFill = 0f;
                if (this.teForge.GetOutputWeight() != 0)
                {
                    // A forged amount below last frame's value means a new run started, so the
                    // overlay restarts from 0 instead of easing down.
                    if (this.teForge.GetMetalForgedSoFar(GameTimer.Instance.ticks) < this.metalForgedSoFar)
                    {
                        this.MoldProgress2.fillAmount = moldFill;
                    }
                    this.metalForgedSoFar = this.teForge.GetMetalForgedSoFar(GameTimer.Instance.ticks);
                    // Fraction of the target weight already forged: 8 of 32 gives 0.25. The output
                    // sprite takes this value directly, while the overlay eases toward it.
                    moldFill = (float)this.teForge.GetMetalForgedSoFar(GameTimer.Instance.ticks) / (float)this.teForge.GetOutputWeight();
                    this.MoldProgress2.fillAmount = Mathf.Lerp(this.MoldProgress2.fillAmount, moldFill, Time.deltaTime);
                    this.MoldModeLabel.text = string.Format(Localization.Get("forgerContents", string.Empty), ((float)this.teForge.GetOutputWeight() / 16f).ToString("0.#"));
                    this.MoldModeLabel.gameObject.SetActive(true);
                    // Rounded to a whole number and split like the fuel label, so 75 shows as 1
                    // and "15".
                    int moldSecondsLeft = Mathf.RoundToInt(this.teForge.GetMoldTimeNeeded(GameTimer.Instance.ticks));
                    this.ModTimeLabel.text = string.Format(Localization.Get("forgerModTime", string.Empty), moldSecondsLeft / 60, (moldSecondsLeft % 60).ToString("00"));
                    this.ModTimeLabel.gameObject.SetActive(true);
                }
                else
                {
                    this.MoldProgress2.fillAmount = 0f;
                    this.MoldModeLabel.gameObject.SetActive(false);
                    this.ModTimeLabel.gameObject.SetActive(false);
                }
                this.Output.fillAmount = moldFill;
                break;
        }
    }

    /// <summary>
    /// Follows the mold's type to its target item class and returns that item's material forge
    /// category. It returns null when the mold has no target or the target has no material.
    /// </summary>
    private string GetSelectedRecipe()
    {
        ItemStack mold = this.teForge.GetMold();
        ItemValue itemValue = mold.itemValue;
        ItemClass moldClass = ItemClass.GetForId(itemValue.type);
        if (moldClass != null && moldClass.MoldTarget != null)
        {
            ItemClass targetClass = ItemClass.GetForId(ItemClass.list[itemValue.type].MoldTarget.Id);
            if (targetClass.MadeOfMaterial != null)
            {
                return targetClass.MadeOfMaterial.ForgeCategory;
            }
        }
        return null;
    }

    /// <summary>
    /// Registers as a listener only when going from no forge to a forge, and unregisters only when
    /// going to null. A direct swap from one forge to another leaves the registration as it was.
    /// </summary>
    public void SetTileEntityForge(TileEntityForge _te)
    {
        if (_te == null && this.teForge != null)
        {
            bool removed = this.teForge.listeners.Remove(this);
        }
        if (_te != null && this.teForge == null)
        {
            _te.listeners.Add(this);
        }
        this.teForge = _te;
    }

    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        // Taking the mold away while metal is still in the input drops every input stack at the
        // midpoint between player and forge, then empties the forge's input. With the player at
        // (0,0,0) and the forge at (10,0,4), the drop lands at (5,0,2).
        if (this.GridType == EnumForgeGridType.Mold && this.items[0].IsEmpty() && this.teForge.GetInputWeight() > 0)
        {
            ItemStack[] input = this.teForge.GetInput();
            EntityPlayer localPlayer = this.GameManager.World.GetLocalPlayer();
            Vector3 dropPos = localPlayer.GetPosition() + (this.teForge.ToWorldPos().ToVector3() - localPlayer.GetPosition()) / 2f;
            for (int i = 0; i < input.Length; i++)
            {
                if (!input[i].IsEmpty())
                {
                    this.GameManager.ItemDropServer(input[i], dropPos, Vector3.zero, localPlayer.entityId, 60f);
                    input[i].Clear();
                }
            }
            this.teForge.SetInput(input, false);
        }
        // The same applies to a finished output stack, which is dropped at that point and cleared.
        if (this.GridType == EnumForgeGridType.Mold && this.items[0].IsEmpty() && !this.teForge.GetOutput().IsEmpty())
        {
            ItemStack output = this.teForge.GetOutput();
            EntityPlayer localPlayer = this.GameManager.World.GetLocalPlayer();
            Vector3 dropPos = localPlayer.GetPosition() + (this.teForge.ToWorldPos().ToVector3() - localPlayer.GetPosition()) / 2f;
            this.GameManager.ItemDropServer(output, dropPos, Vector3.zero, localPlayer.entityId, 60f);
            output.Clear();
            this.teForge.SetOutput(output, false);
        }
        // Runs for every role after the drops, so the forge receives the grid's stacks.
        this.updateTileEntityInventory();
    }

    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                // These are warnings only, and the fuel is kept either way. Total metal counts
                // forged, in-forge and input weight against the mold's output weight.
                if (this.teForge.GetMold().IsEmpty())
                {
                    this.GameManager.ShowTooltip("fuelBotNoMold");
                }
                else if (this.teForge.GetMetalForgedSoFar(0uL) + this.teForge.GetCurrentMetalInForge(0uL) + this.teForge.GetInputWeight() < this.teForge.GetOutputWeight())
                {
                    this.GameManager.ShowTooltip("forgerLowRawMaterial");
                }
                break;
            case EnumForgeGridType.Input:
                // Input checks for missing fuel before a missing mold, so at most one tooltip
                // shows.
                if (this.teForge.GetFuelLeft(0uL) + this.teForge.GetFuelInStorage() == 0)
                {
                    this.GameManager.ShowTooltip("forgerNoFuel");
                }
                else if (this.teForge.GetMold().IsEmpty())
                {
                    this.GameManager.ShowTooltip("fuelBotNoMold");
                }
                Audio.Manager.PlayInsidePlayerHead("SFX/blacksmith_dump_metal");
                break;
            case EnumForgeGridType.Mold:
                if (this.teForge.GetFuelLeft(0uL) + this.teForge.GetFuelInStorage() == 0)
                {
                    this.GameManager.ShowTooltip("forgerNoFuel");
                }
                else if (this.teForge.GetMetalForgedSoFar(0uL) + this.teForge.GetCurrentMetalInForge(0uL) + this.teForge.GetInputWeight() == 0 || this.teForge.GetMetalForgedSoFar(0uL) + this.teForge.GetCurrentMetalInForge(0uL) + this.teForge.GetInputWeight() < this.teForge.GetOutputWeight())
                {
                    this.GameManager.ShowTooltip("forgerLowRawMaterial");
                }
                Audio.Manager.PlayInsidePlayerHead("SFX/blacksmith_hot_metal_on_mold");
                break;
        }
        this.updateTileEntityInventory();
    }

    /// <summary>
    /// A set mold shows its target item's icon twice, tinted with the mold's tint: a
    /// half-transparent ghost and an opaque progress overlay whose fill Update drives. An empty
    /// mold hides both.
    /// </summary>
    private void SetupMoldDisplay(ItemValue _itemValue)
    {
        if (!_itemValue.IsEmpty())
        {
            ItemClass targetClass = ItemClass.GetForId(ItemClass.list[_itemValue.type].MoldTarget.Id);
            this.Mold.spriteName = targetClass.GetIconName();
            this.MoldProgress2.spriteName = targetClass.GetIconName();
            Color iconTint = ItemClass.GetForId(_itemValue.type).GetIconTint();
            this.Mold.color = iconTint;
            this.MoldProgress2.color = iconTint;
            this.Mold.alpha = 0.5f;
            this.MoldProgress2.alpha = 1f;
            return;
        }
        this.Mold.alpha = 0f;
        this.MoldProgress2.alpha = 0f;
    }

    /// <summary>
    /// Pulls the forge's state into this role's widgets. _dataObject is a bit set from the change
    /// notification, and only its lowest bit is read, to play the add-fuel sound.
    /// </summary>
    private void updateGuiItemStack(int _dataObject)
    {
        if (this.teForge == null)
        {
            return;
        }

        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                {
                    int fuelLeft = this.teForge.GetFuelLeft(0uL) + this.teForge.GetFuelInStorage();
                    // The burn background shows whenever fuel remains; the oven sound plays only
                    // when the background was visible and fuel has just reached 0.
                    if (fuelLeft > 0)
                    {
                        if (!this.BurnRateBg.gameObject.activeSelf)
                        {
                            this.BurnRateBg.gameObject.SetActive(true);
                        }
                    }
                    else if (fuelLeft == 0 && this.BurnRateBg.gameObject.activeSelf)
                    {
                        this.BurnRateBg.gameObject.SetActive(false);
                        Audio.Manager.PlayInsidePlayerHead("SFX/blacksmith_oven_static");
                    }
                    this.SetContent(this.teForge.GetFuel());
                    if ((_dataObject & 1) != 0)
                    {
                        Audio.Manager.PlayInsidePlayerHead("SFX/blacksmith_add_fuel");
                        return;
                    }
                    break;
                }
            case EnumForgeGridType.Input:
                this.SetContent(this.teForge.GetInput());
                // The input view also refreshes ForgeCategory, because its drop checks depend on
                // the current mold.
                this.SetForgeCategory();
                return;

            case EnumForgeGridType.Mold:
                {
                    this.SetContent(new ItemStack[]
                    {
                        this.teForge.GetMold()
                    });
                    this.SetupMoldDisplay(this.teForge.GetMold().itemValue);
                    ItemValue burningItemValue = this.teForge.GetBurningItemValue();
                    if (!burningItemValue.IsEmpty())
                    {
                        this.MoldProgress.spriteName = ItemClass.GetForId(burningItemValue.type).GetIconName();
                        this.MoldProgress.color = ItemClass.GetForId(burningItemValue.type).GetIconTint();
                        this.MoldProgress.gameObject.SetActive(true);
                        // Sets the burn bar's denominator to the full fuel value of the burning
                        // item.
                        this.totalFuel = ItemClass.GetFuelValue(burningItemValue);
                        return;
                    }
                    // With nothing burning, the burn bar is hidden and totalFuel keeps its last
                    // value.
                    this.MoldProgress.gameObject.SetActive(false);
                    return;
                }
            case EnumForgeGridType.Output:
                this.SetContent(new ItemStack[]
                {
                    this.teForge.GetOutput()
                });
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Caches the mold target's material category for the input drop check; it is null with no mold
    /// or with a mold that has no target.
    /// </summary>
    private void SetForgeCategory()
    {
        ItemStack mold = this.teForge.GetMold();
        if (!mold.itemValue.IsEmpty() && ItemClass.GetForId(mold.itemValue.type).MoldTarget != null)
        {
            this.ForgeCategory = ItemClass.GetForId(ItemClass.list[mold.itemValue.type].MoldTarget.Id).MadeOfMaterial.ForgeCategory;
            return;
        }
        this.ForgeCategory = null;
    }

    /// <summary>
    /// Pushes this grid's stacks into the matching forge slot. Each write is wrapped in
    /// isChangingItems so OnTileEntityChanged skips any change notification raised during the
    /// write.
    /// </summary>
    private void updateTileEntityInventory()
    {
        if (this.teForge == null)
        {
            return;
        }

        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                this.isChangingItems = true;
                this.teForge.SetFuel(this.items);
                this.isChangingItems = false;
                return;

            case EnumForgeGridType.Input:
                this.isChangingItems = true;
                this.teForge.SetInput(this.items, true);
                this.isChangingItems = false;
                this.SetForgeCategory();
                return;

            case EnumForgeGridType.Mold:
                this.isChangingItems = true;
                this.teForge.SetMold(this.items[0]);
                this.SetupMoldDisplay(this.items[0].itemValue);
                this.isChangingItems = false;
                return;

            case EnumForgeGridType.Output:
                this.isChangingItems = true;
                this.teForge.SetOutput(this.items[0], true);
                this.isChangingItems = false;
                return;
        }
    }

    public void OnTileEntityChanged(TileEntity _te, int _dataObject)
    {
        // Ignores changes raised by this grid's own writes; any other change reloads the view.
        if (this.isChangingItems)
        {
            return;
        }
        this.updateGuiItemStack(_dataObject);
    }
}
