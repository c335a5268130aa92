/*
 * Loads status-effect definitions from XML and turns attribute strings into modifiers, durations
 * and counter conditions. CreateBuffs catches any exception during parsing, logs it, and returns
 * false instead of throwing. ParseModifier gives each modifier a single target, either an effect
 * group or a stat, and a single modifier kind, chosen as the first attribute present in a fixed
 * priority order. ParseDuration reads seconds or tick counts. ParseConditions splits a
 * semicolon-separated list into a dictionary keyed by counter name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using System.Xml;



public partial class BuffsFromXml
{
    public static bool CreateBuffs(XmlFile xmlFile)
    {
        try
        {
            XmlElement documentElement = xmlFile.XmlDoc.DocumentElement;
            // A document element with no children counts as having no <buffs> content.
            if (documentElement.ChildNodes.Count < 1)
            {
                throw new Exception("No element <buffs> found!");
            }
            BuffsFromXml.ParseBuffs(documentElement);
        }
        catch (Exception ex)
        {
            // The exception stops only this file; the caller gets false and other XML loading can
            // go on.
            Log.Error("Cannot load XML for buffs: XML " + xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error("The XML loading will continue, but the progression will not work as you expected.");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Splits on any run of brace, comparison or logical characters, together with the spaces
    /// around it. At least three parts are required; part 0 becomes the counter, part 1 is matched
    /// against the operator strings, and part 2 is parsed as the float value.
    /// </summary>
    private static MultiBuffClassCondition ParseCondition(string _conditionString)
    {
        string[] parts = Regex.Split(_conditionString, " *([\\{\\}=!<>\\|&]+) *");
        if (parts.Length < 3)
        {
            throw new Exception("Error while parsing the condition string");
        }
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = parts[i].Trim();
        }
        MultiBuffClassCondition multiBuffClassCondition = new MultiBuffClassCondition();
        multiBuffClassCondition.Counter = parts[0];
        switch (parts[1])
        {
            case ">":
                multiBuffClassCondition.ConditionType = EnumMultiBuffClassConditionType.Counter_Greater;
                break;
            case ">=":
                multiBuffClassCondition.ConditionType = EnumMultiBuffClassConditionType.Counter_GreaterOrEqual;
                break;
            case "<":
                multiBuffClassCondition.ConditionType = EnumMultiBuffClassConditionType.Counter_Less;
                break;
            case "<=":
                multiBuffClassCondition.ConditionType = EnumMultiBuffClassConditionType.Counter_LessOrEqual;
                break;
            case "==":
                multiBuffClassCondition.ConditionType = EnumMultiBuffClassConditionType.Counter_Equals;
                break;
            default:
                throw new Exception("Invalid counter condition operator \"" + parts[1] + "\"!");
        }
        multiBuffClassCondition.Value = Utils.ParseFloat(parts[2]);
        return multiBuffClassCondition;
    }

    /// <summary>
    /// Each segment is trimmed and parsed on its own. When two segments name the same counter, the
    /// later one overwrites the earlier. An empty segment, as left by a trailing ';', splits into
    /// one part and makes ParseCondition throw.
    /// </summary>
    private static Dictionary<string, MultiBuffClassCondition> ParseConditions(string _conditionString)
    {
        Dictionary<string, MultiBuffClassCondition> dictionary = new Dictionary<string, MultiBuffClassCondition>();
        string[] conditions = _conditionString.Split(new char[]
        {
            ';'
        });
        foreach (string condition in conditions)
        {
            string trimmed = condition.Trim();
            MultiBuffClassCondition multiBuffClassCondition = BuffsFromXml.ParseCondition(trimmed);
            dictionary[multiBuffClassCondition.Counter] = multiBuffClassCondition;
        }
        return dictionary;
    }

    /// <summary>
    /// Reads one modifier element and appends it to the buff; any missing or invalid attribute
    /// throws before anything is added.
    /// </summary>
    private static void ParseModifier(MultiBuffClass _buff, XmlElement _elemModifier)
    {
        if (!_elemModifier.HasAttribute("stat") && !_elemModifier.HasAttribute("effect_group"))
        {
            throw new Exception("Neither stat nor effect_group found");
        }
        MultiBuffClass.Modifier modifier = new MultiBuffClass.Modifier();
        // Stays -1 unless stack_max is present.
        modifier.ModifierStackMax = -1;
        // Count marks "no stat chosen yet" and is checked after the stat switch.
        modifier.TargetStat = EnumMultiBuffModifier.Count;
        // When both effect_group and stat are present, effect_group wins and stat is never read.
        if (_elemModifier.HasAttribute("effect_group"))
        {
            modifier.TargetBuff = _elemModifier.GetAttribute("effect_group");
        }
        else
        {
            string attribute = _elemModifier.GetAttribute("stat");
            switch (attribute)
            {
                case "stamina":
                    modifier.TargetStat = EnumMultiBuffModifier.Stamina;
                    break;
                case "health":
                    modifier.TargetStat = EnumMultiBuffModifier.Health;
                    break;
                case "sick":
                    modifier.TargetStat = EnumMultiBuffModifier.Sickness;
                    break;
                case "gassy":
                    modifier.TargetStat = EnumMultiBuffModifier.Gassiness;
                    break;
                case "speed":
                    modifier.TargetStat = EnumMultiBuffModifier.SpeedModifier;
                    break;
                case "wellness":
                    modifier.TargetStat = EnumMultiBuffModifier.Wellness;
                    break;
                case "core":
                    modifier.TargetStat = EnumMultiBuffModifier.CoreTemp;
                    break;
                case "food":
                    modifier.TargetStat = EnumMultiBuffModifier.Food;
                    break;
                case "water":
                    modifier.TargetStat = EnumMultiBuffModifier.Water;
                    break;
            }
            // A stat name not in the switch leaves the marker unchanged, so this check rejects it.
            if (modifier.TargetStat == EnumMultiBuffModifier.Count)
            {
                throw new Exception("Unknown target stat \"" + attribute + "\"!");
            }
        }
        if (!_elemModifier.HasAttribute("uid"))
        {
            throw new Exception("No unique attribute \"uid\" is set!");
        }
        // int.Parse throws a FormatException on a uid that is not an integer.
        modifier.ModifierUID = int.Parse(_elemModifier.GetAttribute("uid"));
        if (_elemModifier.HasAttribute("duration"))
        {
            BuffsFromXml.ParseDuration(_elemModifier.GetAttribute("duration"), out modifier.ModifierFDuration, out modifier.ModifierIDuration);
        }
        // A modifier that targets an effect group supports only ticks_factor.
        if (modifier.TargetBuff != null)
        {
            if (_elemModifier.HasAttribute("ticks_factor"))
            {
                modifier.TypeOfModifier = EnumMultiBuffModifierType.SetTickRate;
                Utils.ParseMinMaxCount(_elemModifier.GetAttribute("ticks_factor"), out modifier.ModifierValueStart, out modifier.ModifierValueEnd);
            }
            else
            {
                throw new Exception("Invalid modifier definition for GE targeting!");
            }
        }
        else
        {
            // For stats, the first attribute found in the order max, set_value, mod_value,
            // mult_factor, ot_value decides the kind. An element with both max and mod_value
            // therefore becomes a Max modifier.
            if (_elemModifier.HasAttribute("max"))
            {
                modifier.TypeOfModifier = EnumMultiBuffModifierType.Max;
                Utils.ParseMinMaxCount(_elemModifier.GetAttribute("max"), out modifier.ModifierValueStart, out modifier.ModifierValueEnd);
            }
            else
            {
                if (_elemModifier.HasAttribute("set_value"))
                {
                    modifier.TypeOfModifier = EnumMultiBuffModifierType.SetValue;
                    Utils.ParseMinMaxCount(_elemModifier.GetAttribute("set_value"), out modifier.ModifierValueStart, out modifier.ModifierValueEnd);
                }
                else
                {
                    if (_elemModifier.HasAttribute("mod_value"))
                    {
                        modifier.TypeOfModifier = EnumMultiBuffModifierType.ModifyValue;
                        Utils.ParseMinMaxCount(_elemModifier.GetAttribute("mod_value"), out modifier.ModifierValueStart, out modifier.ModifierValueEnd);
                    }
                    else
                    {
                        if (_elemModifier.HasAttribute("mult_factor"))
                        {
                            modifier.TypeOfModifier = EnumMultiBuffModifierType.MulValue;
                            Utils.ParseMinMaxCount(_elemModifier.GetAttribute("mult_factor"), out modifier.ModifierValueStart, out modifier.ModifierValueEnd);
                        }
                        else
                        {
                            if (!_elemModifier.HasAttribute("ot_value"))
                            {
                                throw new Exception("Invalid modifier definition for stats targeting!");
                            }
                            modifier.TypeOfModifier = EnumMultiBuffModifierType.ValueOT;
                            Utils.ParseMinMaxCount(_elemModifier.GetAttribute("ot_value"), out modifier.ModifierValueStart, out modifier.ModifierValueEnd);
                            // frequency is read only for ot_value modifiers and ignored for the
                            // other kinds.
                            if (_elemModifier.HasAttribute("frequency"))
                            {
                                modifier.ModifierFrequency = Utils.ParseFloat(_elemModifier.GetAttribute("frequency"));
                            }
                        }
                    }
                }
            }
        }
        if (_elemModifier.HasAttribute("stack_max"))
        {
            modifier.ModifierStackMax = int.Parse(_elemModifier.GetAttribute("stack_max"));
        }
        if (_elemModifier.HasAttribute("categories"))
        {
            modifier.CategoryFlags = MultiBuffAction.ParseCategories(_elemModifier.GetAttribute("categories"));
        }
        _buff.Modifiers.Add(modifier);
    }

    /// <summary>
    /// Both outputs are zeroed first, so null or empty input yields 0 and 0, and only one output is
    /// ever set.
    /// </summary>
    private static void ParseDuration(string _durationString, out float _duration, out int _durationTicks)
    {
        _duration = 0f;
        _durationTicks = 0;
        if (string.IsNullOrEmpty(_durationString))
        {
            return;
        }
        if (_durationString.EndsWith("t"))
        {
            // A "t" suffix means an integer count that is multiplied by 10, so "5t" gives 50 ticks
            // and zero seconds. "2.5t" throws because int.Parse rejects it.
            _durationString = _durationString.Substring(0, _durationString.Length - 1);
            _durationTicks = int.Parse(_durationString) * 10;
        }
        else
        {
            // Without the suffix the value is seconds, so "2.5" gives 2.5 seconds and zero ticks.
            _duration = Utils.ParseFloat(_durationString);
        }
    }
}
