/*
 * Aiming down the sights: the holder aims while the trigger is held.
 */
public class ItemActionZoom : ItemAction
{
	public override void ExecuteAction(ItemActionData _actionData, bool _bReleased)
	{
		_actionData.invData.holdingEntity.AimingGun = !_bReleased;
	}
}
