/*
 * Runs a loot storage block that players can own, lock, unlock and open through a keypad. Placing
 * it empties the container and, for a player, sets the local player as owner. OnBlockAdded creates
 * the tile entity, sized from the loot list read in Init. GetBlockActivationCommands enables
 * entries of the shared activationCommands array by ownership, the owner's ACL, lock state and password.
 * OnBlockActivated acts on the chosen index. Both activation paths first step down onto a
 * Door-tagged block below.
 */
using System;
using GUI_2;
using UnityEngine;

public class BlockSecureLoot : Block
{
    /// <summary>
    /// This index sets the size of new containers and becomes their lootListIndex.
    /// </summary>
    protected int lootList;

    protected static string PropLootList = "LootList";

    /// <summary>
    /// One array is shared by every call: GetBlockActivationCommands rewrites its enabled flags and
    /// returns this same instance. Its positions match the switch in OnBlockActivated: 0 opens, 1
    /// locks, 2 unlocks, 3 shows the keypad.
    /// </summary>
    private BlockActivationCommand[] activationCommands = new BlockActivationCommand[]
    {
        new BlockActivationCommand("Set Password", "keypad", false),
        new BlockActivationCommand("lock", "lock", false),
        new BlockActivationCommand("unlock", "unlock", false),
        new BlockActivationCommand("keypad_closed", "keypad_closed", false)
    };

    public BlockSecureLoot()
    {
    }

    public override void Init()
    {
        base.Init();

        if (!Properties.Values.ContainsKey(PropLootList))
        {
            throw new Exception("No loot list defined for block '" + blockID + "'.");
        }
        // A value that isn't an integer leaves lootList at 0, because TryParse writes 0 on
        // failure, so the block then uses loot list 0.
        bool isLootListValid = int.TryParse(Properties.Values[PropLootList], out lootList);
    }

    public override void PlaceBlock(WorldBase _world, BlockPlacement.Result _result, EntityAlive _ea)
    {
        base.PlaceBlock(_world, _result, _ea);

        string playerId = GamePrefs.GetString(EnumGamePrefs.PlayerId);

        TileEntitySecureLootContainer tileEntity = _world.GetTileEntity(_result.clrIdx, _result.blockPos) as TileEntitySecureLootContainer;
        if (tileEntity != null)
        {
            tileEntity.SetEmpty();
            // Only placement by a player marks the container as player storage and sets an owner;
            // any other placer leaves it emptied but without a SetOwner call.
            if (_ea != null && _ea.entityType == EntityType.Player)
            {
                tileEntity.bPlayerStorage = true;
                tileEntity.SetOwner(playerId);
            }
        }
    }

    public override string GetActivationText(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        TileEntitySecureLootContainer tileEntity = _world.GetTileEntity(_clrIdx, _blockPos) as TileEntitySecureLootContainer;
        PlayerActionsLocal playerInput = ((EntityPlayerLocal)_entityFocusing).playerInput;

        string keybindText = UIUtils.GetKeybindString(playerInput.Activate);

        if (tileEntity != null)
        {
            string localized = Localization.Get(Block.list[_blockValue.type].GetBlockName(), string.Empty);
            if (!tileEntity.IsLocked())
            {
                // Both prompts get the activate key first and the localized block name second;
                // only the text key changes with the lock state.
                return string.Format(Localization.Get("passwordTooltip", string.Empty), new object[] {
                        keybindText,
                        localized
                 });
            }

            return string.Format(Localization.Get("passwordLocked", string.Empty), new object[] {
                        keybindText,
                        localized
                 });
        }

        return string.Empty;
    }

