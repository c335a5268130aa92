/*
 * Merges two tool items of the same type into a previewed result. Two input slots and a take-only
 * output slot are all marked as Merge slots. Any change to an input recomputes the preview, which
 * repairs and may raise the quality of the better item. When the player takes the output and that
 * slot becomes empty, both inputs are cleared and the stored experience goes to the item type's
 * skill. OpenMergeGrid points at the open grid between OnOpen and OnClose, and MergeItem fills the
 * inputs from outside.
 */
using System;
using UnityEngine;

public class XUiC_CombineGrid : XUiC_ItemStackGrid
{
	private XUiC_RequiredItemStack input0;

	private XUiC_RequiredItemStack input1;

	private XUiC_RequiredItemStack output;

	public static XUiC_CombineGrid OpenMergeGrid;

	private ItemStack output_Item;

	private float output_Exp;

	public override void Init()
	{
		base.Init();
		XUiController[] childrenByType = base.GetChildrenByType<XUiC_ItemStack>(null);
		// Only exactly three XUiC_ItemStack children are wired, in the order input, input, output;
		// any other count leaves every slot field null.
		if (childrenByType.Length == 3)
		{
			this.input0 = (XUiC_RequiredItemStack)childrenByType[0];
			this.input1 = (XUiC_RequiredItemStack)childrenByType[1];
			this.output = (XUiC_RequiredItemStack)childrenByType[2];
			this.input0.StackLocation = XUiC_ItemStack.StackLocationTypes.Merge;
			this.input1.StackLocation = XUiC_ItemStack.StackLocationTypes.Merge;
			this.output.StackLocation = XUiC_ItemStack.StackLocationTypes.Merge;
			this.input1.RequiredType = (this.input0.RequiredType = (this.output.RequiredType = XUiC_RequiredItemStack.RequiredTypes.Tool));
			this.input0.SlotChangedEvent += this.XUiC_CombineGrid_SlotChangedEvent;
			this.input1.SlotChangedEvent += this.XUiC_CombineGrid_SlotChangedEvent;
			this.output.HiddenLock = true;
			// The output uses a separate handler, because emptying the output means the result was
			// taken.
			this.output.SlotChangedEvent += this.XUiC_Grid_SlotChangedEvent;
			this.output.TakeOnly = true;
			this.input0.FailedSwap += this.XUiC_CombineGrid_FailedSwap;
			this.input1.FailedSwap += this.XUiC_CombineGrid_FailedSwap;
		}
	}

	private void XUiC_CombineGrid_FailedSwap(ItemStack _swapItem)
	{
		ItemClass itemClass = ItemClass.GetForId(_swapItem.itemValue.type);
		// The tooltip only covers items without quality or with parts, the same items MergeItem
		// refuses.
		if (!_swapItem.itemValue.HasQuality || itemClass.HasParts)
		{
			GameManager.Instance.ShowTooltip(Localization.Get("xuiitemCombinelimit", string.Empty));
		}
	}

	private void XUiC_Grid_SlotChangedEvent(int _slotNumber, ItemStack _slotItem)
	{
		if (_slotItem.IsEmpty())
		{
			this.input0.ItemStack = ItemStack.Empty.Clone();
			this.input1.ItemStack = ItemStack.Empty.Clone();
			// output_Item is reset after the award, so the experience for one preview is granted
			// once.
			if (this.output_Item != null)
			{
				Skill skill = XUiM_Player.GetPlayer().Skills.GetSkill(this.output_Item.itemValue.type, true);
				skill.AddExperience((int)this.output_Exp, true, -1, true);
				this.output_Item = null;
			}
		}
	}

