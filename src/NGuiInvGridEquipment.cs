/*
 * Equipment slot grid that holds one worn item and mirrors one entry in the local player's
 * equipment. The entry index is slot + layer * 8. It is read on enable and written on every add or
 * remove, and each write also recomputes per-armor-type defense sums and sends refresh messages up
 * the hierarchy. Drops are accepted only when the item's Slot property names this grid's
 * lowercased object name. An item that mutes other slots empties them into the bag, the quick
 * access bar or the ground and locks them until it is removed; this needs SetParentWindow to have
 * been called first.
 */
using System;
using System.Linq;
using UnityEngine;

public class NGuiInvGridEquipment : NGuiInvGrid
{
    public XMLData.Item.EnumEquipmentSlot Slot;
    public NGuiInvGridEquipment.EnumClothingLayer Layer;
    public Transform InvGridBag;
    public Transform InvGridQuickAccess;
    private GameManager gm;
    private World world;
    private NGuiInvGrid invGridBag;
    private NGuiInvGrid invGridQuickAccess;
    private string uiSlotName = string.Empty;
    private float[] fDefenseValues;
    private int layer;
    private int slot;
    private int slotcount;
    private NGuiWdwCharacter charWin;

    public string UISlotName
    {
        get
        {
            return this.uiSlotName;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gm = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        this.world = this.gm.World;
        Transform parent = base.transform.parent;
        if (this.InvGridBag != null)
        {
            this.invGridBag = this.InvGridBag.GetComponent<NGuiInvGrid>();
        }
        if (this.InvGridQuickAccess != null)
        {
            this.invGridQuickAccess = this.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
        }
        this.layer = (int)this.Layer;
        this.slot = (int)this.Slot;
        // Layers are 8 entries apart: a Slot value of 3 on the Middle layer (1) maps to equipment
        // index 3 + 1 * 8 = 11.
        this.slotcount = 8;
        // Slot matching compares against this lowercased object name, so the GameObject's name
        // must equal the slot entry in an item's Slot property.
        this.uiSlotName = base.gameObject.name.ToLower();
        this.fDefenseValues = new float[(int)EnumArmorTypes.Count];
    }

    protected void OnEnable()
    {
        this.SetItemInSlot(0, new ItemStack(this.gm.World.GetLocalPlayer().equipment.GetSlotItem(this.slot + this.layer * this.slotcount), 1));
        this.UpdateContent();
        this.updateDefenseValues();
    }

    public override bool IsDropEnabled()
    {
        if (!base.IsDropEnabled())
        {
            return false;
        }
        if (NGuiDragAndDropItemRoot.item == null)
        {
            return false;
        }
        int type = NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type;
        string uiSlot = NGuiInvGridEquipment.GetUISlot(type);
        string[] mutedUISlots = NGuiInvGridEquipment.GetMutedUISlots(type);
        // Rejects the drop if the dragged item mutes this slot. Otherwise it accepts only when the
        // item's main slot equals this slot's name, ignoring case.
        return !(from i in mutedUISlots
            select i.ToLower()).ToList<string>().Contains(this.uiSlotName.ToLower()) && uiSlot.ToLower() == this.uiSlotName.ToLower();
    }

    /// <summary>
    /// The Slot property is a comma list with backslashes stripped, where entries starting with !
    /// mark slots to mute. For "Chest,!Legs" this returns "chest". A single entry is returned as
    /// written, not lowercased. A class or property that does not exist gives an empty string.
    /// </summary>
    public static string GetUISlot(int _itemType)
    {
        if (ItemClass.GetForId(_itemType) == null || !ItemClass.GetForId(_itemType).Properties.Values.ContainsKey("Slot"))
        {
            return string.Empty;
        }
        string slotValue = ItemClass.GetForId(_itemType).Properties.Values["Slot"].Replace("\\", string.Empty);
        if (!slotValue.Contains(","))
        {
            return slotValue;
        }
        string[] slots = slotValue.Split(new char[]
        {
            ','
        });
        return (from s in slots.Cast<string>()
            where !s.StartsWith("!")
            select s).ToArray<string>()[0].ToLower();
    }

    /// <summary>
    /// Returns the ! entries without the mark and lowercased, so "Chest,!Legs" gives ["legs"]. With
    /// no class, no property or no comma, the result is one empty string rather than an empty
    /// array.
    /// </summary>
    public static string[] GetMutedUISlots(int _itemType)
    {
        if (ItemClass.GetForId(_itemType) == null || !ItemClass.GetForId(_itemType).Properties.Values.ContainsKey("Slot"))
        {
            return new string[]
            {
                string.Empty
            };
        }
        string slotValue = ItemClass.GetForId(_itemType).Properties.Values["Slot"].Replace("\\", string.Empty);
        if (!slotValue.Contains(","))
        {
            return new string[]
            {
                string.Empty
            };
        }
        string[] slots = slotValue.Split(new char[]
        {
            ','
        });
        return (from s in slots.Cast<string>()
            where s.StartsWith("!")
            select s.Substring(1).ToLower()).ToArray<string>();
    }

    /// <summary>
    /// Hiding a slot marks it not droppable, sends its current gear away and reports the removal so
    /// the player's equipment entry is cleared. It then shows the muting item as a background
    /// preview. Showing a slot only lifts the drop lock and clears the preview.
    /// </summary>
    private void updateHiddenUISlots(int _itemType, bool _showSlots)
    {
        string[] mutedUISlots = NGuiInvGridEquipment.GetMutedUISlots(_itemType);
        if (mutedUISlots.Length > 0)
        {
            NGuiInvGridEquipment[] equipmentSlots = this.charWin.EquipmentSlots;
            for (int i = 0; i < equipmentSlots.Length; i++)
            {
                for (int j = 0; j < mutedUISlots.Length; j++)
                {
                    string mutedSlot = mutedUISlots[j];
                    if (equipmentSlots[i].UISlotName.ToLower() == mutedSlot)
                    {
                        if (!_showSlots)
                        {
                            equipmentSlots[i].IsDropable = false;
                            equipmentSlots[i].PutCurrentEquipmentInBag();
                            equipmentSlots[i].OnItemRemoved(0);
                            equipmentSlots[i].ClearItemStack();
                            equipmentSlots[i].EnableBackgroundPreview(0, true, new ItemValue(ItemClass.GetForId(_itemType).Id, false));
                        }
                        else
                        {
                            equipmentSlots[i].IsDropable = true;
                            equipmentSlots[i].EnableBackgroundPreview(0, false, ItemValue.None.Clone());
                        }
                    }
                }
            }
        }
    }

    public override void OnItemAdded(int _idx, ItemStack _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        // Muting runs before the player's equipment is set, so gear in muted slots is moved out
        // first.
        this.updateHiddenUISlots(_itemStack.itemValue.type, false);
        // SetSlotItem's result is OR-ed in, so a change flag that is already raised stays raised.
        this.gm.World.GetLocalPlayer().bPlayerStatsChanged |= this.gm.World.GetLocalPlayer().equipment.SetSlotItem(this.slot + this.layer * this.slotcount, _itemStack.itemValue, true);
        this.gm.World.GetLocalPlayer().TurnOffLightFlares();
        this.updateDefenseValues();
    }

    public override void OnItemRemoved(int _idx)
    {
        // The leaving item's type is read from items[_idx] before the base handler runs, to find
        // which slots to unmute.
        this.updateHiddenUISlots(this.items[_idx].itemValue.type, true);
        base.OnItemRemoved(_idx);
        EntityPlayerLocal localPlayer = this.gm.World.GetLocalPlayer();
        localPlayer.bPlayerStatsChanged = localPlayer.bPlayerStatsChanged | this.gm.World.GetLocalPlayer().equipment.SetSlotItem(this.slot + this.layer * this.slotcount, ItemValue.None.Clone(), true);
        this.updateDefenseValues();
    }

    public void PutCurrentEquipmentInBag()
    {
        // Each non-empty stack goes to the bag first, then to the inventory. It is dropped on the
        // ground only when both refuse it, and the slot is emptied in every case.
        for (int i = 0; i < this.items.Length; i++)
        {
            ItemStack itemStack = this.items[i];
            if (itemStack.IsEmpty())
            {
                this.items[i] = ItemStack.Empty.Clone();
            }
            else
            {
                EntityPlayer localPlayer = this.gm.World.GetLocalPlayer();
                if (!localPlayer.bag.AddItem(itemStack))
                {
                    if (!localPlayer.inventory.AddItem(itemStack))
                    {
                        this.dropItemStackOnGround(itemStack);
                    }
                }
                this.items[i] = ItemStack.Empty.Clone();
            }
        }
        // All three grids are redrawn because items may have moved into any of them; this needs
        // both InvGridBag and InvGridQuickAccess assigned.
        this.UpdateContent();
        this.invGridBag.UpdateContent();
        this.invGridQuickAccess.UpdateContent();
    }

    protected void dropItemStackOnGround(ItemStack _itemStack)
    {
        this.gm.ItemDropServer(_itemStack, this.gm.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), this.gm.World.GetLocalPlayer().belongsPlayerId, 60f);
        Audio.Manager.BroadcastPlay("dropgroundutility");
    }