    public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        TileEntitySecureLootContainer tileEntitySecureLootContainer = _world.GetTileEntity(_clrIdx, _blockPos) as TileEntitySecureLootContainer;
        if (tileEntitySecureLootContainer == null)
        {
            return new BlockActivationCommand[0];
        }
        string playerId = GamePrefs.GetString(EnumGamePrefs.PlayerId);
        PersistentPlayerData playerData = _world.GetGameManager().GetPersistentPlayerList().GetPlayerData(tileEntitySecureLootContainer.GetOwner());
        // hasACL is true only for a non-owner listed in the owner's ACL. Example: owner A with ACL
        // {B} gives true for B, false for A and C, and false when A has no player record.
        bool hasACL = (!tileEntitySecureLootContainer.IsOwner(playerId)) && (playerData != null && playerData.ACL != null && playerData.ACL.Contains(playerId));
        activationCommands[0].enabled = true;
        // Lock is offered only on an unlocked container, to the owner or an ACL member; unlock is
        // offered only to the owner of a locked one. So B on A's ACL can lock but never unlock.
        activationCommands[1].enabled = (!tileEntitySecureLootContainer.IsLocked() && (tileEntitySecureLootContainer.IsOwner(playerId) || hasACL));
        activationCommands[2].enabled = (tileEntitySecureLootContainer.IsLocked() && tileEntitySecureLootContainer.IsOwner(playerId));
        // The keypad entry shows for allowed users and the owner, and for anyone when a password
        // is set and the container is locked.
        activationCommands[3].enabled = (tileEntitySecureLootContainer.IsUserAllowed(playerId) || (tileEntitySecureLootContainer.HasPassword() && tileEntitySecureLootContainer.IsLocked()) || tileEntitySecureLootContainer.IsOwner(playerId));
        return activationCommands;
    }

    public override void OnBlockAdded(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
        // Child parts of a multi-block get no tile entity; only the parent holds the container.
        if (_blockValue.ischild)
        {
            return;
        }

        TileEntitySecureLootContainer tileEntitySecureLootContainer = world.GetTileEntity(_chunk.ClrIdx, _blockPos) as TileEntitySecureLootContainer;
        // An existing tile entity is kept, so its contents and owner aren't replaced.
        if (tileEntitySecureLootContainer == null)
        {
            var placingNewContainer = new TileEntitySecureLootContainer(_chunk)
            {
                localChunkPos = World.toBlock(_blockPos),
                lootListIndex = (ushort)lootList
            };
            placingNewContainer.SetContainerSize(LootContainer.lootList[lootList].size, true);
            _chunk.AddTileEntity(placingNewContainer);
        }
    }

    public override void OnBlockRemoved(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockRemoved(world, _chunk, _blockPos, _blockValue);
        // The tile entity is dropped together with the block, so no container is left at the empty
        // position.
        _chunk.RemoveTileEntityAt<TileEntitySecureLootContainer>((World)world, _blockPos);
    }

    public override bool OnBlockDestroyedBy(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _entityId, bool _bUseHarvestTool)
    {
        TileEntitySecureLootContainer tileEntity = _world.GetTileEntity(_clrIdx, _blockPos) as TileEntitySecureLootContainer;
        if (tileEntity != null)
        {
            // The method returns true whether or not a tile entity was found.
            tileEntity.OnDestroy();
        }
        return true;
    }

    public override bool OnBlockActivated(int _indexInBlockActivationCommands, WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        // When the block one lower is Door-tagged, the command is replayed at that position, and
        // this repeats down a stack of doors.
        if (Block.list[_world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z).type].HasTag(BlockTags.Door))
        {
            _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
            return OnBlockActivated(_indexInBlockActivationCommands, _world, _cIdx, _blockPos, _blockValue, _player);
        }

        TileEntitySecureLootContainer tileEntitySecureLootContainer = _world.GetTileEntity(_cIdx, _blockPos) as TileEntitySecureLootContainer;
        if (tileEntitySecureLootContainer == null)
        {
            return false;
        }

        switch (_indexInBlockActivationCommands)
        {
            case 0:
                // A locked container turns away anyone not on its allow list with the locked
                // sound; everyone else goes on to the plain open path.
                if (tileEntitySecureLootContainer.IsLocked() && !tileEntitySecureLootContainer.IsUserAllowed(GamePrefs.GetString(EnumGamePrefs.PlayerId)))
                {
                    _player.PlayOneShot("keypad_locked");
                    return false;
                }

                return OnBlockActivated(_world, _cIdx, _blockPos, _blockValue, _player);
            case 1:
                tileEntitySecureLootContainer.SetLocked(true);
                _player.PlayOneShot("keypad_close");
                _world.GetGameManager().ShowTooltip("Container locked");
                return true;
            case 2:
                tileEntitySecureLootContainer.SetLocked(false);
                _player.PlayOneShot("keypad_open");
                _world.GetGameManager().ShowTooltip("Container unlocked");
                return true;
            case 3:
                // The window opens first, then receives this container as LockedItem, so the
                // keypad acts on it.
                _world.GetGameManager().GetWindowManager().Open(GUIWindowKeypad.ID, true, false, true);
                NGuiKeypad.Instance.LockedItem = tileEntitySecureLootContainer;

                return true;
            default:
                return false;
        }
    }

    public override bool OnBlockActivated(WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        if (Block.list[_world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z).type].HasTag(BlockTags.Door))
        {
            _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
            return OnBlockActivated(_world, _cIdx, _blockPos, _blockValue, _player);
        }

        TileEntitySecureLootContainer tileEntitySecureLootContainer = _world.GetTileEntity(_cIdx, _blockPos) as TileEntitySecureLootContainer;
        if (tileEntitySecureLootContainer == null)
        {
            return false;
        }

        _player.AimingGun = false;
        Vector3i worldPos = tileEntitySecureLootContainer.ToWorldPos();

        // bWasTouched keeps the touched state as it was before this opening.
        tileEntitySecureLootContainer.bWasTouched = tileEntitySecureLootContainer.bTouched;

        // Opening goes through a lock request with the tile entity id and the player id; true is
        // returned once the request is sent, whatever its outcome.
        _world.GetGameManager().TELockServer(_cIdx, worldPos, tileEntitySecureLootContainer.entityId, _player.entityId);

        return true;
    }

    public override bool IsWaterBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFaceFlag _sides)
    {
        return true;
    }
}
