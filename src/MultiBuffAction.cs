/*
 * Parses one textual buff action into a command with its arguments, runs it on the buff's entity
 * as time passes, and saves or restores it in a versioned binary form. The public constructor
 * trims the action string and picks a Parse_ method by prefix; that method fills the shared
 * fields. Execute is then called each update with a delta and the world time. It ticks the
 * optional start-delay and repeat timers, and PerformAction counts down the remaining uses and
 * calls the matching Action_ method. Write and Read must keep the same field order, and
 * OnBuffRemoved undoes an immunity grant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MultiBuffAction {
    public enum EnumCommand {
        Damage,
        Kill,
        Debuff,
        AddImmunity,
        SetStatValue,
        ResetStat,
        AttachPrefab,
        Increment,
        Min,
        Max,
        SetVar,
        Buff,
        AddTip,
    }

    MultiBuffAction.EnumCommand m_command;
    BuffTimer m_startDelay;     // One-shot delay.
    BuffTimer m_executionTimer; // Frequency of actions.
    float m_actionValue;                // Amount of damage. Or set var. Or stat value.
    string m_actionBuffRef;            // Set var here. Stat name. Prefab name.
    string m_actionBuffRef2;           // Prefab bone name.
    string m_context;                  // Context passed in to the buff from the source hit.
    EnumBuffCategoryFlags m_immunityCategories;
    /// <summary>
    /// Uses left. A value of -1 repeats without limit, 0 means nothing more runs, and each positive
    /// value drops by one per action performed.
    /// </summary>
    int m_actionsRemaining;
    /// <summary>
    /// Flip flags for an attached prefab. Parsing leaves them false unless a flip token is given,
    /// while Read of data older than version 3 sets both true.
    /// </summary>
    bool m_flipX;
    bool m_flipY;

    /// <summary>
    /// Written first by Write; Read branches on the stored value to skip fields that older data
    /// lacks.
    /// </summary>
    public const int kBinaryVersion = 3;

    /// <summary>
    /// Lower-case category names mapped to switch indices. It is built on the first ParseCategories
    /// call and then shared by every instance.
    /// </summary>
    private static Dictionary<string, int> s_categoryIndexByName;

    /// <summary>
    /// Used only by Read, which fills the fields straight from the stream instead of parsing text.
    /// </summary>
    private MultiBuffAction() {
    }

    /// <summary>
    /// Parsing happens here, so an unknown prefix or malformed arguments throw during construction
    /// rather than when the action first runs.
    /// </summary>
    public MultiBuffAction(ulong currentWorldTime, string action, string context) {
        m_context = context;
        ParseBuffString(currentWorldTime, action);
    }

    /// <summary>
    /// The start delay is ticked before the completion check, so its expiry can change IsComplete
    /// on this same call. With no execution timer the action runs on every call until its count
    /// runs out. With a timer it runs only on the call where the timer has expired, and the timer
    /// is reset first so the next interval starts from that point.
    /// </summary>
    public void Execute(MultiBuff buff, float dt, ulong worldTime) {
        // Start Delay.
        if (m_startDelay != null)
            m_startDelay.Tick(dt, worldTime);

        // Check for completion.
        if (IsComplete)
            return;

        // Execution Delay.
        if (m_executionTimer != null)
            m_executionTimer.Tick(dt, worldTime);

        if (m_executionTimer == null || m_executionTimer.Expired) {
            if (m_executionTimer != null)
                m_executionTimer.Reset();

            // Action
            PerformAction(buff);
        }
    }

    /// <summary>
    /// A count of 0 stops the action. A count of -1 is never decremented, so unlimited commands
    /// keep firing each time Execute lets them through.
    /// </summary>
    void PerformAction(MultiBuff self) {
        if (m_actionsRemaining == 0)
            return;

        if (m_actionsRemaining > 0)
            m_actionsRemaining--;

        // Each command maps to exactly one handler. A command value outside the enum, such as one
        // read back from a stream, matches no case and does nothing.
        switch(m_command) {
            case EnumCommand.Damage:
                Action_Damage(self);
                break;
            case EnumCommand.Debuff:
                Action_Debuff(self);
                break;
            case EnumCommand.AddImmunity:
                Action_AddImmunity(self);
                break;
            case EnumCommand.Kill:
                Action_Kill(self);
                break;
            case EnumCommand.SetStatValue:
                Action_SetStatValue(self);
                break;
            case EnumCommand.ResetStat:
                Action_ResetStat(self);
                break;
            case EnumCommand.AttachPrefab:
                Action_AttachPrefab(self);
                break;
            case EnumCommand.Increment:
                Action_Increment(self);
                break;
            case EnumCommand.Min:
                Action_Min(self);
                break;
            case EnumCommand.Max:
                Action_Max(self);
                break;
            case EnumCommand.SetVar:
                Action_SetVar(self);
                break;
            case EnumCommand.Buff:
                Action_Buff(self);
                break;
            case EnumCommand.AddTip:
                Action_AddTip(self);
                break;
        }
    }

    void Action_Damage(MultiBuff self) {
        if (self.Entity.IsGodMode.Value)
            return;

        var source = EnumDamageSourceType.Undef;
        // Walks category bits from the lowest index and takes the first one that maps to a damage
        // source. If none maps, the damage is sent with source Undef.
        for (int i = 0; i < (int)EnumBuffCategory.Count; ++i) {
            if (((1 << i) & (int)self.CategoryFlags) == 0)
                continue;

            source = Buff.CategoryToDamageSource((EnumBuffCategory)i);

            if (source != EnumDamageSourceType.Undef)
                break;
        }

        // Values of 1 or more deal damage truncated to an int, so 2.7 deals 2. Smaller values call
        // Pain instead of dealing damage.
        if (m_actionValue >= 1f) {
            var ds = new DamageSourceEntity(source, self.InstigatorId);
            self.Entity.DamageEntity(ds, (int)m_actionValue, false, 1f);
        }else{
            self.Entity.Pain();
        }
    }

    /// <summary>
    /// This and the variable and stat handlers below pass the name in m_actionBuffRef and the
    /// parsed value straight to the entity's stats, which decide the effect.
    /// </summary>
    void Action_Increment(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.IncrementVariable(m_actionBuffRef, m_actionValue);
    }

    void Action_Min(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.MinVariable(m_actionBuffRef, m_actionValue);
    }

    void Action_Max(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.MaxVariable(m_actionBuffRef, m_actionValue);
    }

    void Action_SetVar(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.SetVariable(m_actionBuffRef, m_actionValue);
    }

    void Action_SetStatValue(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.SetValue(m_actionBuffRef, m_actionValue);
    }

    void Action_ResetStat(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.ResetValue(m_actionBuffRef);
    }

    /// <summary>
    /// The immunity stays on the stats until OnBuffRemoved removes the same categories.
    /// </summary>
    void Action_AddImmunity(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.AddImmunity(m_immunityCategories);
    }

    void Action_Debuff(MultiBuff self) {
        var stats = self.Entity.Stats;
        stats.Debuff(m_actionBuffRef);
    }

    /// <summary>
    /// Looks up the buff class named in the action and applies it to the same entity. The entity's
    /// own id is the instigator, with no critical flag, no hit location and no context. NewAction
    /// throws when no class has that name.
    /// </summary>
    void Action_Buff(MultiBuff self) {
        var entity = self.Entity;
        var actionClass = MultiBuffClassAction.NewAction(m_actionBuffRef);

        if (actionClass != null)
            actionClass.Execute(entity.entityId, entity, false, EnumBodyPartHit.None, null);
    }

    /// <summary>
    /// Tips go to the journal only for players; for other entities the action has no effect.
    /// </summary>
    void Action_AddTip(MultiBuff self) {
        if (self.Entity is EntityPlayer)
            ((EntityPlayer)self.Entity).PlayerJournal.AddJournalEntry(m_actionBuffRef, null, true, false);
    }

    /// <summary>
    /// The bone comes from the second argument unless it equals the context symbol, in which case
    /// the hit bone passed in from the source is used. A null result falls back to the root symbol
    /// and logs an error.
    /// </summary>
    void Action_AttachPrefab(MultiBuff self) {
        var ctx = m_context;

        if (m_actionBuffRef2 != MultiBuffConst.kSymbolContext)
            ctx = m_actionBuffRef2;

        if (ctx == null) {
            ctx = MultiBuffConst.kSymbolRoot;
            Log.Error("AttachPrefab - hit bone is null. Prefab " + m_actionBuffRef + " will be attached to the entity root bone.");
        }

        self.AttachPrefab(m_actionBuffRef, ctx, m_actionValue, m_flipX, m_flipY);
    }

    /// <summary>
    /// Like Damage, Kill skips entities in god mode.
    /// </summary>
    void Action_Kill(MultiBuff self) {
        if (!self.Entity.IsGodMode.Value)
            self.Entity.Kill(DamageResponse.New(true));
    }

    /// <summary>
    /// AddImmunity never reports complete, which keeps the action alive so the immunity lasts until
    /// the buff is removed. Any other command is complete once a start delay exists and has
    /// expired, or when no uses remain. A count of -1 or any positive count keeps it running.
    /// </summary>
    public bool IsComplete {
        get {
            if (m_command == EnumCommand.AddImmunity) {
                return false;
            } else if (m_startDelay != null && m_startDelay.Expired) {
                return true;
            } else if (m_actionsRemaining == -1 || m_actionsRemaining >= 1) {
                return false;
            } else {
                return true;
            }
        }
    }

    /// <summary>
    /// Only AddImmunity has state to undo; every other command leaves its effects in place when the
    /// buff ends.
    /// </summary>
    public void OnBuffRemoved(EntityAlive entity) {
        if (m_command == EnumCommand.AddImmunity) {
            entity.Stats.RemoveImmunity(m_immunityCategories);
        }
    }

    #region Loading and Binary Serialization

    /// <summary>
    /// Null strings are written as empty and a missing timer as BuffTimer.Null, so the layout never
    /// varies; Read turns both back into null.
    /// </summary>
    public void Write(System.IO.BinaryWriter stream) {
        // Version.
        stream.Write(kBinaryVersion);

        // Stored as one byte, so the enum must stay within byte range and keep its order for saved
        // data to read back as the same command.
        stream.Write((byte)m_command);
        stream.Write(m_actionValue);
        stream.Write((int)m_immunityCategories);
        stream.Write(m_actionsRemaining);
        stream.Write(m_actionBuffRef != null ? m_actionBuffRef : string.Empty);
        stream.Write(m_actionBuffRef2 == null ? string.Empty : m_actionBuffRef2);
        stream.Write(m_context == null ? string.Empty : m_context);

        if (m_startDelay != null)
            m_startDelay.Write(stream);
        else
            BuffTimer.Null.Write(stream);

        if (m_executionTimer != null)
            m_executionTimer.Write(stream);
        else
            BuffTimer.Null.Write(stream);

        stream.Write(m_flipX);
        stream.Write(m_flipY);
    }

    /// <summary>
    /// Reads fields in the order Write emits them. Version 1 data has no second reference or
    /// context, so those stay null. Data before version 3 has no flip flags, and both are set true.
    /// </summary>
    public static MultiBuffAction Read(System.IO.BinaryReader stream) {
        int ver = stream.ReadInt32();

        var action = new MultiBuffAction();

        action.m_command = (MultiBuffAction.EnumCommand)stream.ReadByte();
        action.m_actionValue = stream.ReadSingle();
        action.m_immunityCategories = (EnumBuffCategoryFlags)stream.ReadInt32();
        action.m_actionsRemaining = stream.ReadInt32();
        action.m_actionBuffRef = stream.ReadString();

        if (ver > 1) {
            action.m_actionBuffRef2 = stream.ReadString();

            if (String.IsNullOrEmpty(action.m_actionBuffRef2))
                action.m_actionBuffRef2 = null;

            action.m_context = stream.ReadString();

            if (String.IsNullOrEmpty(action.m_context))
                action.m_context = null;
        }

        // Empty strings stand for null in the stream, matching how Write stores null.
        if (String.IsNullOrEmpty(action.m_actionBuffRef))
            action.m_actionBuffRef = null;
        action.m_startDelay = BuffTimer.Read(stream);
        action.m_executionTimer = BuffTimer.Read(stream);

        // Compares by reference to the BuffTimer.Null instance and maps that sentinel back to no
        // timer.
        if (action.m_startDelay == BuffTimer.Null)
            action.m_startDelay = null;

        if (action.m_executionTimer == BuffTimer.Null)
            action.m_executionTimer = null;

        if (ver > 2) {
            action.m_flipX = stream.ReadBoolean();
            action.m_flipY = stream.ReadBoolean();
        }else{
            action.m_flipX = true;
            action.m_flipY = true;
        }

        return action;
    }

    #endregion

    /// <summary>
    /// The first matching prefix wins, so the order of these checks decides between commands whose
    /// prefixes overlap, while Kill must match exactly. Most commands run once. Min and Max get an
    /// unlimited count in Parse_Var, and SetVar gets one use in Parse_SetVar. Damage and Increment
    /// may change their count when timing arguments follow.
    /// </summary>
    void ParseBuffString(ulong worldTime, string action) {
        action = action.Trim();

        if (action == MultiBuffConst.kCmdKill) {
            m_command = EnumCommand.Kill;
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdDamage)) {
            m_command = EnumCommand.Damage;
            m_actionsRemaining = 1;
            Parse_Damage(worldTime, action);
        } else if (action.StartsWith(MultiBuffConst.kCmdImmunity)) {
            m_command = EnumCommand.AddImmunity;
            m_immunityCategories = Parse_Immunity(action);
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdDebuff)) {
            m_command = EnumCommand.Debuff;
            // Debuff and Buff keep the text between the prefix and the final character, without
            // checking that the final character is a closing parenthesis.
            m_actionBuffRef = action.Substring(MultiBuffConst.kCmdDebuff.Length, action.Length - MultiBuffConst.kCmdDebuff.Length - 1);
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdBuff)) {
            m_command = EnumCommand.Buff;
            m_actionBuffRef = action.Substring(MultiBuffConst.kCmdBuff.Length, action.Length - MultiBuffConst.kCmdBuff.Length - 1);
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdSetStatValue)) {
            m_command = EnumCommand.SetStatValue;
            Parse_StatValue(action);
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdResetStat)) {
            m_command = EnumCommand.ResetStat;
            Parse_ResetStat(action);
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdAttachPrefab)) {
            m_command = EnumCommand.AttachPrefab;
            Parse_AttachPrefab(action);
            m_actionsRemaining = 1;
        } else if (action.StartsWith(MultiBuffConst.kCmdIncrement)) {
            m_command = EnumCommand.Increment;
            m_actionsRemaining = 1;
            Parse_IncVar(worldTime, action);
        } else if (action.StartsWith(MultiBuffConst.kCmdMin)) {
            m_command = EnumCommand.Min;
            Parse_Var(action);
        } else if (action.StartsWith(MultiBuffConst.kCmdMax)) {
            m_command = EnumCommand.Max;
            Parse_Var(action);
        } else if (action.StartsWith(MultiBuffConst.kCmdSetVar)) {
            m_command = EnumCommand.SetVar;
            Parse_SetVar(action);
        } else if (action.StartsWith(MultiBuffConst.kCmdAddTip)) {
            m_command = EnumCommand.AddTip;
            Parse_AddTip(action);
            m_actionsRemaining = 1;
        } else {
            throw new FormatException(MultiBuffConst.kUnrecognizedAction + action + ".");
        }
    }

    /// <summary>
    /// Expects exactly two comma-separated arguments, a stat name and a float value; any other
    /// count throws.
    /// </summary>
    void Parse_StatValue(string text) {
        text = text.Substring(MultiBuffConst.kCmdSetStatValue.Length, text.Length - MultiBuffConst.kCmdSetStatValue.Length - 1);
        string[] parts = text.Split(new char[] {
            ','
        });

        if (parts.Length != 2)
            throw new FormatException(MultiBuffConst.kMissingStatWithVal);

        m_actionBuffRef = parts[0].Trim();
        m_actionValue = Utils.ParseFloat(parts[1].Trim());
    }

    /// <summary>
    /// Takes the stat name between the prefix and the final character, without trimming.
    /// </summary>
    void Parse_ResetStat(string text) {
        m_actionBuffRef = text.Substring(MultiBuffConst.kCmdResetStat.Length, text.Length - MultiBuffConst.kCmdResetStat.Length - 1);
    }

    /// <summary>
    /// Only the closing parenthesis is checked here; the text inside is handed to ParseCategories,
    /// which throws on unknown names.
    /// </summary>
    EnumBuffCategoryFlags Parse_Immunity(string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingImmunityParen);

        text = text.Substring(MultiBuffConst.kCmdImmunity.Length, text.Length - MultiBuffConst.kCmdImmunity.Length - 1);
        return ParseCategories(text);
    }

    /// <summary>
    /// The arguments are prefab name, bone or context symbol, an optional float value, then up to
    /// two flip tokens in either order. For example, a prefab, a bone, 1.5 and the kFlipY token
    /// give value 1.5 with only m_flipY set. With just two arguments the value is 0 and both flips
    /// stay false.
    /// </summary>
    void Parse_AttachPrefab(string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingPrefabParen);

        text = text.Substring(MultiBuffConst.kCmdAttachPrefab.Length, text.Length - MultiBuffConst.kCmdAttachPrefab.Length - 1);

        var words = text.Split(new char[] {
            ','
        });

        if (words.Length < 2)
            throw new FormatException(MultiBuffConst.kErrPrefabArgMissing);

        if (words.Length > 5)
            throw new FormatException(MultiBuffConst.kErrTooManyArgumentsPrefab);

        for (int i = 0; i < words.Length; ++i) {
            words[i] = words[i].Trim();
        }

        m_actionBuffRef = words[0];
        m_actionBuffRef2 = words[1];

        if (words.Length > 2) {
            m_actionValue = Utils.ParseFloat(words[2]);

            if (words.Length > 3) {
                // The fourth word can set at most one flag; the fifth can add the other.
                m_flipX = words[3] == MultiBuffConst.kFlipX;
                m_flipY = words[3] == MultiBuffConst.kFlipY;

                if (words.Length > 4) {
                    m_flipX = m_flipX || words[4] == MultiBuffConst.kFlipX;
                    m_flipY = m_flipY || words[4] == MultiBuffConst.kFlipY;
                }
            }
        } else {
            m_actionValue = 0;
        }
    }

    /// <summary>
    /// The arguments are amount, then an optional repeat interval, start delay and use count.
    /// Giving an interval makes the action repeat without limit unless a count follows, and a count
    /// below 1 also means unlimited. For example, "5, 2, 0, 3" deals 5 every 2 units three times
    /// with no start delay, while "5" deals 5 once.
    /// </summary>
    void Parse_Damage(ulong worldTime, string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingDamageParen);

        text = text.Substring(MultiBuffConst.kCmdDamage.Length, text.Length - MultiBuffConst.kCmdDamage.Length - 1);

        var words = text.Split(new char[] {
            ','
        });

        if (words.Length < 1)
            throw new FormatException(MultiBuffConst.kMissingDamage);

        for (int i = 0; i < words.Length; ++i)
            words[i] = words[i].Trim();

        m_actionValue = Utils.ParseFloat(words[0]);

        if (words.Length < 2)
            return;

        m_actionsRemaining = -1;

        // A trailing 't' makes a scheduled timer from the current world time using the number
        // times 10, so "3t" gives 30. Otherwise the text is a float for a duration timer.
        if (words[1][words[1].Length - 1] == 't') {
            string t = words[1].Substring(0, words[1].Length - 1);
            m_executionTimer = new BuffTimerScheduled(worldTime, Int32.Parse(t) * 10);
        } else {
            m_executionTimer = new BuffTimerDuration(Utils.ParseFloat(words[1]));
        }

        if (words.Length < 3)
            return;

        if (words[2][words[2].Length - 1] == 't') {
            string t = words[2].Substring(0, words[2].Length - 1);
            int startDelay = Int32.Parse(t);

            // A start delay of zero or less creates no timer, so the first action is not held
            // back.
            if (startDelay > 0)
                m_startDelay = new BuffTimerScheduled(worldTime, startDelay * 10);
        } else {
            float startDelay = Utils.ParseFloat(words[2]);

            if (startDelay > 0f)
                m_startDelay = new BuffTimerDuration(startDelay);
        }

        if (words.Length < 4)
            return;

        m_actionsRemaining = Int32.Parse(words[3]);

        if (m_actionsRemaining < 1)
            m_actionsRemaining = -1;
    }

    /// <summary>
    /// Same layout as Damage shifted by one place: variable name, amount, then optional interval,
    /// start delay and count. The same 't' suffix rules apply, and the count is unlimited once an
    /// interval is given.
    /// </summary>
    void Parse_IncVar(ulong worldTime, string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingIncVarParen);

        text = text.Substring(MultiBuffConst.kCmdIncrement.Length, text.Length - MultiBuffConst.kCmdIncrement.Length - 1);

        var words = text.Split(new char[] {
            ','
        });

        if (words.Length < 1)
            throw new FormatException(MultiBuffConst.kMissingVarName);

        for (int i = 0; i < words.Length; ++i)
            words[i] = words[i].Trim();

        m_actionBuffRef = words[0];
        m_actionValue = Utils.ParseFloat(words[1]);

        if (words.Length < 3)
            return;

        m_actionsRemaining = -1;

        if (words[2][words[2].Length - 1] == 't') {
            string t = words[2].Substring(0, words[2].Length - 1);
            m_executionTimer = new BuffTimerScheduled(worldTime, Int32.Parse(t) * 10);
        } else {
            m_executionTimer = new BuffTimerDuration(Utils.ParseFloat(words[2]));
        }

        if (words.Length < 4)
            return;

        if (words[3][words[3].Length - 1] == 't') {
            string t = words[3].Substring(0, words[3].Length - 1);
            int startDelay = Int32.Parse(t);

            if (startDelay > 0)
                m_startDelay = new BuffTimerScheduled(worldTime, startDelay * 10);
        } else {
            float startDelay = Utils.ParseFloat(words[3]);

            if (startDelay > 0f)
                m_startDelay = new BuffTimerDuration(startDelay);
        }

        if (words.Length < 5)
            return;

        m_actionsRemaining = Int32.Parse(words[4]);

        if (m_actionsRemaining < 1)
            m_actionsRemaining = -1;
    }

    /// <summary>
    /// Serves both Min and Max. It takes a name and a value with no limit on uses, so the clamp is
    /// applied on every pass that Execute allows.
    /// </summary>
    void Parse_Var(string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingMinParen);

        text = text.Substring(MultiBuffConst.kCmdMin.Length, text.Length - MultiBuffConst.kCmdMin.Length - 1);
        var words = text.Split(new char[] {
            ','
        });

        if (words.Length < 2)
            throw new FormatException(MultiBuffConst.kErrValueMissingOnMin);

        for (int i = 0; i < words.Length; ++i)
            words[i] = words[i].Trim();

        m_actionBuffRef = words[0];
        m_actionValue = Utils.ParseFloat(words[1]);
        m_actionsRemaining = -1;
    }

    /// <summary>
    /// Takes a name and a value, applied once.
    /// </summary>
    void Parse_SetVar(string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingSetVarParen);

        text = text.Substring(MultiBuffConst.kCmdSetVar.Length, text.Length - MultiBuffConst.kCmdSetVar.Length - 1);
        var words = text.Split(new char[] {
            ','
        });

        if (words.Length < 2) {
            throw new FormatException(MultiBuffConst.kErrValueMissingOnSetVar);
        }

        for (int i = 0; i < words.Length; ++i) {
            words[i] = words[i].Trim();
        }

        m_actionBuffRef = words[0];
        m_actionValue = Utils.ParseFloat(words[1]);
        m_actionsRemaining = 1;
    }

    /// <summary>
    /// Keeps the whole text inside the parentheses, untrimmed, as the journal entry key.
    /// </summary>
    void Parse_AddTip(string text) {
        if (!text.EndsWith(MultiBuffConst.kEndParen))
            throw new FormatException(MultiBuffConst.kMissingAddTipParen);

        text = text.Substring(MultiBuffConst.kCmdAddTip.Length, text.Length - MultiBuffConst.kCmdAddTip.Length - 1);

        m_actionBuffRef = text; // One-time tip to add.
    }

    /// <summary>
    /// Names are split on ';', trimmed and compared in lower case, so "Cat_Bleeding; cat_drowning"
    /// sets both Bleeding and Drowning. An unknown name throws, and so does the single empty token
    /// that an empty input yields. Repeated names are harmless because flags are OR'd together.
    /// </summary>
    public static EnumBuffCategoryFlags ParseCategories(string types) {
        var flags = EnumBuffCategoryFlags.None;
        var chunks = types.Split(new char[] {
            ';'
        });

        foreach (var token in chunks) {
            var categoryName = token.Trim();
            // Find the name in the hash and apply its flag; unknown names throw.
            var lower = categoryName.ToLower();

            // Built once, on the first use; later calls reuse the same table.
            if (s_categoryIndexByName == null) {
                s_categoryIndexByName = new Dictionary<string, int>(13);
                s_categoryIndexByName.Add("cat_sickness", 0);
                s_categoryIndexByName.Add("cat_ouch", 1);
                s_categoryIndexByName.Add("cat_whoo", 2);
                s_categoryIndexByName.Add("cat_ugh", 3);
                s_categoryIndexByName.Add("cat_size_up", 4);
                s_categoryIndexByName.Add("cat_size_down", 5);
                s_categoryIndexByName.Add("cat_run_fast", 6);
                s_categoryIndexByName.Add("cat_run_slow", 7);
                s_categoryIndexByName.Add("cat_speed_modifier", 8);
                s_categoryIndexByName.Add("cat_bleeding", 9);
                s_categoryIndexByName.Add("cat_drowning", 10);
                s_categoryIndexByName.Add("cat_wellness", 11);
                s_categoryIndexByName.Add("cat_core_temp", 12);
            }

            int flagVal;

            if (s_categoryIndexByName.TryGetValue(lower, out flagVal)) {
                switch (flagVal) {
                    case 0:
                        // cat_sickness
                        flags |= EnumBuffCategoryFlags.Sickness;
                        break;
                    case 1:
                        // cat_ouch
                        flags |= EnumBuffCategoryFlags.StaminaDown;
                        break;
                    case 2:
                        // cat_whoo
                        flags |= EnumBuffCategoryFlags.ArmorUp;
                        break;
                    case 3:
                        // cat_ugh
                        flags |= EnumBuffCategoryFlags.ArmorDown;
                        break;
                    case 4:
                        // cat_size_up
                        flags |= EnumBuffCategoryFlags.StaminaUp;
                        break;
                    case 5:
                        // cat_size_down
                        flags |= EnumBuffCategoryFlags.StaminaDown;
                        break;
                    case 6:
                        // cat_run_fast
                        flags |= EnumBuffCategoryFlags.HealthUp;
                        break;
                    case 7:
                        // cat_run_slow
                        flags |= EnumBuffCategoryFlags.HealthDown;
                        break;
                    case 8:
                        // cat_speed_modifier
                        flags |= EnumBuffCategoryFlags.SpeedModifier;
                        break;
                    case 9:
                        // cat_bleeding
                        flags |= EnumBuffCategoryFlags.Bleeding;
                        break;
                    case 10:
                        // cat_drowning
                        flags |= EnumBuffCategoryFlags.Drowning;
                        break;
					
					case 11:
						// cat_wellness
						flags |= EnumBuffCategoryFlags.Wellness;
						break;
					
					case 12:
						// cat_core_temp
						flags |= EnumBuffCategoryFlags.CoreTemp;
						break;
                }
            } else {
                throw new Exception(MultiBuffConst.kParseErrorCategoryName + categoryName + ".");
            }
        }

        return flags;
    }
}
