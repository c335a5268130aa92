/*
 * Requirement met when the item type in the player's selected toolbelt slot equals the item named
 * by ID; an empty or null ID resolves to the bare-hand item instead.
 */
using UnityEngine;

public class RequirementHolding : BaseRequirement
{
	private ItemClass item;

	private ItemValue itemValue = ItemValue.None.Clone();

	public RequirementHolding()
	{
	}

	public override void SetupRequirement()
	{
		string arg = Localization.Get("ttRequireHolding", Localization.QuestPrefix);
		// This condition is true when ID is empty or null, so both itemValue and item fall back to
		// the toolbelt's bare-hand entries.
		itemValue = ((!(ID != string.Empty) || ID == null) ? XUi.Instance.PlayerInventory.Toolbelt.GetBareHandItemValue() : ItemClass.GetItem(ID));
		item = ((!(ID != string.Empty) || ID == null) ? XUi.Instance.PlayerInventory.Toolbelt.GetBareHandItem() : ItemClass.GetItemClass(ID));
		if (ID == string.Empty || ID == null)
		{
			Description = "Hold Anything...this Is Probably a Bug";
		}
		else
		{
			Description = string.Format("{0} {1}", arg, item.localizedName);
		}
	}

	public override bool CheckRequirement()
	{
		if (!OwnerQuest.Active)
		{
			return true;
		}
		// Only the item type is compared. Until SetupRequirement runs, itemValue is a copy of
		// ItemValue.None, so the comparison is made against that type.
		return XUi.Instance.PlayerInventory.Toolbelt.holdingItemStack.itemValue.type == itemValue.type;
	}

	public override BaseRequirement Clone()
	{
		RequirementHolding requirementHolding = new RequirementHolding();
		requirementHolding.ID = ID;
		requirementHolding.Value = Value;
		return requirementHolding;
	}
}
