/*
 * A block definition from blocks.xml: its id and name, material, shape, properties and the
 * behaviour the world asks of it (added, removed, placed, activated, walked on, ...). Block.list
 * holds every block by id; ids from ItemsStartHere on are items. Subclasses (BlockDoor,
 * BlockSecureLoot, ...) are chosen by a block's Class property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Block
{
	/// <summary>
	/// The size of a multi-block in blocks.
	/// </summary>
	public class MultiBlockArray
	{
		public Vector3i dim;

		public MultiBlockArray(Vector3i _dim)
		{
			this.dim = _dim;
		}
	}

	/// <summary>
	/// Block.list is sized to this in InitStatic, so block ids run from 0 to 4095. AddBlock with an
	/// id of 4096 or more would throw IndexOutOfRangeException.
	/// </summary>
	public const int ItemsStartHere = 4096;

	/// <summary>
	/// Indexed by blockID, with null holes where no block was added. It is null before InitStatic
	/// and after Cleanup.
	/// </summary>
	public static Block[] list;

	/// <summary>
	/// Used only for lookup by name. Adding a second block under the same name replaces the first
	/// here, but both stay in list under their ids.
	/// </summary>
	private static Dictionary<string, Block> nameToBlock;

	public int blockID;

	private string blockName;

	public DynamicProperties Properties = new DynamicProperties();

	public MaterialBlock blockMaterial;

	public BlockShape shape;

	public BlockPlacement BlockPlacementHelper;

	public ItemValue itemValue;

	public MultiBlockArray multiBlockPos;

	/// <summary>
	/// True only when Init read a MultiBlockDim property.
	/// </summary>
	public bool isMultiBlock
	{
		get { return this.multiBlockPos != null; }
	}

	public int Stacknumber = 500;

	public int MaxDamage = 100;

	public string IndexName;

	public string[] GroupNames = new string[0];

	public string DescriptionKey;

	public bool bUserHidden;

	public bool bHasPlacementWireframe = true;

	public bool StabilitySupport = true;

	public bool IsTerrainDecoration;

	public bool CanDecorateOnSlopes = true;

	public int SmallDecorationRadius;

	public int BigDecorationRadius;

	public float MovementFactor = 1f;

	public string[] BuffsWhenWalkedOn;

	public int FuelValue;

	public float EconomicValue;

	public int EconomicBundleSize = 1;

	public bool SellableToTrader = true;

	public string ActionSkillGroup = string.Empty;

	public string CraftingSkillGroup = string.Empty;

	/// <summary>
	/// Air until LateInit resolves the SiblingBlock property. A name no block has also gives air.
	/// </summary>
	public BlockValue SiblingBlock = BlockValue.Air;

	private HashSet<BlockTags> tags = new HashSet<BlockTags>();

	/// <summary>
	/// Read by IsMovementBlocked, MinStepHeight and IsWaterBlocked, so this one flag decides
	/// walking, stepping and water flow.
	/// </summary>
	private bool collideMovement;

	private bool isElevator;

	private int weight;

	private int activationDistance = 5;

	private Color mapColor = Color.gray;

	private Color tintColor = Color.white;

	/// <summary>
	/// Must run before any AddBlock. Calling it again drops every block added so far.
	/// </summary>
	public static void InitStatic()
	{
		Block.list = new Block[Block.ItemsStartHere];
		Block.nameToBlock = new Dictionary<string, Block>();
	}

	/// <summary>
	/// Afterwards GetBlockByName returns null, since it checks nameToBlock for null, but any code
	/// indexing list will fail.
	/// </summary>
	public static void Cleanup()
	{
		Block.list = null;
		Block.nameToBlock = null;
	}

	/// <summary>
	/// Puts a block read from the config in the lists under its id and name.
	/// </summary>
	public static void AddBlock(Block _block, int _id, string _name)
	{
		// Init reads blockName for the error text and the default DescriptionKey, and blockID for
		// the default of CollideMovement. So these must be set before Init runs.
		_block.blockID = _id;
		_block.blockName = _name;
		Block.list[_id] = _block;
		Block.nameToBlock[_name] = _block;
	}

	/// <summary>
	/// Resolves what refers to items or other blocks once all are read.
	/// </summary>
	public static void LateInitAll()
	{
		// Every slot is visited, and the empty ones are skipped. This has to run after every block
		// is added, because LateInit looks other blocks up by name.
		for (int i = 0; i < Block.list.Length; i++)
		{
			if (Block.list[i] != null)
			{
				Block.list[i].LateInit();
			}
		}
	}

	public static Block GetBlockByName(string _name)
	{
		Block block;
		// Gives null for a null name, before InitStatic, after Cleanup, or for an unknown name.
		return (_name != null && Block.nameToBlock != null && Block.nameToBlock.TryGetValue(_name, out block)) ? block : null;
	}

	/// <summary>
	/// The block value of the named block, or air if there is none of that name.
	/// </summary>
	public static BlockValue GetBlockValue(string _name)
	{
		Block block = Block.GetBlockByName(_name);
		// Only type is set on top of Air, so every other field of the value keeps Air's contents.
		BlockValue blockValue = BlockValue.Air;
		if (block != null)
		{
			blockValue.type = block.blockID;
		}
		return blockValue;
	}

	/// <summary>
	/// Whether a loose block at the position would fall: nothing solid is below it.
	/// </summary>
	public static bool CanFallBelow(WorldBase _world, int _x, int _y, int _z)
	{
		// Nothing lies below the bottom layer, so a block at height 0 or less never falls.
		if (_y <= 0)
		{
			return false;
		}
		BlockValue below = _world.GetBlock(_x, _y - 1, _z);
		// Type 0 is air. The block falls into air or into a liquid, and any other block below
		// holds it up.
		return below.type == 0 || Block.list[below.type].blockMaterial.IsLiquid;
	}

	/// <summary>
	/// Reads the properties; subclasses read their own after calling this.
	/// </summary>
	public virtual void Init()
	{
		DynamicProperties p = this.Properties;
		string material = p.Values["Material"];
		// Throws when the property is missing or names no entry of MaterialBlock.materials. Init
		// stops here, so no later property is read.
		if (material == null || !MaterialBlock.materials.TryGetValue(material, out this.blockMaterial))
		{
			throw new Exception("Block '" + this.blockName + "' has no valid material '" + material + "'");
		}
		// typeOf joins the prefix and the property value into a class name; for example, a Shape
		// of "Foo" gives the type BlockShapeFoo. Without the property the base BlockShape is
		// created.
		this.shape = (BlockShape)Activator.CreateInstance(Block.typeOf("BlockShape", p.Values["Shape"], typeof(BlockShape)));
		// The Model property is read only when the shape is a model entity.
		BlockShapeModelEntity modelShape = this.shape as BlockShapeModelEntity;
		if (modelShape != null)
		{
			modelShape.modelName = p.Values["Model"];
		}
		this.BlockPlacementHelper = (BlockPlacement)Activator.CreateInstance(Block.typeOf("BlockPlacement", p.Values["PlacementHelper"], typeof(BlockPlacement)));
		if (p.Values["MultiBlockDim"] != null)
		{
			// The property is parsed as a Vector3 and converted to Vector3i to give the size in
			// each axis.
			this.multiBlockPos = new MultiBlockArray(new Vector3i(Utils.ParseVector3(p.Values["MultiBlockDim"])));
		}
		this.Stacknumber = p.GetInt("StackNumber", this.Stacknumber);
		// Without a MaxDamage property it comes from the material's hardness, truncated to an int.
		// For example, a hardness of 1.5 gives 150.
		this.MaxDamage = p.GetInt("MaxDamage", (int)(this.blockMaterial.Hardness.Value * 100f));
		this.IndexName = p.Values["IndexName"];
		if (p.Values["Group"] != null)
		{
			this.GroupNames = p.Values["Group"].Split(',');
		}
		// By default the key is the block name plus "Desc", so block "anvil" gets "anvilDesc".
		this.DescriptionKey = p.GetString("DescriptionKey", this.blockName + "Desc");
		this.bUserHidden = p.GetBool("UserHidden", false);
		this.bHasPlacementWireframe = p.GetBool("PlacementWireframe", true);
		this.StabilitySupport = p.GetBool("StabilitySupport", true);
		this.IsTerrainDecoration = p.GetBool("IsTerrainDecoration", false);
		this.CanDecorateOnSlopes = p.GetBool("CanDecorateOnSlopes", true);
		this.SmallDecorationRadius = p.GetInt("SmallDecorationRadius", 0);
		this.BigDecorationRadius = p.GetInt("BigDecorationRadius", 0);
		this.MovementFactor = p.GetFloat("MovementFactor", 1f);
		if (p.Values["BuffsWhenWalkedOn"] != null)
		{
			this.BuffsWhenWalkedOn = p.Values["BuffsWhenWalkedOn"].Split(',');
		}
		this.FuelValue = p.GetInt("FuelValue", 0);
		this.EconomicValue = p.GetFloat("EconomicValue", 0f);
		this.EconomicBundleSize = p.GetInt("EconomicBundleSize", 1);
		this.SellableToTrader = p.GetBool("SellableToTrader", true);
		this.ActionSkillGroup = p.GetString("ActionSkillGroup", string.Empty);
		this.CraftingSkillGroup = p.GetString("CraftingSkillGroup", string.Empty);
		if (p.Values["Tags"] != null)
		{
			foreach (string tag in p.Values["Tags"].Split(','))
			{
				// Each name is trimmed, so "a, b" works. Enum.Parse throws on a name that
				// BlockTags lacks, and the set keeps a repeated tag only once.
				this.tags.Add((BlockTags)Enum.Parse(typeof(BlockTags), tag.Trim()));
			}
		}
		// The default lets nothing collide with air (id 0), liquids or plants. Every other block
		// collides.
		this.collideMovement = p.GetBool("CollideMovement", this.blockID != 0 && !this.blockMaterial.IsLiquid && !this.blockMaterial.IsPlant);
		this.isElevator = p.GetBool("Climbable", false);
		this.weight = p.GetInt("Weight", 0);
		this.activationDistance = p.GetInt("ActivationDistance", 5);
		if (p.Values["Map.Color"] != null)
		{
			this.mapColor = Utils.ParseColor32(p.Values["Map.Color"]);
		}
		if (p.Values["TintColor"] != null)
		{
			this.tintColor = Utils.ParseColor32(p.Values["TintColor"]);
		}
	}

	private static Type typeOf(string _prefix, string _name, Type _default)
	{
		// A named class that Type.GetType cannot find throws rather than falling back to the
		// default type.
		return (_name != null) ? (Type.GetType(_prefix + _name) ?? throw new Exception("Unknown class " + _prefix + _name)) : _default;
	}

	public virtual void LateInit()
	{
		// Built here rather than in Init, once blockID is final and every block is in the list.
		this.itemValue = new ItemValue(this.blockID, false);
		if (this.Properties.Values["SiblingBlock"] != null)
		{
			// Resolved in LateInit because the sibling may be added after this block.
			this.SiblingBlock = Block.GetBlockValue(this.Properties.Values["SiblingBlock"]);
		}
	}

	public string GetBlockName()
	{
		return this.blockName;
	}

	public string GetLocalizedBlockName()
	{
		return Localization.Get(this.blockName, string.Empty);
	}

	public bool HasTag(BlockTags _tag)
	{
		return this.tags.Contains(_tag);
	}

	public bool IsElevator()
	{
		return this.isElevator;
	}

	public float GetHardness()
	{
		return this.blockMaterial.Hardness.Value;
	}

	public int GetWeight()
	{
		return this.weight;
	}

	public int GetActivationDistanceSq()
	{
		// The distance is squared so callers can compare it with squared distances; the default of
		// 5 gives 25.
		return this.activationDistance * this.activationDistance;
	}

	public virtual Color GetMapColor(BlockValue _blockValue, Vector3 _normal, int _height)
	{
		return this.mapColor;
	}

	public virtual Color GetColorForSide(BlockValue _blockValue, BlockFace _side)
	{
		return this.tintColor;
	}

	public virtual string GetParticleForSide(BlockValue _blockValue, BlockFace _side)
	{
		// Without a ParticleName property, the material's surface category is used for every side.
		return this.Properties.GetString("ParticleName", this.blockMaterial.SurfaceCategory);
	}

	public virtual MaterialBlock GetMaterialForSide(BlockValue _blockValue, BlockFace _side)
	{
		return this.blockMaterial;
	}

	public virtual bool IsMovementBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFace _face)
	{
		return this.collideMovement;
	}

	/// <summary>
	/// How high an entity must step to get onto the block.
	/// </summary>
	public virtual float MinStepHeight(Vector3i _blockPos, BlockValue _blockValue, Vector3 _entityPos)
	{
		// A colliding block needs a full step of 1, and a passable one needs none.
		return this.collideMovement ? 1f : 0f;
	}

	public virtual bool IsWaterBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFaceFlag _sides)
	{
		return this.collideMovement;
	}

	/// <summary>
	/// A block can go where there is air, liquid or a plant.
	/// </summary>
	public virtual bool CanPlaceBlockAt(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Only heights 0 through 255 are accepted.
		if (_blockPos.y < 0 || _blockPos.y > 255)
		{
			return false;
		}
		BlockValue there = _world.GetBlock(_clrIdx, _blockPos);
		// The new block may replace air, a liquid or a plant. Any other block already there
		// prevents placement.
		return there.type == 0 || Block.list[there.type].blockMaterial.IsLiquid || Block.list[there.type].blockMaterial.IsPlant;
	}

	public virtual Vector3i GetFreePlacementPosition(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _entity)
	{
		return _blockPos;
	}

	public virtual void PlaceBlock(WorldBase _world, BlockPlacement.Result _result, EntityAlive _ea)
	{
		((World)_world).SetBlockRPC(_result.clrIdx, _result.blockPos, _result.blockValue);
	}

	public virtual void OnBlockAdded(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	/// <summary>
	/// Called when a world decorator puts the block into a new chunk; returns the value to place.
	/// </summary>
	public virtual BlockValue OnBlockPlaced(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, System.Random _random)
	{
		return _blockValue;
	}

	/// <summary>
	/// Returns whether the block is gone (true) or has handled the destruction itself.
	/// </summary>
	public virtual bool OnBlockDestroyedBy(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _entityId, bool _bUseHarvestTool)
	{
		return true;
	}

	public virtual void OnEntityWalking(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity _entity)
	{
	}

	public virtual string GetActivationText(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return null;
	}

	public virtual BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return new BlockActivationCommand[0];
	}

	public virtual bool OnBlockActivated(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		return false;
	}

	/// <summary>
	/// Runs the chosen entry of GetBlockActivationCommands; the first one activates the block.
	/// </summary>
	public virtual bool OnBlockActivated(int _indexInBlockActivationCommands, WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		// Index 0 goes to the single-activation overload. Any other index returns false, so a
		// block offering more entries has to override this method.
		return _indexInBlockActivationCommands == 0 && this.OnBlockActivated(_world, _clrIdx, _blockPos, _blockValue, _player);
	}

	public override string ToString()
	{
		return this.blockName;
	}
}
