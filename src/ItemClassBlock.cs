/*
 * The item form of a block (same id and name): it takes its stack size, weight and look from the
 * block and places it when used.
 */
using UnityEngine;

public class ItemClassBlock : ItemClass
{
	public override void Init()
	{
		Block block = Block.list[this.Id];
		this.Properties = block.Properties;
		ItemClass.Register(this);
		this.UserHidden = new DataItem<bool>(block.bUserHidden);
		this.Groups = block.GroupNames;
		this.DescriptionKey = block.DescriptionKey;
		this.EconomicValue = block.EconomicValue;
		this.EconomicBundleSize = block.EconomicBundleSize;
		this.SellableToTrader = block.SellableToTrader;
		this.MadeOfMaterial = block.blockMaterial;
		this.ActionSkillGroup = block.ActionSkillGroup;
		this.CraftingSkillGroup = block.CraftingSkillGroup;
		if (block.FuelValue > 0)
		{
			this.FuelValue = new DataItem<int>(block.FuelValue);
		}
	}

	public override bool IsBlock()
	{
		return true;
	}

	public override bool CanHold()
	{
		return false;
	}

	/// <summary>
	/// A block in hand shows the whole cube it will fill.
	/// </summary>
	public override RenderCubeType GetFocusType(ItemInventoryData _data)
	{
		return RenderCubeType.FullBlockBothSides;
	}

	public override int GetWeight()
	{
		return Block.list[this.Id].GetWeight();
	}

	/// <summary>
	/// The rotation the block is placed with, limited to what the block allows.
	/// </summary>
	public BlockValue ChangeRotation(ItemInventoryData _data, BlockValue _blockValue)
	{
		_blockValue.rotation = Block.list[_blockValue.type].BlockPlacementHelper.LimitRotation(_blockValue, _blockValue.rotation);
		return _blockValue;
	}

	/// <summary>
	/// A preview object of the block at _pos under _parent (or _existing, reused); _cornerOffsets
	/// gets the corners of the block's bounds.
	/// </summary>
	public static Transform CreateMesh(Transform _existing, World _world, BlockValue _blockValue, Vector3[] _cornerOffsets, Vector3 _pos, Transform _parent)
	{
		Block block = Block.list[_blockValue.type];
		if (block == null)
		{
			return null;
		}
		Transform t = (_existing != null) ? _existing : new GameObject(block.GetBlockName()).transform;
		t.parent = _parent;
		t.position = _pos;
		t.rotation = block.shape.GetRotation(_blockValue);
		Bounds bounds = block.shape.GetBounds(_blockValue)[0];
		for (int i = 0; i < _cornerOffsets.Length && i < 8; i++)
		{
			_cornerOffsets[i] = new Vector3((i & 1) == 0 ? bounds.min.x : bounds.max.x, (i & 2) == 0 ? bounds.min.y : bounds.max.y, (i & 4) == 0 ? bounds.min.z : bounds.max.z);
		}
		return t;
	}
}
