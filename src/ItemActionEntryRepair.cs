/*
 * Lets the player repair the item in an inventory slot by spending repair kits through the
 * crafting queue. RefreshEnabled works out how many kits the item's wear calls for, and disables
 * the entry when the recipe is locked or no kit is owned, keeping the reason in state.
 * OnDisabledActivate then shows the tooltip that matches that reason. OnActivated repeats the kit
 * count, queues a repair recipe carrying a clone of the item, empties the slot and takes the kits
 * from the inventory. OnRepairTimeElapsed, attached to the slot's timer event, lowers the item's
 * wear by the repair amount once the timer runs out and unlocks the slot.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

// Entry used to repair items.

/// <summary>
/// Provides the action entry to repair an item.
/// </summary>
public class ItemActionEntryRepair : BaseItemActionEntry
{
	/// <summary>
	/// Reason the entry is disabled; OnDisabledActivate picks its tooltip from this value.
	/// </summary>
	private enum RepairState : int
	{
		Available = 0,
		RecipeLocked = 1,
		NotEnoughMaterials = 2,
	}

	/// <summary>
	/// Starts as Available, the default value 0; only RefreshEnabled sets the failure values.
	/// </summary>
	private ItemActionEntryRepair.RepairState state;

	/// <summary>
	/// Localized once in the constructor and shown by OnDisabledActivate.
	/// </summary>
	private string lockedTooltip;

	private string noMaterialsTooltip;

	public ItemActionEntryRepair(XUiController controller) : 
		base(controller, A.IT.CC(223927), A.IT.CC(223972), A.IT.CC(222301), A.IT.CC(222354))
	{
		this.lockedTooltip = Localization.Get(A.IT.CC(224015), string.Empty);
		this.noMaterialsTooltip = Localization.Get(A.IT.CC(224058), string.Empty);
	}

	// Process events when the controller is disabled.
	public override void OnDisabledActivate()
	{
		// Available has no case, so activating the entry in that state shows nothing.
		switch (this.state)
		{
		case ItemActionEntryRepair.RepairState.RecipeLocked:
			GameManager.Instance.ShowTooltip(this.lockedTooltip);
			break;
		case ItemActionEntryRepair.RepairState.NotEnoughMaterials:
			GameManager.Instance.ShowTooltip(this.noMaterialsTooltip);
			break;
		}
	}

	// Refresh the enabled state.
	public override void RefreshEnabled()
	{
		base.RefreshEnabled();
		// An empty or locked slot keeps whatever Enabled value the base refresh set, and its state
		// is not checked.
		if (((XUiC_ItemStack)base.ItemController).ItemStack.IsEmpty() || ((XUiC_ItemStack)base.ItemController).StackLock)
		{
			return;
		}
		ItemClass itemClass = ItemClass.GetForId(((XUiC_ItemStack)base.ItemController).ItemStack.itemValue.type);
		this.state = ItemActionEntryRepair.RepairState.Available;
		if (!XUiM_Recipes.GetRecipeIsUnlocked(itemClass.Name))
		{
			this.state = ItemActionEntryRepair.RepairState.RecipeLocked;
		}
		this.Enabled = (this.state == ItemActionEntryRepair.RepairState.Available);
		if (!this.Enabled)
		{
			// A disabled entry switches to another icon and skips the material check below.
			this.IconName = A.IT.CC(222213);
			return;
		}
		ItemStack itemStack = ((XUiC_ItemStack)base.ItemController).ItemStack;
		ItemValue itemValue = itemStack.itemValue;
		if (itemClass.RepairTools != null && itemClass.RepairTools.Length > 0)
		{
			ItemClass repairToolClass = ItemClass.GetItemClass(itemClass.RepairTools[0].Value);
			if (repairToolClass != null)
			{
				int useTimes = itemValue.UseTimes;
				// For items with parts, the most worn part sets the wear instead of the item's own
				// UseTimes; for example, parts at 30, 120 and null give 120.
				if (itemClass.HasParts)
				{
					int maxPartUseTimes = 0;
					for (int i = 0; i < itemValue.Parts.Length; i++)
					{
						if (itemValue.Parts[i] != null)
						{
							maxPartUseTimes = Mathf.Max(itemValue.Parts[i].UseTimes, maxPartUseTimes);
						}
					}
					useTimes = maxPartUseTimes;
				}
				// Kits needed rounds up, so a wear of 250 with a kit repair amount of 100 gives
				// 2.5 and then 3 kits.
				int toolsNeeded = Convert.ToInt32(Math.Ceiling((float)useTimes / (float)repairToolClass.RepairAmount.Value));
				int toolsUsed = Mathf.Min(XUi.Instance.PlayerInventory.GetItemCount(new ItemValue(repairToolClass.Id, false)), toolsNeeded);
				int repairAmount = toolsUsed * repairToolClass.RepairAmount.Value;
				// The kit count is capped by the kits owned: owning 2 of 3 gives a partial repair
				// of 200, and owning none gives 0 and marks NotEnoughMaterials.
				if (repairAmount <= 0)
				{
					this.state = ItemActionEntryRepair.RepairState.NotEnoughMaterials;
					this.Enabled = (this.state == ItemActionEntryRepair.RepairState.Available);
				}
			}
		}
	}

	// Process events when the controller is activated.
	public override void OnActivated()
	{
		ItemStack itemStack = ((XUiC_ItemStack)base.ItemController).ItemStack;
		ItemValue itemValue = itemStack.itemValue;
		ItemClass itemClass = ItemClass.GetForId(itemValue.type);
		// Items that list no repair tool do nothing.
		if (itemClass.RepairTools == null)
		{
			return;
		}
		if (itemClass.RepairTools.Length <= 0)
		{
			return;
		}
		ItemClass repairToolClass = ItemClass.GetItemClass(itemClass.RepairTools[0].Value);
		if (repairToolClass == null)
		{
			return;
		}
		// The same wear and kit count as RefreshEnabled, recomputed from the inventory at the
		// moment of the click.
		int useTimes = itemValue.UseTimes;
		if (itemClass.HasParts)
		{
			int maxPartUseTimes = 0;
			for (int i = 0; i < itemValue.Parts.Length; i++)
			{
				if (itemValue.Parts[i] != null)
				{
					maxPartUseTimes = Mathf.Max(itemValue.Parts[i].UseTimes, maxPartUseTimes);
				}
			}
			useTimes = maxPartUseTimes;
		}
		int toolsNeeded = Convert.ToInt32(Math.Ceiling((float)useTimes / (float)repairToolClass.RepairAmount.Value));
		int toolsUsed = Mathf.Min(XUi.Instance.PlayerInventory.GetItemCount(new ItemValue(repairToolClass.Id, false)), toolsNeeded);
		int repairAmount = toolsUsed * repairToolClass.RepairAmount.Value;
		// When the crafting window group is not found or the repair amount is 0, nothing is queued
		// and the slot is left as it is.
		XUiC_CraftingWindowGroup craftingWindowGroup = XUi.Instance.FindWindowGroupByName(A.IT.CC(223803)).GetChildByType<XUiC_CraftingWindowGroup>();
		if (craftingWindowGroup != null && repairAmount > 0)
		{
			Recipe recipe = new Recipe();
			recipe.count = 1;
			// Experience is 5 per kit, and time is the kit's RepairTime per kit, so 3 kits at 10
			// seconds take 30 seconds.
			recipe.craftExpGain = 5 * toolsUsed;
			recipe.ingredients.Add(new ItemStack(new ItemValue(repairToolClass.Id, false), toolsUsed));
			recipe.itemValueType = itemValue.type;
			recipe.craftingTime = repairToolClass.RepairTime.Value * toolsUsed;
			// The queue gets a clone of the item and the repair amount; if it refuses, the slot
			// and kits stay untouched and a tooltip and sound report it.
			if (!craftingWindowGroup.AddRepairItemToQueue(recipe, itemValue.Clone(), repairAmount))
			{
				this.ShowRepairFailed();
			}
			else
			{
				((XUiC_ItemStack)base.ItemController).TimeIntervalElapsedEvent -= this.OnRepairTimeElapsed;
				((XUiC_ItemStack)base.ItemController).TimeIntervalElapsedEvent += this.OnRepairTimeElapsed;
				((XUiC_ItemStack)base.ItemController).ItemStack = ItemStack.Empty.Clone();
				// Kits are removed only after the queue has accepted the recipe and the slot has
				// been emptied.
				XUi.Instance.PlayerInventory.RemoveItems(recipe.ingredients.ToArray(), 1);
			}
		}
	}

	// Stack elaped event.
	private void OnRepairTimeElapsed(float _time, XUiC_ItemStack _sender)
	{
		// Ticks with time still left are ignored; the repair is applied only when the remaining
		// time reaches zero.
		if (_time <= 0f)
		{
			ItemStack itemStack = _sender.ItemStack.Clone();
			// Wear drops by the repair amount but never below 0: 250 minus 200 leaves 50, and 50
			// minus 200 leaves 0.
			itemStack.itemValue.UseTimes = Mathf.Max(0, itemStack.itemValue.UseTimes - _sender.RepairAmount);
			_sender.ItemStack = itemStack;
			// The handler detaches itself so a later timer on this slot does not apply the repair
			// again, and then the slot is unlocked.
			_sender.TimeIntervalElapsedEvent -= this.OnRepairTimeElapsed;
			_sender.UnlockStack();
		}
	}

	// Shows the repair failure message.
	private void ShowRepairFailed()
	{
		string message = A.IT.CC(223867);
		// Uses the localized text when its key exists, otherwise the fallback string.
		if (Localization.dictionary.ContainsKey(A.IT.CC(223902)))
		{
			message = Localization.Get(A.IT.CC(223902), string.Empty);
		}
		GameManager.Instance.ShowTooltip(message);
		Audio.Manager.PlayInsidePlayerHead(A.IT.CC(109912));
	}
}
