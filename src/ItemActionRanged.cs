/*
 * Runs a ranged weapon. It reads its settings from item properties and keeps per-holder firing and
 * reload state in ItemActionDataRanged. The gun's ItemValue.Meta holds the loaded round count.
 * ExecuteAction checks trigger release, delay, wear and ammo, takes one round, casts rays through
 * fireShot and broadcasts the firing state with ItemActionEffectsServer. ItemActionEffects then
 * plays the sounds and muzzle particles. Reloading is driven by timers: ReloadGun sets them,
 * OnHoldingUpdate counts them down and then refills Meta from the bag or, failing that, the
 * inventory. Ammo swaps first turn Meta back into ammo items, and a static dictionary keyed by
 * entity id shares sound progress across all instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemActionRanged : ItemActionAttack
{
    /// <summary>
    /// Runtime data for one holder of this action, created by CreateModifierData and cast back from
    /// ItemActionData by every override here.
    /// </summary>
    protected class ItemActionDataRanged : ItemActionAttackData
    {
        /// <summary>
        /// Time.time of the last accepted trigger pull. It starts at -1 so the Delay checks pass at
        /// once and the auto-stop check in OnHoldingUpdate, which needs a positive value, stays
        /// idle until the first shot.
        /// </summary>
        public float m_LastShotTime;

        /// <summary>
        /// Seconds of warmup before the reload sound and OnReloadStart. OnHoldingUpdate lowers it
        /// by 0.05 per call.
        /// </summary>
        public float reloadWarmupTime;

        /// <summary>
        /// Reload time still left. It only counts down after warmup reaches zero, and ammo is taken
        /// when it reaches zero. While it is positive, shooting, aiming and a new reload are
        /// blocked.
        /// </summary>
        public float needReloadingTime;

        /// <summary>
        /// Rounds gained by the last finished reload, reset to 0 before ammo is taken.
        /// updateReloadAmount instead stores the total count of the selected ammo carried.
        /// </summary>
        public int reloadAmount;

        /// <summary>
        /// Muzzle transform found by name under the model, or null with no model or no match. When
        /// null, shots start at the world origin and no muzzle particles are spawned.
        /// </summary>
        public Transform muzzle;

        /// <summary>
        /// Off, Start or Loop. The first shot after Off is Start and later shots while still firing
        /// are Loop. Its int value is what ItemActionEffects receives.
        /// </summary>
        public ItemActionFiringState state;

        public float lastTimeTriggerPressed;

        public Vector3i currentDiggingLocation;

        public float curBlockDamagePerHit;

        public float curBlockDamage;

        /// <summary>
        /// True when the trigger was last released. Non-AutoFire weapons fire only on a press that
        /// follows a release, and StartHolding sets it so the first press after equipping works.
        /// </summary>
        public bool bReleased;

        /// <summary>
        /// Keeps spawned muzzle fire following the muzzle, moved by UpdateNozzleParticlesPosAndRot.
        /// </summary>
        public ParticleSystemUpdater particlesFire = new ParticleSystemUpdater();

        /// <summary>
        /// Same for muzzle smoke, which is registered with true where fire uses false.
        /// </summary>
        public ParticleSystemUpdater particlesSmoke = new ParticleSystemUpdater();

        public ItemActionDataRanged(ItemInventoryData _invData, int _indexInEntityOfAction)
            : base(_invData, _indexInEntityOfAction)
        {
            // The muzzle lookup runs once per action-data instance, so a model swapped later keeps
            // the old transform.
            muzzle = (_invData.model != null) ? Extensions.FindInChilds(_invData.model, A.IT.CC(186991)) : null;
            m_LastShotTime = -1f;
        }
    }

    /// <summary>
    /// Sound progress for one entity. -1 means idle and 0 means started since the last Off.
    /// </summary>
    private class SoundState
    {
        public int startSoundState;

        public int loopSoundState;

        public int sequenceSoundState;

        public SoundState()
        {
            startSoundState = -1;
            loopSoundState = -1;
            sequenceSoundState = -1;
        }
    }

    /// <summary>
    /// Material name handed to ItemActionAttack.Hit for bullet impacts. ReadFrom always sets it,
    /// falling back to a fixed default name.
    /// </summary>
    private string bulletMaterialName;

    /// <summary>
    /// Enables the harvest overlay and a harvest call after each hit.
    /// </summary>
    public bool bSupportHarvesting;

    /// <summary>
    /// Selects the Plus crosshair instead of Cross.
    /// </summary>
    public bool bUseMeleeCrosshair;

    /// <summary>
    /// Static, so it is shared by all ranged actions and keyed only by entity id. It is created
    /// lazily by the first ItemActionEffects call that has a start sound and a non-Off state.
    /// </summary>
    private static Dictionary<int, SoundState> entitySoundStates;

    public override ItemActionData CreateModifierData(ItemInventoryData _invData, int _indexInEntityOfAction)
    {
        return new ItemActionDataRanged(_invData, _indexInEntityOfAction);
    }

    /// <summary>
    /// Each property key is optional. bool.Parse accepts only true or false ignoring case and
    /// throws FormatException on any other value, so a bad value stops the read.
    /// </summary>
    public override void ReadFrom(DynamicProperties _props)
    {
        base.ReadFrom(_props);
        if (_props.Values.ContainsKey(A.IT.CC(186787)))
        {
            bulletMaterialName = _props.Values[A.IT.CC(186787)];
        }
        else
        {
            bulletMaterialName = A.IT.CC(186818);
        }
        if (_props.Values.ContainsKey(A.IT.CC(186831)))
        {
            bSupportHarvesting = bool.Parse(_props.Values[A.IT.CC(186831)]);
        }
        if (_props.Values.ContainsKey(A.IT.CC(186866)))
        {
            bUseMeleeCrosshair = bool.Parse(_props.Values[A.IT.CC(186866)]);
        }
    }

    /// <summary>
    /// The attack overlay shows only on weapons that harvest.
    /// </summary>
    protected override bool canShowOverlay(ItemActionAttackData actionData)
    {
        return bSupportHarvesting;
    }

    public bool IsSingleMagazineUsage()
    {
        return bSingleMagazineUsage;
    }

    public override ItemClass.EnumCrosshairType GetCrosshairType(ItemActionData _actionData)
    {
        return bUseMeleeCrosshair ? ItemClass.EnumCrosshairType.Plus : ItemClass.EnumCrosshairType.Cross;
    }

    public override RenderCubeType GetFocusType(ItemActionData _actionData)
    {
        return RenderCubeType.None;
    }

    public override void StartHolding(ItemActionData _actionData)
    {
        base.StartHolding(_actionData);
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        itemActionDataRanged.bReleased = true;
    }

    /// <summary>
    /// Busy during warmup, during reload, and for Delay + 0.1 s after a shot. Example: with Delay
    /// 0.2 and a shot at t=10, it reports running until t=10.3.
    /// </summary>
    public override bool IsActionRunning(ItemActionData _actionData)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        if (itemActionDataRanged.reloadWarmupTime > 0f || itemActionDataRanged.needReloadingTime > 0f)
        {
            return true;
        }
        if (Time.time - itemActionDataRanged.m_LastShotTime < (Delay + 0.1f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns loaded rounds (Meta) into an ammo ItemStack and gives it back. If the bag already
    /// holds that ammo it tries the bag first, else if the inventory holds it the inventory first,
    /// else the bag first. When both are full the stack is dropped at the local player's position
    /// with a sound. Meta is then set to 0 and a toolbelt change is raised.
    /// </summary>
    private void unloadMagazine(ItemValue _gun, ItemValue _ammo, EntityAlive _entity)
    {
        ItemStack itemStack = new ItemStack(_ammo, _gun.Meta);
        int bagAmmoCount = _entity.bag.GetItemCount(_ammo);
        int inventoryAmmoCount = _entity.inventory.GetItemCount(_ammo);
        // With an empty magazine nothing is returned, but Meta is still zeroed below.
        if (itemStack.count > 0)
        {
            if (bagAmmoCount > 0)
            {
                if (!_entity.bag.AddItem(itemStack))
                {
                    if (!_entity.inventory.AddItem(itemStack))
                    {
                        // The drop uses the local player's position and id, not _entity's.
                        GameManager.Instance.ItemDropServer(itemStack, GameManager.Instance.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), GameManager.Instance.World.GetLocalPlayerId(), 60f);
                        GameManager.Instance.World.GetLocalPlayer().PlayOneShot(A.IT.CC(186901));
                    }
                }
            }
            else if (inventoryAmmoCount > 0)
            {
                if (!_entity.inventory.AddItem(itemStack) && !_entity.bag.AddItem(itemStack))
                {
                    GameManager.Instance.ItemDropServer(itemStack, GameManager.Instance.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), GameManager.Instance.World.GetLocalPlayerId(), 60f);
                    GameManager.Instance.World.GetLocalPlayer().PlayOneShot(A.IT.CC(186901));
                }
            }
            else if (!_entity.bag.AddItem(itemStack) && !_entity.inventory.AddItem(itemStack))
            {
                GameManager.Instance.ItemDropServer(itemStack, GameManager.Instance.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), GameManager.Instance.World.GetLocalPlayerId(), 60f);
                GameManager.Instance.World.GetLocalPlayer().PlayOneShot(A.IT.CC(186901));
            }
        }
        _gun.Meta = 0;
        _entity.inventory.CallOnToolbeltChangedInternal();
    }

    /// <summary>
    /// Sets reloadAmount to the bag plus inventory count of the selected ammo. It reads the action
    /// data of the holding item's first action, so it assumes the gun is the held item.
    /// </summary>
    private void updateReloadAmount(ItemValue _gun, ItemValue _ammo, EntityAlive _entity)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_entity.inventory.holdingItemData.actionData[0];
        // Only an index exactly equal to the length wraps back to 0.
        if (_gun.SelectedAmmoTypeIndex == MagazineItemNames.Length)
        {
            _gun.SelectedAmmoTypeIndex = 0;
        }
        _ammo = ItemClass.GetItem(MagazineItemNames[_gun.SelectedAmmoTypeIndex]);
        itemActionDataRanged.reloadAmount = _entity.bag.GetItemCount(_ammo) + _entity.inventory.GetItemCount(_ammo);
    }

    /// <summary>
    /// The first MagazineItemNames entry whose item type matches wins. With no match the selected
    /// index stays unchanged.
    /// </summary>
    private void selectAmmoIndexById(int _ammoItemId, ItemValue _gun)
    {
        for (int i = 0; i < MagazineItemNames.Length; i++)
        {
            if (ItemClass.GetItem(MagazineItemNames[i]).type == _ammoItemId)
            {
                _gun.SelectedAmmoTypeIndex = (byte)i;
                break;
            }
        }
    }

    /// <summary>
    /// Sets the ammo index and loads at once for a gun that is not held. A held gun goes through
    /// SwapAmmoType and its timed reload instead. A non-held gun is unloaded back to the old ammo
    /// and then filled from the bag if it has the new ammo, else from the inventory. In
    /// single-magazine mode one ammo item counts as BulletsPerMagazine rounds; otherwise the count
    /// DecItem returns is loaded.
    /// </summary>
    public virtual void SetAmmoType(EntityAlive _entity, ref ItemValue _gun, int _lastSelectedIndex, int _newSelectedIndex)
    {
        _gun.SelectedAmmoTypeIndex = (byte)_newSelectedIndex;
        // Compares against the ItemValue currently held to decide between the timed path and the
        // instant path.
        if (_gun.Equals(_entity.inventory.holdingItemItemValue))
        {
            SwapAmmoType(_entity, ItemClass.GetItem(MagazineItemNames[_newSelectedIndex]).type);
            return;
        }
        ItemValue oldAmmo = ItemClass.GetItem(MagazineItemNames[_lastSelectedIndex]);
        ItemValue newAmmo = ItemClass.GetItem(MagazineItemNames[_newSelectedIndex]);
        unloadMagazine(_gun, oldAmmo, _entity);
        EntityAlive entity = _entity;
        ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[_gun.SelectedAmmoTypeIndex]);
        bool loaded = false;
        int loadedCount = 0;
        if (entity.bag.GetItemCount(ammoItem) > 0)
        {
            if (bSingleMagazineUsage)
            {
                loadedCount = BulletsPerMagazine;
                int takenCount = entity.bag.DecItem(ammoItem, 1);
                loaded = true;
            }
            else
            {
                // Meta is 0 after unloadMagazine, so this asks for a full magazine. Example: 30
                // per magazine and 12 rounds in the bag gives Meta 12, if DecItem returns what it
                // took.
                loadedCount = entity.bag.DecItem(ammoItem, BulletsPerMagazine - _gun.Meta);
                loaded = true;
            }
        }
        // Bag ammo is used alone; the inventory is only tried when the bag had none.
        if (loaded)
        {
            _gun.Meta = loadedCount;
            return;
        }
        if (entity.inventory.GetItemCount(ammoItem) > 0)
        {
            if (bSingleMagazineUsage)
            {
                loadedCount = BulletsPerMagazine;
                int takenCount = entity.inventory.DecItem(ammoItem, 1);
                loaded = true;
            }
            else
            {
                loadedCount = _entity.inventory.DecItem(ammoItem, BulletsPerMagazine - _gun.Meta);
                loaded = true;
            }
        }
        // With no ammo anywhere, loadedCount stays 0 and the gun is left empty.
        _gun.Meta = loadedCount;
    }

    /// <summary>
    /// Picking the ammo already selected only asks for a near-instant reload (0.01 s warmup), and
    /// only if CanReload allows it. Any other index swaps by item class id, and a name with no item
    /// class is ignored.
    /// </summary>
    public void SwapSelectedAmmo(EntityAlive _entity, int _ammoIndex)
    {
        if (_ammoIndex == _entity.inventory.holdingItemItemValue.SelectedAmmoTypeIndex)
        {
            if (_entity.inventory.GetHoldingGun().CanReload(_entity.inventory.holdingItemData.actionData[0]))
            {
                GameManager.Instance.ItemReloadServer(_entity.entityId, 0.01f);
            }
            return;
        }
        ItemClass itemClass = ItemClass.GetItemClass(MagazineItemNames[_ammoIndex]);
        if (itemClass != null)
        {
            SwapAmmoType(_entity, itemClass.Id);
        }
    }

    /// <summary>
    /// Works on the held item's first action. It unloads the current rounds, then either steps
    /// forward to the next ammo type the holder carries or selects the given id. It then raises a
    /// toolbelt change and, if the holder carries the new ammo, asks for a reload with 0.01 s
    /// warmup. When none is carried it returns and leaves the gun empty.
    /// </summary>
    public override void SwapAmmoType(EntityAlive _entity, int _ammoItemId = -1)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_entity.inventory.holdingItemData.actionData[0];
        ItemValue itemValue = itemActionDataRanged.invData.itemValue;
        EntityAlive holdingEntity = itemActionDataRanged.invData.holdingEntity;
        ItemValue oldAmmo = ItemClass.GetItem(MagazineItemNames[itemValue.SelectedAmmoTypeIndex]);
        itemActionDataRanged.reloadAmount = 0;
        unloadMagazine(itemValue, oldAmmo, holdingEntity);
        if (_ammoItemId == -1)
        {
            // Takes at most Length steps forward with wrap-around. Example: 3 types, at index 0,
            // only type 2 carried: it steps to 1 (none), then to 2 and stops. If no type has ammo,
            // all Length steps bring it back to the start index.
            for (int i = 0; i < MagazineItemNames.Length; i++)
            {
                itemValue.SelectedAmmoTypeIndex++;
                if (itemValue.SelectedAmmoTypeIndex == MagazineItemNames.Length)
                {
                    itemValue.SelectedAmmoTypeIndex = 0;
                }
                ItemValue nextAmmo = ItemClass.GetItem(MagazineItemNames[itemValue.SelectedAmmoTypeIndex]);
                int available = itemActionDataRanged.invData.holdingEntity.inventory.GetItemCount(nextAmmo);
                available += itemActionDataRanged.invData.holdingEntity.bag.GetItemCount(nextAmmo);
                available += itemActionDataRanged.invData.itemValue.Meta;
                if (available > 0)
                {
                    break;
                }
            }
        }
        else
        {
            selectAmmoIndexById(_ammoItemId, itemValue);
        }
        ItemValue newAmmo = ItemClass.GetItem(MagazineItemNames[itemValue.SelectedAmmoTypeIndex]);
        _entity.inventory.CallOnToolbeltChangedInternal();
        // No ammo of the chosen type means no reload request; the selection still stands.
        if (holdingEntity.bag.GetItemCount(newAmmo) == 0 && holdingEntity.inventory.GetItemCount(newAmmo) == 0)
        {
            return;
        }
        updateReloadAmount(itemValue, newAmmo, holdingEntity);
        GameManager.Instance.ItemReloadServer(itemActionDataRanged.invData.holdingEntity.entityId, 0.01f);
    }

    /// <summary>
    /// Does nothing for weapons with a single ammo type. Otherwise it moves to the next index with
    /// wrap-around and hands off to SwapSelectedAmmo.
    /// </summary>
    private void cycleToNextAmmo(ItemActionData _actionData)
    {
        if (MagazineItemNames.Length > 1)
        {
            int nextIndex = _actionData.invData.holdingEntity.inventory.holdingItemItemValue.SelectedAmmoTypeIndex;
            nextIndex++;
            if (nextIndex >= MagazineItemNames.Length)
            {
                nextIndex = 0;
            }
            SwapSelectedAmmo(_actionData.invData.holdingEntity, nextIndex);
        }
    }

    /// <summary>
    /// Per-tick update while held. Each reload timer drops by a fixed 0.05 per call whatever the
    /// real elapsed time. Example: a 2.0 reload time ends after 40 calls once warmup is done.
    /// </summary>
    public override void OnHoldingUpdate(ItemActionData _actionData)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        itemActionDataRanged.lastUseTime = Time.time;
        int selectedAmmoTypeIndex = _actionData.invData.holdingEntity.inventory.holdingItemItemValue.SelectedAmmoTypeIndex;
        ItemClass itemClass = ItemClass.GetItemClass(MagazineItemNames[selectedAmmoTypeIndex]);
        // In water, ammo that is not usable underwater triggers a switch to the next ammo type.
        // The rest of this tick is skipped, including reload timers and auto-stop.
        if (_actionData.invData.holdingEntity.IsInWater() && !itemClass.UsableUnderwater)
        {
            cycleToNextAmmo(_actionData);
            return;
        }
        if (itemActionDataRanged.reloadWarmupTime > 0f)
        {
            itemActionDataRanged.reloadWarmupTime -= 0.05f;
            // Fires once: on later calls warmup is already at or below zero and is no longer
            // lowered.
            if (itemActionDataRanged.reloadWarmupTime <= 0f)
            {
                if (soundReload != null)
                {
                    Audio.Manager.Play(_actionData.invData.holdingEntity, soundReload);
                }
                _actionData.invData.holdingEntity.OnReloadStart();
            }
        }
        // This can run in the same call that ended warmup, so reload countdown starts without a
        // gap.
        if (itemActionDataRanged.reloadWarmupTime <= 0f && itemActionDataRanged.needReloadingTime > 0f)
        {
            itemActionDataRanged.needReloadingTime -= 0.05f;
            // During the last second of the reload the idle sound is started on every call, if the
            // item has one and a holder sound id exists.
            if (itemActionDataRanged.needReloadingTime <= 1f && item.Properties.Values[ItemClass.PropSoundIdle] != null && _actionData.invData.holdingEntitySoundID >= 0)
            {
                Audio.Manager.Play(_actionData.invData.holdingEntity, item.Properties.Values[ItemClass.PropSoundIdle]);
            }
            if (itemActionDataRanged.needReloadingTime <= 0f)
            {
                _actionData.invData.holdingEntity.OnReloadEnd();
                ItemValue holdingItemItemValue = _actionData.invData.holdingEntity.inventory.holdingItemItemValue;
                EntityAlive holdingEntity = _actionData.invData.holdingEntity;
                ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[holdingItemItemValue.SelectedAmmoTypeIndex]);
                bool loaded = false;
                // Cleared first so that, when no ammo is found, the check below sees 0.
                itemActionDataRanged.reloadAmount = 0;
                if (holdingEntity.bag.GetItemCount(ammoItem) > 0)
                {
                    if (bSingleMagazineUsage)
                    {
                        itemActionDataRanged.reloadAmount = BulletsPerMagazine;
                        int takenCount = holdingEntity.bag.DecItem(ammoItem, 1);
                        loaded = true;
                    }
                    else
                    {
                        // Asks only for the missing rounds. Example: Meta 5 of 30 requests 25.
                        itemActionDataRanged.reloadAmount = holdingEntity.bag.DecItem(ammoItem, BulletsPerMagazine - itemActionDataRanged.invData.itemValue.Meta);
                        loaded = true;
                    }
                }
                if (!loaded)
                {
                    if (holdingEntity.inventory.GetItemCount(ammoItem) > 0)
                    {
                        if (bSingleMagazineUsage)
                        {
                            itemActionDataRanged.reloadAmount = BulletsPerMagazine;
                            int takenCount = holdingEntity.inventory.DecItem(ammoItem, 1);
                            loaded = true;
                        }
                        else
                        {
                            itemActionDataRanged.reloadAmount = _actionData.invData.holdingEntity.inventory.DecItem(ammoItem, BulletsPerMagazine - itemActionDataRanged.invData.itemValue.Meta);
                            loaded = true;
                        }
                    }
                }
                // The sum is capped at BulletsPerMagazine. In single-magazine mode a full magazine
                // is added on top of the rounds left, so Meta 3 + 30 = 33 becomes 30.
                if (itemActionDataRanged.reloadAmount > 0)
                {
                    ItemValue itemValue = _actionData.invData.itemValue;
                    itemValue.Meta = itemValue.Meta + itemActionDataRanged.reloadAmount;
                    itemValue.Meta = Utils.FastMin(itemValue.Meta, BulletsPerMagazine);
                    _actionData.invData.itemValue = itemValue;
                }
                else if (item.Properties.Values[ItemClass.PropSoundIdle] != null && _actionData.invData.holdingEntitySoundID >= 0)
                {
                    Audio.Manager.Stop(_actionData.invData.holdingEntity.entityId, item.Properties.Values[ItemClass.PropSoundIdle]);
                }
            }
        }
        // Auto-stop once no shot has come for twice Delay. Example: Delay 0.1 and last shot at
        // t=5.0 stops firing after t=5.2.
        if (itemActionDataRanged.m_LastShotTime > 0f && Time.time > itemActionDataRanged.m_LastShotTime + Delay * 2f)
        {
            stopFiring(itemActionDataRanged, _actionData.indexInEntityOfAction);
        }
    }

    /// <summary>
    /// Leaving the weapon drops any reload in progress without taking ammo. A firing state is reset
    /// to Off, and the Off effects run only on this client rather than through the server.
    /// </summary>
    public override void StopHolding(ItemActionData _data)
    {
        base.StopHolding(_data);
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_data;
        ItemValue holdingItemItemValue = _data.invData.holdingEntity.inventory.holdingItemItemValue;
        if (itemActionDataRanged.reloadWarmupTime > 0f || itemActionDataRanged.needReloadingTime > 0f)
        {
            itemActionDataRanged.needReloadingTime = 0f;
            itemActionDataRanged.reloadWarmupTime = 0f;
        }
        if (itemActionDataRanged.state != ItemActionFiringState.Off)
        {
            itemActionDataRanged.state = ItemActionFiringState.Off;
            ItemActionEffects(GameManager.Instance, itemActionDataRanged, 0, Vector3.zero, Vector3.forward);
        }
    }

    /// <summary>
    /// Same reset as StopHolding, without the base holding cleanup.
    /// </summary>
    public override void CancelReload(ItemActionData _data)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_data;
        if (itemActionDataRanged.reloadWarmupTime > 0f || itemActionDataRanged.needReloadingTime > 0f)
        {
            itemActionDataRanged.needReloadingTime = 0f;
            itemActionDataRanged.reloadWarmupTime = 0f;
        }
        if (itemActionDataRanged.state != ItemActionFiringState.Off)
        {
            itemActionDataRanged.state = ItemActionFiringState.Off;
            ItemActionEffects(GameManager.Instance, itemActionDataRanged, 0, Vector3.zero, Vector3.forward);
        }
    }

    /// <summary>
    /// True only when no reload timer is running, the magazine is below BulletsPerMagazine, and the
    /// holder carries the selected ammo in the inventory or bag. Warmup alone is not checked.
    /// </summary>
    public override bool CanReload(ItemActionData _actionData)
    {
        ItemValue holdingItemItemValue = _actionData.invData.holdingEntity.inventory.holdingItemItemValue;
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[holdingItemItemValue.SelectedAmmoTypeIndex]);
        if (itemActionDataRanged.needReloadingTime <= 0f && _actionData.invData.itemValue.Meta < BulletsPerMagazine && (_actionData.invData.holdingEntity.inventory.GetItemCount(ammoItem) > 0 || _actionData.invData.holdingEntity.bag.GetItemCount(ammoItem) > 0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the two-stage reload: warmup, then reloadingTime, both counted down by
    /// OnHoldingUpdate. It stops the start-sound sequence and idle sound first. If action 1 is a
    /// zoom, sending it a release takes the holder out of aiming.
    /// </summary>
    public override void ReloadGun(ItemActionData _actionData, float _warmupTime)
    {
        stopSoundSequence(_actionData.invData.holdingEntity);
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        itemActionDataRanged.reloadWarmupTime = _warmupTime;
        itemActionDataRanged.needReloadingTime = reloadingTime;
        if (item.Properties.Values[ItemClass.PropSoundIdle] != null && _actionData.invData.holdingEntitySoundID >= 0)
        {
            Audio.Manager.Stop(_actionData.invData.holdingEntity.entityId, item.Properties.Values[ItemClass.PropSoundIdle]);
        }
        if (_actionData.invData.item.Actions[1] is ItemActionZoom)
        {
            _actionData.invData.holdingEntity.inventory.Execute(1, _bReleased: true);
        }
    }

    /// <summary>
    /// Aiming is refused from the moment ReloadGun sets the reload timer until it runs out.
    /// </summary>
    public override bool IsAimingGunPossible(ItemActionData _actionData)
    {
        return ((ItemActionDataRanged)_actionData).needReloadingTime <= 0f;
    }

    /// <summary>
    /// Aiming removes camera shake; hip fire gives a small shake.
    /// </summary>
    public override EnumCameraShake GetCameraShakeType(ItemActionData _actionData)
    {
        return _actionData.invData.holdingEntity.AimingGun ? EnumCameraShake.None : EnumCameraShake.Small;
    }

    /// <summary>
    /// The item's looping sound is allowed only while loaded. When a repeat sound is set, it is
    /// also suppressed during the Loop state.
    /// </summary>
    public override bool AllowItemLoopingSound(ItemActionData _actionData)
    {
        return (A.CollectionUtils.IsNullOrEmpty<char>(soundRepeat) || ((ItemActionDataRanged)_actionData).state != ItemActionFiringState.Loop) && _actionData.invData.itemValue.Meta != 0;
    }

    /// <summary>
    /// Stops the start sequence only for entities that already have a sound-state entry.
    /// </summary>
    private void stopSoundSequence(Entity _entity)
    {
        if (entitySoundStates == null)
        {
            return;
        }
        SoundState soundState;
        if (entitySoundStates.TryGetValue(_entity.entityId, out soundState))
        {
            Audio.Manager.StopSequence(_entity, soundStart);
        }
    }

    /// <summary>
    /// Runs on each client to show a broadcast firing state. It plays or stops the start sound per
    /// entity, sends a state message to the model, calls OnFired for Start and Loop, and spawns
    /// muzzle fire and smoke. It returns early while paused, for Off before any state exists, and
    /// when no start sound is set; that last case also skips OnFired and the particles.
    /// </summary>
    public override void ItemActionEffects(GameManager _gameManager, ItemActionData _actionData, int _firingState, Vector3 _startPos, Vector3 _direction)
    {
        if (GameManager.Instance.IsPaused())
        {
            return;
        }
        if (_firingState == 0 && entitySoundStates == null)
        {
            return;
        }
        if (A.CollectionUtils.IsNullOrEmpty<char>(soundStart))
        {
            return;
        }
        ItemActionFiringState itemActionFiringState = (ItemActionFiringState)_firingState;
        EntityAlive holdingEntity = _actionData.invData.holdingEntity;
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        if (entitySoundStates == null)
        {
            entitySoundStates = new Dictionary<int, SoundState>();
        }
        SoundState soundState;
        if (!entitySoundStates.TryGetValue(holdingEntity.entityId, out soundState))
        {
            soundState = new SoundState();
            entitySoundStates.Add(holdingEntity.entityId, soundState);
        }
        switch (itemActionFiringState)
        {
            case ItemActionFiringState.Start:
                // The start sound plays only once between Offs, so Start events from rapid
                // semi-auto shots do not restart it. A sound that is a sequence is restarted
                // rather than played.
                if (soundState.startSoundState < 0)
                {
                    if (Audio.Manager.IsASequence(holdingEntity, soundStart))
                    {
                        Audio.Manager.RestartSequence(holdingEntity, soundStart);
                    }
                    else
                    {
                        Audio.Manager.Play(holdingEntity, soundStart);
                    }
                    soundState.startSoundState = 0;
                }
                soundState.loopSoundState = 0;
                soundState.sequenceSoundState = 0;
                if (_actionData.invData.model != null)
                {
                    _actionData.invData.model.SendMessage(A.IT.CC(186924), SendMessageOptions.DontRequireReceiver);
                }
                break;
            case ItemActionFiringState.Loop:
                if (_actionData.invData.model != null)
                {
                    _actionData.invData.model.SendMessage(A.IT.CC(186947), SendMessageOptions.DontRequireReceiver);
                }
                break;
            case ItemActionFiringState.Off:
                // Stops the sequence only if one was begun since the last Off, then marks every
                // stage idle.
                if (soundState.sequenceSoundState >= 0 && Audio.Manager.IsASequence(holdingEntity, soundStart))
                {
                    Audio.Manager.StopSequence(holdingEntity, soundStart);
                }
                soundState.loopSoundState = -1;
                soundState.sequenceSoundState = -1;
                soundState.startSoundState = -1;
                if (_actionData.invData.model != null)
                {
                    _actionData.invData.model.SendMessage(A.IT.CC(186972), SendMessageOptions.DontRequireReceiver);
                }
                break;
        }
        if (itemActionFiringState == ItemActionFiringState.Off)
        {
            return;
        }
        holdingEntity.OnFired();
        // With the HUD disabled OnFired still runs, but no particles are spawned.
        if (holdingEntity.inventory.IsHUDDisabled())
        {
            return;
        }
        if (particlesMuzzleFire != null && itemActionDataRanged.muzzle != null)
        {
            // Fire is attached to the muzzle and forced to emit 10 particles at once.
            Transform fireEffect = _gameManager.SpawnParticleEffectClient(new ParticleEffect(particlesMuzzleFire, Vector3.zero, 1f, Color.white, null, itemActionDataRanged.muzzle, false), holdingEntity.entityId);
            if (fireEffect != null && fireEffect.GetComponent<ParticleSystem>() != null)
            {
                itemActionDataRanged.particlesFire.Add(fireEffect, false);
                fireEffect.GetComponent<ParticleSystem>().Emit(10);
            }
        }
        if (particlesMuzzleSmoke == null || itemActionDataRanged.muzzle == null)
        {
            return;
        }
        // The world light level at the muzzle's block, halved, is passed to the smoke effect along
        // with a translucent white colour.
        float lightBrightness = _gameManager.World.GetLightBrightness(World.worldToBlockPos(itemActionDataRanged.muzzle.transform.position));
        lightBrightness /= 2f;
        Color flashColor = new Color(1f, 1f, 1f, 0.3f);
        // Smoke has no parent transform, unlike fire; its updater keeps it at the muzzle.
        Transform smokeEffect = _gameManager.SpawnParticleEffectClient(new ParticleEffect(particlesMuzzleSmoke, Vector3.zero, lightBrightness, flashColor, null, null, false), holdingEntity.entityId);
        if (smokeEffect != null && smokeEffect.GetComponent<ParticleSystem>() != null)
        {
            itemActionDataRanged.particlesSmoke.Add(smokeEffect, true);
            smokeEffect.GetComponent<ParticleSystem>().Emit(10);
        }
    }

    /// <summary>
    /// Moves tracked muzzle particles to the muzzle's current pose. Without a muzzle nothing moves.
    /// </summary>
    public override void UpdateNozzleParticlesPosAndRot(ItemActionData _actionData)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        if (particlesMuzzleFire != null && itemActionDataRanged.muzzle != null)
        {
            itemActionDataRanged.particlesFire.Update(itemActionDataRanged.muzzle.position, itemActionDataRanged.muzzle.rotation);
        }
        if (particlesMuzzleSmoke != null && itemActionDataRanged.muzzle != null)
        {
            itemActionDataRanged.particlesSmoke.Update(itemActionDataRanged.muzzle.position, itemActionDataRanged.muzzle.rotation);
        }
    }

    /// <summary>
    /// Broadcasts state 0 (Off) with zero vectors so every client stops the firing effects, then
    /// clears the local state.
    /// </summary>
    private void stopFiring(ItemActionDataRanged _actionData, int _actionIndex)
    {
        _actionData.invData.gameManager.ItemActionEffectsServer(_actionData.invData.holdingEntity.entityId, _actionData.invData.slotIdx, _actionIndex, 0, Vector3.zero, Vector3.zero);
        _actionData.state = ItemActionFiringState.Off;
    }

    /// <summary>
    /// Handles a trigger event through a chain of gates: release, semi-auto repeat, reload or
    /// Delay, wear, then ammo. Only a press that passes all of them consumes a round, casts rays,
    /// broadcasts effects and applies kickback. An empty magazine after the shot ends firing and
    /// may queue an automatic reload.
    /// </summary>
    public override void ExecuteAction(ItemActionData _actionData, bool _bReleased)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        if (_bReleased)
        {
            itemActionDataRanged.bReleased = true;
            stopFiring(itemActionDataRanged, _actionData.indexInEntityOfAction);
            return;
        }
        if (!AutoFire && !itemActionDataRanged.bReleased)
        {
            return;
        }
        // The old release flag is kept so the empty click plays only on a fresh press, not on
        // every tick of a held trigger.
        bool bReleased = itemActionDataRanged.bReleased;
        itemActionDataRanged.bReleased = false;
        // Example: with Delay 0.15 and the last shot at t=2.0, a press at t=2.1 is ignored.
        if (itemActionDataRanged.needReloadingTime > 0f || Time.time - itemActionDataRanged.m_LastShotTime < Delay)
        {
            return;
        }
        // Set before the wear and ammo checks, so a jammed or empty attempt also restarts the
        // Delay window.
        itemActionDataRanged.m_LastShotTime = Time.time;
        EntityAlive holdingEntity = _actionData.invData.holdingEntity;
        // Refuses to fire when worn out (UseTimes at or past a positive MaxUseTimes) or when both
        // counters are 0. It shows a tooltip, with the jammed sound if one is set.
        if ((itemActionDataRanged.invData.itemValue.MaxUseTimes > 0 && itemActionDataRanged.invData.itemValue.UseTimes >= itemActionDataRanged.invData.itemValue.MaxUseTimes) || (itemActionDataRanged.invData.itemValue.UseTimes == 0 && itemActionDataRanged.invData.itemValue.MaxUseTimes == 0))
        {
            if (item.Properties.Values.ContainsKey(ItemClass.PropSoundJammed))
            {
                GameManager.Instance.ShowTooltipWithAlert(A.IT.CC(186345), item.Properties.Values[ItemClass.PropSoundJammed]);
            }
            else
            {
                GameManager.Instance.ShowTooltip(A.IT.CC(186345));
            }
            return;
        }
        if (!InfiniteAmmo && itemActionDataRanged.invData.itemValue.Meta <= 0)
        {
            if (itemActionDataRanged.needReloadingTime <= 0f && bReleased)
            {
                holdingEntity.PlayOneShot(soundEmpty);
            }
            return;
        }
        // The first shot after Off is Start and later ones are Loop; the state is broadcast below.
        itemActionDataRanged.state = ((itemActionDataRanged.state != ItemActionFiringState.Off) ? ItemActionFiringState.Loop : ItemActionFiringState.Start);
        if (!InfiniteAmmo)
        {
            _actionData.invData.itemValue.Meta--;
        }
        if (itemActionDataRanged.invData.itemValue.MaxUseTimes > 0)
        {
            ItemValue itemValue = _actionData.invData.itemValue;
            // Wear grows by the degradation attribute, default 1 per shot. If that reaches
            // MaxUseTimes, state becomes Off, but this shot still fires.
            itemValue.UseTimes += AttributeBase.GetVal<AttributeDegradationRate>(itemActionDataRanged.invData.itemValue, 1);
            itemActionDataRanged.invData.itemValue = itemValue;
            if ((itemActionDataRanged.invData.itemValue.MaxUseTimes > 0 && itemActionDataRanged.invData.itemValue.UseTimes >= itemActionDataRanged.invData.itemValue.MaxUseTimes) || (itemActionDataRanged.invData.itemValue.UseTimes == 0 && itemActionDataRanged.invData.itemValue.MaxUseTimes == 0))
            {
                itemActionDataRanged.state = ItemActionFiringState.Off;
            }
        }
        int modelLayer = holdingEntity.GetModelLayer();
        // Unity's layer 2 is Ignore Raycast, so the holder's own colliders stay out of the rays;
        // the old layer is restored after the shots.
        holdingEntity.SetModelLayer(2);
        Vector3 direction = Vector3.zero;
        // A per-ammo ray count is used when the table covers the selected index; otherwise
        // RaysPerShot. Only the last ray's direction is kept, for kickback.
        if (MagazineItemRayCount != null && _actionData.invData.itemValue.SelectedAmmoTypeIndex < MagazineItemRayCount.Length)
        {
            for (int i = 0; i < MagazineItemRayCount[_actionData.invData.itemValue.SelectedAmmoTypeIndex]; i++)
            {
                direction = fireShot(i, itemActionDataRanged);
            }
        }
        else
        {
            for (int j = 0; j < RaysPerShot; j++)
            {
                direction = fireShot(j, itemActionDataRanged);
            }
        }
        holdingEntity.SetModelLayer(modelLayer);
        getImageActionEffectsStartPosAndDirection(_actionData, out var startPos, out var effectDirection);
        itemActionDataRanged.invData.gameManager.ItemActionEffectsServer(holdingEntity.entityId, itemActionDataRanged.invData.slotIdx, itemActionDataRanged.indexInEntityOfAction, (int)itemActionDataRanged.state, startPos, effectDirection);
        // The last round was fired. A Loop state gets an explicit Off broadcast, state is cleared,
        // and a reload with 0.75 s warmup is requested if ammo is carried.
        if (itemActionDataRanged.invData.itemValue.Meta == 0)
        {
            if (itemActionDataRanged.state == ItemActionFiringState.Loop)
            {
                itemActionDataRanged.invData.gameManager.ItemActionEffectsServer(holdingEntity.entityId, itemActionDataRanged.invData.slotIdx, itemActionDataRanged.indexInEntityOfAction, 0, Vector3.zero, Vector3.zero);
            }
            itemActionDataRanged.state = ItemActionFiringState.Off;
            item.StopHoldingAudio(itemActionDataRanged.invData);
            if (CanReload(itemActionDataRanged))
            {
                float warmupTime = 0.75f;
                itemActionDataRanged.invData.gameManager.ItemReloadServer(holdingEntity.entityId, warmupTime);
            }
        }
        Vector3 kickbackForce = GetKickbackForce(direction);
        // Kickback is added to the holder's motion at 0.2 strength when aiming and 0.5 from the
        // hip.
        holdingEntity.motion += kickbackForce * ((!holdingEntity.AimingGun) ? 0.5f : 0.2f);
    }

    /// <summary>
    /// Aiming gives no offset. Otherwise it is the accuracy attribute, default 0.1; both callers
    /// here pass false.
    /// </summary>
    protected virtual float getOffsetPosition(ItemValue _itemValue, bool _isAimingGun)
    {
        return _isAimingGun ? 0f : AttributeBase.GetVal<AttributeAccuracy>(_itemValue, 0.1f);
    }

    /// <summary>
    /// Falloff range attribute, with the action's Range as the default.
    /// </summary>
    protected virtual float getRange(ItemValue _itemValue)
    {
        return AttributeBase.GetVal<AttributeFalloffRange>(_itemValue, Range);
    }

    /// <summary>
    /// Casts one ray and applies damage to what it hits. The ray starts at the muzzle and, for the
    /// local player, is moved to the crosshair or a random start point. Hits beyond Range are
    /// dropped. Damage goes through ItemActionAttack.Hit with the weapon condition, ammo-adjusted
    /// damage, dismemberment and buffs. The look vector is returned whether or not anything was
    /// hit.
    /// </summary>
    protected virtual Vector3 fireShot(int _shotIdx, ItemActionDataRanged _actionData)
    {
        ItemActionDataRanged itemActionDataRanged = _actionData;
        EntityAlive holdingEntity = _actionData.invData.holdingEntity;
        Vector3 muzzleForward = ((!(itemActionDataRanged.muzzle != null)) ? Vector3.zero : itemActionDataRanged.muzzle.forward);
        Vector3 lookVector = holdingEntity.GetLookVector(muzzleForward);
        Vector3 shotStart = ((!(itemActionDataRanged.muzzle != null)) ? Vector3.zero : itemActionDataRanged.muzzle.position);
        float rayCountSpread = RaysSpread;
        // A per-ammo spread replaces RaysSpread when the per-ammo tables exist and the selected
        // index is covered.
        if (MagazineItemRayCount != null && _actionData.invData.itemValue.SelectedAmmoTypeIndex < MagazineItemSpread.Length)
        {
            rayCountSpread = MagazineItemSpread[_actionData.invData.itemValue.SelectedAmmoTypeIndex];
        }
        if (_actionData.invData.holdingEntity is EntityPlayerLocal)
        {
            EntityPlayerLocal entityPlayerLocal = (EntityPlayerLocal)_actionData.invData.holdingEntity;
            float offsetPosition = getOffsetPosition(_actionData.invData.itemValue, _isAimingGun: false);
            if (rayCountSpread != 0f)
            {
                shotStart = entityPlayerLocal.GetCrosshairPosition3D(0f, offsetPosition, shotStart);
                // With spread, the direction blends a random point with the forward look. Example:
                // spread 0.3 weights the normalized look vector by 0.7, so larger spread lets the
                // random point pull harder.
                lookVector = entityPlayerLocal.GetShotStartPositionRandom(0.01f, offsetPosition, shotStart) + (1f - rayCountSpread) * lookVector.normalized - shotStart;
            }
            else if (!_actionData.invData.holdingEntity.AimingGun)
            {
                shotStart = entityPlayerLocal.GetShotStartPositionRandom(0.01f, offsetPosition, shotStart);
            }
            else
            {
                shotStart = entityPlayerLocal.GetCrosshairPosition3D(0f, offsetPosition, shotStart);
            }
        }
        // The shared Range field is overwritten on every shot with the current falloff range.
        Range = getRange(_actionData.invData.itemValue);
        Ray ray = new Ray(shotStart, lookVector);
        // Layer mask 8 unless hitmaskOverride is non-zero.
        int layerMask = ((hitmaskOverride != 0) ? hitmaskOverride : 8);
        if (Voxel.Raycast(_actionData.invData.world, ray, Range, -1486853, layerMask, 0f))
        {
            WorldRayHitInfo worldRayHitInfo = Voxel.voxelRayHitInfo.Clone();
            // Compared squared, so no square root is needed.
            if (worldRayHitInfo.hit.distanceSq > Range * Range)
            {
                return lookVector;
            }
            ItemValue itemValue = _actionData.invData.itemValue;
            float weaponCondition = 1f;
            if (_actionData.invData.itemValue.MaxUseTimes > 0)
            {
                // Condition is the unused share of uses. Example: MaxUseTimes 100 and UseTimes 25
                // give 0.75; without wear tracking it stays 1.
                weaponCondition = (float)(itemValue.MaxUseTimes - itemValue.UseTimes) / (float)itemValue.MaxUseTimes;
            }
            // An undefined DamageType falls back to Bullet.
            ItemActionAttack.Hit(itemActionDataRanged.invData.world, worldRayHitInfo, itemActionDataRanged.invData.holdingEntity.entityId, (DamageType != EnumDamageSourceType.Undef) ? DamageType : EnumDamageSourceType.Bullet, getDamageBlock(_actionData), getDamageEntity(_actionData), 1f, weaponCondition, _actionData.invData.item.CritChance.Value, getDismembermentBaseChance(_actionData), getDismembermentBonus(_actionData), bulletMaterialName, damageMultiplier, getBuffActions(_actionData), itemActionDataRanged.attackDetails, ActionExp, ActionExpBonusMultiplier, null, null, ItemActionAttack.EnumAttackMode.RealNoHarvesting);
            if (bSupportHarvesting)
            {
                GameUtils.HarvestOnAttack(_actionData, null);
            }
        }
        return lookVector;
    }

    /// <summary>
    /// The selected ammo's dismemberment base chance is added to the weapon's.
    /// </summary>
    protected override float getDismembermentBaseChance(ItemActionData _actionData)
    {
        float chance = base.getDismembermentBaseChance(_actionData);
        ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]);
        chance += AttributeBase.GetVal<AttributeDismembermentBaseChance>(ammoItem);
        return chance;
    }

    /// <summary>
    /// The selected ammo's dismemberment bonus is added to the weapon's.
    /// </summary>
    protected override float getDismembermentBonus(ItemActionData _actionData)
    {
        float bonus = base.getDismembermentBonus(_actionData);
        ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]);
        bonus += AttributeBase.GetVal<AttributeDismembermentBonus>(ammoItem);
        return bonus;
    }

    /// <summary>
    /// Appends the selected ammo's buff when its class has attributes and a buff exists.
    /// </summary>
    protected override List<MultiBuffClassAction> getBuffActions(ItemActionData _actionData)
    {
        List<MultiBuffClassAction> buffActions = base.getBuffActions(_actionData);
        ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]);
        if (ItemClass.GetForId(ammoItem.type).HasAttributes)
        {
            MultiBuffClassAction buff = AttributeBase.GetBuff(ammoItem);
            if (buff != null)
            {
                buffActions.Add(buff);
            }
        }
        return buffActions;
    }

    /// <summary>
    /// For attributed ammo on a weapon with quality or parts, block damage is the weapon's plus the
    /// ammo's at the weapon's quality, floored at 0. Example: 10 + (-15) gives 0. Otherwise only
    /// the weapon's damage is used. No player is passed for the ammo part, so skills do not modify
    /// it here.
    /// </summary>
    protected float getDamageBlock(ItemActionDataRanged _actionData)
    {
        if (ItemClass.GetItemClass(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]).HasAttributes)
        {
            ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]);
            if (_actionData.invData.item.HasQuality || _actionData.invData.item.HasParts)
            {
                ammoItem.Quality = _actionData.invData.itemValue.Quality;
            }
            else
            {
                return GetDamageBlock(_actionData.invData.itemValue, _actionData.invData.holdingEntity as EntityPlayer);
            }
            float damage = GetDamageBlock(_actionData.invData.itemValue, _actionData.invData.holdingEntity as EntityPlayer) + getProjectileDamageBlock(ammoItem, null);
            if (damage < 0f)
            {
                damage = 0f;
            }
            return damage;
        }
        return GetDamageBlock(_actionData.invData.itemValue, _actionData.invData.holdingEntity as EntityPlayer);
    }

    /// <summary>
    /// Same rule as getDamageBlock, but the holder is passed for the ammo part, so player skills
    /// modify its entity damage.
    /// </summary>
    protected float getDamageEntity(ItemActionDataRanged _actionData)
    {
        if (ItemClass.GetItemClass(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]).HasAttributes)
        {
            ItemValue ammoItem = ItemClass.GetItem(MagazineItemNames[_actionData.invData.itemValue.SelectedAmmoTypeIndex]);
            if (_actionData.invData.item.HasQuality || _actionData.invData.item.HasParts)
            {
                ammoItem.Quality = _actionData.invData.itemValue.Quality;
            }
            else
            {
                return GetDamageEntity(_actionData.invData.itemValue, _actionData.invData.holdingEntity as EntityPlayer);
            }
            float damage = GetDamageEntity(_actionData.invData.itemValue, _actionData.invData.holdingEntity as EntityPlayer) + getProjectileDamageEntity(ammoItem, _actionData.invData.holdingEntity as EntityPlayer);
            if (damage < 0f)
            {
                damage = 0f;
            }
            return damage;
        }
        return GetDamageEntity(_actionData.invData.itemValue, _actionData.invData.holdingEntity as EntityPlayer);
    }

    /// <summary>
    /// Entity-damage attribute of the item, default 0, then scaled by the player's EntityDamage
    /// skill effect when a player is given.
    /// </summary>
    public float getProjectileDamageEntity(ItemValue _itemValue, EntityPlayer _player = null)
    {
        float damage = AttributeBase.GetVal<AttributeEntityDamage>(_itemValue, 0);
        if (_player != null)
        {
            _player.Skills.ModifyValue(Skill.Effects.EntityDamage, ref damage, _itemValue.type, false);
        }
        return damage;
    }

    /// <summary>
    /// Block-damage attribute, default 0, then the BlockDamage skill effect when a player is given.
    /// </summary>
    public float getProjectileDamageBlock(ItemValue _itemValue, EntityPlayer _player = null)
    {
        float damage = AttributeBase.GetVal<AttributeBlockDamage>(_itemValue, 0);
        if (_player != null)
        {
            _player.Skills.ModifyValue(Skill.Effects.BlockDamage, ref damage, _itemValue.type, false);
        }
        return damage;
    }

    /// <summary>
    /// Sends zero start and direction in the effect broadcast; subclasses can override to supply
    /// real values.
    /// </summary>
    protected virtual void getImageActionEffectsStartPosAndDirection(ItemActionData _actionData, out Vector3 _startPos, out Vector3 _direction)
    {
        _startPos = Vector3.zero;
        _direction = Vector3.zero;
    }

    /// <summary>
    /// Newly created guns start with a full magazine.
    /// </summary>
    public override int GetInitialMeta()
    {
        return BulletsPerMagazine;
    }

    /// <summary>
    /// Aims like fireShot and casts the same ray, but deals no damage. It returns the hit info or
    /// null, with no extra distance check. The random start point means repeated calls can give
    /// different targets. The holder's model layer is restored before returning.
    /// </summary>
    public override WorldRayHitInfo GetExecuteActionTarget(ItemActionData _actionData)
    {
        ItemActionDataRanged itemActionDataRanged = (ItemActionDataRanged)_actionData;
        EntityAlive holdingEntity = _actionData.invData.holdingEntity;
        Vector3 muzzleForward = ((!(itemActionDataRanged.muzzle != null)) ? Vector3.zero : itemActionDataRanged.muzzle.forward);
        Vector3 lookVector = holdingEntity.GetLookVector(muzzleForward);
        Vector3 shotStart = ((!(itemActionDataRanged.muzzle != null)) ? Vector3.zero : itemActionDataRanged.muzzle.position);
        float rayCountSpread = RaysSpread;
        if (MagazineItemRayCount != null && _actionData.invData.itemValue.SelectedAmmoTypeIndex < MagazineItemSpread.Length)
        {
            rayCountSpread = MagazineItemSpread[_actionData.invData.itemValue.SelectedAmmoTypeIndex];
        }
        if (_actionData.invData.holdingEntity is EntityPlayerLocal)
        {
            EntityPlayerLocal entityPlayerLocal = (EntityPlayerLocal)_actionData.invData.holdingEntity;
            float offsetPosition = getOffsetPosition(_actionData.invData.itemValue, _isAimingGun: false);
            if (rayCountSpread != 0f)
            {
                shotStart = entityPlayerLocal.GetCrosshairPosition3D(0f, offsetPosition, shotStart);
                lookVector = entityPlayerLocal.GetShotStartPositionRandom(0.01f, offsetPosition, shotStart) + (1f - rayCountSpread) * lookVector.normalized - shotStart;
            }
            else if (!_actionData.invData.holdingEntity.AimingGun)
            {
                shotStart = entityPlayerLocal.GetShotStartPositionRandom(0.01f, offsetPosition, shotStart);
            }
            else
            {
                shotStart = entityPlayerLocal.GetCrosshairPosition3D(0f, offsetPosition, shotStart);
            }
        }
        Range = getRange(_actionData.invData.itemValue);
        int modelLayer = _actionData.invData.holdingEntity.GetModelLayer();
        _actionData.invData.holdingEntity.SetModelLayer(2);
        Ray ray = new Ray(shotStart, lookVector);
        int layerMask = ((hitmaskOverride != 0) ? hitmaskOverride : 8);
        bool hit = Voxel.Raycast(_actionData.invData.world, ray, Range, -1486853, layerMask, 0f);
        _actionData.invData.holdingEntity.SetModelLayer(modelLayer);
        if (hit)
        {
            return Voxel.voxelRayHitInfo.Clone();
        }
        return null;
    }
}
