/*
 * Runs a buff whose timers, stat modifiers, timed actions, debuff actions, counters and attached
 * prefabs all come from a MultiBuffClass descriptor. The constructor builds the buff's timer, its
 * stat modifiers and live action instances from the descriptor. Tick then runs actions, spawns
 * prefabs queued by Read, ages attachment lifetimes and toggles attachments for the local player's
 * camera view. Stack and Extend add stacks or time to an existing instance, and the counter
 * methods report when debuff conditions are met so a caller can invoke OnDebuffed. State goes to
 * clients through WriteBlob, NetBlob and ParseBlob, and is saved and loaded through Write and
 * Read, whose layout depends on the stored versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Data driven buff implementation
/// </summary>
public sealed class MultiBuff : Buff
{
    /// <summary>
    /// Written by Write right after the base data. Read loads debuff actions and attachments when
    /// the stored value is above zero and counters only when it is above one, so 2 is the first
    /// layout that carries counters.
    /// </summary>
    public const int kBinaryVersion = 2;

    #region Internal

    // Current stack size; [1, stackMax]
    private int m_stackCount;

    // Buff descriptor
    private MultiBuffClass m_buffClass;

    // Actions
    private List<MultiBuffAction> m_actions;
    /// <summary>
    /// Debuff actions are run once by OnDebuffed and then dropped; null means there are none or
    /// they have already run.
    /// </summary>
    private List<MultiBuffAction> m_debuffActions;

    // Attachments
    private List<ActiveMultiBuffAttachment> m_attachments;

    // Prefab attachments demoted from blob data
    private List<MultiBuffPrefabAttachmentDescriptor> m_attachmentDescriptors;

    // Accumulators for OnDebuffed method
    private Dictionary<string, float> m_counters;

    // Context string that was set when buff was added
    private string m_context;

    #endregion

    public HashSet<string> m_overrides = null;

    #region Constructors

    /// <summary>
    /// Leaves the descriptor null, so Name, Description, Tooltip and Icon return null until Read or
    /// ParseBlob sets it.
    /// </summary>
    public MultiBuff()
    {
    }

    /// <summary>
    /// Binds to the descriptor, builds the buff's own timer, adds one set of stat modifiers and
    /// creates live instances of the descriptor's actions and debuff actions, each stamped with the
    /// current world time and the context string.
    /// </summary>
    public MultiBuff(int instigatorId, MultiBuffClass buffClass, EntityAlive entity, string context)
        : base(instigatorId, entity, null, buffClass.Descriptor, EnumBuffClassId.MultiBuff)
    {
        // A new buff starts as a single stack; Stack raises this up to StackMax.
        m_stackCount = 1;
        m_buffClass = buffClass;
        m_context = context;

        BuffTimer timer;

        // Check for duration timer

        if (m_buffClass.DurationMode == MultiBuffClass.EnumDurationMode.Automatic)
        {
            // Duration mode is Separate. Use total duration of all modifiers

            float fDuration = 0f;
            int iTotalDuration = 0;

            // Sums every modifier's durations. With integer durations 100 and 50 and a float
            // duration of 2, iTotalDuration is 150 and a scheduled timer of 150 is used, because
            // the integer total is checked before the float total.
            foreach (var modifier in m_buffClass.Modifiers)
            {
                fDuration += modifier.ModifierFDuration;
                iTotalDuration += modifier.ModifierIDuration;
            }
            // When both totals are zero neither branch runs and ReplaceTimer is not called.
            if (iTotalDuration > 0)
            {
                // This is a scheduled duration slot

                timer = new BuffTimerScheduled(Entity.world.worldTime, iTotalDuration);
                ReplaceTimer(timer);
            }
            else if (fDuration > 0f)
            {
                // This is a regular duration slot
                timer = new BuffTimerDuration(fDuration);
                ReplaceTimer(timer);
            }


            // Ensure that clients don't get any timer data for this buff, since clients
            // structure buffs in a different way
            NetDirty = false;
        }
        else
        {
            // Outside automatic mode the order is reversed: a positive float duration is chosen
            // before an integer one, so a descriptor with both gets a BuffTimerDuration.
            if (m_buffClass.FDuration > 0f)
            {
                // This is a regular duration slot
                timer = new BuffTimerDuration(m_buffClass.FDuration);
                ReplaceTimer(timer);
            }
            else if(m_buffClass.IDuration > 0)
            {
                // This is a scheduled duration slot
                timer = new BuffTimerScheduled(Entity.world.worldTime, m_buffClass.IDuration);
                ReplaceTimer(timer);
            }
        }

        // Check for stat modifiers and add them
        foreach (var modifier in m_buffClass.Modifiers)
        {
            // One set of modifiers is added here; later stacks go through Stack, which bumps these
            // by UID instead of adding duplicates.
            AddModifier(modifier);
        }

        // Action lists stay null when the descriptor has none, and Tick, Unlink and Write treat
        // null as empty.
        if (!Utils.IsNullOrEmpty(m_buffClass.Actions))
        {
            m_actions = new List<MultiBuffAction>();

            foreach (var action in m_buffClass.Actions)
            {
                var instance = new MultiBuffAction(Entity.world.worldTime, action, m_context);
                m_actions.Add(instance);
            }
        }

        if (!Utils.IsNullOrEmpty(m_buffClass.DebuffActions))
        {
            m_debuffActions = new List<MultiBuffAction>();

            foreach (var action in m_buffClass.DebuffActions)
            {
                var instance = new MultiBuffAction(Entity.world.worldTime, action, m_context);
                m_debuffActions.Add(instance);
            }
        }
    }

    #endregion

    #region Ticking

    /// <summary>
    /// Runs base ticking first, then prefabs restored by Read, then actions, then attachment
    /// lifetimes, then camera visibility, so prefabs spawned this tick are aged and toggled in the
    /// same call.
    /// </summary>
    public override void Tick(float dt, ulong worldTime)
    {
        base.Tick(dt, worldTime);

        // attach prefabs demoted from binary blob. These may have been attached 
        // already at this point, therefore AttachPrefab checks for duplicates

        if (m_attachmentDescriptors != null)
        {
            // Runs only once after Read: the list is nulled afterwards so later ticks skip it.
            foreach (var attachment in m_attachmentDescriptors)
            {
                AttachPrefab(attachment.PrefabName, attachment.TransformPath, attachment.TTL, attachment.FirstPerson, attachment.ThirdPerson);
            }
            // Nullify attachment list.
            m_attachmentDescriptors = null;
        }

        if (m_actions != null)
        {
            // The index only advances when the action is kept, because RemoveAt shifts the next
            // action into slot i; with three actions where the first completes, the loop next
            // executes index 0 again, which now holds what was the second action.
            for (int i = 0; i < m_actions.Count; )
            {
                var action = m_actions[i];

                action.Execute(this, dt, worldTime);

                if (action.IsComplete)
                {
                    m_actions.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        UpdateParticleEffects(dt, false);
        UpdateCameraModes(dt);
    }

    #region Stacking
    /// <summary>
    /// Increments stack counter and if all goes well, modifiers will be added to the entity's stats
    /// </summary>
    /// <returns>true if buff was stacked</returns>
    public bool Stack()
    {
        // Returns false without changing anything once m_stackCount has reached StackMax, e.g.
        // StackMax 3 and count 3. Otherwise each descriptor modifier still on the entity, found by
        // UID, gets one more stack and a restarted timer, and any that has already gone is added
        // fresh.
        if (m_stackCount < m_buffClass.StackMax)
        {
            // Increment stack count

            m_stackCount++;

            foreach (var modifier in m_buffClass.Modifiers)
            {
                // Check if owner entity still has this modifier by UID

                var statMod = FindStatModifier(modifier.ModifierUID);

                if (statMod != null)
                {
                    // Stat modifier is still there. Add one stack and refresh timer

                    statMod.StackCount++;
                    statMod.Timer.Reset();
                }
                else
                {
                    // No such UID on owner's stat object, add stat modifier

                    AddModifier(modifier);
                }
            }

            // Everything went OK
            return true;
        }

        // Stack failed
        return false;
    }
    #endregion

    /// <summary>
    /// Adds one more descriptor duration to the buff's timer and to each live stat modifier's
    /// timer, choosing the timer kind by the same rules as the constructor and AddModifier, so each
    /// cast expects the timer those methods created; NetDirty is set first.
    /// </summary>
    public void Extend()
    {
        NetDirty = true;

        // Duration timer
        if (m_buffClass.DurationMode == MultiBuffClass.EnumDurationMode.Automatic)
        {
            // Duration mode is Separate. Use total duration of all modifiers

            float fDuration = 0f;
            int iTotalDuration = 0;

            foreach (var modifier in m_buffClass.Modifiers)
            {
                fDuration += modifier.ModifierFDuration;
                iTotalDuration += modifier.ModifierIDuration;
            }
            if (iTotalDuration > 0)
            {
                // This is a scheduled duration slot

                (Timer as BuffTimerScheduled).Extend(iTotalDuration);
            }
            else if (fDuration > 0f)
            {
                // This is a regular duration slot
                (Timer as BuffTimerDuration).Extend(fDuration);
            }
        }
        else
        {
            if (m_buffClass.FDuration > 0f)
            {
                // This is a regular duration slot
                (Timer as BuffTimerDuration).Extend(m_buffClass.FDuration);
            }
            else if (m_buffClass.IDuration > 0)
            {
                // This is a scheduled duration slot
                (Timer as BuffTimerScheduled).Extend(m_buffClass.IDuration);
            }
        }

        // Check for stat modifiers and extend them as well
        foreach (var modifier in m_buffClass.Modifiers)
        {
            // Modifiers that are no longer found by UID are skipped here rather than re-added,
            // unlike in Stack.
            var mod = FindStatModifier(modifier.ModifierUID);

            if (mod != null)
            {
                // The float duration is checked first, matching the choice AddModifier made when
                // it created the timer.
                if (modifier.ModifierFDuration > 0f)
                {
                    (mod.Timer as BuffTimerDuration).Extend(modifier.ModifierFDuration);
                }
                else if (modifier.ModifierIDuration > 0)
                {
                    (mod.Timer as BuffTimerScheduled).Extend(modifier.ModifierIDuration);
                }
            }
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Checks if entity has space on stack for another of this buff
    /// </summary>
    public bool CanStack
    {
        get
        {
            // Same test Stack uses, with no side effects, so callers can check it before calling
            // Stack.
            return m_stackCount < m_buffClass.StackMax;
        }
    }

    #endregion

    #region Statistics

    /// <summary>
    /// Builds one modifier from a descriptor entry: a modifier on another buff when TargetBuff is
    /// set, otherwise a stat modifier on the entity's matching stat. The lifetime timer prefers the
    /// float duration over the integer one, and no timer is created when both are zero.
    /// </summary>
    public void AddModifier(MultiBuffClass.Modifier modifier)
    {
        // Check for duration timer

        BuffTimer timer = null;

        if (modifier.ModifierFDuration > 0f)
        {
            // This is a regular duration slot
            timer = new BuffTimerDuration(modifier.ModifierFDuration);
        }
        else if(modifier.ModifierIDuration > 0)
        {
            // This is a scheduled duration slot
            timer = new BuffTimerScheduled(Entity.world.worldTime, modifier.ModifierIDuration);
        }

        // Wait timer
        BuffTimer waitTimer = null;

        // The delay timer is only passed to StatModifierMax; the other stat modifier kinds do not
        // receive ModifierApplyTime.
        if (modifier.ModifierApplyTime > 0f)
        {
            waitTimer = new BuffTimerDuration(modifier.ModifierApplyTime);
        }

        // Only SetTickRate produces a buff modifier; other types, or a target buff the entity does
        // not have, add nothing.
        if (modifier.TargetBuff != null)
        {
            var buff = Entity.Stats.GetBuff(modifier.TargetBuff);
            if (buff != null)
            {
                BuffModifier buffModifier = null;
                switch (modifier.TypeOfModifier)
                {
                    case EnumMultiBuffModifierType.SetTickRate:
                        buffModifier = new BuffModifierSetTickRate(buff, modifier.ModifierValueStart, modifier.ModifierUID);
                        break;
                }

                if (buffModifier != null)
                {
                    buff.AddModifier(buffModifier);
                }
            }
        }
        else
        {
            // Find target stat
            Stat stat = null;
            switch (modifier.TargetStat)
            {
                case EnumMultiBuffModifier.Health:
                    stat = Entity.Stats.Health;
                    break;
                case EnumMultiBuffModifier.Stamina:
                    stat = Entity.Stats.Stamina;
                    break;
                case EnumMultiBuffModifier.Sickness:
                    stat = Entity.Stats.Sickness;
                    break;
                case EnumMultiBuffModifier.Gassiness:
                    stat = Entity.Stats.Gassiness;
                    break;
                case EnumMultiBuffModifier.SpeedModifier:
                    stat = Entity.Stats.SpeedModifier;
                    break;
                case EnumMultiBuffModifier.Wellness:
                    stat = Entity.Stats.Wellness;
                    break;
                case EnumMultiBuffModifier.CoreTemp:
                    stat = Entity.Stats.CoreTemp;
                    break;
                case EnumMultiBuffModifier.Food:
                    stat = Entity.Stats.Food;
                    break;
                case EnumMultiBuffModifier.Water:
                    stat = Entity.Stats.Water;
                    break;
            }

            // Instantiate stat modifier
            StatModifier mod = null;
            // Modifier types not listed leave mod null, and nothing is added.
            switch (modifier.TypeOfModifier)
            {
                case EnumMultiBuffModifierType.Max:
                    mod = new StatModifierMax(stat, modifier.ModifierValueStart, modifier.ModifierValueEnd, timer, waitTimer, CategoryFlags, modifier.ModifierUID);
                    break;
                case EnumMultiBuffModifierType.ValueOT:
                    mod = new StatModifierValueOT(stat, modifier.ModifierValueStart, modifier.ModifierValueEnd, modifier.ModifierFrequency, timer, CategoryFlags, modifier.ModifierUID);
                    break;
                case EnumMultiBuffModifierType.ModifyValue:
                    mod = new StatModifierModifyValue(stat, modifier.ModifierValueStart, modifier.ModifierValueEnd, timer, CategoryFlags, modifier.ModifierUID);
                    break;
                case EnumMultiBuffModifierType.SetValue:
                    mod = new StatModifierSetValue(stat, modifier.ModifierValueStart, modifier.ModifierValueEnd, timer, CategoryFlags, modifier.ModifierUID);
                    break;
                case EnumMultiBuffModifierType.MulValue:
                    mod = new StatModifierMulValue(stat, modifier.ModifierValueStart, modifier.ModifierValueEnd, timer, CategoryFlags, modifier.ModifierUID);
                    break;
            }

            if (mod != null)
            {
                stat.AddModifier(mod);
                // The UID passed into each modifier is what FindStatModifier matches later in
                // Stack and Extend.
                AddManagedStatModifier(mod);
            }
        }
    }

    /// <summary>
    /// Plays the expiry sound and may apply the follow-up class named by ExpiryBuff, passing
    /// ExpiryBuffChance to MultiBuffClassAction.Execute; an unknown class name is ignored.
    /// </summary>
    public override void OnExpiry()
    {
        // Don't perform expiry actions on client.
        if (Entity.isEntityRemote)
        {
            return;
        }

        if (m_buffClass.ExpiredSound != null)
        {
            Entity.PlayOneShot(m_buffClass.ExpiredSound);
        }

        if (m_buffClass.ExpiryBuff != null)
        {
            var expiryClass = MultiBuffClass.FindClass(m_buffClass.ExpiryBuff);

            if (expiryClass != null)
            {
                MultiBuffClassAction.Execute(Entity.entityId, expiryClass, Entity, m_buffClass.ExpiryBuffChance, false, false, EnumBodyPartHit.None, null);
            }
        }
    }

    #endregion

    #region Prefab attachments

    /// <summary>
    /// Spawns a prefab under a child transform of the entity, or merges with an attachment that has
    /// the same prefab, path and view flags. A TTL of zero means the prefab lives until removed.
    /// </summary>
    public void AttachPrefab(string _prefabName, string _transformPath, float _duration, bool firstPerson, bool thirdPerson)
    {
        // Check if attachment already exists

        if (m_attachments != null)
        {
            foreach (var attachment in m_attachments)
            {
                if (attachment.Descriptor.PrefabName == _prefabName && attachment.Descriptor.TransformPath == _transformPath
                 && attachment.Descriptor.FirstPerson == firstPerson && attachment.Descriptor.ThirdPerson == thirdPerson)
                {
                    // Zero means infinite, so if either side is infinite the result is infinite;
                    // otherwise the longer one wins, e.g. an existing 3 and a new 5 give 5.
                    attachment.Descriptor.TTL = (attachment.Descriptor.TTL == 0f || _duration == 0f) ? 0f : Mathf.Max(attachment.Descriptor.TTL, _duration);
                    return;
                }
            }
        }

        // Determine visibility

        var isInFirstPerson = Entity is EntityPlayerLocal && (Entity as EntityPlayerLocal).bFirstPersonView;
        var isInThirdPerson = !isInFirstPerson;

        // For a local player in first person, a prefab flagged firstPerson false and thirdPerson
        // true gives false || false and starts inactive. Every other entity counts as third
        // person, so either thirdPerson true or firstPerson false makes it active.
        var active = (firstPerson == isInFirstPerson) || (thirdPerson == isInThirdPerson);

        // Find transform (and check if it could be found at all)

        var transform = Entity.transform;

        // An inactive prefab is parented to the entity root; UpdateCameraModes re-parents it to
        // its path when it becomes visible.
        if (active)
        {
            // "." means the entity root itself; otherwise the path is searched under the root and
            // then under the avatar's active model root.
            transform = _transformPath == "." ? Entity.transform : Entity.transform.Find(_transformPath);

            if (transform == null)
            {
                if (Entity.emodel.avatarController != null)
                {
                    transform = Entity.emodel.avatarController.GetActiveModelRoot().Find(_transformPath);
                }

                if (transform == null)
                {
                    Log.Error($"MBF: {m_buffClass.Name} ({_transformPath}) : Failed to attach prefab to target entity (couldn't find bone transform): {Entity.ToString()}");
                    return;
                }
            }
        }

        // Create prefab

        GameObject prefabObject;
        Vector3 prefabPosition;
        Vector3 prefabScale;
        Quaternion prefabRotation;

        try
        {
            prefabObject = Resources.Load(_prefabName) as GameObject;
            if (prefabObject == null)
            {
                throw new Exception("Prefab not found: " + _prefabName);
            }

            // The asset's local position, scale and rotation are read before instantiation and
            // reapplied after parenting, since assigning Transform.parent keeps the world pose and
            // would change the local values.
            prefabPosition = prefabObject.transform.localPosition;
            prefabScale = prefabObject.transform.localScale;
            prefabRotation = prefabObject.transform.localRotation;

            prefabObject = UnityEngine.Object.Instantiate(prefabObject);
        }
        catch (Exception e)
        {
            Log.Error($"MBF: {m_buffClass.Name} ({_prefabName}) : Failed to attach prefab to target entity: {e.Message}");
            return;
        }

        // Setup prefab transform

        prefabObject.transform.parent = transform;
        prefabObject.transform.localPosition = prefabPosition;
        prefabObject.transform.localRotation = prefabRotation;
        prefabObject.transform.localScale = prefabScale;

        // Set active state

        if (prefabObject.activeSelf != active)
        {
            prefabObject.SetActive(active);
        }

        // Create attachment object and add it to list

        if (m_attachments == null)
        {
            m_attachments = new List<ActiveMultiBuffAttachment>();
        }

        // Records a new descriptor with its own TTL next to the instance, so UpdateParticleEffects
        // can age and destroy it.
        m_attachments.Add(new ActiveMultiBuffAttachment(
            new MultiBuffPrefabAttachmentDescriptor(_prefabName, _transformPath, _duration, firstPerson, thirdPerson),
            prefabObject)
        );

        if (!Entity.isEntityRemote)
        {
            // Only the non-remote side flags the change.
            NetDirty = true;
        }
    }

    /// <summary>
    /// Acts only for a local player. Each tick it re-tests every attachment against the current
    /// view with the same rule as AttachPrefab, hides those that no longer match, and when showing
    /// one re-parents it to its path, falling back to the model transform.
    /// </summary>
    private void UpdateCameraModes(float dt)
    {
        if (Entity is EntityPlayerLocal)
        {
            var isAttachedEntityInfirstPerson = false;

            if (Entity is EntityPlayerLocal)
            {
                isAttachedEntityInfirstPerson = (Entity as EntityPlayerLocal).bFirstPersonView;
            }

            var isAttachedEntityInThirdPerson = !isAttachedEntityInfirstPerson;

            if (m_attachments != null)
            {
                for (int i = 0; i < m_attachments.Count; i++)
                {
                    var attachment = m_attachments[i];

                    if ((attachment.Descriptor.FirstPerson == isAttachedEntityInfirstPerson) || (attachment.Descriptor.ThirdPerson == isAttachedEntityInThirdPerson))
                    {
                        if (!attachment.Object.activeSelf)
                        {
                            attachment.Object.SetActive(true);

                            var transform = attachment.Descriptor.TransformPath == "." ? Entity.transform : Entity.transform.Find(attachment.Descriptor.TransformPath);

                            if (transform == null)
                            {
                                if (Entity.emodel.GetModelTransform() != null)
                                {
                                    transform = Entity.emodel.GetModelTransform().Find(attachment.Descriptor.TransformPath);
                                }

                                if (transform == null)
                                {
                                    Log.Error($"MBF: {m_buffClass.Name} ({attachment.Descriptor.TransformPath}) : Failed to grab stored transform (renderers toggled?) : {Entity.ToString()}");
                                    continue;
                                }
                            }

                            attachment.Object.gameObject.transform.parent = transform;
                            attachment.Object.SetActive(true);
                        }
                    }
                    else
                    {
                        if (attachment.Object.activeSelf)
                        {
                            attachment.Object.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts down each finite TTL by dt and destroys attachments whose TTL reaches zero or below;
    /// with removeAll every attachment is destroyed. A TTL of 0.5 with dt 0.2 goes 0.3, 0.1, then
    /// -0.1 and is removed on the third tick.
    /// </summary>
    private void UpdateParticleEffects(float dt, bool removeAll)
    {
        if (m_attachments != null)
        {
            for (int i = 0; i < m_attachments.Count;)
            {
                var attachment = m_attachments[i];
                var remove = false;

                // A TTL of zero means infinite and is never decremented.
                var infTTL = attachment.Descriptor.TTL == 0f;

                if (!infTTL)
                {
                    attachment.Descriptor.TTL -= dt;

                    remove = (attachment.Descriptor.TTL <= 0f);
                }

                if (removeAll || remove)
                {
                    UnityEngine.Object.Destroy(m_attachments[i].Object);
                    m_attachments.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            // Don't hold useless buffer
            if (Utils.IsNullOrEmpty(m_attachments) || removeAll)
            {
                // Nulls the list when it is empty, so a null check elsewhere means there are no
                // attachments.
                m_attachments = null;
            }
        }
    }

    #endregion

    #region Buff expiry hooks

    /// <summary>
    /// Skipped for remote entities. Runs the debuff actions once with dt 0 at the current world
    /// time, then drops the list so a repeat call does not run them again. It then plays the debuff
    /// sound, may apply DebuffBuff with its chance, and for a buff named "bleedout" on a local
    /// player records an achievement stat.
    /// </summary>
    public void OnDebuffed()
    {
        // Don't perform debuff actions on client.
        if (Entity.isEntityRemote)
        {
            return;
        }

        if (m_debuffActions != null)
        {
            foreach (var action in m_debuffActions)
            {
                action.Execute(this, 0f, Entity.world.worldTime);
            }

            m_debuffActions = null;
        }


        if (m_buffClass.DebuffSound != null)
        {
            Entity.PlayOneShot(m_buffClass.DebuffSound);
        }

        if (m_buffClass.DebuffBuff != null)
        {
            var debuffClass = MultiBuffClass.FindClass(m_buffClass.DebuffBuff);

            if (debuffClass != null)
            {
                var result = MultiBuffClassAction.Execute(Entity.entityId, debuffClass, Entity, m_buffClass.DebuffBuffChance, false, false, EnumBodyPartHit.None, null);
            }
        }
        if (Name != null && Name.Equals("bleedout"))
        {
            EntityPlayerLocal player = this.Entity as EntityPlayerLocal;
            if (null != player)
            {
                global::Platform.AchievementManager.SetAchievementStat(player.user, global::EnumAchievementDataStat.BleedOutStopped, 1);
            }
        }
    }

    /// <summary>
    /// Lets every remaining action clean up on the entity and destroys all attachments before the
    /// base unlinks.
    /// </summary>
    public override void Unlink()
    {
        // Perform action cleanup
        if (m_actions != null)
        {
            foreach (var action in m_actions)
            {
                action.OnBuffRemoved(Entity);
            }
        }

        // Cleanup attachments

        UpdateParticleEffects(0f, true);

        base.Unlink();
    }

    #endregion

    #region NetBlob/binary data

    /// <summary>
    /// Network layout after the base data: class id, attachment count, then each descriptor.
    /// NetBlob.Read reads the same order; stat modifiers, actions and counters are not included.
    /// </summary>
    public override void WriteBlob(BinaryWriter stream)
    {
        base.WriteBlob(stream);

        stream.Write(m_buffClass.Id);

        stream.Write(m_attachments != null ? m_attachments.Count : 0);

        if (m_attachments != null)
        {
            foreach (var att in m_attachments)
            {
                att.Descriptor.Write(stream);
            }
        }
    }

    /// <summary>
    /// Resets to one stack, throws if the class id is unknown, and spawns the sent attachments at
    /// once instead of deferring them to Tick.
    /// </summary>
    public override void ParseBlob(Buff.NetBlob blob)
    {
        base.ParseBlob(blob);

        var theBlob = blob as MultiBuff.NetBlob;

        m_buffClass = MultiBuffClass.FindClass(theBlob.MultiBuffClassId);
        m_stackCount = 1;
        if (m_buffClass == null)
        {
            throw new System.NullReferenceException();
        }

        if (theBlob.Attachments != null)
        {
            // Attach prefabs (assuming clients aren't interested in stat modifiers)

            foreach (var attachment in theBlob.Attachments)
            {
                AttachPrefab(attachment.PrefabName, attachment.TransformPath, attachment.TTL, attachment.FirstPerson, attachment.ThirdPerson);
            }
        }
    }


    #region Binary data

    // Basic binary data layout format:
    // Header ->
    //      4 bytes  - Data version
    // Body() ->
    //      Body data may differ between data versions

    public override void Write(BinaryWriter stream)
    {
        // Save layout after the base data: version, class id, action count and actions, debuff
        // action count and actions, attachment count and descriptors, then counter count and
        // name/value pairs; Read expects this order.
        base.Write(stream);

        stream.Write(kBinaryVersion);

        stream.Write(m_buffClass.Id);

        // Actions

        stream.Write(m_actions != null ? m_actions.Count : 0);

        if (m_actions != null)
            foreach (var action in m_actions)
                action.Write(stream);

        stream.Write(m_debuffActions != null ? m_debuffActions.Count : 0);

        if (m_debuffActions != null)
            foreach (var action in m_debuffActions)
                action.Write(stream);

        // Attachments

        UpdateParticleEffects(0f, false);
        // With dt zero this pass only removes attachments whose TTL is already at or below zero
        // and nulls an empty list, so the count and the descriptors written next agree.
        stream.Write(m_attachments != null ? m_attachments.Count : 0);

        if (m_attachments != null)
            foreach (var attachment in m_attachments)
                attachment.Descriptor.Write(stream);

        // Counters

        stream.Write(m_counters != null ? m_counters.Count : 0);

        if (m_counters != null)
            foreach (var pair in m_counters)
            {
                stream.Write(pair.Key);
                stream.Write(pair.Value);
            }
    }

    /// <summary>
    /// Restores the buff from a save whose format depends on outerVersion and, from outer version 6
    /// up, on the inner version written by Write. For example, outer version 3 gives inner version
    /// 0, so actions are read but debuff actions, attachments and counters are cleared.
    /// </summary>
    public override void Read(BinaryReader stream, int outerVersion, Dictionary<ushort, StatModifier> idTable)
    {
        base.Read(stream, outerVersion, idTable);

        var innerVersion = 0;
        if (outerVersion > 5)
        {
            innerVersion = stream.ReadInt32();
        }

        // Load from legacy data?
        // ========================
        if (outerVersion == 1)
        {
            // Outer version 1 stored a value and a duration directly; only a positive duration
            // replaces the timer.
            var value = stream.ReadSingle();
            var duration = stream.ReadSingle();

            if (duration > 0f)
            {
                // Replace default timer
                ReplaceTimer(new BuffTimerDuration(value, duration));
            }
        }

        // Find MBF descriptor
        // ===================

        var buffClassName = stream.ReadString();

        // The stack count is not stored and resets to 1; an unknown class name aborts the load
        // with NullReferenceException.
        m_buffClass = MultiBuffClass.FindClass(buffClassName);
        m_stackCount = 1;
        if (m_buffClass == null)
        {
            throw new System.NullReferenceException();
        }

        // Get action list
        if (outerVersion > 1)
        {
            int actionsLength = stream.ReadInt32();

            if (actionsLength > 0)
            {
                m_actions = new List<MultiBuffAction>();

                for (int i = 0; i < actionsLength; i++)
                {
                    var action = MultiBuffAction.Read(stream);
                    m_actions.Add(action);
                }
            }
            else
            {
                m_actions = null;
            }
        }
        else
        {
            m_actions = null;
        }

        if (innerVersion > 0)
        {
            // Get debuff action list
            int debuffActionsLength = stream.ReadInt32();

            if (debuffActionsLength > 0)
            {
                m_debuffActions = new List<MultiBuffAction>();

                for (int i = 0; i < debuffActionsLength; i++)
                {
                    var action = MultiBuffAction.Read(stream);
                    m_debuffActions.Add(action);
                }
            }
            else
            {
                m_debuffActions = null;
            }

            // Get attachments
            m_attachments = null;

            int attachmentsLength = stream.ReadInt32();

            // Attachments are only queued as descriptors here; the next Tick spawns them through
            // AttachPrefab, which merges any duplicates.
            if (attachmentsLength > 0)
            {
                // Populate attachment descriptor list
                m_attachmentDescriptors = new List<MultiBuffPrefabAttachmentDescriptor>();

                for (int i = 0; i < attachmentsLength; i++)
                {
                    m_attachmentDescriptors.Add(MultiBuffPrefabAttachmentDescriptor.Read(stream));
                }
            }

            // Get counters
            m_counters = null;

            if (innerVersion > 1)
            {
                int counterLength = stream.ReadInt32();

                if (counterLength > 0)
                {
                    // Populate counters
                    m_counters = new Dictionary<string, float>();

                    for (int i = 0; i < counterLength; i++)
                    {
                        string counterName = stream.ReadString();
                        float counterValue = stream.ReadSingle();

                        // A repeated name overwrites the earlier value, so the last one read wins.
                        m_counters[counterName] = counterValue;
                    }
                }
            }
        }
        else
        {
            m_debuffActions = null;
            m_attachments = null;
            m_counters = null;
        }
    }

    #endregion

    #endregion

    #region Buff helpers

    public override string Description
    {
        // These helpers forward to the descriptor and return null until it has been set.
        get { return m_buffClass == null ? null : m_buffClass.Description; }
    }

    public override string Tooltip
    {
        get { return m_buffClass == null ? null : m_buffClass.Tooltip; }
    }

    public override string Name
    {
        get { return m_buffClass == null ? null : m_buffClass.Name; }
    }

    public override string Icon
    {
        get { return m_buffClass == null ? null : m_buffClass.Icon; }
    }

    public MultiBuffClass MultiBuffClass
    {
        get { return m_buffClass; }
    }

    #endregion

    /// <summary>
    /// Set counter to a specific value
    /// </summary>
    /// <param name="counterName"></param>
    /// <param name="value"></param>
    /// <returns>true if debuff conditions are met</returns>
    public bool SetCounterAndCheckDebuff(string counterName, float value)
    {
        // Only counters named in DebuffConditions are stored; any other name is ignored and
        // returns false. The value replaces the previous one and is tested as given.
        if (m_buffClass.DebuffConditions != null)
        {
            if (m_buffClass.DebuffConditions.ContainsKey(counterName))
            {
                // Test debuff conditions
                if (m_buffClass.DebuffConditions.TryGetValue(counterName, out var condition))
                {
                    // Ensure counters
                    if (m_counters == null)
                    {
                        m_counters = new Dictionary<string, float>();
                    }

                    // Store value data
                    m_counters[counterName] = value;

                    // Check value data
                    if (condition.CheckCondition(value))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds to the stored value, starting from zero for a new counter: a stored 2 plus 1.5 stores
    /// 3.5 and tests 3.5. Names without a condition are ignored and return false.
    /// </summary>
    public bool IncrementCounterAndCheckDebuff(string counterName, float value)
    {
        if (m_buffClass.DebuffConditions != null)
        {
            if (m_buffClass.DebuffConditions.ContainsKey(counterName))
            {
                // Test debuff conditions
                if (m_buffClass.DebuffConditions.TryGetValue(counterName, out var condition))
                {
                    float current = 0f;

                    // Ensure counters
                    if (m_counters == null)
                    {
                        m_counters = new Dictionary<string, float>();
                    }
                    else if (!m_counters.TryGetValue(counterName, out current))
                    {
                        current = 0f;
                    }

                    current += value;

                    // Store value data
                    m_counters[counterName] = current;

                    // Check value data
                    if (condition.CheckCondition(current))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Scans the entity's buffs in order and returns the first MultiBuff whose descriptor Id equals
    /// classId, or null; other buff types and buffs without a descriptor are skipped.
    /// </summary>
    public static MultiBuff FindExisingBuff(EntityStats stats, string classId)
    {
        for (int i = 0; i < stats.Buffs.Count; i++)
        {
            var buff = stats.Buffs[i];

            var mbf = buff as MultiBuff;
            if (mbf != null && mbf.m_buffClass != null)
            {
                if (mbf.m_buffClass.Id == classId)
                {
                    return mbf;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Client-side counterpart of WriteBlob, holding the class id and attachment descriptors that
    /// ParseBlob uses.
    /// </summary>
    public sealed class NetBlob : Buff.NetBlob
    {
        public string MultiBuffClassId;
        public List<MultiBuffPrefabAttachmentDescriptor> Attachments;

        public NetBlob()
        {
        }

        public override void Read(BinaryReader stream, int version)
        {
            base.Read(stream, version);

            MultiBuffClassId = stream.ReadString();

            var length = stream.ReadInt32();
            // Attachments stays null when the count is zero or less, which ParseBlob checks before
            // attaching.
            if (length > 0)
            {
                Attachments = new List<MultiBuffPrefabAttachmentDescriptor>();

                for (int i = 0; i < length; i++)
                {
                    Attachments.Add(MultiBuffPrefabAttachmentDescriptor.Read(stream));
                }
            }
        }
    }
}
