/*
 * Expiry tracking for buffs. An abstract timer carries a scaling tick rate; a duration timer sums
 * frame deltas, a scheduled timer counts whole seconds of world time, and a null timer never
 * expires. Timers are saved with a 32-bit version and a class byte, and the static Read dispatches
 * on that byte through a registry and reflection. Each subclass reads its own fields after the
 * base fields. The tick rate itself is not part of this data; Buff stores it separately in its
 * network blob.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;



/// <summary>
/// A buff timer keeps track of an object expiry
/// </summary>
public abstract class BuffTimer {
    
    public const int kBinaryVersion = 2;

    private BuffTimerClassId classId_;

    /// <summary>
    /// Shared instance used wherever a buff has no timer; the static Read returns this same object
    /// for class byte 0.
    /// </summary>
    public static BuffTimerNull Null = new BuffTimerNull();
    private static Dictionary<BuffTimerClassId, Type> buffTimerClasses_ = new Dictionary<BuffTimerClassId, Type>();

    protected BuffTimer() { }
    public BuffTimer(BuffTimerClassId classId) {
        classId_ = classId;
    }

    static BuffTimer() {
        RegisterClass(BuffTimerClassId.Null,      typeof(BuffTimerNull));
        RegisterClass(BuffTimerClassId.Duration,  typeof(BuffTimerDuration));
        RegisterClass(BuffTimerClassId.Scheduled, typeof(BuffTimerScheduled));
    }

    public static void RegisterClass(BuffTimerClassId classId, Type type) {
        buffTimerClasses_[classId] = type;
    }

    /// <summary>
    /// Factor applied to elapsed time by the duration and scheduled timers; it defaults to 1, and
    /// Buff.Tick resets and reapplies it.
    /// </summary>
    public float TickRate       {
        get { return tickRate_; }
        set { tickRate_ = value; }
    }

    public abstract bool Expired { get; }

    /// <summary>
    /// Progress from 0 toward 1; subclasses report 1 when the duration is zero or when they never
    /// run out.
    /// </summary>
    public abstract float TimeFraction { get; }

    private float tickRate_ = 1.0f;

    public virtual void Tick(float dt, ulong worldTime) {}

    public abstract void Reset();

    public BuffTimerClassId ClassId { get { return classId_; }}

	#region Serialization

    public virtual void Write(BinaryWriter stream) {
        stream.Write(kBinaryVersion);
        stream.Write((byte)ClassId);
    }

    public virtual void Read(BinaryReader stream, int version) {
    }

    /// <summary>
    /// A class byte of 0 returns the Null singleton without reading further. Other ids are created
    /// by reflection and read their own fields using the stored version.
    /// </summary>
    public static BuffTimer Read(BinaryReader stream) {
        int version = stream.ReadInt32();
        int id = stream.ReadByte();
        if (id == (int)BuffTimerClassId.Null) {
            return Null;
        }
        Type type;
        if (!buffTimerClasses_.TryGetValue((BuffTimerClassId)id, out type)) {
            throw new Exception("Unknown timer class received: " + id + ", ignoring");
        }
        BuffTimer result = Activator.CreateInstance(type, null) as BuffTimer;
        if (result == null) {
            throw new Exception("Timer class ID " + id + " did not map to a class that derived from BuffTimer.");
        }
        result.classId_ = (BuffTimerClassId)id;
        result.Read(stream, version);
        return result;
    }
    #endregion
}



/// <summary>
/// A buff timer that tracks duration of some state
/// </summary>
public class BuffTimerDuration : BuffTimer {

    float time_;
    float dur_;

    /// <summary>
    /// Used for serialization purposes only
    /// </summary>
    public BuffTimerDuration()
    { }

    public BuffTimerDuration(float duration)
    : this(0, duration) {
    }

    public BuffTimerDuration(float time, float duration) 
    : base(BuffTimerClassId.Duration) {
        time_ = time;
        dur_ = duration;
    }

    public override void Reset() {
        time_ = 0;
    }

    public override bool Expired {
        // Reached exactly once Tick clamps time_ to dur_.
        get { return time_ >= dur_; }
    }

    public override float TimeFraction {
        get { return dur_ > 0 ? time_ / dur_ : 1f; }
    }

    public float TimeLeft   { get { return dur_ - time_; }}
    public float Elapsed    { get { return time_; }}
    public float Duration   { get { return dur_; }}

    /// <summary>
    /// Raising the duration can make an expired timer active again, because Expired compares
    /// against the new dur_.
    /// </summary>
    public void Extend(float time) {
        dur_ += time;
    }

    /// <summary>
    /// Example: dur_ 10, time_ 9.5, dt 1 and TickRate 1 give 10.5, which is clamped to 10, so
    /// Expired becomes true and TimeLeft is 0.
    /// </summary>
    public override void Tick(float dt, ulong worldTime) {
        time_ += dt * TickRate;
        if (time_ > dur_) {
            time_ = dur_;
        }
    }

    /// <summary>
    /// Writes time before duration, matching Read.
    /// </summary>
    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(time_);
        stream.Write(dur_);
    }

    public override void Read(BinaryReader stream, int version) {
        base.Read(stream, version);
        time_ = stream.ReadSingle();
        dur_ = stream.ReadSingle();
    }
}

/// <summary>
/// Timer that is non-tickable
/// </summary>
public class BuffTimerNull : BuffTimer {

    /// <summary>
    /// Inherits the empty Tick, so it never advances, never expires and always reports a fraction
    /// of 1.
    /// </summary>
    public BuffTimerNull() : base(BuffTimerClassId.Null) { }

    public override void Reset() { }

    public override bool Expired                   { get { return false; }}
    public override float TimeFraction  { get { return 1.0f; }}
}

/// <summary>
/// A buff timer that is scheduled by the server and bound to the world-time in a way that is immune to the
/// per-frame-deltatime+sumation introduced error
/// </summary>
public class BuffTimerScheduled : BuffTimer {

    public const int kBinaryVersion = 3;

    private int duration_;    // Duration, seconds
    private int timeElapsed_; // Time elapsed, seconds
    private float timeElapsedFractional_;   // Fractional delta accumulator, in seconds
    private UInt64 worldTime_;        // Current world time, in seconds

    public BuffTimerScheduled() { }
    public BuffTimerScheduled(UInt64 currentWorldTime, int duration) : base(BuffTimerClassId.Scheduled) {
        worldTime_   = currentWorldTime;
        duration_    = duration;
        timeElapsed_ = 0;
    }

    public override void Reset() {
        timeElapsed_ = 0;
    }

    public override bool Expired             { get { return timeElapsed_ >= duration_; }}

    public override float TimeFraction {
        get {
            return duration_ > 0 ? (float)timeElapsed_ / (float)duration_ : 1f;
        }
    }

    public int TimeLeft     { get { return duration_ - Elapsed; }}
    /// <summary>
    /// Clamped to the duration so TimeLeft never goes negative, even though timeElapsed_ itself can
    /// exceed duration_.
    /// </summary>
    public int Elapsed      { get { return Mathf.Min(timeElapsed_, duration_); }}
    public int Duration     { get { return duration_; }}

    public void Extend(int time) {
        duration_ += time;
    }

    // NOTE: It's possible to get a world time that goes *backwards*... Well within the realm of possibility,
    // although less so than it was with floats.
    //
    // When you connect or join a new server, the world time starts at 0. If we had an ongoing buff from the
    // previous world and the current world time was less than the old one, then our timer with always think
    // it's expired.
    public override void Tick(float dt, ulong worldTime) {
        // A world time earlier than the stored one only resyncs the stored value and adds no
        // elapsed time.
        if (worldTime < worldTime_) {
            worldTime_ = worldTime;
        } else {
            // Whole seconds move from the fractional accumulator into timeElapsed_. Example:
            // stored 100, new 103 and TickRate 0.5 add 1.5, so one second is counted and 0.5
            // carries over to the next tick.
            timeElapsedFractional_ += (float)(worldTime - worldTime_) * TickRate;
            worldTime_ = worldTime;
            if (timeElapsedFractional_ > 0.0f) {
                int intElapsed = (int)timeElapsedFractional_;
                timeElapsed_ += intElapsed;
                timeElapsedFractional_ -= intElapsed;
            }
        }
    }

    /// <summary>
    /// After the base version 2 and class byte comes this class's own version 3, then world time,
    /// duration, fraction and elapsed seconds.
    /// </summary>
    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(kBinaryVersion);
        stream.Write(worldTime_);
        stream.Write(duration_);
        stream.Write(timeElapsedFractional_);
        stream.Write(timeElapsed_);
    }

    /// <summary>
    /// Data written with base version 1 has no inner version and is treated as version 0. Inner
    /// version 0 begins with an extra 64-bit value, read only to advance the stream. The fraction
    /// exists from version 2 and the elapsed seconds from version 3; otherwise both start at zero.
    /// </summary>
    public override void Read(BinaryReader stream, int outerVersion) {
        base.Read(stream, outerVersion);
        int version = 0;
        if (outerVersion > 1) {
            version = stream.ReadInt32();
        }

        if (version < 1) {
            UInt64 startWorldTime = stream.ReadUInt64();
        }
        worldTime_ = stream.ReadUInt64();
        duration_ = stream.ReadInt32();
        if (version > 1) {
            timeElapsedFractional_ = stream.ReadSingle();
        } else {
            timeElapsedFractional_ = 0.0f;
        }
        if (version > 2) {
            timeElapsed_ = stream.ReadInt32();
        } else {
            timeElapsed_ = 0;
        }
    }
}
