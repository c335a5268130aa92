/// <summary>
/// Requirement met, while the owner quest is active, when the player's equipment reports wearing an
/// item of the type named by ID. SetupRequirement resolves that item and builds the localized
/// description. Clone copies only ID and Value, so a clone needs SetupRequirement again before it
/// is checked.
/// </summary>
public class RequirementWearing : BaseRequirement
{
	private ItemClass item;

	private ItemValue itemValue = ItemValue.None.Clone();

	public RequirementWearing()
	{
	}

	public override void SetupRequirement()
	{
		string arg = Localization.Get("ttRequireWearing", Localization.QuestPrefix);
		itemValue = ItemClass.GetItem(ID);
		item = ItemClass.GetItemClass(ID);
		Description = string.Format("{0} {1}", arg, item.localizedName);
	}

	public override bool CheckRequirement()
	{
		if (!OwnerQuest.Active)
		{
			return true;
		}
		return XUi.Instance.PlayerEquipment.IsItemInEquipmentSlot(itemValue);
	}

	public override BaseRequirement Clone()
	{
		RequirementWearing requirementWearing = new RequirementWearing();
		requirementWearing.ID = ID;
		requirementWearing.Value = Value;
		return requirementWearing;
	}
}
