/*
 * An item definition from items.xml (or the item form of a block, see ItemClassBlock): its name,
 * properties, up to three actions (Action0 is the primary use, Action1 the secondary), the
 * attributes that scale with quality, the parts it is built from and what crafting, repairing,
 * trading and the UI read from it. ItemClass.list holds every item by type id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XMLData.Item;

/// <summary>
/// SetId and SetName must run before Init, because Init registers under Id and Name and builds the
/// default description key from Name.
/// </summary>
public class ItemClass
{
	public enum EnumParts
	{
		Stock,
		Receiver,
		Pump,
		Barrel,
		None
	}

	public enum EnumCrosshairType
	{
		None,
		Plus,
		Cross
	}

	/// <summary>
	/// This is the length of Actions and the number of Action0..Action2 property classes Init looks
	/// for.
	/// </summary>
	public const int cMaxActionNames = 3;

	/// <summary>
	/// Item ids below Block.ItemsStartHere belong to blocks' item forms, and 4096 further slots
	/// follow for plain items.
	/// </summary>
	public const int MAX_ITEMS = Block.ItemsStartHere + 4096;

	public static string PropSoundIdle = "SoundIdle";

	public static string PropSoundJammed = "SoundJammed";

	public static ItemClass[] list;

	/// <summary>
	/// Keys are exact names. Case-insensitive lookups in GetItemClass fall back to scanning every
	/// key.
	/// </summary>
	private static Dictionary<string, ItemClass> nameToItem;

	public int Id;

	public string Name;

	public string localizedName;

	public DynamicProperties Properties = new DynamicProperties();

	/// <summary>
	/// The array is indexed by action number. A slot stays null when its ActionN class is absent.
	/// </summary>
	public ItemAction[] Actions = new ItemAction[cMaxActionNames];

	public List<AttributeBase> Attributes = new List<AttributeBase>();

	public DataItem<int> Stacknumber = new DataItem<int>(1);

	public DataItem<bool> UserHidden = new DataItem<bool>(false);

	/// <summary>
	/// CustomIcon, FuelValue, RepairAmount, RepairTime and RepairTools stay null unless their
	/// property is present, so readers must check for null.
	/// </summary>
	public DataItem<string> CustomIcon;

	public Color CustomIconTint = Color.white;

	public DataItem<int> FuelValue;

	public DataItem<float> CritChance = new DataItem<float>(0f);

	public DataItem<int> RepairAmount;

	public DataItem<float> RepairTime;

	public DataItem<string>[] RepairTools;

	public string[] Groups = new string[0];

	public string[] PartTypes;

	public string[] Attachments;

	public EnumParts Part = EnumParts.None;

	/// <summary>
	/// Count is kept when no EquipSlot property is given.
	/// </summary>
	public EnumEquipmentSlot EquipSlot = EnumEquipmentSlot.Count;

	public ArmorClass Armor;

	public UMASlot UmaSlotData;

	public MaterialBlock MadeOfMaterial;

	public ItemClass MoldTarget;

	public AIDirectorData.Smell Smell;

	public string DescriptionKey;

	public string MeshFile;

	public string VehicleSlotType = string.Empty;

	public string ActionSkillGroup = string.Empty;

	public string CraftingSkillGroup;

	public int CraftingSkillExp;

	public float CraftComponentTime = 1f;

	public int LootExp;

	public float EconomicValue;

	public int EconomicBundleSize = 1;

	public bool SellableToTrader = true;

	public float Insulation;

	public float WaterProof;

	public bool UsableUnderwater = true;

	public bool GetQualityFromWeapon;

	public bool bCraftingTool;

	public bool HasQuality;

	/// <summary>
	/// -1 means no weight is set. AutoCalcWeight replaces it with the computed value the first time
	/// it runs.
	/// </summary>
	private int weight = -1;

	/// <summary>
	/// Shared by AutoCalcWeight and AutoCalcEcoVal. It stops the recursion when a recipe chain
	/// leads back to this item.
	/// </summary>
	private bool autoCalcRunning;

	private bool canDrop = true;

	public static void InitStatic()
	{
		// This must run before any Init, since Register writes into both collections.
		ItemClass.list = new ItemClass[MAX_ITEMS];
		ItemClass.nameToItem = new Dictionary<string, ItemClass>();
	}

	public static void Cleanup()
	{
		ItemClass.list = null;
		ItemClass.nameToItem = null;
	}

	public static void LateInitAll()
	{
		// LateInit runs on each registered item. Ids that were never registered are null and
		// skipped.
		for (int i = 0; i < ItemClass.list.Length; i++)
		{
			if (ItemClass.list[i] != null)
			{
				ItemClass.list[i].LateInit();
			}
		}
	}

	public static ItemClass GetForId(int _id)
	{
		// Out-of-range ids, and calls made before InitStatic or after Cleanup, give null instead
		// of throwing.
		if (ItemClass.list == null || _id < 0 || _id >= ItemClass.list.Length)
		{
			return null;
		}
		return ItemClass.list[_id];
	}

	public static ItemClass GetItemClass(string _name, bool _caseInsensitive = false)
	{
		if (_name == null || ItemClass.nameToItem == null)
		{
			return null;
		}
		ItemClass itemClass;
		// An exact match returns at once. With _caseInsensitive false, a miss returns itemClass,
		// which TryGetValue left null.
		if (ItemClass.nameToItem.TryGetValue(_name, out itemClass) || !_caseInsensitive)
		{
			return itemClass;
		}
		// This is a linear scan. If names differ only in case, the first match in dictionary order
		// wins.
		foreach (KeyValuePair<string, ItemClass> pair in ItemClass.nameToItem)
		{
			if (string.Equals(pair.Key, _name, StringComparison.OrdinalIgnoreCase))
			{
				return pair.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// A new item value of the named item or block, or an empty one if there is none.
	/// </summary>
	public static ItemValue GetItem(string _name)
	{
		ItemClass itemClass = ItemClass.GetItemClass(_name);
		// _bCreateDefaultParts is false here, so an item with PartTypes gets a Parts array of
		// nulls.
		return (itemClass != null) ? new ItemValue(itemClass.Id, false) : ItemValue.None.Clone();
	}

	/// <summary>
	/// Seconds the item burns in a campfire or forge (0 if it does not burn).
	/// </summary>
	public static int GetFuelValue(ItemValue _itemValue)
	{
		ItemClass itemClass = ItemClass.GetForId(_itemValue.type);
		if (itemClass == null)
		{
			return 0;
		}
		// A block's fuel comes from the Block entry with the same id, not from this class.
		if (itemClass.IsBlock())
		{
			return Block.list[_itemValue.type].FuelValue;
		}
		return (itemClass.FuelValue != null) ? itemClass.FuelValue.Value : 0;
	}

	/// <summary>
	/// Puts the item into the lists under its id and name.
	/// </summary>
	protected static void Register(ItemClass _item)
	{
		// A later item with the same id or name replaces the earlier entry in that collection.
		ItemClass.list[_item.Id] = _item;
		ItemClass.nameToItem[_item.Name] = _item;
	}

	public void SetId(int _id)
	{
		this.Id = _id;
	}

	public void SetName(string _name)
	{
		this.Name = _name;
		this.localizedName = Localization.Get(_name, string.Empty);
	}

	/// <summary>
	/// Registers the item under its id and name and reads its properties.
	/// </summary>
	public virtual void Init()
	{
		// Registration comes before parsing, so an item whose properties fail to parse below is
		// still in list and nameToItem.
		ItemClass.Register(this);
		DynamicProperties p = this.Properties;
		if (p.Values["Stacknumber"] != null)
		{
			// int.Parse throws on a value that is not a number. No default is used for
			// Stacknumber, FuelValue or RepairAmount.
			this.Stacknumber = new DataItem<int>(int.Parse(p.Values["Stacknumber"]));
		}
		this.UserHidden = new DataItem<bool>(p.GetBool("UserHidden", false));
		if (p.Values["CustomIcon"] != null)
		{
			this.CustomIcon = new DataItem<string>(p.Values["CustomIcon"]);
		}
		if (p.Values["CustomIconTint"] != null)
		{
			this.CustomIconTint = Utils.ParseColor32(p.Values["CustomIconTint"]);
		}
		if (p.Values["FuelValue"] != null)
		{
			this.FuelValue = new DataItem<int>(int.Parse(p.Values["FuelValue"]));
		}
		this.CritChance = new DataItem<float>(p.GetFloat("CritChance", 0f));
		if (p.Values["RepairTools"] != null)
		{
			// Each tool name is trimmed. Group, PartTypes and Attachments below are split without
			// trimming.
			string[] tools = p.Values["RepairTools"].Split(',');
			this.RepairTools = new DataItem<string>[tools.Length];
			for (int i = 0; i < tools.Length; i++)
			{
				this.RepairTools[i] = new DataItem<string>(tools[i].Trim());
			}
		}
		if (p.Values["RepairAmount"] != null)
		{
			this.RepairAmount = new DataItem<int>(int.Parse(p.Values["RepairAmount"]));
		}
		if (p.Values["RepairTime"] != null)
		{
			this.RepairTime = new DataItem<float>(Utils.ParseFloat(p.Values["RepairTime"]));
		}
		if (p.Values["Group"] != null)
		{
			this.Groups = p.Values["Group"].Split(',');
		}
		if (p.Values["PartTypes"] != null)
		{
			this.PartTypes = p.Values["PartTypes"].Split(',');
		}
		if (p.Values["Attachments"] != null)
		{
			this.Attachments = p.Values["Attachments"].Split(',');
		}
		if (p.Values["Part"] != null)
		{
			// Enum.Parse here is case-sensitive and throws on an unknown part name.
			this.Part = (EnumParts)Enum.Parse(typeof(EnumParts), p.Values["Part"]);
		}
		if (p.Values["EquipSlot"] != null)
		{
			// "STRING:shirt,INT:3": the slot the windows show it in, and the body part it covers.
			string[] slot = p.Values["EquipSlot"].Split(',');
			string part = Array.Find(slot, (string _s) => _s.StartsWith("INT:"));
			// The INT entry wins: "INT:3" gives slot value 3, because Substring(4) drops the
			// four-character prefix. With no INT entry, the first entry is parsed as an enum name.
			this.EquipSlot = (part != null) ? (EnumEquipmentSlot)int.Parse(part.Substring(4)) : (EnumEquipmentSlot)Enum.Parse(typeof(EnumEquipmentSlot), slot[0]);
		}
		if (p.Values["Material"] != null)
		{
			this.MadeOfMaterial = MaterialBlock.materials[p.Values["Material"]];
		}
		// The default key is the name plus "Desc", so "knife" gets "knifeDesc".
		this.DescriptionKey = p.GetString("DescriptionKey", this.Name + "Desc");
		this.MeshFile = p.Values["Meshfile"];
		this.VehicleSlotType = p.GetString("VehicleSlotType", string.Empty);
		this.ActionSkillGroup = p.GetString("ActionSkillGroup", string.Empty);
		this.CraftingSkillGroup = p.Values["CraftingSkillGroup"];
		this.CraftingSkillExp = p.GetInt("CraftingSkillExp", 0);
		this.CraftComponentTime = p.GetFloat("CraftComponentTime", 1f);
		this.LootExp = p.GetInt("LootExpValue", 0);
		this.EconomicValue = p.GetFloat("EconomicValue", 0f);
		this.EconomicBundleSize = p.GetInt("EconomicBundleSize", 1);
		this.SellableToTrader = p.GetBool("SellableToTrader", true);
		this.Insulation = p.GetFloat("Insulation", 0f);
		this.WaterProof = p.GetFloat("WaterProof", 0f);
		this.UsableUnderwater = p.GetBool("UsableUnderwater", true);
		this.GetQualityFromWeapon = p.GetBool("QualityFromWeapon", false);
		this.bCraftingTool = p.GetBool("CraftingTool", false);
		// Having part types, or being a part, turns quality on even without HasQuality. This
		// relies on PartTypes and Part having been read above.
		this.HasQuality = p.GetBool("HasQuality", false) || this.PartTypes != null || this.Part != EnumParts.None;
		this.canDrop = p.GetBool("CanDrop", true);
		// An absent Weight leaves -1, which makes GetWeight fall back to AutoCalcWeight.
		this.weight = p.GetInt("Weight", -1);
		DynamicProperties armor;
		if (p.Classes.TryGetValue("Armor", out armor))
		{
			this.Armor = new ArmorClass();
			// There is one absorption value per EnumArmorTypes entry, read under that entry's
			// name. Missing names give 0.
			for (int i = 0; i < this.Armor.Absorbtion.Length; i++)
			{
				this.Armor.Absorbtion[i] = armor.GetFloat(((EnumArmorTypes)i).ToString(), 0f);
			}
		}
		DynamicProperties uma;
		if (p.Classes.TryGetValue("UMA", out uma))
		{
			// This uses EquipSlot, so it must come after EquipSlot is read. The layer defaults to
			// Middle.
			this.UmaSlotData = new UMASlot(this.EquipSlot, (EquipmentLayers)Enum.Parse(typeof(EquipmentLayers), uma.GetString("Layer", "Middle")), uma.Values["Mesh"]);
			this.UmaSlotData.ShowAltHair = uma.GetBool("ShowHair", false);
		}
		for (int i = 0; i < cMaxActionNames; i++)
		{
			DynamicProperties actionProps;
			if (p.Classes.TryGetValue("Action" + i, out actionProps))
			{
				string className = actionProps.Values["Class"];
				// The class is found by prefixing the name: Class "Melee" becomes ItemActionMelee.
				// Type.GetType without an assembly name searches only the calling assembly and
				// mscorlib.
				Type type = Type.GetType("ItemAction" + className);
				if (type == null)
				{
					throw new Exception("Item '" + this.Name + "': unknown action class " + className);
				}
				ItemAction action = (ItemAction)Activator.CreateInstance(type);
				// item and ActionIndex are already set by the time ReadFrom runs.
				action.item = this;
				action.ActionIndex = i;
				action.ReadFrom(actionProps);
				this.Actions[i] = action;
			}
		}
		DynamicProperties attributes;
		if (p.Classes.TryGetValue("Attributes", out attributes))
		{
			foreach (KeyValuePair<string, string> pair in attributes.Values)
			{
				// Each key names a class Attribute plus that key. Its value is parsed as a min/max
				// pair, and missing Params1/Params2 entries become empty strings.
				Type type = Type.GetType("Attribute" + pair.Key);
				if (type == null)
				{
					throw new Exception("Item '" + this.Name + "': unknown attribute " + pair.Key);
				}
				float min, max;
				Utils.ParseMinMaxCount(pair.Value, out min, out max);
				AttributeBase attribute = (AttributeBase)Activator.CreateInstance(type);
				attribute.Setup(this, this.Part, min, max, attributes.Params1[pair.Key] ?? string.Empty, attributes.Params2[pair.Key] ?? string.Empty);
				this.Attributes.Add(attribute);
			}
		}
	}

	/// <summary>
	/// Resolves what refers to other items once all are read.
	/// </summary>
	public virtual void LateInit()
	{
		// This runs after every item is registered, so a target defined later still resolves. An
		// unknown name leaves MoldTarget null.
		if (this.Properties.Values["MoldTarget"] != null)
		{
			this.MoldTarget = ItemClass.GetItemClass(this.Properties.Values["MoldTarget"]);
		}
	}

	public bool HasParts
	{
		get { return this.PartTypes != null; }
	}

	public bool HasAttributes
	{
		get { return this.Attributes.Count > 0; }
	}

	public virtual bool IsBlock()
	{
		return false;
	}

	public bool IsGun()
	{
		// Only Action0 decides. Because ItemActionLauncher derives from ItemActionRanged,
		// launchers count as guns too.
		return this.Actions[0] is ItemActionRanged;
	}

	public bool CanStack()
	{
		// A Stacknumber of 1, the default, means the item never stacks.
		return this.Stacknumber.Value > 1;
	}

	public bool CanDrop()
	{
		return this.canDrop;
	}

	/// <summary>
	/// Whether an entity holds the item in its hands (blocks and empty hands are not held).
	/// </summary>
	public virtual bool CanHold()
	{
		// Id 0 is the type of ItemValue.None, which is never held.
		return this.Id != 0;
	}

	public string GetItemName()
	{
		return this.Name;
	}

	public string GetLocalizedItemName()
	{
		return this.localizedName;
	}

	public string GetItemDescriptionKey()
	{
		return this.DescriptionKey;
	}

	public virtual string GetIconName()
	{
		// Without a CustomIcon, the item's name is used as the icon name.
		return (this.CustomIcon != null) ? this.CustomIcon.Value : this.Name;
	}

	public Color GetIconTint()
	{
		return this.CustomIconTint;
	}

	/// <summary>
	/// The meta value a new item starts with, e.g. a full magazine.
	/// </summary>
	public int GetInitialMetadata(ItemValue _itemValue)
	{
		// The starting meta comes only from Action0, and is 0 when there is none.
		return (this.Actions[0] != null) ? this.Actions[0].GetInitialMeta() : 0;
	}

	/// <summary>
	/// Which cube the holder's focus shows: the primary action's.
	/// </summary>
	public virtual RenderCubeType GetFocusType(ItemInventoryData _data)
	{
		// This reads actionData[0], which ItemInventoryData fills only when Action0 exists,
		// matching the null check here.
		return (this.Actions[0] != null) ? this.Actions[0].GetFocusType(_data.actionData[0]) : RenderCubeType.None;
	}

	public virtual int GetWeight()
	{
		// An explicit Weight of 0 or more wins. Otherwise AutoCalcWeight computes the weight once
		// and caches it.
		return (this.weight >= 0) ? this.weight : this.AutoCalcWeight();
	}

	/// <summary>
	/// The weight of an item without one set: its recipe's ingredients per item made (0 if it has
	/// no recipe).
	/// </summary>
	public int AutoCalcWeight()
	{
		// A set weight returns directly. When a recipe cycle reaches this item again, the unset -1
		// is clamped to 0, so the cycle adds nothing.
		if (this.weight >= 0 || this.autoCalcRunning)
		{
			return Utils.FastMax(this.weight, 0);
		}
		this.autoCalcRunning = true;
		int total = 0;
		Recipe recipe = CraftingManager.GetRecipe(this.Name);
		if (recipe != null)
		{
			foreach (ItemStack ingredient in recipe.ingredients)
			{
				ItemClass itemClass = ItemClass.GetForId(ingredient.itemValue.type);
				if (itemClass != null)
				{
					// GetWeight recurses into each ingredient's own recipe, and blocks use
					// ItemClassBlock's override. For example, 3 ingredients of weight 2 plus 1 of
					// weight 4 give 10.
					total += itemClass.GetWeight() * ingredient.count;
				}
			}
			// Integer division truncates: 10 over a recipe.count of 4 gives 2. A count below 1 is
			// treated as 1.
			total /= Utils.FastMax(recipe.count, 1);
		}
		this.autoCalcRunning = false;
		// Even 0 is cached, so an item without a recipe is not computed again.
		this.weight = total;
		return total;
	}

	/// <summary>
	/// The trade value of an item without one set: its recipe's ingredients per item made.
	/// </summary>
	public float AutoCalcEcoVal()
	{
		// A value above 0 returns directly, so 0 counts as unset. When a recipe cycle reaches this
		// item again, it returns whatever value it holds so far.
		if (this.EconomicValue > 0f || this.autoCalcRunning)
		{
			return this.EconomicValue;
		}
		this.autoCalcRunning = true;
		float total = 0f;
		Recipe recipe = CraftingManager.GetRecipe(this.Name);
		if (recipe != null)
		{
			foreach (ItemStack ingredient in recipe.ingredients)
			{
				ItemClass itemClass = ItemClass.GetForId(ingredient.itemValue.type);
				if (itemClass != null)
				{
					// Block ingredients take the block's own EconomicValue without recursing. For
					// example, 4 ingredients worth 1.5 each, with recipe.count 2, give 6 / 2 = 3.
					total += (itemClass.IsBlock() ? Block.list[itemClass.Id].EconomicValue : itemClass.AutoCalcEcoVal()) * ingredient.count;
				}
			}
			total /= Utils.FastMax(recipe.count, 1);
		}
		this.autoCalcRunning = false;
		// A computed 0 is stored, but the check above treats it as unset, so it is computed again
		// on the next call.
		this.EconomicValue = total;
		return total;
	}

	/// <summary>
	/// Stops the idle sound the item plays while held.
	/// </summary>
	public void StopHoldingAudio(ItemInventoryData _data)
	{
		// Only items with a SoundIdle property have an idle sound. Without a holder there is no
		// entity id to stop it for.
		string sound = this.Properties.Values[ItemClass.PropSoundIdle];
		if (sound != null && _data.holdingEntity != null)
		{
			Audio.Manager.Stop(_data.holdingEntity.entityId, sound);
		}
	}

	public override string ToString()
	{
		return this.Name;
	}
}
