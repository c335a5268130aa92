/*
 * A repair tool; Repair_amount is how much it mends per use.
 */
public class ItemActionRepair : ItemAction
{
	private int repairAmount;

	public override void ReadFrom(DynamicProperties _props)
	{
		base.ReadFrom(_props);
		this.repairAmount = _props.GetInt("Repair_amount", 0);
	}

	public int GetRepairAmount()
	{
		return this.repairAmount;
	}
}
