/*
 * Defines the base status effect attached to a living entity: each tick it advances its timer,
 * marks the buffs it overrides, reapplies its buff modifiers and drops expired stat modifiers.
 * Concrete effect types are registered by class id, so Read and NewFromNetBlob can rebuild them by
 * reflection, either from saved data or from a NetBlob produced by ReadNetBlob. There are two
 * binary layouts. Write/Read is for saves and resolves stat modifiers through a shared file-id
 * table. WriteBlob/ReadNetBlob is for network sync and carries only the network id, timer,
 * descriptor, tick rate and instigator. NetDirty is raised when the effective tick rate changes
 * and is cleared after loading or parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class Buff {
    /// <summary>
    /// Identifies this buff across the network. It comes from the static counter when the buff is
    /// built locally or loaded from a save, and from the blob when it is built from network data.
    /// </summary>
    private int networkId_;
    private int instigatorId_;
    private EntityAlive entity_;
    private EnumBuffClassId buffClass_;
    private BuffDescriptor descriptor_;

    private List<StatModifier> statModifiers_;
    private List<BuffModifier> buffModifiers_;

    /// <summary>
    /// Never null after the public constructors, which substitute BuffTimer.Null for a null timer.
    /// </summary>
    private BuffTimer timer_;
    /// <summary>
    /// Set through IsOverriden by other buffs whose descriptor Overrides find this buff on the
    /// entity; saved from version 4 on.
    /// </summary>
    private bool overriden_;
    private bool overridenLast_;
    /// <summary>
    /// Set once a Tick finds none of the descriptor's Overrides on the entity; it makes Expired
    /// true and stops further lookups.
    /// </summary>
    private bool overrideTargetsGone_;
    private bool netDirty_;

    /// <summary>
    /// Written as a 16-bit value at the head of both Write and WriteBlob output. Read uses the
    /// stored value to pick which fields exist: 3 and up carry a full timer and descriptor, 4 adds
    /// the overridden flag, 7 adds the instigator.
    /// </summary>
    public const UInt16 kBinaryVersion = 7;

    /// <summary>
    /// Shared counter that hands out local network ids; the public constructor and the static Read
    /// each take one value.
    /// </summary>
    private static int buffNetId_;
    /// <summary>
    /// Registries from class id to the Buff subclass and to its NetBlob subclass, filled by
    /// RegisterClass.
    /// </summary>
    private static Dictionary<EnumBuffClassId, Type> buffClasses_        = new Dictionary<EnumBuffClassId, Type>();
    private static Dictionary<EnumBuffClassId, Type> buffNetBlobClasses_ = new Dictionary<EnumBuffClassId, Type>();

    /// <summary>
    /// Parameterless constructor used when a subclass is created by reflection, before Read or
    /// ParseBlob fills its fields.
    /// </summary>
    protected Buff() {
    }

    protected Buff(int instigatorId, EntityAlive entity, BuffTimer timer, BuffDescriptor descriptor, EnumBuffClassId id) : this(instigatorId, entity, timer, descriptor, id, buffNetId_++) {
    }

    private Buff(int instigatorId, EntityAlive entity, BuffTimer timer, BuffDescriptor descriptor, EnumBuffClassId id, int netId) {
        instigatorId_ = instigatorId;
        entity_     = entity;
        networkId_  = netId;
        buffClass_  = id;
        descriptor_ = descriptor;
        timer_      = timer ?? BuffTimer.Null;
    }

    /// <summary>
    /// Runs before any static member is used, so the MultiBuff mapping exists before the first
    /// Read, NewFromNetBlob or ReadNetBlob lookup; a class id with no entry makes those throw.
    /// </summary>
    static Buff() {
        RegisterClass(EnumBuffClassId.MultiBuff,    typeof(MultiBuff), typeof(MultiBuff.NetBlob));
    }

    /// <summary>
    /// Registering the same id again replaces the earlier types.
    /// </summary>
    private static void RegisterClass(EnumBuffClassId id, Type type, Type typeN) {
        buffClasses_[id]        = type;
        buffNetBlobClasses_[id] = typeN;
    }
	#region General

	/// <summary>
	/// Only the drowning, sickness and disease categories map to a damage source; any other value
	/// yields Undef.
	/// </summary>
	public static EnumDamageSourceType CategoryToDamageSource(EnumBuffCategory category)
	{
		switch (category)
		{
		case EnumBuffCategory.Drowning:
			return EnumDamageSourceType.Drowning;
		case EnumBuffCategory.Sickness:
			return EnumDamageSourceType.Sickness;
		case EnumBuffCategory.Disease:
			return EnumDamageSourceType.Disease;
		}
		return EnumDamageSourceType.Undef;
	}
	#endregion
	#region Tick

    /// <summary>
    /// The timer advances with the tick rate set during the previous call, because the modifiers
    /// that set the rate run after timer_.Tick.
    /// </summary>
    public virtual void Tick(float dt, ulong worldTime) {
        timer_.Tick(dt, worldTime);

        if (descriptor_.Overrides != null) {
            if (!overrideTargetsGone_) {
                var overrides = false;
                foreach (var @override in descriptor_.Overrides) {
                    var buff = entity_.Stats.GetBuff(@override);
                    if (buff != null) {
                        buff.IsOverriden = true;
                        overrides = true;
                    }
                }
                // If none of the listed buffs is present, overrideTargetsGone_ becomes true and Expired
                // reports true. If at least one was found, it is marked and the check repeats next
                // tick.
                overrideTargetsGone_ = !overrides;
            }
        }

        var oldRate = timer_.TickRate;

        // Reset to 1 so a rate only stays in force while some modifier sets it again this tick.
        // Example: with a 0.5 modifier the rate goes 0.5 → 1 → 0.5 and nothing changes. After that
        // modifier is removed the rate stays 1, differs from oldRate, and the buff becomes
        // net-dirty.
        timer_.TickRate = 1;

        if (buffModifiers_ != null) {
            for (int i = 0; i < buffModifiers_.Count; i++) {
                buffModifiers_[i].Apply(dt, worldTime);
            }
        }

        // remove expired
        if (statModifiers_ != null) {
            // The index advances only when nothing is removed, so the element shifted into slot i
            // is checked next. For [live, expired, expired, live] it keeps index 0, removes at
            // index 1 twice, then checks the last entry.
            for (int i = 0; i < statModifiers_.Count; ) {
                if (statModifiers_[i].Expired) {
                    statModifiers_.RemoveAt(i);
                } else {
                    i++;
                }
            }
        }

        // For net dirty calculations
        if (timer_.TickRate != oldRate) {
            // Only tick-rate changes set this here, because the rate travels in WriteBlob.
            netDirty_ = true;
        }
    }

    /// <summary>
    /// Calls Remove on each managed stat modifier, then drops the list so later ticks and
    /// FindStatModifier see none; buff modifiers stay attached.
    /// </summary>
    public virtual void Unlink() {
        if (statModifiers_ != null) {
            for (int i = 0; i < statModifiers_.Count; i++) {
                statModifiers_[i].Remove();
            }
            statModifiers_ = null;
        }
    }

    /// <summary>
    /// Linear search by UID; returns null when the list is absent or holds no match.
    /// </summary>
    public StatModifier FindStatModifier(int uid) {
        if (statModifiers_ != null) {
            foreach (var m in statModifiers_) {
                if (m.UID == uid) {
                    return m;
                }
            }
        }
        return null;
    }

    public virtual void OnExpiry() { }
	#endregion
	#region Buff Modifier

    /// <summary>
    /// Creates the list on first use.
    /// </summary>
    public void AddModifier(BuffModifier modifier) {
        buffModifiers_ = buffModifiers_ ?? new List<BuffModifier>();
        buffModifiers_.Add(modifier);
    }

    public void RemoveModifier(BuffModifier modifier) {
        buffModifiers_.Remove(modifier);
    }

    /// <summary>
    /// Managed stat modifiers are dropped by Tick once expired, removed by Unlink, and saved by
    /// file id in Write.
    /// </summary>
    protected void AddManagedStatModifier(StatModifier modifier) {
        statModifiers_ = statModifiers_ ?? new List<StatModifier>();
        statModifiers_.Add(modifier);
    }

    /// <summary>
    /// Swaps the timer used by Tick, Expired and both write paths.
    /// </summary>
    protected void ReplaceTimer(BuffTimer timer) {
        timer_ = timer;
    }
	#endregion
	#region Serialization

    /// <summary>
    /// Field order must match ReadNetBlob and NetBlob.Read: network id, version, class byte, timer,
    /// descriptor, tick rate, instigator. The tick rate is written separately because
    /// BuffTimer.Write does not include it.
    /// </summary>
    public virtual void WriteBlob(BinaryWriter stream) {
        stream.Write(networkId_);
        stream.Write(kBinaryVersion);

        stream.Write((byte)buffClass_);
        timer_.Write(stream);
        descriptor_.Write(stream);
        stream.Write(timer_.TickRate);
		stream.Write(instigatorId_);
    }

    /// <summary>
    /// Copies the decoded fields and clears NetDirty. The timer's tick rate already came with the
    /// blob; entity, modifiers and override flags are left as they were.
    /// </summary>
    public virtual void ParseBlob(NetBlob blob) {
        netDirty_           = false;
        buffClass_          = blob.BuffClassId;
        networkId_          = blob.BuffNetId;
        timer_              = blob.BuffTimer;
        descriptor_         = blob.BuffDescriptor;
        instigatorId_       = blob.InstigatorId;
    }

    /// <summary>
    /// Save layout, read back by the static Read followed by Read: version, class byte, timer,
    /// descriptor, overridden flag, stat modifier file ids, buff modifiers, instigator. The network
    /// id is not saved; loading assigns a fresh one.
    /// </summary>
    public virtual void Write(BinaryWriter stream) {
        stream.Write(kBinaryVersion);

        stream.Write((byte)buffClass_);
        timer_.Write(stream);
        descriptor_.Write(stream);
        
        stream.Write(overriden_);
        // Each list count is stored in one byte, so the layout holds at most 255 entries per list.
        stream.Write((byte)((statModifiers_ == null) ? 0 : statModifiers_.Count));
        if (statModifiers_ != null) {
            foreach (var modifier in statModifiers_) {
                stream.Write(modifier.FileId);
            }
        }
        stream.Write((byte)((buffModifiers_ == null) ? 0 : buffModifiers_.Count));
        if (buffModifiers_ != null) {
            foreach (var modifier in buffModifiers_) {
                modifier.Write(stream);
            }
        }
        stream.Write(instigatorId_);
    }

    /// <summary>
    /// The version and class byte were already consumed by the static Read; the branches follow
    /// which fields each version wrote.
    /// </summary>
    public virtual void Read(BinaryReader stream, int version, Dictionary<ushort, StatModifier> idTable) {
        if (version > 2) {
            timer_ = BuffTimer.Read(stream);

            descriptor_ = BuffDescriptor.Read(stream);
        } else {
            // Version 2 data carries only category flags before the timer; for version 1 the
            // descriptor stays at its defaults.
            descriptor_ = new BuffDescriptor();
            if (version > 1) {
                descriptor_.CategoryFlags = (EnumBuffCategoryFlags)stream.ReadUInt32();
                timer_ = BuffTimer.Read(stream);                
            } else if (timer_ == null) {
                descriptor_.CategoryFlags = EnumBuffCategoryFlags.None;
                timer_ = BuffTimer.Null;
            }
        }

        if (version > 3) {
            overriden_ = stream.ReadBoolean();
        }

        // Stat modifiers are not rebuilt: each stored file id is looked up in idTable, and the
        // live instance found there is shared with this buff.
        var ct = stream.ReadByte();
        if (ct > 0) {
            statModifiers_ = new List<StatModifier>();
            for (int i = 0; i < ct; i++) {
                var fileId = stream.ReadUInt16();
                var liveModifier = idTable[fileId];
                if (liveModifier == null) {
                    throw new NullReferenceException();
                }
                statModifiers_.Add(liveModifier);
            }
        } else {
            statModifiers_ = null;
        }


        // Buff modifier data exists only from version 3. Each modifier read gets this buff as its
        // owner, because BuffModifier.Read leaves the owner unset.
        if (version > 2) {
            ct = stream.ReadByte();
            buffModifiers_ = new List<BuffModifier>();
            for (int i = 0; i < ct; i++) {
                var mod = BuffModifier.Read(stream);
                if (mod == null) {
                    throw new NullReferenceException();
                }
                mod.Buff = this;
                buffModifiers_.Add(mod);
            }
        }
        if (version > 6) {
            instigatorId_ = stream.ReadInt32();
        } else {
            // Older saves carry no instigator.
            instigatorId_ = -1;
        }
    }

    /// <summary>
    /// Entry point for loading a saved buff. It reads the version and class byte written by Write,
    /// creates the registered type through its parameterless constructor, assigns a new local
    /// network id, and lets the instance's Read consume the rest. NetDirty is cleared afterwards so
    /// a freshly loaded buff is not reported as changed.
    /// </summary>
    public static Buff Read(BinaryReader stream, Dictionary<ushort, StatModifier> idTable) {
        var version = (int)stream.ReadUInt16();
        var id = stream.ReadByte();

        Type type;
        if (!buffClasses_.TryGetValue((EnumBuffClassId)id, out type)) {
            throw new Exception("Unknown BuffClassId received: " + id + ", ignoring delta");
        }
        var result = Activator.CreateInstance(type, null) as Buff;
        if (result == null) {
            throw new Exception("Buff class ID " + id + " did not map to a class that derived from Buff.");
        }
        result.networkId_ = buffNetId_++;
        result.Read(stream, version, idTable);
        result.netDirty_ = false;
        return result;
    }

    /// <summary>
    /// The entity is set before ParseBlob runs; the network id comes from the blob, not from the
    /// local counter.
    /// </summary>
    public static Buff NewFromNetBlob(EntityAlive entity, NetBlob blob) {
        Type type;
        if (!buffClasses_.TryGetValue(blob.BuffClassId, out type)) {
            throw new Exception("Unknown BuffClassId received: " + blob.BuffClassId + ", ignoring delta");
        }
        var result = Activator.CreateInstance(type, null) as Buff;
        if (result == null) {
            throw new Exception("Buff class ID " + blob.BuffClassId + " did not map to a class that derived from Buff.");
        }
        result.entity_ = entity;
        result.ParseBlob(blob);
        return result;
    }

    /// <summary>
    /// Reads the header written by WriteBlob and picks the NetBlob type from its own registry. It
    /// stores the id and class on the blob, then passes the version to the blob's Read for the
    /// remaining fields.
    /// </summary>
    public static NetBlob ReadNetBlob(BinaryReader stream) {
        var netId = stream.ReadInt32();
        var version = (int)stream.ReadUInt16();
        var id = stream.ReadByte();

        Type type;
        if (!buffNetBlobClasses_.TryGetValue((EnumBuffClassId)id, out type)) {
            throw new Exception("Unknown BuffClassId received: 0x" + id + ", ignoring delta");
        }
        var result = Activator.CreateInstance(type, null) as NetBlob;
        if (result == null) {
            throw new Exception("NetBlob class ID " + id + " did not map to a class that derived from Buff.");
        }
        result.BuffNetId = netId;
        result.BuffClassId = (EnumBuffClassId)id;
        result.Read(stream, version);
        return result;
    }

    /// <summary>
    /// Decoded network snapshot of a buff, passed to NewFromNetBlob or ParseBlob. Subclasses
    /// registered alongside their Buff type read any extra fields after the base ones.
    /// </summary>
    public abstract class NetBlob {

        public int BuffNetId;
        public EnumBuffClassId BuffClassId;
        public BuffDescriptor BuffDescriptor;
        public BuffTimer BuffTimer;
        public int InstigatorId;

        protected NetBlob() {
        }

        /// <summary>
        /// Reads in WriteBlob's order; the tick rate is applied directly to the decoded timer.
        /// </summary>
        public virtual void Read(BinaryReader stream, int version) {
            BuffTimer           = global::BuffTimer.Read(stream);
            BuffDescriptor      = global::BuffDescriptor.Read(stream);
            BuffTimer.TickRate  = stream.ReadSingle();
			InstigatorId		= stream.ReadInt32 ();
        }
    }
	#endregion
	#region Properties

    public int NetId                                { get { return networkId_; }}
	public int InstigatorId                         { get {return instigatorId_;}}
    /// <summary>
    /// Raised by Tick when the tick rate changes; cleared by loading and by ParseBlob, and callers
    /// can also reset it through the setter.
    /// </summary>
    public bool NetDirty                            { get { return netDirty_; } set { netDirty_ = value; } }
    public EnumBuffClassId ClassId                  { get { return buffClass_; }}
    public EnumBuffCategoryFlags CategoryFlags      { get { return descriptor_.CategoryFlags; }}
    public abstract string Name                     { get; }
    public abstract string Description              { get; }
    public abstract string Tooltip                  { get; }
    public abstract string Icon                     { get; }
    public string NotificationClass                 { get { return descriptor_.NotificationClass; }}
    public EntityAlive Entity                       { get { return entity_; } set { entity_ = value; }}
    public bool IsOverriden                         { get { return overriden_; } set { overriden_ = value; }}
    public bool WasOverriden                        { get { return overridenLast_; } set { overridenLast_ = value; }}
    /// <summary>
    /// True when the timer has run out, or when Tick found none of the descriptor's overridden
    /// buffs.
    /// </summary>
    public bool Expired                             { get { return timer_.Expired || overrideTargetsGone_; }}
    public BuffTimer Timer                          { get { return timer_; }}
    public List<StatModifier> StatModifiers         { get { return statModifiers_; }}
    public List<BuffModifier> BuffModifiers         { get { return buffModifiers_; }}
	#endregion
}
