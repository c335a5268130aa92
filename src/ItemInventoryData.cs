/*
 * What an entity keeps about the item in one of its inventory slots while it holds it: the item and
 * the stack it comes from, the holder, the world, the model and what the holder aims at, and one
 * ItemActionData for each of the item's actions.
 */
using UnityEngine;

public class ItemInventoryData
{
	public ItemClass item;

	public ItemStack itemStack;

	public EntityAlive holdingEntity;

	public GameManager gameManager;

	public World world;

	public int slotIdx;

	public Transform model;

	public WorldRayHitInfo hitInfo = new WorldRayHitInfo();

	public int holdingEntitySoundID = -1;

	public ItemActionData[] actionData;

	public ItemInventoryData(ItemClass _item, ItemStack _itemStack, GameManager _gameManager, EntityAlive _holdingEntity, int _slotIdx)
	{
		item = _item;
		itemStack = _itemStack;
		gameManager = _gameManager;
		holdingEntity = _holdingEntity;
		world = (_gameManager != null) ? _gameManager.World : null;
		slotIdx = _slotIdx;
		actionData = new ItemActionData[(_item != null) ? _item.Actions.Length : 0];
		for (int i = 0; i < actionData.Length; i++)
		{
			if (_item.Actions[i] != null)
			{
				actionData[i] = _item.Actions[i].CreateModifierData(this, i);
			}
		}
	}

	/// <summary>
	/// The value of the held stack; setting it changes the stack in the slot.
	/// </summary>
	public ItemValue itemValue
	{
		get
		{
			return itemStack.itemValue;
		}
		set
		{
			itemStack.itemValue = value;
		}
	}
}
