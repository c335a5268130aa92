/*
 * Holds the player's journal entries, saves them as a version byte, a 16-bit count and each
 * entry's own record, and on load reads each type byte and lets the factory create the matching
 * entry. Tips arrive through AddJournalEntry, which records them at once when a window is shown or
 * waits for the tooltip's event to call TipEvent; AddEntry keeps at most one entry per type and
 * ID.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class PlayerJournal
{
    private const int CURRENT_FILE_FORMAT_VERSION = 1;
    public List<JournalEntry> List = new List<JournalEntry>();

    public PlayerJournal()
    {
    }

    public void Read(BinaryReader _br)
    {
        // Clearing first makes Read replace the journal rather than append to it.
        List.Clear();
        byte fileFormatVersionRead = _br.ReadByte();
        int count = (int)_br.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            JournalEntry.JournalEntryTypes nextEntryType = (JournalEntry.JournalEntryTypes)_br.ReadByte();
            JournalEntry nextEntry = JournalEntry.CreateNewEntry(nextEntryType);
            nextEntry.Read(_br);
            List.Add(nextEntry);
        }
    }

    public void Write(BinaryWriter _bw)
    {
        _bw.Write((byte)CURRENT_FILE_FORMAT_VERSION);
        int count = List.Count;
        _bw.Write((ushort)count);
        for (int i = 0; i < count; i++)
        {
            List[i].Write(_bw);
        }
    }

    /// <summary>
    /// Each entry is copied through its own Clone, so changes to the copy's entries don't reach
    /// this journal.
    /// </summary>
    public PlayerJournal Clone()
    {
        PlayerJournal retVal = new PlayerJournal();
        for (int i = 0; i < List.Count; i++)
        {
            retVal.List.Add(List[i].Clone());
        }
        return retVal;
    }

    public bool HasEntry(JournalEntry.JournalEntryTypes entryType, string ID)
    {
        for (int i = 0; i < List.Count; i++)
        {
            if (List[i].EntryType == entryType && List[i].ID == ID)
            {
                return true;
            }
        }
        return false;
    }

    public void AddEntry(JournalEntry.JournalEntryTypes entryType, string ID)
    {
        if (!HasEntry(entryType, ID))
        {
            JournalEntry newEntry = JournalEntry.CreateNewEntry(entryType);
            newEntry.ID = ID;
            // Stamped with the current world time, so a world must be loaded when a tip is
            // recorded.
            newEntry.TimeStamp = GameManager.Instance.World.worldTime;
            List.Add(newEntry);
        }
    }

    /// <summary>
    /// Saved tips store this enum's ordinal as a byte, so inserting or reordering names changes
    /// which tip old saves load as.
    /// </summary>
    public enum JournalTipEntry
    {
        bedrollTip,
        harvestTip,
        waterTip,
        airDropTip,
        cementMixerTip,
        workbenchTip,
        campfireTip,
        forgeTip,
        chemistryStationTip,
        tutorialTipQuest01,
        tutorialTipQuest02,
        tutorialTipQuest03,
        farmingTip,
        firstAidTip,
        augmentGunsTip,
        gunAssemblyTip,
        alternateAmmoTip,
        hotWeatherTip,
        coldWeatherTip,
        traderTip,
        treasureMapTip,
        vendingMachineTip,
        miningTip
    }

    /// <summary>
    /// With showOnce, an already recorded tip is skipped entirely. The window path records the tip
    /// right away and passes closeEvent to the window; the tooltip path ignores closeEvent and
    /// records the tip only when its own event fires TipEvent with the tip as parameter.
    /// </summary>
    public void AddJournalEntry(string tip, ToolTipEvent closeEvent = null, bool showOnce = true, bool showWindow = false)
    {
        if (showOnce)
        {
            if (HasEntry(JournalEntry.JournalEntryTypes.Tip, tip))
                return;
        }
        string journalMessage = Localization.Get(string.Format("journalTip{0}", tip), Localization.QuestPrefix);
        if (showWindow)
        {
            XUiC_TipWindow.ShowTip(tip, closeEvent);
            AddEntry(JournalEntry.JournalEntryTypes.Tip, tip);
        }
        else
        {
            ToolTipEvent tipEvent = new ToolTipEvent();
            tipEvent.EventHandler += TipEvent;
            tipEvent.Parameter = tip;
            GameManager.Instance.ShowTooltipWithEvent(string.Format("Journal Tip Learned: {0}", journalMessage), string.Empty, tipEvent);
        }
    }
    /// <summary>
    /// Adds the notepad icon notification and records the tip; AddEntry's duplicate check keeps a
    /// repeat firing from adding a second entry.
    /// </summary>
    private void TipEvent(object parameter)
    {
        XUi.Instance.CollectedItemList.AddIconNotification("ui_game_symbol_notepad", false);
        AddEntry(JournalEntry.JournalEntryTypes.Tip, (string)parameter);
    }
}
