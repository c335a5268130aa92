/*
 * The data of an attack while held: what its hits did so far.
 */
public class ItemActionAttackData : ItemActionData
{
	public ItemActionAttack.AttackHitInfo attackDetails = new ItemActionAttack.AttackHitInfo();

	public ItemActionAttackData(ItemInventoryData _invData, int _indexInEntityOfAction) : base(_invData, _indexInEntityOfAction)
	{
	}
}
