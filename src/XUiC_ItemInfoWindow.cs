/*
 * Drives an item detail panel whose text, colours and visibility come from named bindings read
 * back through GetBindingValue. One of the SetItemStack or SetItemInfo overloads records which
 * kind of slot was picked and clears the other selections, then SetInfo caches the stack, item
 * class, stat lines, trader flags and part list, and refreshes the bindings. Update replays the
 * remembered selection whenever the panel is dirty and visible. At a trader, the buy/sell counter
 * limits the quantity that is priced, and changing its count re-reads the bindings and the trader
 * actions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class XUiC_ItemInfoWindow : XUiC_InfoWindow
{
	private ItemClass itemClass;

	/// <summary>
	/// The five selected fields record where the shown stack came from; every SetItemStack overload
	/// clears the other four, so at most one of them is non-null.
	/// </summary>
	private XUiC_ItemStack selectedItemStack;

	private XUiC_EquipmentStack selectedEquipmentStack;

	private XUiC_CreativeStack selectedCreativeStack;

	private XUiC_BasePartStack selectedPartStack;

	private XUiC_TraderItemEntry selectedTraderItem;

	private XUiController itemPreview;

	private XUiController itemNameText;

	private XUiController itemQualityIcon;

	private XUiController itemLevelText;

	private XUiController descriptionText;

	private XUiController weightText;

	private XUiController auxiliaryInfo;

	private XUiController ingredientListController;

	private XUiController ingredientNameText;

	private XUiController itemTagsText;

	private XUiC_IngredientList ingredientList;

	private XUiC_ItemActionList mainActionItemList;

	private XUiC_ItemActionList traderActionItemList;

	private XUiC_PartList partList;

	public XUiC_Counter BuySellCounter;

	/// <summary>
	/// Starts as a clone of the empty stack so bindings that read it before any selection see an
	/// empty stack rather than null.
	/// </summary>
	private ItemStack itemStack = ItemStack.Empty.Clone();

	/// <summary>
	/// Stat lines are tinted with this colour: SetInfo converts it to hex and substitutes it for
	/// each "§" marker in the stat text.
	/// </summary>
	private Color32 valueColor = new Color32(222, 206, 163, byte.MaxValue);

	/// <summary>
	/// Filled by SetInfo from the first two entries of the item's stat list and returned unchanged
	/// by the stat1 and stat2 bindings.
	/// </summary>
	private string statText1 = string.Empty;

	private string statText2 = string.Empty;

	/// <summary>
	/// Looked up by name the first time it is needed and shown in place of this panel's content
	/// when a selection is null or empty.
	/// </summary>
	private XUiC_InfoWindow emptyInfoWindow;

	/// <summary>
	/// True only at a trader when the stack comes from a trader entry; it switches the price
	/// bindings from sell to buy.
	/// </summary>
	private bool isBuying;

	/// <summary>
	/// When set, the buy price and the markup label use the selected trader slot's markup; SetInfo
	/// sets it only while a trader item is selected.
	/// </summary>
	private bool useCustomMarkup;

	/// <summary>
	/// Trader mode is decided solely by whether a trader is currently open, not by the kind of slot
	/// selected.
	/// </summary>
	private bool IsOpenAsTrader
	{
		get
		{
			return XUiM_Trader.Trader != null;
		}
	}

	public override void Init()
	{
		base.Init();
		itemPreview = GetChildById("ico");
		itemNameText = GetChildById("itemName");
		itemQualityIcon = GetChildById("icoQuality");
		itemLevelText = GetChildById("itemLevel");
		ingredientListController = GetChildById("ingredientList");
		ingredientNameText = GetChildById("ingredientName");
		itemTagsText = GetChildById("itemTags");
		descriptionText = GetChildById("description");
		weightText = GetChildById("weight");
		mainActionItemList = (XUiC_ItemActionList)GetChildById("itemActions");
		traderActionItemList = (XUiC_ItemActionList)GetChildById("overrideActions");
		partList = (XUiC_PartList)GetChildById("partList");
		// The counter is optional; every other part of the class assumes it exists once a trader
		// is open.
		BuySellCounter = GetChildByType<XUiC_Counter>();
		if (BuySellCounter != null)
		{
			// Prices depend on the counter's count, so each change re-reads all bindings and
			// rebuilds the trader actions against the new quantity.
			BuySellCounter.OnCountChanged += delegate(XUiController _sender, OnCountChangedEventArgs _e)
			{
				RefreshBindings(false);
				traderActionItemList.RefreshActionList();
			};
			BuySellCounter.Count = 1;
		}
	}

	public override void Deselect()
	{
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		// Dirtiness is cleared only while visible, so a refresh requested while hidden waits until
		// the panel is shown again.
		if (IsDirty)
		{
			if (ViewComponent.IsVisible)
			{
				if (emptyInfoWindow == null)
				{
					emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
				}
				// Checked in a fixed order, but only one selection is ever set, so the order does
				// not change which stack is re-applied.
				if (selectedItemStack != null)
				{
					SetItemStack(selectedItemStack);
				}
				else if (selectedEquipmentStack != null)
				{
					SetItemStack(selectedEquipmentStack);
				}
				else if (selectedCreativeStack != null)
				{
					SetItemStack(selectedCreativeStack);
				}
				else if (selectedPartStack != null)
				{
					SetItemStack(selectedPartStack);
				}
				else if (selectedTraderItem != null)
				{
					SetItemStack(selectedTraderItem);
				}
				IsDirty = false;
			}
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		// Returns true for every field name handled here, even when the value ends up empty;
		// unknown names return false.
		string fieldName = binding.FieldName;
		if (fieldName != null)
		{
			switch (fieldName)
			{
			case "itemterminology":
				value = ((itemClass != null) ? Localization.Get(itemClass.GetItemName(), string.Empty).ToUpper() : string.Empty);
				return true;
			case "itemTypeIcon":
			{
				value = string.Empty;
				// The ammo name appears only when the first action is ranged or a launcher and
				// offers more than one magazine type; it uses the stack's selected ammo index.
				if (itemClass != null)
				{
					int actionIndex = 0;
					if (itemClass.Actions[actionIndex] is ItemActionRanged)
					{
						ItemActionRanged itemActionRanged = itemClass.Actions[0] as ItemActionRanged;
						if (itemActionRanged.MagazineItemNames.Length > 1)
						{
							ItemClass ammoClass = ItemClass.GetItemClass(itemActionRanged.MagazineItemNames[itemStack.itemValue.SelectedAmmoTypeIndex]);
							value = Localization.Get(ammoClass.GetItemName(), string.Empty);
						}
					}
					else if (itemClass.Actions[actionIndex] is ItemActionLauncher)
					{
						ItemActionLauncher itemActionLauncher = itemClass.Actions[0] as ItemActionLauncher;
						if (itemActionLauncher.MagazineItemNames.Length > 1)
						{
							ItemClass ammoClass = ItemClass.GetItemClass(itemActionLauncher.MagazineItemNames[itemStack.itemValue.SelectedAmmoTypeIndex]);
							value = Localization.Get(ammoClass.GetItemName(), string.Empty);
						}
					}
				}
				return true;
			}
			case "itemIconName":
				value = ((itemClass != null) ? itemClass.GetIconName() : string.Empty);
				return true;
			case "itemSellPrice":
				value = string.Empty;
				if (itemClass != null)
				{
					// Blocks take the sellable flag from their block definition rather than the
					// item class; when it is false the price stays empty.
					bool sellable = true;
					sellable = ((!itemClass.IsBlock()) ? itemClass.SellableToTrader : Block.list[itemStack.itemValue.type].SellableToTrader);
					if (!sellable)
					{
						return true;
					}
					int count = itemStack.count;
					// At a trader only the counter's quantity is priced; elsewhere the whole stack
					// is priced. For example, 30 items with the counter at 10 prices 10.
					if (IsOpenAsTrader)
					{
						count = BuySellCounter.Count;
					}
					if (isBuying)
					{
						// The slot index is passed only when custom markup applies, which
						// guarantees selectedTraderItem is set; otherwise -1 is passed.
						value = XUiM_Trader.GetBuyPrice(itemStack.itemValue, count, itemClass, useCustomMarkup ? selectedTraderItem.SlotIndex : (-1)).ToString();
					}
					else
					{
						int sellPrice = XUiM_Trader.GetSellPrice(itemStack.itemValue, count, itemClass);
						// A sell price of zero or less shows the localized not-sellable text
						// instead of a number.
						value = ((sellPrice <= 0) ? Localization.Get("vendorNotSellable", string.Empty) : sellPrice.ToString());
					}
				}
				return true;
			case "itembuysellpricetext":
			{
				value = string.Empty;
				if (itemClass != null)
				{
					bool sellable = true;
					sellable = ((!itemClass.IsBlock()) ? itemClass.SellableToTrader : Block.list[itemStack.itemValue.type].SellableToTrader);
					if (!sellable)
					{
						return true;
					}
					int count = itemStack.count;
					if (IsOpenAsTrader)
					{
						count = BuySellCounter.Count;
					}
					// The label appears only when the price is positive; this check always passes
					// -1 for the slot, so it ignores custom markup.
					if (isBuying)
					{
						value = ((XUiM_Trader.GetBuyPrice(itemStack.itemValue, count, itemClass, -1) > 0) ? Localization.Get("lblBuy", string.Empty) : string.Empty);
					}
					else
					{
						value = ((XUiM_Trader.GetSellPrice(itemStack.itemValue, count, itemClass) > 0) ? Localization.Get("lblSell", string.Empty) : string.Empty);
					}
				}
				return true;
			}
			case "itembuysellmarkuptext":
				value = string.Empty;
				if (useCustomMarkup)
				{
					// The stored markup is multiplied by 20 for display. A stored value of 2 shows
					// "+40%", -1 shows "-20%", and 0 shows nothing.
					int markup = XUiM_Trader.Trader.GetMarkupByIndex(selectedTraderItem.SlotIndex) * 20;
					if (markup > 0)
					{
						value = $"+{markup}%";
					}
					else if (markup < 0)
					{
						value = $"{markup}%";
					}
				}
				return true;
			case "iconTint":
			{
				Color32 color = Color.white;
				if (itemClass != null)
				{
					color = itemClass.CustomIconTint;
				}
				// Colours are written as a bracketed "r,g,b,a" list; plain white gives
				// "[255,255,255,255]".
				value = $"[{color.r},{color.g},{color.b},{color.a}]";
				return true;
			}
			case "description":
			{
				value = string.Empty;
				if (itemClass != null)
				{
					// For blocks the description key comes from the block definition. A key
					// missing from the localization dictionary yields empty text rather than the
					// raw key.
					if (itemClass.IsBlock())
					{
						string descriptionKey = Block.list[itemClass.Id].DescriptionKey;
						if (Localization.dictionary.ContainsKey(descriptionKey))
						{
							value = Localization.Get(descriptionKey, string.Empty);
						}
					}
					else
					{
						string descriptionKey = itemClass.DescriptionKey;
						if (Localization.dictionary.ContainsKey(descriptionKey))
						{
							value = Localization.Get(descriptionKey, string.Empty);
						}
					}
				}
				return true;
			}
			case "itemType":
			{
				value = string.Empty;
				// Only the first group is used. It is lowercased and mapped to a localization key,
				// not to translated text. Any group not listed falls back to the misc parts key,
				// and an item with no groups gives an empty value.
				if (itemClass != null && itemClass.Groups.Length > 0)
				{
					string groupKey = itemClass.Groups[0].ToLower();
					switch (groupKey)
					{
					case "parts":
						value = "xuiTitleMiscParts";
						return true;
					case "melee":
						value = "xuiTitleMelee";
						return true;
					case "shotgun":
						value = "xuiTitleShotgun";
						return true;
					case "pistol":
						value = "xuiTitlePistol";
						return true;
					case "smg":
						value = "xuiTitleSmg";
						return true;
					case "assaultrifle":
						value = "xuiTitleAssaultRifle";
						return true;
					case "sniperrifle":
						value = "xuiTitleSniperRifle";
						return true;
					case "bow":
						value = "xuiTitleBow";
						return true;
					case "thrown":
						value = "xuiTitleThrown";
						return true;
					case "mods":
						value = "xuiTitleMods";
						return true;
					case "ammo":
						value = "xuiTitleAmmo";
						return true;
					}
					value = "xuiTitleMiscParts";
				}
				return true;
			}
			case "showquality":
				value = (!itemStack.IsEmpty() && itemStack.itemValue.HasQuality).ToString();
				return true;
			case "qualitycolor":
			{
				Color32 qualityColor = Color.white;
				if (!itemStack.IsEmpty())
				{
					qualityColor = QualityInfo.GetQualityColor(itemStack.itemValue.Quality);
				}
				value = $"[{qualityColor.r},{qualityColor.g},{qualityColor.b},{qualityColor.a}]";
				return true;
			}
			case "durabilityfill":
				// Gives the fraction of uses left. For example, MaxUseTimes 100 with UseTimes 25
				// gives (100 - 25) / 100 = 0.75.
				value = (itemStack.IsEmpty() ? string.Empty : (((float)itemStack.itemValue.MaxUseTimes - (float)itemStack.itemValue.UseTimes) / (float)itemStack.itemValue.MaxUseTimes).ToString());
				return true;
			case "levelVisible":
				value = "true";
				// The level is hidden only for a non-empty stack that has neither quality nor
				// parts; an empty stack keeps it visible.
				if (!itemStack.IsEmpty() && !itemStack.itemValue.HasQuality && !itemClass.HasParts)
				{
					value = "false";
				}
				return true;
			case "itemLevel":
				value = string.Empty;
				if (!itemStack.IsEmpty())
				{
					if (itemStack.itemValue.HasQuality || itemClass.HasParts)
					{
						// A quality of zero or less shows "??". Items without quality or parts
						// show the stack count in the same field.
						value = ((itemStack.itemValue.Quality <= 0) ? "??" : itemStack.itemValue.Quality.ToString());
					}
					else
					{
						value = itemStack.count.ToString();
					}
				}
				return true;
			case "stat1":
				value = statText1;
				return true;
			case "stat2":
				value = statText2;
				return true;
			case "sellmode":
				// sellmode and buymode are always opposites; both follow only whether a trader is
				// open.
				value = (!IsOpenAsTrader).ToString();
				return true;
			case "buymode":
				value = IsOpenAsTrader.ToString();
				return true;
			}
		}
		return false;
	}

	public void SetItemStack(XUiC_ItemStack stack)
	{
		// On an empty or null stack the shared empty window is shown and the previous selection is
		// kept, so the next dirty Update re-renders the earlier item.
		if (stack == null || stack.ItemStack.IsEmpty())
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
			return;
		}
		selectedEquipmentStack = null;
		selectedItemStack = stack;
		selectedCreativeStack = null;
		selectedPartStack = null;
		selectedTraderItem = null;
		SetInfo(stack.ItemStack, stack, XUiC_ItemActionList.ItemActionListTypes.Item);
	}

	public void SetItemStack(XUiC_EquipmentStack stack)
	{
		if (stack == null || stack.ItemStack.IsEmpty())
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
			return;
		}
		selectedItemStack = null;
		selectedEquipmentStack = stack;
		selectedCreativeStack = null;
		selectedPartStack = null;
		selectedTraderItem = null;
		SetInfo(stack.ItemStack, stack, XUiC_ItemActionList.ItemActionListTypes.Equipment);
	}

	public void SetItemStack(XUiC_CreativeStack stack)
	{
		if (stack == null || stack.ItemStack.IsEmpty())
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
			return;
		}
		selectedItemStack = null;
		selectedEquipmentStack = null;
		selectedCreativeStack = stack;
		selectedPartStack = null;
		selectedTraderItem = null;
		SetInfo(stack.ItemStack, stack, XUiC_ItemActionList.ItemActionListTypes.Creative);
	}

	public void SetItemStack(XUiC_BasePartStack stack)
	{
		if (stack == null || stack.ItemStack.IsEmpty())
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
			return;
		}
		selectedItemStack = null;
		selectedEquipmentStack = null;
		selectedCreativeStack = null;
		selectedPartStack = stack;
		selectedTraderItem = null;
		SetInfo(stack.ItemStack, stack, XUiC_ItemActionList.ItemActionListTypes.Part);
	}

	public void SetItemStack(XUiC_TraderItemEntry stack)
	{
		// Trader entries carry their stack in Item, which may itself be null, so it is checked in
		// addition to being empty.
		if (stack == null || stack.Item == null || stack.Item.IsEmpty())
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
			return;
		}
		selectedItemStack = null;
		selectedEquipmentStack = null;
		selectedCreativeStack = null;
		selectedPartStack = null;
		selectedTraderItem = stack;
		SetInfo(stack.Item, stack, XUiC_ItemActionList.ItemActionListTypes.Trader);
	}

	private void SetInfo(ItemStack stack, XUiController controller, XUiC_ItemActionList.ItemActionListTypes actionListType)
	{
		// The stack is stored before anything else because every binding and the part list read it
		// from this field.
		itemStack = stack;
		bool hasItem = itemStack != null && !itemStack.IsEmpty();
		if (stack == null)
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("itemActionEntryInfo").GetChildById("windowInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
		}
		else if (!(itemPreview == null))
		{
			XUiV_Sprite iconSprite = itemPreview.ViewComponent as XUiV_Sprite;
			XUiV_Label nameLabel = itemNameText.ViewComponent as XUiV_Label;
			XUiV_Sprite qualitySprite = itemQualityIcon.ViewComponent as XUiV_Sprite;
			XUiV_Label levelLabel = itemLevelText.ViewComponent as XUiV_Label;
			XUiV_Label descriptionLabel = descriptionText.ViewComponent as XUiV_Label;
			XUiV_Label weightLabel = weightText.ViewComponent as XUiV_Label;
			itemClass = null;
			// Defaults to 1 so the counter steps one at a time when no item class is found.
			int bundleSize = 1;
			if (hasItem)
			{
				itemClass = ItemClass.GetForId(itemStack.itemValue.type);
				// Blocks take their bundle size from the block definition, as they do for the
				// sellable flag.
				bundleSize = ((!itemClass.IsBlock()) ? itemClass.EconomicBundleSize : Block.list[itemStack.itemValue.type].EconomicBundleSize);
			}
			if (hasItem)
			{
				List<string> itemStats = XUiM_ItemStack.GetItemStats(itemStack);
				string valueColorHex = Utils.ColorToHex(valueColor);
				// Fewer than two stat lines leave the missing lines empty, so old text from a
				// previous item never remains.
				if (itemStats.Count == 0)
				{
					statText2 = (statText1 = string.Empty);
				}
				else if (itemStats.Count == 1)
				{
					statText1 = itemStats[0].Replace("§", valueColorHex);
					statText2 = string.Empty;
				}
				else
				{
					statText1 = itemStats[0].Replace("§", valueColorHex);
					statText2 = itemStats[1].Replace("§", valueColorHex);
				}
			}
			else
			{
				statText2 = (statText1 = string.Empty);
			}
			if (IsOpenAsTrader)
			{
				// Items from the player's own slots are sold, while items from a trader entry are
				// bought.
				isBuying = (actionListType == XUiC_ItemActionList.ItemActionListTypes.Trader);
				// Custom markup needs a selected trader item and a vending machine tile entity
				// whose trader is player owned or rentable.
				useCustomMarkup = (selectedTraderItem != null && XUiM_Trader.TraderTileEntity is TileEntityVendingMachine && (XUiM_Trader.Trader.TraderInfo.PlayerOwned || XUiM_Trader.Trader.TraderInfo.Rentable));
				traderActionItemList.SetCraftingActionList(actionListType, controller);
				int count = BuySellCounter.Count;
				// The counter starts at one bundle and its maximum is the largest whole number of
				// bundles in the stack. With bundle size 5 and 23 items, Count is 5, MaxCount is
				// 20 and Step is 5. With only 3 items, Count and MaxCount are both 0.
				BuySellCounter.Count = ((itemStack.count >= bundleSize) ? bundleSize : 0);
				BuySellCounter.MaxCount = ((itemStack.count >= bundleSize) ? (itemStack.count / bundleSize * bundleSize) : 0);
				BuySellCounter.Step = bundleSize;
				if (BuySellCounter.Count == 0 && itemStack.count >= bundleSize)
				{
					BuySellCounter.Count = bundleSize;
				}
			}
			else
			{
				mainActionItemList.SetCraftingActionList(actionListType, controller);
				// Outside a trader, the main action list is used and both price flags are cleared,
				// so price bindings fall back to sell mode.
				isBuying = false;
				useCustomMarkup = false;
			}
			// The part list is shown only for items with a parts array; the attachment slot takes
			// the first attachment or ItemValue.None.
			if (hasItem && itemStack.itemValue.Parts != null)
			{
				partList.SetMainItem(itemStack);
				partList.SetSlots(itemStack.itemValue.Parts);
				partList.SetAttachmentSlot((itemStack.itemValue.Attachments.Length <= 0) ? ItemValue.None : itemStack.itemValue.Attachments[0]);
				if (itemClass.Actions[0] is ItemActionRanged)
				{
					ItemActionRanged itemActionRanged = itemClass.Actions[0] as ItemActionRanged;
					ItemValue ammoItem = ItemClass.GetItem(itemActionRanged.MagazineItemNames[itemStack.itemValue.SelectedAmmoTypeIndex]);
					// The ammo slot count is the player's inventory count of the selected magazine
					// item plus the stack's Meta value.
					partList.SetAmmoSlot(ammoItem, XUi.Instance.PlayerInventory.GetItemCount(ammoItem) + itemStack.itemValue.Meta);
				}
				else if (itemClass.Actions[0] is ItemActionLauncher)
				{
					ItemActionLauncher itemActionLauncher = itemClass.Actions[0] as ItemActionLauncher;
					ItemValue ammoItem = ItemClass.GetItem(itemActionLauncher.MagazineItemNames[itemStack.itemValue.SelectedAmmoTypeIndex]);
					partList.SetAmmoSlot(ammoItem, XUi.Instance.PlayerInventory.GetItemCount(ammoItem) + itemStack.itemValue.Meta);
				}
				else
				{
					partList.SetAmmoSlot(ItemValue.None, 0);
				}
				partList.ViewComponent.IsVisible = true;
			}
			else
			{
				partList.ViewComponent.IsVisible = false;
			}
			// Runs last so every binding reads the stack, class, stat text and trader flags set
			// above.
			RefreshBindings(false);
		}
	}

	public void SetItemInfo(XUiC_ItemStack stack)
	{
		// The panel is made visible for any non-null stack, even an empty one; the SetItemStack
		// call then decides whether the empty window is shown.
		if (stack != null)
		{
			ViewComponent.IsVisible = true;
		}
		SetItemStack(stack);
	}

	public void SetItemInfo(XUiC_EquipmentStack stack)
	{
		if (stack != null)
		{
			ViewComponent.IsVisible = true;
		}
		SetItemStack(stack);
	}

	public void SetItemInfo(XUiC_CreativeStack stack)
	{
		if (stack != null)
		{
			ViewComponent.IsVisible = true;
		}
		SetItemStack(stack);
	}

	public void SetItemInfo(XUiC_BasePartStack stack)
	{
		if (stack != null)
		{
			ViewComponent.IsVisible = true;
		}
		SetItemStack(stack);
	}

	public void SetItemInfo(XUiC_TraderItemEntry stack)
	{
		if (stack != null)
		{
			ViewComponent.IsVisible = true;
		}
		SetItemStack(stack);
	}
}
