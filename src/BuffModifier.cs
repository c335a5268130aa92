/*
 * Base class for per-buff modifiers that the owning Buff runs every tick through Apply. Concrete
 * types are registered by class id. The static Read uses that registry to recreate a modifier from
 * the version, class byte and uid written by Write. The owner reference is not part of the data,
 * so the caller must assign it, as Buff.Read does.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A BuffModifier is state attached to a specific buff (unique object per buff)
/// that is evaluated on ticks by its Buff (using the direct reference to the buff)
/// to then affect the buff.
/// </summary>
public abstract class BuffModifier {
	
    /// <summary>
    /// Current Binary version
    /// </summary>
    public const int kBinaryVersion = 1;

    private int uid_;
    private Buff buff_;
    private EnumBuffModifierClassId classId_;

    /// <summary>
    /// Maps class id to modifier type; filled by the static constructor and RegisterClass, and a
    /// repeated id replaces the entry.
    /// </summary>
    static Dictionary<EnumBuffModifierClassId, Type> buffModifierClasses_ = new Dictionary<EnumBuffModifierClassId, Type>();

    /// <summary>
    /// This is called on every tick of the owning Buff.
    /// </summary>
    public abstract void Apply(float _dt, ulong _worldTime);

    /// <summary>
    /// Used by reflection in Read before the instance reads its fields.
    /// </summary>
    public BuffModifier() { }
    public BuffModifier(Buff _buff, EnumBuffModifierClassId _classId, int _uid) {
        buff_    = _buff;
        classId_ = _classId;
        uid_     = _uid;
    }

    static BuffModifier() {
        RegisterClass(EnumBuffModifierClassId.BuffModifierSetTickRate,  typeof(BuffModifierSetTickRate));
    }

    public static void RegisterClass(EnumBuffModifierClassId _classId, Type _type) {
        buffModifierClasses_[_classId] = _type;
    }

    #region Properties

    public Buff Buff            { get { return buff_; } set { buff_ = value; }}
    #endregion

    #region Methods

    /// <summary>
    /// Detaches from the owner and clears the reference, so a second call does nothing.
    /// </summary>
    public virtual void Remove()
    {
        if (buff_ != null) {
            buff_.RemoveModifier(this);
            buff_ = null;
        }
    }

    /// <summary>
    /// Subclasses call this first and append their own fields in the order their Read expects.
    /// </summary>
    public virtual void Write(BinaryWriter _stream)
    {
        _stream.Write(kBinaryVersion);
        _stream.Write((byte)classId_);
        _stream.Write(uid_);
    }

    public virtual void Read(BinaryReader _stream, int _version)
    {
        uid_ = _stream.ReadInt32();
    }

    /// <summary>
    /// Reads the 32-bit version and the class byte, builds the registered type, then lets the
    /// instance read its uid and its own fields.
    /// </summary>
    public static BuffModifier Read(BinaryReader _stream) {
        var version = _stream.ReadInt32();
        var id = _stream.ReadByte();

        Type type;
        if (!buffModifierClasses_.TryGetValue((EnumBuffModifierClassId)id, out type)) {
            throw new Exception("Unknown modifier class received: " + id + ", ignoring");
        }
        var result = Activator.CreateInstance(type, null) as BuffModifier;
        if (result == null) {
            throw new Exception("Modifier class ID " + id + " did not map to a class that derived from BuffModifier.");
        }
        result.classId_ = (EnumBuffModifierClassId)id;
        result.Read(_stream, version);
        return result;
    }
	#endregion
}
