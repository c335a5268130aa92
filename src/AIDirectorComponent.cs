/*
 * Keeps a running activity dralemex per map area from timed events, and saves and loads those events
 * in a fixed binary layout. It also defines the base component hooks used by the director. One
 * component reads a legacy horde-time value from older save versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AIDirectorChunkData {
    /// <summary>
    /// Always equals the sum of Value over the events that are kept, as long as events only enter
    /// through AddEvent.
    /// </summary>
    private float activityLevel;
    private List<AIDirectorChunkEvent> events = new List<AIDirectorChunkEvent>();
    public float ActivityLevel {
        get {
            return activityLevel;
        }
    }
    public static int kBinaryVersion = 1;
    /// <summary>
    /// Layout: version int, activity float, event count, then each event. Read must consume the
    /// fields in the same order.
    /// </summary>
    public void Write(BinaryWriter _stream) {
        _stream.Write(AIDirectorChunkData.kBinaryVersion);
        _stream.Write(activityLevel);
        _stream.Write(events.Count);
        for (int i = 0; i < events.Count; i++) {
            events[i].Write(_stream);
        }
    }
    public void Read(BinaryReader _stream, int outerVersion) {
        int version = _stream.ReadInt32();
        activityLevel = _stream.ReadSingle();
        events.Clear();
        int eventCount = _stream.ReadInt32();
        for (int i = 0; i < eventCount; i++) {
            events.Add(AIDirectorChunkEvent.Read(_stream));
        }
    }
    public void AddEvent(AIDirectorChunkEvent _chunkEvent) {
        activityLevel += _chunkEvent.Value;
        events.Add(_chunkEvent);
    }
    /// <summary>
    /// Rebuilds activityLevel from scratch. Events whose expiry time is at or before _worldTime are
    /// removed and the rest are summed again.
    /// </summary>
    public void ExpireEvents(ulong _worldTime) {
        activityLevel = 0f;
        int i = 0;
        while (i < events.Count) {
            AIDirectorChunkEvent aIDirectorChunkEvent = events[i];
            if (_worldTime >= aIDirectorChunkEvent.WorldExpiryTime) {
                events.RemoveAt(i);
            }
            else {
                activityLevel += aIDirectorChunkEvent.Value;
                i++;
            }
        }
    }
    public void ClearEvents() {
        activityLevel = 0f;
        events.Clear();
    }
    /// <summary>
    /// Returns the event with the highest Value, keeping the earliest on ties, or null when there
    /// are no events.
    /// </summary>
    public AIDirectorChunkEvent GetMostInterestingEvent() {
        AIDirectorChunkEvent aIDirectorChunkEvent = null;
        for (int i = 0; i < events.Count; i++) {
            if (aIDirectorChunkEvent == null) {
                aIDirectorChunkEvent = events[i];
            }
            else if (events[i].Value > aIDirectorChunkEvent.Value) {
                aIDirectorChunkEvent = events[i];
            }
        }
        return aIDirectorChunkEvent;
    }
}
public class AIDirectorChunkEvent {
    private const int BINARY_VERSION = 1;
    private float value;
    private EnumAIDirectorChunkEvent type;
    private Vector3i position;
    public ulong worldExpiryTime;
    public EnumAIDirectorChunkEvent Type {
        get {
            return type;
        }
    }
    public float Value {
        get {
            return this.value;
        }
        // Assigning to Value adds the given amount to the stored value instead of replacing it.
        set {
            this.value += value;
        }
    }
    public ulong WorldExpiryTime {
        get {
            return worldExpiryTime;
        }
    }
    public Vector3i Position {
        get {
            return position;
        }
    }
    private AIDirectorChunkEvent() {
    }
    public AIDirectorChunkEvent(EnumAIDirectorChunkEvent _type, Vector3i _position, float _value, ulong _worldExpiryTime) {
        type = _type;
        position = _position;
        value = _value;
        worldExpiryTime = _worldExpiryTime;
    }
    /// <summary>
    /// Writes a version int of 1, then x, y and z, value, the type as one byte, and the expiry
    /// time.
    /// </summary>
    public void Write(BinaryWriter _stream) {
        _stream.Write(BINARY_VERSION);
        _stream.Write(position.x);
        _stream.Write(position.y);
        _stream.Write(position.z);
        _stream.Write(value);
        _stream.Write((byte)type);
        _stream.Write(worldExpiryTime);
    }
    public static AIDirectorChunkEvent Read(BinaryReader _stream) {
        int version = _stream.ReadInt32();
        // Object initializers run in written order, so the fields are read in the same sequence
        // that Write emits them.
        return new AIDirectorChunkEvent {
            position = {
                x = _stream.ReadInt32(),
                y = _stream.ReadInt32(),
                z = _stream.ReadInt32()
            },
            value = _stream.ReadSingle(),
            type = (EnumAIDirectorChunkEvent)_stream.ReadByte(),
            worldExpiryTime = _stream.ReadUInt64()
        };
    }
}
/// <summary>
/// The hooks do nothing by default; subclasses override the ones they need. Director must be
/// assigned before any hook that uses it.
/// </summary>
public abstract class AIDirectorComponent {
    private AIDirector director;
    protected AIDirectorComponent() {
    }
    public virtual void Connect() {
    }
    public virtual void InitNewGame() {
    }
    public virtual void Tick(double _dt) {
    }
    public virtual void PostTick() {
    }
    public virtual void Read(BinaryReader _stream, int _version) {
    }
    public virtual void Write(BinaryWriter _stream) {
    }
    public AIDirector Director {
        get {
            return director;
        }
        set {
            director = value;
        }
    }
}
public class AIDirectorFeralHordeTimeFixupComponent : AIDirectorComponent {
    public override void Read(BinaryReader _stream, int _version) {
        // Only save versions 2 and 3 carry this field. For other versions nothing is read, so the
        // stream position is unchanged.
        if (_version > 1 && _version < 4) {
            ulong nextFeralHordeTime = _stream.ReadUInt64();
            base.Director.GetComponent<AIDirectorWanderingHordeComponent>().NextFeralHordeTime = nextFeralHordeTime;
        }
    }
}
public abstract class AIDirectorHordeComponent : AIDirectorComponent {
}
