/*
 * Shows one inventory item as a draggable NGUI widget and builds its tooltip text. Awake binds
 * child labels and sprites by child name, and SetItemStack stores a clone of the stack and redraws
 * it through updateItemStack. A press in OnPress starts a drag: the widget moves under the shared
 * drag root, remembers its old slot and splits the stack, and the rest stays in that slot through
 * the grid callbacks. stopDraggingItem undoes that shared state. On hover, CalculateStats turns
 * the item's class, block, actions, armor, parts and the player's skill into rich text for the
 * info popup. NGuiDragAndDropItemRoot.item is static and holds whichever item is being dragged.
 */
using System;
using System.Linq;
using UnityEngine;

public class NGuiDragAndDropItem : MonoBehaviour
{
	/// <summary>
	/// The name label defaults to this object's own UILabel, then direct children are matched by
	/// exact name. A match without the expected component leaves the field as it was. If two
	/// children share a name, the later one wins.
	/// </summary>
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
		// The book-known marker is looked up under the icon only, so it stays null when no icon
		// child was found.
		Transform bookKnownTransform = (!(this.uiicon != null)) ? null : this.uiicon.transform.Find("spriteBookKnown");
		if (bookKnownTransform != null)
		{
			if (bookKnownTransform.gameObject.GetComponent<UISprite>() != null)
			{
				this.uiBookKnown = bookKnownTransform.gameObject.GetComponent<UISprite>();
			}
		}
	}

	public ItemStack GetItemStack()
	{
		return this.itemStack;
	}

	/// <summary>
	/// Subtracts with no clamping, so the count can go below zero. The widget is stopped and
	/// destroyed only when it is the item being dragged. For example, dragging 5 and taking 5
	/// reaches 0, which clears the drag and destroys the widget, while a slot item at 0 stays.
	/// </summary>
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

	/// <summary>
	/// Stores a clone, so the count changes made while splitting or dragging never touch the
	/// caller's stack.
	/// </summary>
	public void SetItemStack(ItemStack _itemStack)
	{
		this.itemStack = _itemStack.Clone();
		this.updateItemStack();
	}

	/// <summary>
	/// Returns early on a null or empty stack or an unknown type id, and the widgets then keep
	/// whatever they showed before.
	/// </summary>
	public void updateItemStack()
	{
		if (this.itemStack == null || this.itemStack.IsEmpty())
		{
			return;
		}
		ItemClass itemClass = ItemClass.GetForId(this.itemStack.itemValue.type);
		if (itemClass == null)
		{
			return;
		}
		string itemName = itemClass.GetItemName();
		if (this.uilabelName)
		{
			// The name label is filled but hidden here; OnHover shows it. The UILocalize key is
			// set too, so a later re-localization uses the same key.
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
			// Types at or above Block.ItemsStartHere are shown minus that offset, so items number
			// from zero while block types show their raw id.
			int displayId = (this.itemStack.itemValue.type >= Block.ItemsStartHere) ? (this.itemStack.itemValue.type - Block.ItemsStartHere) : this.itemStack.itemValue.type;
			this.uilabelId.text = string.Format("({0})", displayId);
			this.uilabelId.depth = 6;
		}
		if (this.uilabelCount)
		{
			// Draw depth sets the layering: health 2, icon 3, count 4, name 5, id 6, book marker
			// 10. Higher depths draw on top. The count label is shown only for classes that can
			// stack.
			this.uilabelCount.gameObject.SetActive(itemClass.CanStack());
			this.uilabelCount.text = string.Empty + this.itemStack.count;
			this.uilabelCount.depth = 4;
		}
		if (this.uiicon)
		{
			this.uiicon.spriteName = itemClass.GetIconName();
			this.uiicon.depth = 3;
			this.uiicon.color = itemClass.GetIconTint();
		}
		if (this.uihealth)
		{
			// The bar and its background show only for items with a use limit. The fill is
			// remaining uses over the maximum: with MaxUseTimes 100 and UseTimes 25 it is 75/100 =
			// 0.75, and FastMin keeps it at or below 1.
			this.uihealth.gameObject.SetActive(this.itemStack.itemValue.MaxUseTimes > 0);
			this.uihealthbackground.gameObject.SetActive(this.itemStack.itemValue.MaxUseTimes > 0);
			this.uihealth.depth = 2;
			if (this.itemStack.itemValue.MaxUseTimes > 0)
			{
				float healthFraction = (float)(this.itemStack.itemValue.MaxUseTimes - this.itemStack.itemValue.UseTimes) / (float)this.itemStack.itemValue.MaxUseTimes;
				this.uihealth.fillAmount = Utils.FastMin(1f, healthFraction);
				this.uihealth.color = this.getHealthColor(healthFraction);
			}
		}
		if (this.uiBookKnown)
		{
			// The marker is lit only when the first learn-recipe action has none of its recipes
			// locked. The outer break stops after that first action, and items with no such action
			// keep the marker hidden.
			bool allRecipesKnown = false;
			for (int i = 0; i < itemClass.Actions.Length; i++)
			{
				ItemActionLearnRecipe itemActionLearnRecipe = itemClass.Actions[i] as ItemActionLearnRecipe;
				if (itemActionLearnRecipe != null)
				{
					allRecipesKnown = true;
					for (int j = 0; j < itemActionLearnRecipe.RecipesToLearn.Length; j++)
					{
						Recipe[] lockedRecipes = CraftingManager.GetLockedRecipes(itemActionLearnRecipe.RecipesToLearn[j]);
						if (lockedRecipes != null && lockedRecipes.Length > 0)
						{
							allRecipesKnown = false;
							break;
						}
					}
					break;
				}
			}
			this.uiBookKnown.gameObject.SetActive(allRecipesKnown);
			this.uiBookKnown.depth = 10;
		}
		// While dragging, the widget's own panel gets sortingOrder 10 so it draws above the grids.
		// The inequality check stops every refresh from reassigning it.
		UIPanel panel = base.GetComponent<UIPanel>();
		if (panel && this.IsDraggingItem)
		{
			if (panel.sortingOrder != 10)
			{
				panel.sortingOrder = 10;
				panel.depth = 4;
			}
		}
	}

	/// <summary>
	/// Items with quality, with parts, or that are a part take their quality color, and a quality
	/// of zero or less is treated as 0. All other items use yellow.
	/// </summary>
	protected Color getHealthColor(float _usePerc)
	{
		if (ItemClass.list[this.itemStack.itemValue.type].HasQuality || ItemClass.list[this.itemStack.itemValue.type].HasParts || ItemClass.list[this.itemStack.itemValue.type].Part != ItemClass.EnumParts.None)
		{
			int quality = 0;
			if (this.itemStack.itemValue.Quality > 0)
			{
				quality = this.itemStack.itemValue.Quality;
			}
			return QualityInfo.GetQualityColor(quality);
		}
		return Color.yellow;
	}

	/// <summary>
	/// Clears the guard at the end of each frame, so OnPress acts on at most one press per frame.
	/// </summary>
	protected void LateUpdate()
	{
		this.isPressThisFrame = false;
	}

	/// <summary>
	/// Asks the nearest parent UIGrid to reposition on its next update, so the slots close the gap.
	/// </summary>
	private void repositionGrid()
	{
		UIGrid uigrid = NGUITools.FindInParents<UIGrid>(base.gameObject);
		if (uigrid != null)
		{
			uigrid.repositionNow = true;
		}
	}

	/// <summary>
	/// Only a stack of the same type is merged. Whatever _count holds after CanStackPartly is the
	/// amount added, and the caller sees it through ref. A grid that ignores stack limits takes the
	/// full count. SetItemStack then re-clones the stack and redraws it.
	/// </summary>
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

	/// <summary>
	/// Does nothing when there is no GameManager. Otherwise the stack is spawned at the local
	/// player's position with the local player's id, and the widget is destroyed and the drag state
	/// cleared.
	/// </summary>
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

	/// <summary>
	/// Clears the global dragged item, turns off slot colliders, repositions the grid and tells the
	/// children they have a new parent. The flag is reset last.
	/// </summary>
	private void stopDraggingItem()
	{
		NGuiDragAndDropItemRoot.item = null;
		NGuiInvGrid.EnableSlotColliders(false);
		this.repositionGrid();
		base.BroadcastMessage("OnDraggedToNewParent", SendMessageOptions.DontRequireReceiver);
		this.IsDraggingItem = false;
	}

	/// <summary>
	/// During a drag the parent is the drag root, so the source slot is read from myLastParent. It
	/// returns null when there is no parent or the parent has no container.
	/// </summary>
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

	/// <summary>
	/// NGUI reports mouse buttons as negative touch ids: -1 left, -2 right, -3 middle. The popup is
	/// hidden first on every press event.
	/// </summary>
	protected void OnPress(bool isPressed)
	{
		SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.HideNow();
		NGuiDragAndDropContainer dragAndDropContainer = this.getDragAndDropContainer();
		if (dragAndDropContainer != null)
		{
			// Presses on quick-access slots are ignored while the held item's action is still
			// running.
			if (dragAndDropContainer.grid != null && GameManager.Instance != null && GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null && GameManager.Instance.World.GetLocalPlayer().inventory != null && dragAndDropContainer.grid is NGuiInvGridQuickAccess && GameManager.Instance.World.GetLocalPlayer().inventory.IsHoldingItemActionRunning())
			{
				return;
			}
		}
		if (!this.IsDraggingItem)
		{
			if (!UIContextMenuManager.IsContextMenuOpen())
			{
				// A plain right button records the press position on the way down and opens the
				// context menu at that spot on the way up. Both return, so no drag starts.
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
		// Only presses count, not releases. The middle button is ignored, and a second press in
		// the same frame is dropped.
		if (!isPressed || UICamera.currentTouchID == -3 || this.isPressThisFrame)
		{
			return;
		}
		this.isPressThisFrame = true;
		// Slots whose grid is locked or has dragging turned off ignore the press. An item outside
		// any container skips this check.
		if (dragAndDropContainer != null && (!dragAndDropContainer.grid.IsDragEnabled() || dragAndDropContainer.grid.IsLocked()))
		{
			return;
		}
		if (this.IsDraggingItem || UIContextMenuManager.IsContextMenuOpen())
		{
			return;
		}
		// Shift with the left button sends the whole stack to the quick-take target. The grid's
		// take sound plays if it has one, otherwise the widget's button sound.
		if (UICamera.currentTouchID == -1 && Input.GetKey(KeyCode.LeftShift))
		{
			this.MoveItemToQuickTakeTarget(this.itemStack.count);
			if (dragAndDropContainer != null && dragAndDropContainer.grid != null && dragAndDropContainer.grid.TakeSound != null)
			{
				NGUITools.PlaySound(dragAndDropContainer.grid.TakeSound);
				return;
			}
			UIButtonSound buttonSound;
			if ((buttonSound = base.transform.GetComponent<UIButtonSound>()) != null)
			{
				NGUITools.PlaySound(buttonSound.audioClip, buttonSound.volume, buttonSound.pitch);
			}
			return;
		}
		else
		{
			// Left button drags the full stack; Ctrl with right drags 1; Shift with right drags
			// half, rounded up, so 7 drags 4 and leaves 3. Any other press leaves dragCount at 0,
			// and the whole stack stays in the slot.
			int dragCount = 0;
			int count = this.itemStack.count;
			if (UICamera.currentTouchID == -1)
			{
				dragCount = count;
			}
			else if (Input.GetKey(KeyCode.LeftControl) && UICamera.currentTouchID == -2)
			{
				dragCount = 1;
			}
			else if (Input.GetKey(KeyCode.LeftShift) && UICamera.currentTouchID == -2)
			{
				if (count > 1)
				{
					dragCount = Mathf.CeilToInt(count / 2f);
				}
				else
				{
					dragCount = count;
				}
			}
			// The old parent is saved before the widget is moved under the drag root, so
			// getDragAndDropContainer can still find the source slot.
			this.IsDraggingItem = true;
			NGuiDragAndDropItemRoot.item = this;
			this.myLastParent = base.transform.parent;
			base.transform.parent = NGuiDragAndDropItemRoot.root;
			base.transform.BroadcastMessage("OnDraggedToNewParent", SendMessageOptions.DontRequireReceiver);
			this.itemStack.count = dragCount;
			this.updateItemStack();
			if (dragAndDropContainer != null)
			{
				// The grid is told the count left behind. A remainder above zero becomes a new
				// widget in the same slot and is reported as added; otherwise the slot is reported
				// as emptied.
				int leftCount = count - dragCount;
				dragAndDropContainer.grid.OnItemCountChanged(dragAndDropContainer.Index, leftCount);
				if (leftCount > 0)
				{
					ItemStack leftStack = new ItemStack(this.itemStack.itemValue, leftCount);
					NGuiDragAndDropItem slotItem = NGuiInvGrid.SetItemInSlot(dragAndDropContainer.grid, dragAndDropContainer.gameObject, leftStack);
					dragAndDropContainer.grid.OnItemAdded(dragAndDropContainer.Index, leftStack);
				}
				else
				{
					dragAndDropContainer.grid.OnItemRemoved(dragAndDropContainer.Index);
				}
			}
			// Slot colliders turn on so slots can take the drop. This widget's own collider turns
			// off so it does not catch clicks while it is under the cursor.
			NGuiInvGrid.EnableSlotColliders(true);
			base.GetComponent<Collider>().enabled = false;
			return;
		}
	}

	/// <summary>
	/// Starts a drag with the stack as given, with no clone, no split and no grid callbacks. It
	/// does nothing if a drag is already running.
	/// </summary>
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

	/// <summary>
	/// Hovering shows the name label and, only where the grid sets IsShowItemId, the id label. The
	/// icon moves from z -1 to -2 while hovered.
	/// </summary>
	protected void OnHover(bool isOver)
	{
		if (this.uilabelName)
		{
			this.uilabelName.gameObject.SetActive(isOver);
		}
		if (this.uilabelId && base.transform.parent != null)
		{
			NGuiDragAndDropContainer container = base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
			this.uilabelId.gameObject.SetActive(isOver && container != null && container.grid != null && container.grid.IsShowItemId);
		}
		if (this.uiicon)
		{
			this.uiicon.transform.localPosition = new Vector3(this.uiicon.transform.localPosition.x, this.uiicon.transform.localPosition.y, isOver ? -2 : -1);
		}
		// The header is the localized name, wrapped in the quality-level format for items with
		// quality. Crafting-grid items get the header alone. With no parent, hovering in shows no
		// popup.
		if (isOver)
		{
			string header = Localization.Get(this.uilabelName.text, string.Empty);
			if (this.itemStack != null && this.itemStack.itemValue != null && this.itemStack.itemValue.HasQuality)
			{
				header = string.Format(QualityInfo.GetQualityLevelName(this.itemStack.itemValue.Quality, false), header);
			}
			if (base.transform != null && base.transform.parent != null)
			{
				NGuiDragAndDropContainer container = base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
				if (container != null && NGuiInvGridCrafting.Instance != null && container.grid == NGuiInvGridCrafting.Instance)
				{
					SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Show(header, string.Empty);
					return;
				}
				SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Show(header, this.GetItemInfo());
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

	/// <summary>
	/// Rebuilds the description on every call instead of reusing desc.
	/// </summary>
	public string GetItemInfo()
	{
		this.CalculateStats();
		return this.desc;
	}

	/// <summary>
	/// Adds the description sections in a fixed order, and each formatStat line ends with a
	/// newline. The result goes both into desc and into the popup's content; an unknown class
	/// writes an empty string to both.
	/// </summary>
	protected void CalculateStats()
	{
		string description = string.Empty;
		ItemClass itemClass = ItemClass.GetForId(this.itemStack.itemValue.type);
		if (itemClass == null)
		{
			this.desc = description;
			SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Content = description;
			return;
		}
		if (this.itemStack.itemValue.HasQuality)
		{
			description += formatStat(Localization.Get("tooltipQuality", string.Empty), this.itemStack.itemValue.Quality);
		}
		if (itemClass.IsBlock())
		{
			Block block = Block.list[this.itemStack.itemValue.ToBlockValue().type];
			description += formatStat(Localization.Get("xuiSearchable", string.Empty), string.Join(",", block.GroupNames));
		}
		else
		{
			description += formatStat(Localization.Get("xuiSearchable", string.Empty), string.Join(",", itemClass.Groups));
		}
		// durabilityFraction stays 1 for items with no use limit and scales the damage below. With
		// max 100 and 40 used, it is 0.6 and the status reads "60 / 100".
		int maxUseTimes = this.itemStack.itemValue.MaxUseTimes;
		float durabilityFraction = 1f;
		if (maxUseTimes > 0)
		{
			durabilityFraction = ((float)maxUseTimes - (float)this.itemStack.itemValue.UseTimes) / (float)maxUseTimes;
			description += formatStat(Localization.Get("tooltipStatus", string.Empty), string.Format("{0} / {1}", maxUseTimes - this.itemStack.itemValue.UseTimes, maxUseTimes));
		}
		bool isWeapon = false;
		// Actions[0] and Actions[1] are read directly, so Actions needs at least two entries. The
		// first attack action among them is used.
		if (itemClass.Actions[0] != null || itemClass.Actions[1] != null)
		{
			ItemActionAttack itemActionAttack = itemClass.Actions[0] as ItemActionAttack;
			if (itemActionAttack == null)
			{
				itemActionAttack = (itemClass.Actions[1] as ItemActionAttack);
			}
			if (itemActionAttack != null)
			{
				float difficultyDamageScale = 0f;
				int difficulty = GameStats.GetInt(EnumGameStats.Difficulty);
				// Difficulty 0 to 5 maps to a scale from 0.5 to 2.5, and any other value gives 1.
				// At difficulty 3, entity damage 20 at durability 0.6 shows 20 × 1.5 × 0.6 = "18".
				// Block damage is scaled by durability only.
				switch (difficulty)
				{
				case 0:
					difficultyDamageScale = 0.5f;
					break;
				case 1:
					difficultyDamageScale = 0.75f;
					break;
				case 2:
					difficultyDamageScale = 1f;
					break;
				case 3:
					difficultyDamageScale = 1.5f;
					break;
				case 4:
					difficultyDamageScale = 2f;
					break;
				case 5:
					difficultyDamageScale = 2.5f;
					break;
				default:
					difficultyDamageScale = 1f;
					break;
				}
				isWeapon = true;
				// Items flagged GetQualityFromWeapon skip these damage lines; their damage
				// attributes are shown in the modifier section at the end.
				if (!itemClass.GetQualityFromWeapon)
				{
					description += formatStat(Localization.Get("itemTooltipItemDamageToEntities", string.Empty), (itemActionAttack.GetDamageEntity(this.itemStack.itemValue, GameManager.Instance.World.GetLocalPlayer()) * difficultyDamageScale * durabilityFraction).ToString("0.#"));
					description += formatStat(Localization.Get("itemTooltipItemDamageToBlocks", string.Empty), (itemActionAttack.GetDamageBlock(this.itemStack.itemValue, GameManager.Instance.World.GetLocalPlayer()) * durabilityFraction).ToString("0.#"));
				}
				description += this.GetBuffInfo(itemActionAttack);
			}
		}
		// Eat stats are listed only for items without quality. getColoredItemStat leaves out zero
		// values. Gas gain is negated, so a gain shows red as sickness.
		if (itemClass.Actions[1] != null)
		{
			ItemActionEat itemActionEat = itemClass.Actions[1] as ItemActionEat;
			if (itemActionEat != null)
			{
				if (!itemClass.HasQuality)
				{
					description += this.getColoredItemStat(Localization.Get("tooltipEatHealth", string.Empty), itemActionEat.GainHealth);
					description += this.getColoredItemStat(Localization.Get("tooltipEatStamina", string.Empty), itemActionEat.GainStamina);
					description += this.getColoredItemStat(Localization.Get("tooltipEatFood", string.Empty), itemActionEat.GainFood);
					description += this.getColoredItemStat(Localization.Get("tooltipEatWater", string.Empty), itemActionEat.GainWater);
					description += this.getColoredItemStat(Localization.Get("xuiSickness", string.Empty), -itemActionEat.GainGas);
					description += this.getColoredItemStat(Localization.Get("tooltipEatWellness", string.Empty), itemActionEat.GainWellness);
				}
				if (itemClass.Smell != null)
				{
					description += formatStat(Localization.Get("tooltipEatSmellRange", string.Empty), itemClass.Smell.range);
					description += formatStat(Localization.Get("tooltipEatSmellStrength", string.Empty), itemClass.Smell.strength);
					description += formatStat(Localization.Get("tooltipEatSmellRangeBelt", string.Empty), itemClass.Smell.beltRange);
					description += formatStat(Localization.Get("tooltipEatSmellStrengthBelt", string.Empty), itemClass.Smell.beltStrength);
				}
				description += this.GetBuffInfo(itemActionEat);
			}
			ItemActionRepair itemActionRepair = itemClass.Actions[1] as ItemActionRepair;
			if (itemActionRepair != null)
			{
				description += formatStat(Localization.Get("tooltipRepairAmount", string.Empty), itemActionRepair.GetRepairAmount());
			}
			ItemActionLearnRecipe itemActionLearnRecipe = itemClass.Actions[1] as ItemActionLearnRecipe;
			if (itemActionLearnRecipe != null)
			{
				description += formatStat(Localization.Get("tooltipRecipeTitle", string.Empty), itemActionLearnRecipe.Title);
				description += formatStat(Localization.Get("tooltipRecipeDescription", string.Empty), itemActionLearnRecipe.Description);
			}
		}
		if (itemClass.Armor != null)
		{
			description += formatStat(Localization.Get("xuiRecipeLocation", string.Empty), itemClass.EquipSlot.ToString());
			// One line per armor type, showing absorption as a percent with one decimal, so 0.125
			// shows as "12.5%".
			for (int i = 0; i < (int)EnumArmorTypes.Count; i++)
			{
				string defenseLabel = string.Format("{0} {1}", ((EnumArmorTypes)i).ToString(), Localization.Get("xuiDefense", string.Empty));
				float defensePercent = Equipment.CalcAbsorbtion(this.itemStack.itemValue, Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i), EnumArmorDamageModifier.ItemDegradation) * 100f;
				description += formatStat(defenseLabel, defensePercent.ToString("0.0'%'"));
			}
		}
		if (itemClass.FuelValue != null && itemClass.FuelValue.Value > 0)
		{
			// Fuel value is shown as its quotient and remainder by 60, joined by a colon.
			description += formatStat(Localization.Get("xuiFuelValue", string.Empty), string.Format("{0}:{1}", itemClass.FuelValue.Value / 60, itemClass.FuelValue.Value % 60f));
		}
		if (itemClass.IsBlock())
		{
			Block block = Block.list[this.itemStack.itemValue.ToBlockValue().type];
			if (block.GetHardness() > 0f)
			{
				// Durability is the block's hardness times the world's block durability modifier,
				// and it is shown only when hardness is positive.
				description += formatStat(Localization.Get("item_durability", string.Empty), block.GetHardness() * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier));
			}
			description += formatStat(Localization.Get("item_stability", string.Empty), block.blockMaterial.StabilityGlue);
			description += formatStat(Localization.Get("item_weight", string.Empty), block.blockMaterial.Mass.Value);
			if (block.FuelValue > 0)
			{
				description += formatStat(Localization.Get("xuiFuelValue", string.Empty), string.Format("{0}:{1}", block.FuelValue / 60, block.FuelValue % 60f));
			}
			if (block.blockMaterial.ForgeCategory != null)
			{
				// Upper-cases only the first character, so "metal" becomes "Metal". This needs a
				// non-empty category.
				description += formatStat(Localization.Get("item_forge_category", string.Empty), string.Format("{0}{1}", block.blockMaterial.ForgeCategory.Substring(0, 1).ToUpper(), block.blockMaterial.ForgeCategory.Substring(1)));
				if (block.GetWeight() > 0)
				{
					description += formatStat(Localization.Get("item_locking_weight", string.Empty), block.GetWeight());
				}
			}
		}
		// Listed only for items with a use limit. The localized heading is followed by the tool
		// names joined with ", ", with no newline added.
		if (maxUseTimes > 0 && itemClass.RepairTools != null && itemClass.RepairTools.Length > 0)
		{
			if (itemClass.RepairTools.Length > 1)
			{
				description += Localization.Get("itemTooltipRepairWithMultiple", string.Empty);
			}
			else
			{
				description += Localization.Get("itemTooltipRepairWith", string.Empty);
			}
			for (int j = 0; j < itemClass.RepairTools.Length; j++)
			{
				description += string.Format("{0}{1}", (j > 0) ? ", " : string.Empty, Localization.Get(itemClass.RepairTools[j].Value, string.Empty));
			}
		}
		if (itemClass.RepairAmount != null)
		{
			if (itemClass.RepairAmount.Value > 0)
			{
				description += formatStat(Localization.Get("item_repair_amount", string.Empty), itemClass.RepairAmount.Value.ToString());
			}
		}
		// For each non-null part, every attribute is listed except degradation max and entity or
		// block damage. The heading is added even if no attribute follows.
		if (itemClass.HasParts)
		{
			description += Localization.Get("tooltipModifiers", string.Empty);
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
								description += attributeBase.GetInfoString(this.itemStack.itemValue);
							}
						}
					}
				}
			}
		}
		else if (itemClass.HasQuality)
		{
			// The heading is emitted only if at least one attribute is listed. For weapons the
			// damage attributes are left out, since the damage lines above already show them.
			string modifierText = string.Empty;
			int modifierCount = 0;
			modifierText += Localization.Get("tooltipModifiers", string.Empty);
			for (int m = 0; m < itemClass.Attributes.Count; m++)
			{
				if (!isWeapon || (!(itemClass.Attributes[m] is AttributeEntityDamage) && !(itemClass.Attributes[m] is AttributeBlockDamage)))
				{
					modifierCount++;
					modifierText += itemClass.Attributes[m].GetInfoString(this.itemStack.itemValue);
				}
			}
			if (modifierCount > 0)
			{
				description += modifierText;
			}
		}
		else if (itemClass.GetQualityFromWeapon)
		{
			string modifierText = string.Empty;
			int modifierCount = 0;
			modifierText += Localization.Get("tooltipModifiers", string.Empty);
			// When the held weapon's magazine list names this item, damage attributes are shown as
			// changes to the held weapon's damage, and its other attributes add no text. Otherwise
			// each attribute shows its range. modifierCount counts every attribute, so any
			// attribute brings the heading.
			for (int n = 0; n < itemClass.Attributes.Count; n++)
			{
				modifierCount++;
				EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
				bool isAmmoForHeldWeapon = false;
				if (localPlayer != null && localPlayer.inventory.holdingItem != null && localPlayer.inventory.holdingItem.Actions != null)
				{
					ItemActionAttack heldItemAttack = localPlayer.inventory.holdingItem.Actions[0] as ItemActionAttack;
					if (heldItemAttack != null && heldItemAttack.MagazineItemNames != null && heldItemAttack.MagazineItemNames.ToList<string>().Contains(itemClass.GetItemName()))
					{
						isAmmoForHeldWeapon = true;
						if (itemClass.Attributes[n].GetType().Equals(typeof(AttributeEntityDamage)))
						{
							modifierText += itemClass.Attributes[n].GetInfoStringMod(localPlayer.inventory.holdingItemItemValue, heldItemAttack.GetDamageEntity(localPlayer.inventory.holdingItemItemValue, localPlayer));
						}
						else if (itemClass.Attributes[n].GetType().Equals(typeof(AttributeBlockDamage)))
						{
							modifierText += itemClass.Attributes[n].GetInfoStringMod(localPlayer.inventory.holdingItemItemValue, heldItemAttack.GetDamageBlock(localPlayer.inventory.holdingItemItemValue, localPlayer));
						}
					}
				}
				if (!isAmmoForHeldWeapon)
				{
					modifierText += itemClass.Attributes[n].GetInfoRangeString();
				}
			}
			if (modifierCount > 0)
			{
				description += modifierText;
			}
		}
		EntityPlayer player = GameManager.Instance.World.GetLocalPlayer();
		if (player != null && player.Skills != null)
		{
			// The skill is looked up by the item class id. Mastery is shown only when the local
			// player has that skill.
			Skill skill = player.Skills.GetSkill(itemClass.Id, false);
			if (skill != null)
			{
				description += formatStat(Localization.Get("tooltipMastered", string.Empty), skill.Level + skill.PercentThisLevel + " / " + skill.MaxLevel);
			}
		}
		this.desc = description;
		SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.Content = description;
	}

	/// <summary>
	/// Debuffs show only their name. Buffs add their chance as a whole percent, truncated, so a
	/// chance of 0.255 shows as "25%".
	/// </summary>
	private string GetBuffInfo(ItemAction action)
	{
		if (action.BuffActions == null || action.BuffActions.CaseInsensitiveEmpty<MultiBuffClassAction>())
		{
			return string.Empty;
		}
		string buffInfo = string.Empty;
		foreach (MultiBuffClassAction multiBuffClassAction in action.BuffActions)
		{
			if (multiBuffClassAction.IsDebuffAction)
			{
				buffInfo += formatStat(Localization.Get("xuiDebuff", string.Empty), multiBuffClassAction.Class.Name);
			}
			else
			{
				buffInfo += formatStat(Localization.Get("xuiBuff", string.Empty), string.Format("{0} ({1}%)", multiBuffClassAction.Class.Name, (int)(multiBuffClassAction.Chance * 100f)));
			}
		}
		return buffInfo;
	}

	/// <summary>
	/// Uses NGUI color tags: green with a plus sign for gains, red for losses, and an empty string
	/// for zero.
	/// </summary>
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

	/// <summary>
	/// Every stat line has the same form: the title, then the value in grey brackets, then a
	/// newline.
	/// </summary>
	private static string formatStat(string _title, object _value)
	{
		return string.Format("{0} [c0c0c0][{1}][-]\n", _title, _value);
	}

	public bool MoveItemToQuickTakeTarget()
	{
		return this.MoveItemToQuickTakeTarget(this.itemStack.count);
	}

	/// <summary>
	/// The move is capped at the class stack limit, so asking for 150 with a limit of 100 moves
	/// 100. The widget's count is set to that amount before a clone goes to the player inventory.
	/// The add is tried twice before the full-inventory tooltip appears, and it returns true once
	/// either try succeeds.
	/// </summary>
	public bool MoveItemToQuickTakeTarget(int _itemCount)
	{
		int stackLimit = ItemClass.GetForId(this.itemStack.itemValue.type).Stacknumber.Value;
		int moveCount = (_itemCount <= stackLimit) ? _itemCount : stackLimit;
		int remainingCount = this.itemStack.count - moveCount;
		this.itemStack.count = moveCount;
		this.updateItemStack();
		ItemStack stackToMove = this.itemStack.Clone();
		if (!XUi.Instance.PlayerInventory.AddItem(stackToMove, true))
		{
			if (!XUi.Instance.PlayerInventory.AddItem(stackToMove, true))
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

	/// <summary>
	/// The slot transform the item came from. getDragAndDropContainer reads it while a drag is
	/// running.
	/// </summary>
	public Transform myLastParent;

	private bool IsDraggingItem;

	/// <summary>
	/// Set by the first press in a frame and cleared in LateUpdate.
	/// </summary>
	private bool isPressThisFrame;

	/// <summary>
	/// The widget's own copy of the stack; during a drag its count is the dragged amount.
	/// </summary>
	private ItemStack itemStack;

	/// <summary>
	/// The last text built by CalculateStats.
	/// </summary>
	private string desc;

	private bool stackSplit;

	/// <summary>
	/// Where the right button went down; the context menu opens there on release.
	/// </summary>
	private Vector3 rightClickFirstPressPosition = Vector3.zero;
}
