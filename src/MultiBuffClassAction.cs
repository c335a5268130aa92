/*
 * Decides whether a buff class should be added to or removed from an entity, and then does it. The
 * static Execute forwards the request over the network for remote entities. Otherwise it runs a
 * chain of gates (god mode, mutex, required and override buffs, chance, critical hit,
 * player-killing rules, hit location) before debuffing, stacking onto an existing buff, or
 * creating a new MultiBuff. Instances carry a class, chance and debuff flag and delegate to that
 * method. CheckBuffConditions scans every registered class for counter-triggered buffs and applies
 * those that survive mutex resolution.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiBuffClassAction {
    public MultiBuffClass Class;
    public bool IsDebuffAction;
    public float Chance = 1f;

    public MultiBuffClassAction() {
    }

    /// <summary>
    /// Returns true only when something changed locally; a forwarded request returns false.
    /// </summary>
    public static bool Execute(int instigatorId, MultiBuffClass Class, EntityAlive entity, float chance, bool debuff, bool isCritical, EnumBodyPartHit hitLocation, string context) {
        // A client sends the request to the server, and the server relays it to players tracking
        // the entity. In neither case is the buff applied here.
        if (entity.isEntityRemote) {
            if (entity.world.IsRemote())
                SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageMultiBuffClassActionExecute(instigatorId, entity, Class.Id, chance, debuff, isCritical, hitLocation, context), false);
            else
                entity.world.entityDistributer.SendPacketToTrackedPlayersAndTrackedEntity(entity.entityId, instigatorId, new NetPackageMultiBuffClassActionExecute(instigatorId, entity, Class.Id, chance, debuff, isCritical, hitLocation, context));

            return false;
        }

        if (CheckForGodMode(entity))
            return false;

        // Mutex check.
        if (!debuff && (Class.Mutex.Count > 0 || Class.Requires != null || Class.Descriptor.Overrides != null)) {
            foreach (var id in Class.Mutex) {
                if (MultiBuff.FindExisingBuff(entity.Stats, id) != null) {
                    return false;
                }
            }

            if (Class.Requires != null) {
                foreach (var id in Class.Requires) {
                    if (MultiBuff.FindExisingBuff(entity.Stats, id) == null) {
                        return false;
                    }
                }
            }

            if (Class.Descriptor.Overrides != null) {
                bool overrideFound = false;

                foreach (var id in Class.Descriptor.Overrides) {
                    if (MultiBuff.FindExisingBuff(entity.Stats, id) != null) {
                        overrideFound = true;
                        break;
                    }
                }

                if (!overrideFound)
                    return false;
            }
        }

        // A chance of 0 always fails, and 1 or more never rolls. In between, with 0.3 for example,
        // any Random.value above 0.3 fails, about 70% of calls.
        if (chance < 1f) {
            if (chance == 0f)
                return false;
            else if (Random.value > chance)
                return false;
            
            // else proceed normally.
        }
        
        // Critical Hit Check.
        if (Class.CriticalHitOnly && !isCritical)
            return false;

        // Friendly Fire Check.
        if (Class.FriendlyFireCheck && instigatorId != entity.entityId) {
            // Only player-on-player cases are filtered, by the server's killing mode; any other
            // pairing passes.
            var instigator = (EntityAlive)(entity.world.GetEntity(instigatorId));

            if (instigator is EntityPlayer && entity is EntityPlayer) {
                if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) == (int)EnumPlayerKillingMode.KillStrangersOnly) {
                    if ((entity as EntityPlayer).IsFriendsWith(instigator as EntityPlayer))
                        return false;
                }else if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) == (int)EnumPlayerKillingMode.KillAlliesOnly) {
                    if (!(entity as EntityPlayer).IsFriendsWith(instigator as EntityPlayer))
                        return false;
                }else if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) == (int)EnumPlayerKillingMode.NoKilling) {
                    return false;
                }
            }
        }

        // Hit Location.
        if (Class.HitLocationMasks != null) {
            if (!Class.HitLocationMasks.Contains(hitLocation))
                return false;
        }
        
        if (debuff) {
            entity.Stats.Debuff(Class.Id);
            return true;
        }

        var current = MultiBuff.FindExisingBuff(entity.Stats, Class.Id);
        
        if (current != null) { // Exists.
            // Stack and Extend change the existing buff and stop there. Reset removes it and goes
            // on to add a fresh one. Any other mode keeps the existing buff and fails.
            switch(Class.StackMode) {
                case EnumBuffStacking.Stack:
                    current.Stack(); return true;
                case EnumBuffStacking.Extend:
                    current.Extend(); return true;
                case EnumBuffStacking.Reset:
                    entity.Stats.Debuff(Class.Id);
                    break; // reset and proceed.
                default:
                    return false; // Discard - don't ignore.
            }
        }

        // Immunity check.
        if (Class.Descriptor.CategoryFlags != 0) {
            // Blocks only when the entity is immune to every category of the class; flags
            // Sickness|Bleeding with only Sickness immunity still apply.
            if ((Class.Descriptor.CategoryFlags & entity.Stats.ImmunityFlags) == Class.Descriptor.CategoryFlags) {
                return false;
            }
        }
        
        // None maps to Torso so that a missing context gets the torso transform path; if no
        // transform is found, the context stays null.
        if (hitLocation == EnumBodyPartHit.None)
            hitLocation = EnumBodyPartHit.Torso;

        if (context == null) { // Default to torso.
            var t = entity.emodel.GetHitTransform(hitLocation);

            if (t)
                context = GameUtils.GetChildTransformPath(entity.transform, t);
        }

        var buff = new MultiBuff(instigatorId, Class, entity, context);
        entity.Stats.AddBuff(buff);

        if (Class.CastSound != null) {
            var sfx = Class.CastSound;

            // A placeholder in the sound name is replaced with the male or female suffix for this
            // entity.
            if (sfx.Contains(Sounds2014.ONLY_FOR_REPLACEMENT)) {
                if (entity.IsMale) {
                    sfx = sfx.Replace(Sounds2014.ONLY_FOR_REPLACEMENT, Sounds2014.CAST_SUFFIX_MALE);
                }else{
                    sfx = sfx.Replace(Sounds2014.ONLY_FOR_REPLACEMENT, Sounds2014.CAST_SUFFIX_FEMALE);
                }
            }

            entity.PlayOneShot(sfx);
        }

        return true;
    }

    /// <summary>
    /// Only the local player counts, and only when player damage is disabled in game stats.
    /// </summary>
    static bool CheckForGodMode(Entity entity) {
        if ((entity != null) && (entity.entityId == entity.world.GetLocalPlayerId()) && !GameStats.GetBool(EnumGameStats.IsPlayerDamageEnabled))
            return true;

        return false;
    }

    public bool Execute(int instigatorId, EntityAlive entity, bool isCritical, EnumBodyPartHit hitLocation, string context) {
        return MultiBuffClassAction.Execute(instigatorId, Class, entity, Chance, IsDebuffAction, isCritical, hitLocation, context);
    }

    /// <summary>
    /// Throws rather than returning an action when the name matches no registered class.
    /// </summary>
    public static MultiBuffClassAction NewAction(string buffString) {
        var action = new MultiBuffClassAction();
        action.Class = MultiBuffClass.FindClass(buffString);

        if (action.Class == null)
            throw new System.Exception(MultiBuffConst.kErrorNoClassName + buffString + ".");

        return action;
    }

    /// <summary>
    /// Classes are gathered in s_classes enumeration order, and that order settles mutually
    /// exclusive pairs. A class is skipped if it lists another valid class in Mutex and either that
    /// class comes earlier or does not list it back. With A and B listing each other in [A, B], A
    /// is applied and B skipped; if only A lists B, B is applied. Returns true when any class was
    /// executed, even if Execute declined it.
    /// </summary>
    public static bool CheckBuffConditions(string counterName, float value, EntityAlive targetEntity) {
        bool retVal = false;

        var valid = new List<MultiBuffClass>();

        foreach (var cls in MultiBuffClass.s_classes.Values) {
            if (cls.CheckBuffConditions(counterName, value, targetEntity))
                valid.Add(cls);
        }

        // Valid now contains all the possible MultiBuffClasses to apply to the target entity.
        // Avoid mutually exclusive combinations (for example, base values are .1, and 
        // at .25% there are multiple effects applied).

        for (int index = 0; index < valid.Count; ++index) {
            var test = valid[index];
            bool excludedByMutex = false;

            if (test.Mutex != null) {
                for (int c = 0; c < valid.Count; ++c) {
                    if (c != index && test.Mutex.Contains(valid[c].Id) &&
                        (c < index || valid[c].Mutex == null || !valid[c].Mutex.Contains(test.Id))) {
                        excludedByMutex = true;
                        break;
                    }
                }
            }

            if (!excludedByMutex) {
                var tmp = new MultiBuffClassAction();
                tmp.Class = test;

                // Runs with instigator -1, no critical hit, no hit location and no context, so the
                // torso path is used as context.
                tmp.Execute(-1, targetEntity, false, EnumBodyPartHit.None, null);
                retVal = true;
            }
        }

        return retVal;
    }
}
