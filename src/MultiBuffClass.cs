using System.Collections.Generic;
using UnityEngine;

public class MultiBuffClass {
    public enum EnumDurationMode {
        Automatic,
        Manual
    }

    public class Modifier {
        public EnumMultiBuffModifier        TargetStat;         // e.g. StaminaMax, CraftingSpeed, ...
        public EnumMultiBuffModifierType    TypeOfModifier;     // e.g. None, Modifier (+/-), or PercentageModifier (+/- as a percentage, e.g. +1%, -100%(0)).
        public EnumBuffCategoryFlags        CategoryFlags;      // e.g. Positive, Negative (generally don't apply this to movement speed, which doesn't have a negative counter part. If you really need to, may need a manual modifierCategory attribute).
        public int                          ModifierStackMax;   // Default: MultiBuffClass.StackMax
        public int                          ModifierIDuration;  // Default: MultiBuffClass.Duration
        public int                          ModifierUID;
        public float                        ModifierFDuration;  // Default: MultiBuffClass.Duration
        public float                        ModifierValueStart; // e.g. StartSpeed
        public float                        ModifierValueEnd;   // e.g. EndSpeed (default: no change).
        public float                        ModifierFrequency;
        public float                        ModifierApplyTime;
        public string                       TargetBuff;
    }

    // Base Data.
    public readonly string Id;
    public string Name;
    public string Description;
    public string Tooltip;
    public string Icon;
    public string DebuffBuff;               // Debuff buff to add.
    public string ExpiryBuff;               // Generic expiry - template handles this? - In case no template is being used.
    public string CastSound;                // Cast event sound
    public string DebuffSound;              // Debuff event sound(template and this can be used in tandom, denote it such that the sound is played concurrently?)
    public string ExpiredSound;             // Buff expired sound (template and this can be used in tandom, denote it such that the sound is played concurrently?)
    public string SmellName;
    public bool CriticalHitOnly;            // Instigator must be critical hit by an entity with the modifier.
    public bool FriendlyFireCheck;          // Instigator must be an enemy. Best used with critical-only.
    public float DebuffBuffChance;          // Chance [0-1] to apply debuff buff at expiration.
    public float ExpiryBuffChance;          // Chance [0-1] to apply expiry buff at expiration.
    public List<EnumBodyPartHit> HitLocationMasks; // Hit location for target entity must be in this list.

    public List<MultiBuffClass.Modifier> Modifiers = 
           new List<MultiBuffClass.Modifier>();
    public HashSet<string> Actions = 
           new HashSet<string>();
    public HashSet<string> DebuffActions = 
           new HashSet<string>();
    public HashSet<string> Mutex =
           new HashSet<string>();
    public List<string> Cures =
           new List<string>();
    public List<string> Causes =
           new List<string>();

    public AIDirectorData.Smell Smell;
    public BuffDescriptor Descriptor;
    public float FDuration;
    public int IDuration;
    public int StackMax;
    public MultiBuffClass.EnumDurationMode DurationMode;
    public EnumBuffStacking StackMode;
    public HashSet<string> Requires;

    public Dictionary<string, MultiBuffClassCondition> BuffConditions;
    public Dictionary<string, MultiBuffClassCondition> DebuffConditions;

    public MultiBuffClass(string id) {
        Id = id;
        StackMax = 1;
        StackMode = EnumBuffStacking.Discard;
        Descriptor = new BuffDescriptor();
        DebuffBuffChance = 1f;  // Always.
        ExpiryBuffChance = 1f;  // Always.
    }

    public static Dictionary<string, MultiBuffClass> s_classes = 
           new Dictionary<string, MultiBuffClass>();

    public static MultiBuffClass NewClass(string id) {
        if (s_classes.ContainsKey(id))
            return null;

        var instance = new MultiBuffClass(id);
        s_classes[id] = instance;
        return instance;
    }

    public static void CleanupClasses() {
        s_classes.Clear();
    }

    public static MultiBuffClass FindOrCreateClass(string id) {
        MultiBuffClass instance;

        if (s_classes.TryGetValue(id, out instance))
            return instance;

        instance = new MultiBuffClass(id);
        s_classes[id] = instance;
        return instance;
    }

    public static MultiBuffClass FindClass(string id) {
        MultiBuffClass instance;

        if (s_classes.TryGetValue(id, out instance))
            return instance;

        return null;
    }

    public bool CheckBuffConditions(string counterName, float value, EntityAlive targetEntity) {
        if (this.BuffConditions != null) {
            MultiBuffClassCondition cond;

            if (this.BuffConditions.TryGetValue(counterName, out cond) && cond.CheckCondition(value)) {
                if (MultiBuff.FindExisingBuff(targetEntity.Stats, this.Id) == null) {
                    if (this.DebuffConditions != null && this.DebuffConditions.TryGetValue(counterName, out cond)) {
                        if (cond.CheckCondition(value))
                            return false;
                    }

                    return true;
                }
            }
        }

        return false;
    }
}
