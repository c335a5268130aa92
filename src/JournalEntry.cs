/*
 * Base journal record holding a unique ID, read flag and world-time stamp, with a factory that
 * maps an entry type to the subclass that handles it, a copy method, and binary save and load.
 * Write emits the entry-type byte first, but Read starts at the version byte, because the caller
 * consumes the type byte to pick the subclass before handing over the reader.
 */
using System;
using System.IO;
using UnityEngine;


public class JournalEntry
{
    public enum JournalEntryTypes
    {
        Invalid,
        Tip,
        Death,
        Level,
        Friend
    }

    //VersionNum For Save File and EntryType
    public static Byte FileVersion = 2;

    public Byte CurrentFileVersion { get; set; }

    public virtual JournalEntryTypes EntryType
    {
        get { return JournalEntryTypes.Invalid; }
    }

    //ID Should Always Be Unique For This Entry
    protected string id;
    public string ID { get { return id; } set { id = value; } }

    public virtual string Title
    {
        get { return "Base Journal Entry"; }
    }

    public virtual string Description
    {
        get { return "You Should Never See This"; }
    }

    protected bool read;
    public bool IsRead { get { return read; } set { read = value; } }

    protected ulong timestamp;
    public ulong TimeStamp { get { return timestamp; } set { timestamp = value; } }

    /// <summary>
    /// Only Tip has a subclass; Death, Level, Friend and Invalid all yield a base entry, whose
    /// EntryType reports Invalid.
    /// </summary>
    public static JournalEntry CreateNewEntry(JournalEntryTypes entryType)
    {
        switch (entryType)
        {
            //Different Journal Types Override JournalEntry
            case JournalEntryTypes.Tip:
                return new JournalEntryTip();
            default:
                return new JournalEntry();
        }
    }

    public virtual JournalEntry Clone()
    {
        JournalEntry retVal = JournalEntry.CreateNewEntry(EntryType);
        retVal.id = ID;
        retVal.read = read;
        retVal.timestamp = timestamp;
        return retVal;
    }

    public virtual void Read(BinaryReader _br)
    {
        CurrentFileVersion = _br.ReadByte();
        ID = _br.ReadString();
        read = _br.ReadBoolean();
        timestamp = _br.ReadUInt64();
    }

    public virtual void Write(BinaryWriter _bw)
    {
        _bw.Write((Byte)EntryType);
        _bw.Write(FileVersion);
        _bw.Write(ID);
        _bw.Write(read);
        _bw.Write(timestamp);
    }

}