	private void XUiC_CombineGrid_SlotChangedEvent(int _slotNumber, ItemStack _slotItem)
	{
		if (this.input0.ItemStack.IsEmpty() || this.input1.ItemStack.IsEmpty() || this.input0.ItemStack.itemValue.type != this.input1.ItemStack.itemValue.type)
		{
			// The output handler is detached while the preview is cleared, so clearing it does not
			// look like the player taking the result and wipe the inputs.
			this.output.SlotChangedEvent -= this.XUiC_Grid_SlotChangedEvent;
			this.output.ItemStack = ItemStack.Empty.Clone();
			this.output.HiddenLock = true;
			this.output.SlotChangedEvent += this.XUiC_Grid_SlotChangedEvent;
			return;
		}
		if (this.input0.ItemStack.itemValue.type == this.input1.ItemStack.itemValue.type)
		{
			ItemStack kept;
			ItemStack consumable;
			bool repaired = false;
			bool qualityRaised = false;
			// The kept item is the one with higher quality; on equal quality it is the one with
			// fewer UseTimes, and on a full tie it is input1.
			if (this.input0.ItemStack.itemValue.Quality > this.input1.ItemStack.itemValue.Quality)
			{
				kept = this.input0.ItemStack;
				consumable = this.input1.ItemStack;
			}
			else if (this.input1.ItemStack.itemValue.Quality > this.input0.ItemStack.itemValue.Quality)
			{
				kept = this.input1.ItemStack;
				consumable = this.input0.ItemStack;
			}
			else if (this.input0.ItemStack.itemValue.UseTimes < this.input1.ItemStack.itemValue.UseTimes)
			{
				kept = this.input0.ItemStack;
				consumable = this.input1.ItemStack;
			}
			else
			{
				kept = this.input1.ItemStack;
				consumable = this.input0.ItemStack;
			}
			// The preview is a clone, so the input stacks stay unchanged until the result is
			// taken.
			ItemStack itemStack = kept.Clone();
			this.output_Exp = 0f;
			int repairedUses = 0;
			if (kept.itemValue.UseTimes != 0)
			{
				// Repair moves the consumable's remaining uses onto the kept item's wear. With
				// consumable Max 100 and Used 30, there are 70 left; kept UseTimes 40 gives repairedUses
				// 40, so wear drops to 0 and experience is 100/60, about 1.67.
				int usesLeft = consumable.itemValue.MaxUseTimes - consumable.itemValue.UseTimes;
				repairedUses = Mathf.Min(usesLeft, itemStack.itemValue.UseTimes);
				itemStack.itemValue.UseTimes -= repairedUses;
				this.output_Exp += (float)itemStack.itemValue.MaxUseTimes / (float)(itemStack.itemValue.MaxUseTimes - repairedUses);
				repaired = true;
			}
			// Quality rises only if the consumable still has uses left after the repair. In the
			// example, 30 + 40 = 70 < 100, and consumable quality 300 gives 300 * 0.7 * 0.05 =
			// 10.5, so quality rises by 10 (at least 1, capped at cItemMaxQuality). Experience is
			// multiplied by the untruncated 10.5, so with no repair it stays 0.
			if (consumable.itemValue.UseTimes + repairedUses < consumable.itemValue.MaxUseTimes && kept.itemValue.Quality < Constants.cItemMaxQuality)
			{
				float usesLeftFraction = (float)(consumable.itemValue.MaxUseTimes - consumable.itemValue.UseTimes) / (float)consumable.itemValue.MaxUseTimes;
				float qualityGain = Math.Max(1f, (float)consumable.itemValue.Quality * usesLeftFraction * 0.05f);
				itemStack.itemValue.Quality += (int)qualityGain;
				if (itemStack.itemValue.Quality > Constants.cItemMaxQuality)
				{
					itemStack.itemValue.Quality = Constants.cItemMaxQuality;
				}
				this.output_Exp *= qualityGain;
				qualityRaised = true;
			}
			// The preview is published and unlocked only when a repair or a quality raise applies.
			if (repaired || qualityRaised)
			{
				this.output.ItemStack = itemStack;
				this.output.HiddenLock = false;
				this.output_Item = itemStack;
			}
			else
			{
				this.output.SlotChangedEvent -= this.XUiC_Grid_SlotChangedEvent;
				this.output.ItemStack = ItemStack.Empty.Clone();
				this.output.HiddenLock = true;
				this.output.SlotChangedEvent += this.XUiC_Grid_SlotChangedEvent;
				this.output_Item = null;
			}
		}
	}

	public override void OnOpen()
	{
		if (base.ViewComponent != null && !base.ViewComponent.IsVisible)
		{
			base.ViewComponent.OnOpen();
			base.ViewComponent.IsVisible = true;
		}
		// The shared item info window is attached to all three slots, and all slots start empty on
		// every open.
		XUiC_ItemInfoWindow childByType = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
		this.input0.InfoWindow = childByType;
		this.input1.InfoWindow = childByType;
		this.output.InfoWindow = childByType;
		this.IsDirty = true;
		this.input0.ItemStack = ItemStack.Empty.Clone();
		this.input1.ItemStack = ItemStack.Empty.Clone();
		this.output.ItemStack = ItemStack.Empty.Clone();
		XUiC_CombineGrid.OpenMergeGrid = this;
	}

	public override void OnClose()
	{
		if (base.ViewComponent != null && base.ViewComponent.IsVisible)
		{
			base.ViewComponent.OnClose();
			base.ViewComponent.IsVisible = false;
		}
		this.IsDirty = true;
		XUiM_PlayerInventory playerInventory = XUi.Instance.PlayerInventory;
		// Only the inputs go back to the inventory; the output is just a preview derived from
		// them.
		if (!this.input0.ItemStack.IsEmpty())
		{
			playerInventory.AddItem(this.input0.ItemStack, true);
		}
		if (!this.input1.ItemStack.IsEmpty())
		{
			playerInventory.AddItem(this.input1.ItemStack, true);
		}
		XUiC_CombineGrid.OpenMergeGrid = null;
	}

	internal bool MergeItem(ItemClass _itemClass, ItemStack _itemStack)
	{
		bool result = false;
		// Fills input0 first, then input1, and accepts only items with quality and without parts;
		// it returns false when both inputs are full or the item is refused.
		if (this.input0.ItemStack.IsEmpty())
		{
			if (_itemClass.HasQuality && !_itemClass.HasParts)
			{
				this.input0.ItemStack = _itemStack;
				result = true;
			}
		}
		else if (this.input1.ItemStack.IsEmpty() && _itemClass.HasQuality && !_itemClass.HasParts)
		{
			this.input1.ItemStack = _itemStack;
			result = true;
		}
		return result;
	}
}