    protected void updateDefenseValues()
    {
        // Each armor type's value is the sum of the absorption of every stack in this grid against
        // that type's damage source.
        for (int i = 0; i < (int)EnumArmorTypes.Count; i++)
        {
            EnumDamageSourceType damageSource = Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i);
            this.fDefenseValues[i] = 0f;
            int j = 0;
            while (j < this.items.Length)
            {
                this.fDefenseValues[i] += Equipment.CalcAbsorbtion(this.items[j].itemValue, damageSource, EnumArmorDamageModifier.ItemDegradation);
                j++;
            }
        }
        base.transform.gameObject.SendMessageUpwards("RefreshArmorResistances", SendMessageOptions.DontRequireReceiver);
        base.transform.gameObject.SendMessageUpwards("RefreshPlayerBonus", SendMessageOptions.DontRequireReceiver);
    }

    public int GetPercentProtectionValue(EnumArmorTypes _armorType)
    {
        if (this.fDefenseValues == null)
        {
            return 0;
        }
        // Truncates, so a summed absorption of 0.257 returns 25; 0 is returned before Awake has
        // created the array.
        return (int)(this.fDefenseValues[(int)_armorType] * 100f);
    }

    public override ItemStack[] GetItemStack()
    {
        if (this.items == null)
        {
            // Created on first request as a single empty stack, since an equipment slot holds one
            // item.
            this.items = ItemStack.CreateArray(1);
        }
        return this.items;
    }

    protected override void createSlots()
    {
        for (int i = 0; i < this.grid.childCount; i++)
        {
            Transform child = this.grid.GetChild(i);
            child.Find("bgIcon").gameObject.SetActive(true);
            child.name = "InvSlot";
            // Slot colliders are turned off, and each container is bound to this grid with its
            // child index.
            child.gameObject.GetComponent<Collider>().enabled = false;
            NGuiDragAndDropContainer container = child.GetComponent<NGuiDragAndDropContainer>();
            container.grid = this;
            container.Index = i;
        }
        this.uiGrid.maxPerLine = this.row;
        this.uiGrid.repositionNow = true;
    }

    public void SetParentWindow(NGuiWdwCharacter _charWin)
    {
        this.charWin = _charWin;
    }

    public enum EnumClothingLayer
    {
        Inner,
        Middle,
        Outer
    }
}
