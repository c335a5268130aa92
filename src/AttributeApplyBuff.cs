/*
 * An item attribute that gives the buff named by its first parameter to what the item hits; its
 * value (by quality) is the chance.
 */
public class AttributeApplyBuff : AttributeBase
{
	public MultiBuffClassAction GetVal(ItemValue _itemValue)
	{
		MultiBuffClassAction action = MultiBuffClassAction.NewAction(this.param1);
		action.Chance = this.GetValue(_itemValue);
		return action;
	}
}
