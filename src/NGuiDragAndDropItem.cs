using System;
using System.Linq;
using UnityEngine;

public class NGuiDragAndDropItem : MonoBehaviour
{
	protected void Awake()
	{
		this.uilabelName = base.GetComponent<UILabel>();
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			if (child.name.Equals("labelItemName"))
			{
				if (child.gameObject.GetComponent<UILabel>() != null)
				{
					this.uilabelName = child.gameObject.GetComponent<UILabel>();
				}
			}
			if (child.name.Equals("labelId"))
			{
				if (child.gameObject.GetComponent<UILabel>() != null)
				{
					this.uilabelId = child.gameObject.GetComponent<UILabel>();
				}
			}
			if (child.name.Equals("labelCount"))
			{
				if (child.gameObject.GetComponent<UILabel>() != null)
				{
					this.uilabelCount = child.gameObject.GetComponent<UILabel>();
				}
			}
			if (child.name.Equals("spriteIcon"))
			{
				if (child.gameObject.GetComponent<UISprite>() != null)
				{
					this.uiicon = child.gameObject.GetComponent<UISprite>();
				}
			}
			if (child.name.Equals("spriteHealth"))
			{
				if (child.gameObject.GetComponent<UISprite>() != null)
				{
					this.uihealth = child.gameObject.GetComponent<UISprite>();
				}
			}
			if (child.name.Equals("spriteHealthBackground"))
			{
				if (child.gameObject.GetComponent<UISprite>() != null)
				{
					this.uihealthbackground = child.gameObject.GetComponent<UISprite>();
				}
			}
		}
		Transform ttrans = (!(this.uiicon != null)) ? null : this.uiicon.transform.Find("spriteBookKnown");
		if (ttrans != null)
		{
			if (ttrans.gameObject.GetComponent<UISprite>() != null)
			{
				this.uiBookKnown = ttrans.gameObject.GetComponent<UISprite>();
			}
		}
	}

	public ItemStack GetItemStack()
	{
		return this.itemStack;
	}

	public void DecItemStack(int _count)
	{
		this.itemStack.count -= _count;
		this.updateItemStack();
		if (this.itemStack.count <= 0)
		{
			if (NGuiDragAndDropItemRoot.item == this)
			{
				this.stopDraggingItem();
				UnityEngine.Object.Destroy(base.transform.gameObject);
			}
		}
	}

	public void SetItemStack(ItemStack _itemStack)
	{
		this.itemStack = _itemStack.Clone();
		this.updateItemStack();
	}

	public void updateItemStack()
	{
		if (this.itemStack == null || this.itemStack.IsEmpty())
		{
			return;
		}
		ItemClass forId = ItemClass.GetForId(this.itemStack.itemValue.type);
		if (forId == null)
		{
			return;
		}
		string itemName = forId.GetItemName();
		if (this.uilabelName)
		{
			this.uilabelName.text = Localization.Get(itemName, string.Empty);
			this.uilabelName.depth = 5;
			this.uilabelName.gameObject.SetActive(false);
			if (this.uilabelName.GetComponent<UILocalize>() != null)
			{
				this.uilabelName.GetComponent<UILocalize>().key = itemName;
			}
		}
		if (this.uilabelId)
		{
			int num = (this.itemStack.itemValue.type >= Block.ItemsStartHere) ? (this.itemStack.itemValue.type - Block.ItemsStartHere) : this.itemStack.itemValue.type;
			this.uilabelId.text = string.Format("({0})", num);
			this.uilabelId.depth = 6;
		}
		if (this.uilabelCount)
		{
			this.uilabelCount.gameObject.SetActive(forId.CanStack());
			this.uilabelCount.text = string.Empty + this.itemStack.count;
			this.uilabelCount.depth = 4;
		}
		if (this.uiicon)
		{
			this.uiicon.spriteName = forId.GetIconName();
			this.uiicon.depth = 3;
			Color iconTint = forId.GetIconTint();
			this.uiicon.color = iconTint;
		}
		if (this.uihealth)
		{
			this.uihealth.gameObject.SetActive(this.itemStack.itemValue.MaxUseTimes > 0);
			this.uihealthbackground.gameObject.SetActive(this.itemStack.itemValue.MaxUseTimes > 0);
			this.uihealth.depth = 2;
			if (this.itemStack.itemValue.MaxUseTimes > 0)
			{
				float num2 = (float)(this.itemStack.itemValue.MaxUseTimes - this.itemStack.itemValue.UseTimes) / (float)this.itemStack.itemValue.MaxUseTimes;
				this.uihealth.fillAmount = Utils.FastMin(1f, num2);
				this.uihealth.color = this.getHealthColor(num2);
			}
		}
		if (this.uiBookKnown)
		{
			bool flag = false;
			for (int i = 0; i < forId.Actions.Length; i++)
			{
				ItemActionLearnRecipe itemActionLearnRecipe = forId.Actions[i] as ItemActionLearnRecipe;
				if (itemActionLearnRecipe != null)
				{
					flag = true;
					for (int j = 0; j < itemActionLearnRecipe.RecipesToLearn.Length; j++)
					{
						Recipe[] lockedRecipes = CraftingManager.GetLockedRecipes(itemActionLearnRecipe.RecipesToLearn[j]);
						if (lockedRecipes != null && lockedRecipes.Length > 0)
						{
							flag = false;
							break;
						}
					}
					break;
				}
			}
			this.uiBookKnown.gameObject.SetActive(flag);
			this.uiBookKnown.depth = 10;
		}
		UIPanel component = base.GetComponent<UIPanel>();
		if (component && this.IsDraggingItem)
		{
			if (component.sortingOrder != 10)
			{
				component.sortingOrder = 10;
				component.depth = 4;
			}
		}
	}

	protected Color getHealthColor(float _usePerc)
	{
		if (ItemClass.list[this.itemStack.itemValue.type].HasQuality || ItemClass.list[this.itemStack.itemValue.type].HasParts || ItemClass.list[this.itemStack.itemValue.type].Part != ItemClass.EnumParts.None)
		{
			int num = 0;
			if (this.itemStack.itemValue.Quality > 0)
			{
				num = this.itemStack.itemValue.Quality;
			}
			return QualityInfo.GetQualityColor(num);
		}
		return Color.yellow;
	}

	protected void LateUpdate()
	{
		this.isPressThisFrame = false;
	}

	private void repositionGrid()
	{
		UIGrid uigrid = NGUITools.FindInParents<UIGrid>(base.gameObject);
		if (uigrid != null)
		{
			uigrid.repositionNow = true;
		}
	}

	public bool AddToItemStack(ItemValue _itemValue, ref int _count)
	{
		if (this.itemStack.itemValue.type == _itemValue.type)
		{
			if (this.itemStack.CanStackPartly(ref _count) || this.getDragAndDropContainer().grid.IgnoreStackLimits())
			{
				this.itemStack.count += _count;
				this.SetItemStack(this.itemStack);
				return true;
			}
		}
		return false;
	}

	public void DropInWorld()
	{
		GameManager instance = GameManager.Instance;
		if (instance)
		{
			instance.ItemDropServer(this.itemStack, instance.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), instance.World.GetLocalPlayerId(), 60f);
			Audio.Manager.PlayInsidePlayerHead("drop");
			UnityEngine.Object.Destroy(base.transform.gameObject);
			this.stopDraggingItem();
		}
	}

	private void stopDraggingItem()
	{
		NGuiDragAndDropItemRoot.item = null;
		NGuiInvGrid.EnableSlotColliders(false);
		this.repositionGrid();
		base.BroadcastMessage("OnDraggedToNewParent", SendMessageOptions.DontRequireReceiver);
		this.IsDraggingItem = false;
	}

	public NGuiDragAndDropContainer getDragAndDropContainer()
	{
		if (this.IsDraggingItem)
		{
			if (this.myLastParent == null)
			{
				return null;
			}
			return this.myLastParent.GetComponent<NGuiDragAndDropContainer>();
		}
		else
		{
			if (!(base.transform.parent != null))
			{
				return null;
			}
			return base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
		}
	}

	protected void OnPress(bool isPressed)
	{
		SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.HideNow();
		NGuiDragAndDropContainer dragAndDropContainer = this.getDragAndDropContainer();
		if (dragAndDropContainer != null)
		{
			if (dragAndDropContainer.grid != null && GameManager.Instance != null && GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null && GameManager.Instance.World.GetLocalPlayer().inventory != null && dragAndDropContainer.grid is NGuiInvGridQuickAccess && GameManager.Instance.World.GetLocalPlayer().inventory.IsHoldingItemActionRunning())
			{
				return;
			}
		}
		if (!this.IsDraggingItem)
		{
			if (!UIContextMenuManager.IsContextMenuOpen())
			{
				if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.LeftControl) && Input.GetMouseButtonDown(1))
				{
					this.rightClickFirstPressPosition = Input.mousePosition;
					return;
				}
				if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.LeftControl) && Input.GetMouseButtonUp(1))
				{
					UIContextMenuManager.ShowItemContextMenu(this, this.getDragAndDropContainer(), this.rightClickFirstPressPosition);
					return;
				}
			}
		}
		if (!isPressed || UICamera.currentTouchID == -3 || this.isPressThisFrame)
		{
			return;
		}
		this.isPressThisFrame = true;
		if (dragAndDropContainer != null && (!dragAndDropContainer.grid.IsDragEnabled() || dragAndDropContainer.grid.IsLocked()))
		{
			return;
		}
		if (this.IsDraggingItem || UIContextMenuManager.IsContextMenuOpen())
		{
			return;
		}
		if (UICamera.currentTouchID == -1 && Input.GetKey(KeyCode.LeftShift))
		{
			this.MoveItemToQuickTakeTarget(this.itemStack.count);
			if (dragAndDropContainer != null && dragAndDropContainer.grid != null && dragAndDropContainer.grid.TakeSound != null)
			{
				NGUITools.PlaySound(dragAndDropContainer.grid.TakeSound);
				return;
			}
			UIButtonSound component;
			if ((component = base.transform.GetComponent<UIButtonSound>()) != null)
			{
				NGUITools.PlaySound(component.audioClip, component.volume, component.pitch);
			}
			return;
		}
		else
		{
			int num = 0;
			int count = this.itemStack.count;
			if (UICamera.currentTouchID == -1)
			{
				num = count;
			}
			else if (Input.GetKey(KeyCode.LeftControl) && UICamera.currentTouchID == -2)
			{
				num = 1;
			}
			else if (Input.GetKey(KeyCode.LeftShift) && UICamera.currentTouchID == -2)
			{
				if (count > 1)
				{
					num = Mathf.CeilToInt((float)count / 2f);
				}
				else
				{
					num = count;
				}
			}
			this.IsDraggingItem = true;
			NGuiDragAndDropItemRoot.item = this;
			this.myLastParent = base.transform.parent;
			base.transform.parent = NGuiDragAndDropItemRoot.root;
			base.transform.BroadcastMessage("OnDraggedToNewParent", SendMessageOptions.DontRequireReceiver);
			this.itemStack.count = num;
			this.updateItemStack();
			if (dragAndDropContainer != null)
			{
				int num2 = count - num;
				dragAndDropContainer.grid.OnItemCountChanged(dragAndDropContainer.Index, num2);
				if (num2 > 0)
				{
					ItemStack item = new ItemStack(this.itemStack.itemValue, num2);
					NGuiDragAndDropItem item2 = NGuiInvGrid.SetItemInSlot(dragAndDropContainer.grid, dragAndDropContainer.gameObject, item);
					dragAndDropContainer.grid.OnItemAdded(dragAndDropContainer.Index, item);
				}
				else
				{
					dragAndDropContainer.grid.OnItemRemoved(dragAndDropContainer.Index);
				}
			}
			NGuiInvGrid.EnableSlotColliders(true);
			base.GetComponent<Collider>().enabled = false;
			return;
		}
	}

	public void StartDraggingItem(ItemStack _itemStack)
	{
		if (this.IsDraggingItem)
		{
			return;
		}
		this.IsDraggingItem = true;
		NGuiDragAndDropItemRoot.item = this;
		this.myLastParent = base.transform.parent;
		base.transform.parent = NGuiDragAndDropItemRoot.root;
		base.transform.BroadcastMessage("OnDraggedToNewParent", SendMessageOptions.DontRequireReceiver);
		this.itemStack = _itemStack;
		this.updateItemStack();
		NGuiInvGrid.EnableSlotColliders(true);
		base.GetComponent<Collider>().enabled = false;
	}

	protected void OnHover(bool isOver)
	{
		if (this.uilabelName)
		{
			this.uilabelName.gameObject.SetActive(isOver);
		}
		if (this.uilabelId && base.transform.parent != null)
		{
			NGuiDragAndDropContainer component = base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
			this.uilabelId.gameObject.SetActive(isOver && component != null && component.grid != null && component.grid.IsShowItemId);
		}
		if (this.uiicon)
		{
			this.uiicon.transform.localPosition = new Vector3(this.uiicon.transform.localPosition.x, this.uiicon.transform.localPosition.y, (float)(isOver ? -2 : -1));
		}
		if (isOver)
		{
			string text = Localization.Get(this.uilabelName.text, string.Empty);
			if (this.itemStack != null && this.itemStack.itemValue != null && this.itemStack.itemValue.HasQuality)
			{
				text = string.Format(QualityInfo.GetQualityLevelName(this.itemStack.itemValue.Quality, false), text);
			}
			if (base.transform != null && base.transform.parent != null)
			{
				NGuiDragAndDropContainer component2 = base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
				if (component2 != null && NGuiInvGridCrafting.Instance != null && component2.grid == NGuiInvGridCrafting.Instance)
				{
					SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Show(text, string.Empty);
					return;
				}
				SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Show(text, this.GetItemInfo());
				return;
			}
		}
		else
		{
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Hide();
		}
	}

	public bool IsDragging()
	{
		return this.IsDraggingItem;
	}

	public string GetItemInfo()
	{
		this.CalculateStats();
		return this.desc;
	}

	protected void CalculateStats()
	{
		string text = string.Empty;
		ItemClass forId = ItemClass.GetForId(this.itemStack.itemValue.type);
		if (forId == null)
		{
			this.desc = text;
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Content = text;
			return;
		}
		if (this.itemStack.itemValue.HasQuality)
		{
			text += itemStatPerQuality(Localization.Get("tooltipQuality", string.Empty), this.itemStack.itemValue.Quality);
		}
		if (forId.IsBlock())
		{
			Block block = Block.list[this.itemStack.itemValue.ToBlockValue().type];
			text += itemStatPerQuality(Localization.Get("xuiSearchable", string.Empty), string.Join(",", block.GroupNames));
		}
		else
		{
			text += itemStatPerQuality(Localization.Get("xuiSearchable", string.Empty), string.Join(",", forId.Groups));
		}
		int maxUseTimes = this.itemStack.itemValue.MaxUseTimes;
		float num = 1f;
		if (maxUseTimes > 0)
		{
			num = ((float)maxUseTimes - (float)this.itemStack.itemValue.UseTimes) / (float)maxUseTimes;
			text += itemStatPerQuality(Localization.Get("tooltipStatus", string.Empty), string.Format("{0} / {1}", maxUseTimes - this.itemStack.itemValue.UseTimes, maxUseTimes));
		}
		bool flag = false;
		if (forId.Actions[0] != null || forId.Actions[1] != null)
		{
			ItemActionAttack itemActionAttack = forId.Actions[0] as ItemActionAttack;
			if (itemActionAttack == null)
			{
				itemActionAttack = (forId.Actions[1] as ItemActionAttack);
			}
			if (itemActionAttack != null)
			{
				float num2 = 0f;
				int @int = GameStats.GetInt(EnumGameStats.Difficulty);
				switch (@int)
				{
				case 0:
					num2 = 0.5f;
					break;
				case 1:
					num2 = 0.75f;
					break;
				case 2:
					num2 = 1f;
					break;
				case 3:
					num2 = 1.5f;
					break;
				case 4:
					num2 = 2f;
					break;
				case 5:
					num2 = 2.5f;
					break;
				default:
					num2 = 1f;
					break;
				}
				flag = true;
				if (!forId.GetQualityFromWeapon)
				{
					text += itemStatPerQuality(Localization.Get("itemTooltipItemDamageToEntities", string.Empty), (itemActionAttack.GetDamageEntity(this.itemStack.itemValue, GameManager.Instance.World.GetLocalPlayer()) * num2 * num).ToString("0.#"));
					text += itemStatPerQuality(Localization.Get("itemTooltipItemDamageToBlocks", string.Empty), (itemActionAttack.GetDamageBlock(this.itemStack.itemValue, GameManager.Instance.World.GetLocalPlayer()) * num).ToString("0.#"));
				}
				text += this.GetBuffInfo(itemActionAttack);
			}
		}
		if (forId.Actions[1] != null)
		{
			ItemActionEat itemActionEat = forId.Actions[1] as ItemActionEat;
			if (itemActionEat != null)
			{
				if (!forId.HasQuality)
				{
					text += this.getColoredItemStat(Localization.Get("tooltipEatHealth", string.Empty), itemActionEat.GainHealth);
					text += this.getColoredItemStat(Localization.Get("tooltipEatStamina", string.Empty), itemActionEat.GainStamina);
					text += this.getColoredItemStat(Localization.Get("tooltipEatFood", string.Empty), itemActionEat.GainFood);
					text += this.getColoredItemStat(Localization.Get("tooltipEatWater", string.Empty), itemActionEat.GainWater);
					text += this.getColoredItemStat(Localization.Get("xuiSickness", string.Empty), -itemActionEat.GainGas);
					text += this.getColoredItemStat(Localization.Get("tooltipEatWellness", string.Empty), itemActionEat.GainWellness);
				}
				if (forId.Smell != null)
				{
					text += itemStatPerQuality(Localization.Get("tooltipEatSmellRange", string.Empty), forId.Smell.range);
					text += itemStatPerQuality(Localization.Get("tooltipEatSmellStrength", string.Empty), forId.Smell.strength);
					text += itemStatPerQuality(Localization.Get("tooltipEatSmellRangeBelt", string.Empty), forId.Smell.beltRange);
					text += itemStatPerQuality(Localization.Get("tooltipEatSmellStrengthBelt", string.Empty), forId.Smell.beltStrength);
				}
				text += this.GetBuffInfo(itemActionEat);
			}
			ItemActionRepair itemActionRepair = forId.Actions[1] as ItemActionRepair;
			if (itemActionRepair != null)
			{
				text += itemStatPerQuality(Localization.Get("tooltipRepairAmount", string.Empty), itemActionRepair.GetRepairAmount());
			}
			ItemActionLearnRecipe itemActionLearnRecipe = forId.Actions[1] as ItemActionLearnRecipe;
			if (itemActionLearnRecipe != null)
			{
				text += itemStatPerQuality(Localization.Get("tooltipRecipeTitle", string.Empty), itemActionLearnRecipe.Title);
				text += itemStatPerQuality(Localization.Get("tooltipRecipeDescription", string.Empty), itemActionLearnRecipe.Description);
			}
		}
		if (forId.Armor != null)
		{
			text += itemStatPerQuality(Localization.Get("xuiRecipeLocation", string.Empty), forId.EquipSlot.ToString());
			for (int i = 0; i < 10; i++)
			{
				string text2 = text;
				string arg = string.Format("{0} {1}", ((EnumArmorTypes)i).ToString(), Localization.Get("xuiDefense", string.Empty));
				float num3 = Equipment.CalcAbsorbtion(this.itemStack.itemValue, Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i), EnumArmorDamageModifier.ItemDegradation) * 100f;
				text = text2 + itemStatPerQuality(arg, num3.ToString("0.0'%'"));
			}
		}
		if (forId.FuelValue != null && forId.FuelValue.Value > 0)
		{
			text += itemStatPerQuality(Localization.Get("xuiFuelValue", string.Empty), string.Format("{0}:{1}", forId.FuelValue.Value / 60, forId.FuelValue.Value % 60f));
		}
		if (forId.IsBlock())
		{
			Block block2 = Block.list[this.itemStack.itemValue.ToBlockValue().type];
			if (block2.GetHardness() > 0f)
			{
				text += itemStatPerQuality(Localization.Get("item_durability", string.Empty), block2.GetHardness() * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier));
			}
			text += itemStatPerQuality(Localization.Get("item_stability", string.Empty), block2.blockMaterial.StabilityGlue);
			text += itemStatPerQuality(Localization.Get("item_weight", string.Empty), block2.blockMaterial.Mass.Value);
			if (block2.FuelValue > 0)
			{
				text += itemStatPerQuality(Localization.Get("xuiFuelValue", string.Empty), string.Format("{0}:{1}", block2.FuelValue / 60, block2.FuelValue % 60f));
			}
			if (block2.blockMaterial.ForgeCategory != null)
			{
				text += itemStatPerQuality(Localization.Get("item_forge_category", string.Empty), string.Format("{0}{1}", block2.blockMaterial.ForgeCategory.Substring(0, 1).ToUpper(), block2.blockMaterial.ForgeCategory.Substring(1)));
				if (block2.GetWeight() > 0)
				{
					text += itemStatPerQuality(Localization.Get("item_locking_weight", string.Empty), block2.GetWeight());
				}
			}
		}
		if (maxUseTimes > 0 && forId.RepairTools != null && forId.RepairTools.Length > 0)
		{
			if (forId.RepairTools.Length > 1)
			{
				text += Localization.Get("itemTooltipRepairWithMultiple", string.Empty);
			}
			else
			{
				text += Localization.Get("itemTooltipRepairWith", string.Empty);
			}
			for (int j = 0; j < forId.RepairTools.Length; j++)
			{
				text += string.Format("{0}{1}", (j > 0) ? ", " : string.Empty, Localization.Get(forId.RepairTools[j].Value, string.Empty));
			}
		}
		if (forId.RepairAmount != null)
		{
			if (forId.RepairAmount.Value > 0)
			{
				string text3 = text;
				string text4 = Localization.Get("item_repair_amount", string.Empty);
				int value = forId.RepairAmount.Value;
				text = text3 + itemStatPerQuality(text4, value.ToString());
			}
		}
		if (forId.HasParts)
		{
			text += Localization.Get("tooltipModifiers", string.Empty);
			for (int k = 0; k < this.itemStack.itemValue.Parts.Length; k++)
			{
				if (this.itemStack.itemValue.Parts[k] != null && ItemClass.GetForId(this.itemStack.itemValue.Parts[k].type).Attributes.Count > 0)
				{
					for (int l = 0; l < ItemClass.GetForId(this.itemStack.itemValue.Parts[k].type).Attributes.Count; l++)
					{
						AttributeBase attributeBase = ItemClass.GetForId(this.itemStack.itemValue.Parts[k].type).Attributes[l];
						if (!(attributeBase is AttributeDegradationMax))
						{
							if (!(attributeBase is AttributeEntityDamage) && !(attributeBase is AttributeBlockDamage))
							{
								text += attributeBase.GetInfoString(this.itemStack.itemValue);
							}
						}
					}
				}
			}
		}
		else if (forId.HasQuality)
		{
			string text5 = string.Empty;
			int num4 = 0;
			text5 += Localization.Get("tooltipModifiers", string.Empty);
			for (int m = 0; m < forId.Attributes.Count; m++)
			{
				if (!flag || (!(forId.Attributes[m] is AttributeEntityDamage) && !(forId.Attributes[m] is AttributeBlockDamage)))
				{
					num4++;
					text5 += forId.Attributes[m].GetInfoString(this.itemStack.itemValue);
				}
			}
			if (num4 > 0)
			{
				text += text5;
			}
		}
		else if (forId.GetQualityFromWeapon)
		{
			string text6 = string.Empty;
			int num5 = 0;
			text6 += Localization.Get("tooltipModifiers", string.Empty);
			for (int n = 0; n < forId.Attributes.Count; n++)
			{
				num5++;
				EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
				bool flag2 = false;
				if (localPlayer != null && localPlayer.inventory.holdingItem != null && localPlayer.inventory.holdingItem.Actions != null)
				{
					ItemActionAttack itemActionAttack2 = localPlayer.inventory.holdingItem.Actions[0] as ItemActionAttack;
					if (itemActionAttack2 != null && itemActionAttack2.MagazineItemNames != null && itemActionAttack2.MagazineItemNames.ToList<string>().Contains(forId.GetItemName()))
					{
						flag2 = true;
						if (forId.Attributes[n].GetType().Equals(typeof(AttributeEntityDamage)))
						{
							text6 += forId.Attributes[n].GetInfoStringMod(localPlayer.inventory.holdingItemItemValue, itemActionAttack2.GetDamageEntity(localPlayer.inventory.holdingItemItemValue, localPlayer));
						}
						else if (forId.Attributes[n].GetType().Equals(typeof(AttributeBlockDamage)))
						{
							text6 += forId.Attributes[n].GetInfoStringMod(localPlayer.inventory.holdingItemItemValue, itemActionAttack2.GetDamageBlock(localPlayer.inventory.holdingItemItemValue, localPlayer));
						}
					}
				}
				if (!flag2)
				{
					text6 += forId.Attributes[n].GetInfoRangeString();
				}
			}
			if (num5 > 0)
			{
				text += text6;
			}
		}
		EntityPlayer localPlayer2 = GameManager.Instance.World.GetLocalPlayer();
		if (localPlayer2 != null && localPlayer2.Skills != null)
		{
			Skill skill = localPlayer2.Skills.GetSkill(forId.Id, false);
			if (skill != null)
			{
				text += itemStatPerQuality(Localization.Get("tooltipMastered", string.Empty), skill.Level + skill.PercentThisLevel + " / " + skill.MaxLevel);
			}
		}
		this.desc = text;
		SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Content = text;
	}

	private string GetBuffInfo(ItemAction action)
	{
		if (action.BuffActions == null || action.BuffActions.CaseInsensitiveEmpty<MultiBuffClassAction>())
		{
			return string.Empty;
		}
		string text = string.Empty;
		foreach (MultiBuffClassAction multiBuffClassAction in action.BuffActions)
		{
			if (multiBuffClassAction.IsDebuffAction)
			{
				text += itemStatPerQuality(Localization.Get("xuiDebuff", string.Empty), multiBuffClassAction.Class.Name);
			}
			else
			{
				text += itemStatPerQuality(Localization.Get("xuiBuff", string.Empty), string.Format("{0} ({1}%)", multiBuffClassAction.Class.Name, (int)(multiBuffClassAction.Chance * 100f)));
			}
		}
		return text;
	}

	protected string getColoredItemStat(string _title, float _value)
	{
		if (_value > 0f)
		{
			return string.Format("{0} [00FF00]+{1:0.#}[-]\n", _title, _value);
		}
		if (_value < 0f)
		{
			return string.Format("{0} [FF0000]{1:0.#}[-]\n", _title, _value);
		}
		return string.Empty;
	}

	private static string itemStatPerQuality(string a, object b)
	{
		return string.Format("{0} [c0c0c0][{1}][-]\n", a, b);
	}

	public bool MoveItemToQuickTakeTarget()
	{
		return this.MoveItemToQuickTakeTarget(this.itemStack.count);
	}

	public bool MoveItemToQuickTakeTarget(int _itemCount)
	{
		int value = ItemClass.GetForId(this.itemStack.itemValue.type).Stacknumber.Value;
		int num = (_itemCount <= value) ? _itemCount : value;
		int num2 = this.itemStack.count - num;
		this.itemStack.count = num;
		this.updateItemStack();
		ItemStack itemStack = this.itemStack.Clone();
		if (!XUi.Instance.PlayerInventory.AddItem(itemStack, true))
		{
			if (!XUi.Instance.PlayerInventory.AddItem(itemStack, true))
			{
				GameManager.Instance.ShowTooltip(Localization.Get("ttInventoryToolbeltAndPackFull", string.Empty));
			}
			else
			{
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	public UILabel uilabelName;

	public UILabel uilabelCount;

	public UILabel uilabelId;

	public UISprite uiicon;

	public UISprite uihealth;

	public UISprite uihealthbackground;

	public UISprite uiBookKnown;

	public Transform myLastParent;

	private bool IsDraggingItem;

	private bool isPressThisFrame;

	private ItemStack itemStack;

	private string desc;

	private bool stackSplit;

	private Vector3 rightClickFirstPressPosition = Vector3.zero;
}
