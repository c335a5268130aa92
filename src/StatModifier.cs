/*
 * Defines timed modifiers that change one stat each time they are applied, and saves and loads
 * them as a versioned binary record. The base class holds the shared state (timer, categories,
 * stat, uid, stack count, file binding index) and writes the common header; each subclass appends
 * its own begin and end floats. On load, the static Read takes the version and class id, uses the
 * registry built in the static constructor to pick the subclass, creates it through its
 * parameterless constructor, and calls its instance Read with that version. Every subclass Apply
 * first ticks the timer through the base. It then takes its strength by interpolating between
 * begin and end by the timer's progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region Base StatModifier class
/// <summary>
/// Represents a modification to a stat instance. In the simplest case this might just be a
/// change to the stat's value, or a (possibly-time-based) modification of its value. A modifier
/// can be assigned to a stat and categorized to allow buff-like behavior.
/// </summary>
public abstract class StatModifier
{
    #region Private members
    private ushort FileBindingIndex; // Index in to the file's modifier binding list
    private EnumStatModifierClassId classId;            // placeholder that lets us build a modifier factory
    private EnumBuffCategoryFlags categories;           // category flags
    private BuffTimer timer;                            // timer controlling the modifier's duration
    private Stat stat;                                  // associated stat
    private int uid;                                    // modifier unit-specific unique ID
    private int stackCount;                             // how many stacks of this modifier (affects strength)
    #endregion

    #region Construction

    public StatModifier() {}

    public StatModifier(
        Stat stat,
        BuffTimer timer,
        EnumBuffCategoryFlags categories,
        EnumStatModifierClassId classId,
        int uid
    ) {
        // A missing timer is replaced by BuffTimer.Null, so Expired, TimeFraction, Apply and Write
        // can use the timer without a null check. Instances from the parameterless constructor get
        // a timer only when Read runs.
        this.timer = timer == null ? BuffTimer.Null : timer;
        this.categories = categories;
        this.stat = stat;
        this.classId = classId;
        this.uid = uid;
        // A new modifier starts with one stack; the subclasses multiply their interpolated value
        // by this count, except the set-value modifier.
        this.stackCount = 1;
    }
    #endregion

    #region Public methods

    public virtual void Apply(float dt, ulong worldTime, bool immune)
    {
        // Every override calls this first, so the timer has advanced before the subclass reads
        // TimeFraction to compute its value in the same call.
        timer.Tick(dt, worldTime);
    }

    /// <summary>
    /// Remove ourself from our associated stat.
    /// </summary>
    public virtual void Remove()
    {
        if(stat!=null) {
            // Clearing the reference afterwards makes a second call do nothing instead of asking
            // the stat to remove this modifier again.
            stat.RemoveModifier(this);
            stat = null;
        }
    }

    /// <summary>
    /// Write stream to a binary.
    /// </summary>
    public virtual void Write(BinaryWriter stream)
    {
        // The header is always written with the current version, so new saves use the newest
        // layout: version (int32), class id (byte), uid (int32), file binding index (uint16),
        // categories (int32), stack count (int32), then the timer's own data. The subclass fields
        // follow.
        stream.Write(kBinaryVersion);
        stream.Write((byte)classId);
        stream.Write(uid);
        stream.Write(FileBindingIndex);
        stream.Write((int)categories);
        stream.Write(stackCount);
        timer.Write(stream);
    }

    /// <summary>
    /// Parse our state from a byte stream.
    /// </summary>
    public virtual void Read(BinaryReader stream,int version)
    {
        // The version and class id are consumed by the static Read before this runs. Version 1
        // records have no uid, so the field keeps its default.
        if(version>1) {
            uid = stream.ReadInt32();
        }
        FileBindingIndex = stream.ReadUInt16();
        categories = (EnumBuffCategoryFlags)stream.ReadInt32();
        // Version 1 layout after the categories is two floats, duration then ttl. Versions 2 and 3
        // go straight to the timer. Version 4 adds the stack count before the timer.
        stackCount = 1;
        if(version==1) {
            // Old binaries stored duration and TTL as floats, not as timers. Convert them into timer types.
            float duration = stream.ReadSingle();
            float ttl = stream.ReadSingle();
            // A ttl of zero or below converts to the null timer. For example, duration 10 and ttl
            // 4 become a BuffTimerDuration built from those two values.
            if(ttl>0) {
                timer = new BuffTimerDuration(duration,ttl);
            } else {
                timer = BuffTimer.Null;
            }
        } else {
            if(version>3) {
                stackCount = stream.ReadInt32();
            }
            timer = BuffTimer.Read(stream);
        }
    }

    /// <summary>
    /// Format of a modifier serialized into a binary stream:
    /// * 4-byte version number
    /// * 1-byte class id (one of EnumStatModifierClassId)
    /// The class id describes the modifier class whose data follows. Based on this value, an
    /// instance of the appropriate modifier subclass is created, then Read() is called on it.
    /// </summary>
    public static StatModifier Read(BinaryReader stream)
    {
        // Reads the fields that come before anything class-specific, which is the same order that
        // Write emits them in.
        int streamVersion = stream.ReadInt32();
        int classId = stream.ReadByte();
        Type type;
        // An id with no registered class stops the load with an exception rather than returning
        // null.
        if (!modifierClassesById.TryGetValue((EnumStatModifierClassId)classId, out type)) {
            throw new Exception("Couldn't find modifier class with ID "+classId);
        }

        // This needs a public parameterless constructor on the registered type.
        // Activator.CreateInstance throws if the type has none.
        var modifier = Activator.CreateInstance(type) as StatModifier;
        if(modifier==null) {
            throw new Exception("Couldn't create instance of modifier class with ID "+classId);
        }
        // The class id is not stored again in the class-specific data, so it is copied here from
        // the header byte.
        modifier.classId = (EnumStatModifierClassId)classId;
        modifier.Read(stream,streamVersion);
        return modifier;
    }
    #endregion

    #region Properties


    /// <summary>
    /// Get all categories this modifier belongs to.
    /// </summary>
    public EnumBuffCategoryFlags Categories {
        get { return categories; }
    }

    /// <summary>
    /// Get the buff timer object associated with the buff. The buff life span is controlled by this
    /// object. When the timer's Expired property returns true, the buff has expired and its effect
    /// should be removed from the associated stat.
    /// </summary>
    public BuffTimer Timer {
        get { return timer; }
    }

    /// <summary>
    /// Return true if this modifier has expired.
    /// </summary>
    public bool Expired {
        get { return timer.Expired; }
    }

    /// <summary>
    /// Return the time fraction [0,1] of this modifier's expiration progress.
    /// </summary>
    public float TimeFraction {
        get { return timer.TimeFraction; }
    }


    /// <summary>
    /// Return the weight of this modifier (or how much it "counts" within its stat).
    /// </summary>
    public virtual float Weight {
        // The base gives every modifier a weight of 1. Subclasses may override this.
        get { return 1; }
    }

    /// <summary>
    /// Get the Stat instance associated with this modifier (or null).
    /// </summary>
    public Stat Stat {
        get { return stat; }
        set { stat = value; }
    }

    /// <summary>
    /// Get this modifier's class id code.
    /// </summary>
    public EnumStatModifierClassId ClassId {
        get { return classId; }
    }

    /// <summary>
    /// Get the modifier's stack count.
    /// </summary>
    public int StackCount {
        get { return stackCount; }
        set { stackCount = value; }
    }

    public int UID {
        get { return uid; }
    }

    public ushort FileId {
        get { return FileBindingIndex; }
        set { FileBindingIndex = value; }
    }
    #endregion

    #region Definitions
    /// <summary>
    /// This is written at the head of every record. A new layout change needs a higher value and a
    /// matching version branch in every Read override.
    /// </summary>
    public const int kBinaryVersion = 4;
    #endregion

    #region Static methods and members
    private static Dictionary<EnumStatModifierClassId,Type> modifierClassesById;
    /// <summary>
    /// The static constructor fills the registry once, before the type is first used, so the static
    /// Read can map every built-in class id to its type.
    /// </summary>
    static StatModifier() {
        modifierClassesById = new Dictionary<EnumStatModifierClassId,Type>();
        RegisterClass(EnumStatModifierClassId.StatModifierMax,typeof(StatModifierMax));
        RegisterClass(EnumStatModifierClassId.StatModifierValueOT,typeof(StatModifierValueOT));
        RegisterClass(EnumStatModifierClassId.StatModifierModifyValue,typeof(StatModifierModifyValue));
        RegisterClass(EnumStatModifierClassId.StatModifierSetValue,typeof(StatModifierSetValue));
        RegisterClass(EnumStatModifierClassId.StatModifierMulValue,typeof(StatModifierMulValue));
    }

    public static void RegisterClass(EnumStatModifierClassId classId,Type type) {
        // This uses the indexer rather than Add, so registering an id twice replaces the earlier
        // type instead of throwing.
        modifierClassesById[classId] = type;
    }

    #endregion
}
#endregion

#region StatModifierMax
/// <summary>
/// Represents slide along a modifier applied to stat maximum.
/// </summary>
public class StatModifierMax : StatModifier
{
    #region Private members
    // Timed modifier: these floats define the beginning and end value offsets.
    private float TimeValueBegin;
    /// <summary>
    /// Like its siblings, this class has no field of its own for a per-call value. The value is
    /// always recomputed from these two floats and the timer.
    /// </summary>
    float TimeValueEnd;
    #endregion

    #region Construction

    public StatModifierMax() : base() {}

    public StatModifierMax(
        Stat stat,
        float min,
        float max,
        BuffTimer timer,
        BuffTimer applyTimer,
        EnumBuffCategoryFlags categories,
        int uid
    ) : base(
            stat,
            timer,
            categories,
            EnumStatModifierClassId.StatModifierMax,
            uid
       ) {
        // We're timed, so derive our min,max from min,max.
        this.TimeValueBegin = min;
        this.TimeValueEnd = max;
    }
    #endregion

    #region StatModifier overrides

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);
        // Modify our stat.
        if(!immune) {
            // The result is added, not assigned, so several modifiers on one stat combine. For
            // example, a Value of 7.5 with 2 stacks adds 15 to MaxModifier. Nothing changes while
            // immune, but the timer still ticked in the base.
            Stat.MaxModifier += Value * StackCount;
        }
    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(TimeValueBegin);
        stream.Write(TimeValueEnd);
    }

    /// <summary>
    /// Parse our state from a byte stream.
    /// </summary>
    public override void Read(System.IO.BinaryReader stream,int version)
    {
        base.Read(stream,version);
        // Layouts before version 3 stored one constant offset, which is copied into both ends so
        // that the interpolation returns that constant.
        if(version>2) {
            TimeValueBegin = stream.ReadSingle();
            TimeValueEnd = stream.ReadSingle();
        } else {
            TimeValueBegin = TimeValueEnd = stream.ReadSingle();
        }
    }
    #endregion

    #region Properties
    public float Value {
        get {
            // Mathf.Lerp clamps the fraction to [0,1]. For example, begin 10, end 0 and a fraction
            // of 0.25 give 7.5.
            return Mathf.Lerp(TimeValueBegin,TimeValueEnd,Timer.TimeFraction);
        }
    }
    #endregion
}
#endregion

#region StatModifierModifyValue
/// <summary>
/// Represents a slide along a modification to stat value.
/// </summary>
public class StatModifierModifyValue : StatModifier
{
    #region Private members

    // Timed modifier: these floats define the beginning and end value offsets.
    private float TimeValueBegin;
    float TimeValueEnd;

    #endregion
    #region Construction

    public StatModifierModifyValue() : base() {}

    public StatModifierModifyValue(
        Stat stat,
        float min,
        float max,
        BuffTimer timer,
        EnumBuffCategoryFlags categories,
        int uid
    ) : base(
            stat,
            timer,
            categories,
            EnumStatModifierClassId.StatModifierModifyValue,
            uid
        ) {
        // We're timed, so derive our min,max.
        this.TimeValueBegin = min;
        this.TimeValueEnd= max;
    }
    #endregion

    #region StatModifier overrides

    public override void Apply(float dt, ulong worldTime, bool immune) {
        base.Apply(dt,worldTime,immune);
        // Modify our stat.
        if(!immune) {
            // This works like the max modifier but accumulates into ValueModifier. For example,
            // Value 3 with 2 stacks adds 6 on each call.
            Stat.ValueModifier += Value * StackCount;
        }
    }

    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(TimeValueBegin);
        stream.Write(TimeValueEnd);
    }

    /// <summary>
    /// Parse our state from a byte stream.
    /// </summary>
    public override void Read(System.IO.BinaryReader stream, int version) {
        base.Read(stream,version);
        if(version>2) {
            TimeValueBegin = stream.ReadSingle();
            TimeValueEnd = stream.ReadSingle();
        } else {
            // A single stored float from the pre-version-3 layout becomes both begin and end,
            // which gives a constant offset.
            TimeValueBegin = TimeValueEnd = stream.ReadSingle();
        }
    }
    #endregion

    #region Properties
    public float Value {
        get {
            return Mathf.Lerp(TimeValueBegin,TimeValueEnd,Timer.TimeFraction);
        }
    }
    #endregion
}
#endregion

#region StatModifierMulValue
/// <summary>
/// Represents a slide along a multiplication of stat value.
/// </summary>
public class StatModifierMulValue : StatModifier
{
    #region Private members
    // Timed modifier: these floats define the beginning and end value offsets.
    private float TimeValueBegin;
    float TimeValueEnd;
    #endregion

    #region Construction

    // Default constructor is required to deserialize concrete modifier instances.
    public StatModifierMulValue() : base() {}

    public StatModifierMulValue(
        Stat stat,
        float min,
        float max,
        BuffTimer timer,
        EnumBuffCategoryFlags categories,
        int uid
    ) : base(
            stat,
            timer,
            categories,
            EnumStatModifierClassId.StatModifierMulValue,
            uid
       ) {
        TimeValueBegin = min;
        TimeValueEnd = max;
    }
    #endregion

    #region StatModifier overrides

    public override void Apply(float dt, ulong worldTime, bool immune) {
        base.Apply(dt,worldTime,immune);
        // Modify our stat.
        if(!immune) {
            // The stack count scales the factor linearly; it does not act as an exponent. For
            // example, Value 1.5 with 2 stacks multiplies the stat value by 3 on each call.
            Stat.Value *= Value * StackCount;
        }
    }

    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(TimeValueBegin);
        stream.Write(TimeValueEnd);
    }

    /// <summary>
    /// Parse our state from a byte stream.
    /// </summary>
    public override void Read(System.IO.BinaryReader stream, int version) {
        base.Read(stream,version);
        if(version>2) {
            TimeValueBegin = stream.ReadSingle();
            TimeValueEnd = stream.ReadSingle();
        } else {
            TimeValueBegin = TimeValueEnd = stream.ReadSingle();
        }
    }
    #endregion

    #region Properties
    public float Value {
        get {
            return Mathf.Lerp(TimeValueBegin,TimeValueEnd,Timer.TimeFraction);
        }
    }
    #endregion
}
#endregion

#region StatModifierSetValue
/// <summary>
/// Represents a slide along a modification to stat value.
/// </summary>
public class StatModifierSetValue : StatModifier
{
    #region Private members
    // Timed modifier: these floats define the beginning and end value offsets.
    private float TimeValueBegin;
    float TimeValueEnd;
    #endregion

    #region Construction

    // Default constructor is required to deserialize concrete modifier instances.
    public StatModifierSetValue() : base() {}

    public StatModifierSetValue(
        Stat stat,
        float min,
        float max,
        BuffTimer timer,
        EnumBuffCategoryFlags categories,
        int uid
    ) : base(
            stat,
            timer,
            categories,
            EnumStatModifierClassId.StatModifierSetValue,
            uid
       ) {
        this.TimeValueBegin = min;
        this.TimeValueEnd = max;
    }
    #endregion

    #region StatModifier overrides

    public override void Apply(float dt, ulong worldTime, bool immune) {
        base.Apply(dt,worldTime,immune);
        // Modify our stat.
        if(!immune) {
            // The stack count is not used here. When several set-value modifiers apply to one
            // stat, the one applied last in a pass decides the value.
            Stat.Value = Value;
        }
    }

    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(TimeValueBegin);
        stream.Write(TimeValueEnd);
    }

    /// <summary>
    /// Parse our state from a byte stream.
    /// </summary>
    public override void Read(System.IO.BinaryReader stream, int version) {
        base.Read(stream,version);
        if(version>2) {
            TimeValueBegin = stream.ReadSingle();
            TimeValueEnd = stream.ReadSingle();
        } else {
            TimeValueBegin = TimeValueEnd = stream.ReadSingle();
        }
    }
    #endregion

    #region Properties
    public float Value {
        get {
            return Mathf.Lerp(TimeValueBegin,TimeValueEnd,Timer.TimeFraction);
        }
    }
    #endregion
}
#endregion

#region StatModifierValueOT
/// <summary>
/// Represents a modification to stat value (applied over time) which lasts for a fixed
/// duration after its creation. Can be a positive or negative modification to the value.
/// This class implements stuff like temporary health or damage over time effects.
/// </summary>
public class StatModifierValueOT : StatModifier
{
    #region Private members
    // Timed modifier: these floats define the beginning and end value offsets.
    private float TimeValueBegin;
    float TimeValueEnd;
    /// <summary>
    /// A frequency of zero or below passed to the constructor is stored as 1, which keeps the loop
    /// in Apply finite.
    /// </summary>
    float frequency;            // how long in seconds betweem value applications
    float frequencyAccumulator; // timing accumulator
    #endregion

    #region Construction

    public StatModifierValueOT() : base() {}

    public StatModifierValueOT(
        Stat stat,
        float min,
        float max,
        float frequency,
        BuffTimer timer,
        EnumBuffCategoryFlags categories,
        int uid
    ) : base(
            stat,
            timer,
            categories,
            EnumStatModifierClassId.StatModifierValueOT,
            uid
        ) {
        this.TimeValueBegin = min;
        this.TimeValueEnd = max;
        // Without this guard, a frequency of 0 would leave the while loop in Apply spinning
        // forever.
        this.frequency = (frequency>0) ? frequency : 1.0f;
        this.frequencyAccumulator = 0.0f;
    }

    #endregion
    #region StatModifier overrides

    public override void Apply(float dt, ulong worldTime, bool immune) {
        base.Apply(dt,worldTime,immune);

        // Accumulate modification time and apply when our frequency time is hit.
        frequencyAccumulator += dt;
        // This is computed once per call, so every interval applied in this call uses the same
        // amount, even when a long frame covers several intervals.
        float v = Value * StackCount;

        // Special: temporary health gain modified by user's health-gain skill effect.
        if(Stat.Entity.Stats.Health == Stat && (Categories&EnumBuffCategoryFlags.HealthUp)!=0) {
            if(Stat.Entity is EntityPlayerLocal) {
                var player = Stat.Entity as EntityPlayerLocal;
                player.Skills.ModifyValue(Skill.Effects.HealthGain,ref v,null);
            }
        }

        // Special: any damage modification applied to an vehicle can impact its own damage calculation (initiates crash damage).
        if(this.Stat.Entity is EntityVehicle) {
            // For a vehicle losing health, it also takes |v| damage, truncated to an int. This
            // runs on every call, independent of the interval loop and of immunity.
            if(Stat.Entity.Stats.Health == Stat && v<0) {
                var vehicle = Stat.Entity as EntityVehicle;
                vehicle.DamageEntity(new DamageSource(EnumDamageSourceType.Undef),(int)Mathf.Abs(v),false,1f);
            }
        }

        // For example, with frequency 1 and an accumulated 2.5, the stat gets v twice and 0.5
        // carries over to the next call.
        while(frequencyAccumulator>=this.frequency) {
            // Modify our stat once for each elapsed frequency interval
            if(!immune) {
                Stat.Value += v;
            }
            // The accumulator drains even when immune, so intervals missed during immunity are not
            // applied later.
            frequencyAccumulator -= this.frequency;
        }
    }

    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(TimeValueBegin);
        stream.Write(TimeValueEnd);
        stream.Write(frequency);
        // The accumulator is saved so that a reload resumes partway through the current interval
        // instead of restarting it.
        stream.Write(frequencyAccumulator);
    }

    /// <summary>
    /// Parse our state from a byte stream.
    /// </summary>
    public override void Read(System.IO.BinaryReader stream,int version)
    {
        base.Read(stream,version);
        if(version>2) {
            TimeValueBegin = stream.ReadSingle();
            TimeValueEnd = stream.ReadSingle();
        } else {
            TimeValueBegin = TimeValueEnd = stream.ReadSingle();
        }
        // These two floats are present in every version of this class's layout, after the begin
        // and end values.
        this.frequency = stream.ReadSingle();
        this.frequencyAccumulator = stream.ReadSingle();
    }
    #endregion

    #region Properties
    public float Value {
        get {
            return Mathf.Lerp(TimeValueBegin,TimeValueEnd,Timer.TimeFraction);
        }
    }

    public float Frequency {
        get {
            return frequency;
        }
    }
    #endregion
}
#endregion
