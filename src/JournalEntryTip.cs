/*
 * Tip entry whose text comes from localization keyed by its ID, and whose saved form stores the ID
 * as a byte index into PlayerJournal.JournalTipEntry rather than a string.
 */
using System;
using System.IO;

public class JournalEntryTip : JournalEntry
{

    private string tipTitle;
    private string tipDescription;

    public JournalEntryTip() : base()
    {
    }

	public override JournalEntryTypes EntryType
    {
        get { return JournalEntryTypes.Tip; }
    }

    /// <summary>
    /// Looked up once and cached; ID "waterTip" uses key "journalTipwaterTip", while Description
    /// uses "waterTip" itself.
    /// </summary>
    public override string Title
    {
        get
        {
            if (string.IsNullOrEmpty(tipTitle))
            {
                tipTitle = Localization.Get(string.Format("journalTip{0}", ID), Localization.QuestPrefix);
            }
            return tipTitle;
        }
    }

    public override string Description
    {
        get
        {
            if (string.IsNullOrEmpty(tipDescription))
            {
                tipDescription = Localization.Get(ID, Localization.QuestPrefix);
            }
            return tipDescription;
        }
    }

    public override void Read(BinaryReader _br)
    {
        CurrentFileVersion = _br.ReadByte();
        // Version 1 saves held the ID as a string; later versions hold the enum byte, so 2 reads
        // back as "waterTip".
        if (CurrentFileVersion == 1)
            ID = _br.ReadString();
        else
        {
            Byte tipBin = _br.ReadByte();
            ID = ((PlayerJournal.JournalTipEntry)tipBin).ToString();
        }
        read = _br.ReadBoolean();
        timestamp = _br.ReadUInt64();
    }

    public override void Write(BinaryWriter _bw)
    {
        _bw.Write((Byte)EntryType);
        _bw.Write(JournalEntry.FileVersion);
        // Enum.Parse throws if ID is not a JournalTipEntry name, so only tips named in that enum
        // can be saved.
        PlayerJournal.JournalTipEntry tipBin = (PlayerJournal.JournalTipEntry)Enum.Parse(typeof(PlayerJournal.JournalTipEntry), ID);
        _bw.Write((Byte)tipBin);
        _bw.Write(read);
        _bw.Write(timestamp);
    }
}
