/*
 * Builds the tooltip text for an item stack as a list of pages. GetItemStats gathers labeled lines
 * into one list in a fixed order: sell value, durability, attack damage and range or recipe and
 * skill grants, food effects, repair amount, armor defense, insulation, waterproofing, burn time,
 * block data, repair tools, part or quality attributes, and then the player's matching skills. It
 * then joins the non-blank lines seven to a page. addBuffLines adds buff and debuff lines for an
 * attack or eat action to the same list. formatString and formatValue produce the "key: value"
 * text, and formatValue colors signed numbers and drops zeros.
 */
using System.Collections.Generic;
using System.Text;
using UniLinq;
using UnityEngine.Scripting;

[Preserve]
public class XUiM_ItemStack : XUiModel
{
    /// <summary>
    /// Returns pages, not single lines: each element holds up to seven newline-separated lines. A
    /// null stack or an unknown item type returns an empty list rather than a list with one empty
    /// page.
    /// </summary>
    public static List<string> GetItemStats(ItemStack itemStack)
    {
        // Fetched once and reused by the damage, food, armor and skill sections below.
        EntityPlayer player = XUiM_Player.GetPlayer();

        var sList = new List<string>();

        if (itemStack == null)
        {
            return sList;
        }

        // Get item class
        ItemClass itemClass = ItemClass.GetForId(itemStack.itemValue.type);
        if (itemClass == null)
        {
            return sList;
        }

        // Blocks take bundle size and value from the Block entry at the same type index as the
        // item, and other items take them from their ItemClass. The value is truncated to int.
        int bundleSize = !itemClass.IsBlock() ? itemClass.EconomicBundleSize : Block.list[itemStack.itemValue.type].EconomicBundleSize;
        int sellValue = (int)(!itemClass.IsBlock() ? itemClass.EconomicValue : Block.list[itemStack.itemValue.type].EconomicValue);
        // A bundle of one shows just the value. Any other size passes both the value and the
        // bundle size to the details format.
        if (bundleSize == 1)
        {
            sList.Add(formatString(Localization.Get("xuiSellValue"), sellValue));
        }
        else
        {
            sList.Add(formatString(Localization.Get("xuiSellValue"), string.Format(Localization.Get("xuiSellValueWithDetails"), sellValue, bundleSize)));
        }

        // usesLeftFraction is the fraction of uses left, and stays 1 for items without durability. It also
        // scales every damage figure through DegradationModifier. For example, MaxUseTimes 200 and
        // UseTimes 50 give 0.75, shown as 150/200.
        int maxUseTimes = itemStack.itemValue.MaxUseTimes;
        float usesLeftFraction = 1f;
        if (maxUseTimes > 0)
        {
            usesLeftFraction = (maxUseTimes - (float)itemStack.itemValue.UseTimes) / maxUseTimes;
            sList.Add(formatString(Localization.Get("xuiDurability"), string.Format("{0}/{1}", usesLeftFraction * maxUseTimes, maxUseTimes)));
        }

        // Set when the item has an attack action. The quality-attribute section later uses it to
        // hide every attribute of attack items.
        bool isAttackItem = false;
        // Attack, recipe and skill actions are each looked up in action slot 0 first, then in slot
        // 1.
        if (itemClass.Actions[0] != null || itemClass.Actions[1] != null)
        {
            var itemActionAttack = itemClass.Actions[0] as ItemActionAttack;
            if (itemActionAttack == null)
            {
                itemActionAttack = itemClass.Actions[1] as ItemActionAttack;
            }

            if (itemActionAttack != null)
            {
                float difficultyMultiplier = 0f;
                // Damage multiplier for game difficulties 0 to 5, with 1 for any other value. For
                // example, difficulty 3 shows 1.5 times the damage the action reports.
                switch (GameStats.GetInt(EnumGameStats.Difficulty))
                {
                    case 0:
                        difficultyMultiplier = 0.5f;
                        break;
                    case 1:
                        difficultyMultiplier = 0.75f;
                        break;
                    case 2:
                        difficultyMultiplier = 1f;
                        break;
                    case 3:
                        difficultyMultiplier = 1.5f;
                        break;
                    case 4:
                        difficultyMultiplier = 2f;
                        break;
                    case 5:
                        difficultyMultiplier = 2.5f;
                        break;
                    default:
                        difficultyMultiplier = 1f;
                        break;
                }

                isAttackItem = true;
                // Damage lines appear only when the item itself does not take its quality from a
                // weapon.
                if (!itemClass.GetQualityFromWeapon)
                {
                    // For a weapon with magazines, the selected ammo index picks both the ray
                    // count and the ammo class.
                    if (itemActionAttack.MagazineItemNames != null && itemActionAttack.MagazineItemNames.Length > 0)
                    {
                        float rayCount = 1f;
                        // A positive ray count later multiplies the displayed damage, so a shot of
                        // several rays shows their combined damage; otherwise the factor stays 1.
                        if (itemActionAttack.MagazineItemRayCount != null && itemActionAttack.MagazineItemRayCount[(int)itemStack.itemValue.SelectedAmmoTypeIndex] > 0)
                        {
                            rayCount = (float)itemActionAttack.MagazineItemRayCount[(int)itemStack.itemValue.SelectedAmmoTypeIndex];
                        }
                        ItemClass itemClass2 = ItemClass.GetItemClass(itemActionAttack.MagazineItemNames[(int)itemStack.itemValue.SelectedAmmoTypeIndex], false);
                        if (itemClass2 != null)
                        {
                            ItemValue itemValue = new ItemValue(itemClass2.Id, false);
                            // Ammo whose quality follows the weapon gets a fresh ItemValue
                            // carrying the weapon's quality, and damage is read from that value
                            // and multiplied by the ray count. Other ammo reads damage from the
                            // weapon's own value without the ray count.
                            if (itemClass2.GetQualityFromWeapon)
                            {
                                itemValue.Quality = itemStack.itemValue.Quality;
                                sList.Add(formatString(Localization.Get("xuiDamageEntity"), (ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageEntity(itemValue, player) * difficultyMultiplier, usesLeftFraction) * rayCount).ToString("0.0")));
                                sList.Add(formatString(Localization.Get("xuiDamageBlock"), (ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageBlock(itemValue, player) * difficultyMultiplier, usesLeftFraction) * rayCount).ToString("0.0")));
                            }
                            else
                            {
                                sList.Add(formatString(Localization.Get("xuiDamageEntity"), ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageEntity(itemStack.itemValue, player) * difficultyMultiplier, usesLeftFraction).ToString("0.0")));
                                sList.Add(formatString(Localization.Get("xuiDamageBlock"), ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageBlock(itemStack.itemValue, player) * difficultyMultiplier, usesLeftFraction).ToString("0.0")));
                            }
                        }
                        else
                        {
                            // When no ammo class is found for the name, the weapon's own damage is
                            // shown.
                            sList.Add(formatString(Localization.Get("xuiDamageEntity"), ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageEntity(itemStack.itemValue, player) * difficultyMultiplier, usesLeftFraction).ToString("0.0")));
                            sList.Add(formatString(Localization.Get("xuiDamageBlock"), ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageBlock(itemStack.itemValue, player) * difficultyMultiplier, usesLeftFraction).ToString("0.0")));
                        }
                    }
                    else
                    {
                        sList.Add(formatString(Localization.Get("xuiDamageEntity"), ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageEntity(itemStack.itemValue, player) * difficultyMultiplier, usesLeftFraction).ToString("0.0")));
                        sList.Add(formatString(Localization.Get("xuiDamageBlock"), ItemActionAttack.DegradationModifier(itemActionAttack.GetDamageBlock(itemStack.itemValue, player) * difficultyMultiplier, usesLeftFraction).ToString("0.0")));
                    }
                }

                // Appends this attack action's buff and debuff lines to sList.
                string actions_str = addBuffLines(itemActionAttack, sList);

                if (itemActionAttack != null && itemActionAttack is ItemActionRanged)
                {
                    // The sound key is the start sound's name after its last slash, lowercased.
                    // The loop swaps in the audio table key that matches it ignoring case, so the
                    // lookups below use the table's own spelling. If several keys match, the last
                    // one wins.
                    string soundKey = itemActionAttack.GetSoundStart().Substring(itemActionAttack.GetSoundStart().LastIndexOf('/') + 1).ToLower();
                    List<string> allKeys = Audio.Manager.audioData.Keys.ToList<string>();

                    allKeys.ForEach(o =>
                    {
                        if (o.ToLower() == soundKey.ToLower())
                        {
                            soundKey = o;
                        }
                    });

                    double aud_range = 0;

                    if (Audio.Manager.audioData.ContainsKey(soundKey))
                    {
                        if (Audio.Manager.audioData[soundKey].noiseData != null)
                        {
                            aud_range = Audio.Manager.audioData[soundKey].noiseData.range;
                        }
                    }

                    // The range line appears only when the sound has noise data with a positive
                    // range, and it is suffixed with the meter abbreviation.
                    if (aud_range > 0)
                    {
                        sList.Add(formatString(Localization.Get("xuiRange"), string.Format("{0}{1}", aud_range, Localization.Get("xuiMeterAbv"))));
                    }
                }
            }
            else
            {
                // Items without an attack action may teach recipes. Each recipe shows its
                // localized name while still locked, or the already-known text once unlocked.
                var itemActionLearnRecipe = itemClass.Actions[0] as ItemActionLearnRecipe;
                if (itemActionLearnRecipe == null)
                {
                    itemActionLearnRecipe = itemClass.Actions[1] as ItemActionLearnRecipe;
                }

                if (itemActionLearnRecipe != null)
                {
                    for (int i = 0; i < itemActionLearnRecipe.RecipesToLearn.Length; i++)
                    {
                        if (!XUiM_Recipes.GetRecipeIsUnlocked(itemActionLearnRecipe.RecipesToLearn[i]))
                        {
                            sList.Add(formatString(Localization.Get("xuiRecipe"), Localization.Get(itemActionLearnRecipe.RecipesToLearn[i])));
                        }
                        else
                        {
                            sList.Add(formatString(Localization.Get("xuiRecipe"), Localization.Get("xuiAlreadyKnown")));
                        }
                    }
                    // Skill gains are listed with a fixed "0.0%" text, not a computed amount.
                    for (int i = 0; i < itemActionLearnRecipe.SkillsToGain.Length; i++)
                    {
                        sList.Add(formatString(Localization.Get(itemActionLearnRecipe.SkillsToGain[i]), "0.0%"));
                    }
                }

                var itemActionGainSkill = itemClass.Actions[0] as ItemActionGainSkill;
                if (itemActionGainSkill == null)
                {
                    itemActionGainSkill = itemClass.Actions[1] as ItemActionGainSkill;
                }

                if (itemActionGainSkill != null)
                {
                    for (int j = 0; j < itemActionGainSkill.SkillsToGain.Length; j++)
                    {
                        sList.Add(formatString(Localization.Get(itemActionGainSkill.SkillsToGain[j]), "0.0%"));
                    }
                }
            }
        }

        // Food and repair data are read only from action slot 1.
        if (itemClass.Actions[1] != null)
        {
            var itemActionEat = itemClass.Actions[1] as ItemActionEat;
            if (itemActionEat != null)
            {
                // Items with quality skip the food stat lines. A positive health gain first passes
                // through the player's HealthGain skill modifier and is then truncated to int.
                // Zero stats produce empty strings, which the pager drops.
                if (!itemClass.HasQuality)
                {
                    float healthGain;

                    healthGain = itemActionEat.GainHealth;

                    if (healthGain > 0f)
                    {
                        player.Skills.ModifyValue(Skill.Effects.HealthGain, ref healthGain, itemStack.itemValue.type, false);
                    }

                    sList.Add(formatValue(Localization.Get("xuiHealth"), (int)(healthGain)));
                    sList.Add(formatValue(Localization.Get("xuiStamina"), itemActionEat.GainStamina));
                    sList.Add(formatValue(Localization.Get("xuiFood"), itemActionEat.GainFood));
                    sList.Add(formatValue(Localization.Get("xuiWater"), itemActionEat.GainWater));
                    // Gas is negated before formatting, so a positive gas gain shows in red as a
                    // negative number.
                    sList.Add(formatValue(Localization.Get("xuiGas"), -itemActionEat.GainGas));
                    sList.Add(formatValue(Localization.Get("xuiWellness"), itemActionEat.GainWellness));
                }
                // Odor range and strength, for the item itself and when carried on the belt, are
                // listed whenever the item has smell data.
                if (itemClass.Smell != null)
                {
                    sList.Add(formatString(Localization.Get("xuiOdorRange"), itemClass.Smell.range));
                    sList.Add(formatString(Localization.Get("xuiOdorStrength"), itemClass.Smell.strength));
                    sList.Add(formatString(Localization.Get("xuiBeltRange"), itemClass.Smell.beltRange));
                    sList.Add(formatString(Localization.Get("xuiBeltStrength"), itemClass.Smell.beltStrength));
                }

                // Appends the eat action's buff and debuff lines.
                string act_str = addBuffLines(itemActionEat, sList);
            }

            var itemActionRepair = itemClass.Actions[1] as ItemActionRepair;
            if (itemActionRepair != null)
            {
                sList.Add(formatString(Localization.Get("xuiHealthRepair"), itemActionRepair.GetRepairAmount()));
            }
        }

        // Items whose EquipSlot equals Count skip the armor lines.
        if (itemClass.EquipSlot != XMLData.Item.EnumEquipmentSlot.Count)
        {
            // Of armor type indexes 0 to 9, only concussive, puncture, radiation and fire are
            // shown. Each absorption value passes through the player's ArmorDefense skill modifier
            // and is listed with two decimals when nonzero.
            for (int j = 0; j < (int)EnumArmorTypes.Count; j++)
            {
                EnumArmorTypes enumArmorTypes = (EnumArmorTypes)j;
                switch (enumArmorTypes)
                {
                    case EnumArmorTypes.Concussive:
                    case EnumArmorTypes.Puncture:
                    case EnumArmorTypes.Radiation:
                    case EnumArmorTypes.Fire:
                        {
                            float absorption = Equipment.CalcAbsorbtion(itemStack.itemValue, Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)j), EnumArmorDamageModifier.ItemDegradation);
                            player.Skills.ModifyValue(Skill.Effects.ArmorDefense, ref absorption, itemStack.itemValue.type, false);
                            if (absorption != 0f)
                            {
                                sList.Add(formatString(Localization.Get(string.Format("xuiItemArmorDefense_{0}", ((EnumArmorTypes)j).ToString())), absorption.ToString("0.00")));
                            }
                            break;
                        }
                }
            }
        }

        // Insulation is shown in Fahrenheit unless the Celsius option is set, in which case it is
        // converted with ToRelativeCelsius. Positive values get a plus sign, so 10 shows as +10°F.
        if (itemClass.Insulation != 0f)
        {
            char c = 'F';
            float insulation = itemClass.Insulation;
            bool useCelsius = GamePrefs.GetBool(EnumGamePrefs.OptionsTempCelsius);
            if (useCelsius)
            {
                insulation = Utils.ToRelativeCelsius(insulation);
                c = 'C';
            }
            sList.Add(formatString(Localization.Get("xuiItemInsulation"), string.Format("{0}{1:0}°{2}", insulation > 0f ? "+" : string.Empty, insulation, c)));
        }

        if (itemClass.WaterProof != 0f)
        {
            float value = itemClass.WaterProof;
            // The waterproof fraction is shown as a whole percent, so 0.5 becomes 50%.
            sList.Add(formatString(Localization.Get("xuiItemWaterProoft"), string.Format("{0:0}%", (int)(value * 100f))));
        }

        if (itemClass.FuelValue != null)
        {
            if (itemClass.FuelValue.Value > 0)
            {
                // Burn time is written as minutes, a colon, and the remaining seconds padded to
                // two digits.
                sList.Add(formatString(Localization.Get("xuiBurnTime"), string.Format("{0}:{1:00}", itemClass.FuelValue.Value / 60, itemClass.FuelValue.Value % 60f)));
            }
        }

        if (itemClass.IsBlock())
        {
            // Hardness is scaled by the BlockDurabilityModifier game stat and listed only when
            // positive. Glue and mass are always listed for blocks.
            Block block = Block.list[itemStack.itemValue.ToBlockValue().type];
            if (block.GetHardness() > 0f)
            {
                sList.Add(formatString(Localization.Get("xuiBlockHardness"), block.GetHardness() * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier)));
            }
            sList.Add(formatString(Localization.Get("xuiGluei"), block.blockMaterial.StabilityGlue));
            sList.Add(formatString(Localization.Get("xuiWeight"), block.blockMaterial.Mass.Value));

            if (block.FuelValue > 0)
            {
                sList.Add(formatString(Localization.Get("xuiBurnTime"), string.Format("{0}:{1:00}", block.FuelValue / 60, block.FuelValue % 60f)));
            }

            if (block.blockMaterial.ForgeCategory != null)
            {
                // The forge category is shown with its first letter uppercased. Forge weight
                // appears only when positive.
                sList.Add(formatString(Localization.Get("xuiForgeCategory"), string.Format("{0}{1}", block.blockMaterial.ForgeCategory.Substring(0, 1).ToUpper(), block.blockMaterial.ForgeCategory.Substring(1))));
                if (block.GetWeight() > 0)
                {
                    sList.Add(formatString(Localization.Get("xuiForgeWeight"), block.GetWeight()));
                }
            }
        }

        // Repair tools are listed only for items with durability. The heading is plural for more
        // than one tool, and each tool goes on its own indented line, but the pager later turns
        // these newlines into spaces.
        if (maxUseTimes > 0 && itemClass.RepairTools != null)
        {
            if (itemClass.RepairTools.Length > 0)
            {
                var repair_str = new StringBuilder();
                if (itemClass.RepairTools.Length > 1)
                {
                    repair_str.Append(Localization.Get("xuiRepairTools"));
                }
                else
                {
                    repair_str.Append(Localization.Get("xuiRepairTool"));
                }
                for (int i = 0; i < itemClass.RepairTools.Length; i++)
                {
                    repair_str.Append(string.Format("\n    [{0}]", Localization.Get(itemClass.RepairTools[i].Value)));
                }

                sList.Add(repair_str.ToString());
            }
        }

        if (itemClass.RepairAmount != null)
        {
            if (itemClass.RepairAmount.Value > 0)
            {
                sList.Add(formatString(Localization.Get("xuiToolRepairAmount"), itemClass.RepairAmount.Value.ToString()));
            }
        }

        // Items with parts list the attributes of each non-empty part and skip the quality
        // attribute section. Each attribute is evaluated against the whole item's value, not the
        // part's.
        if (itemClass.HasParts)
        {
            for (int i = 0; i < itemStack.itemValue.Parts.Length; i++)
            {
                if (itemStack.itemValue.Parts[i].IsEmpty()) continue;

                if (itemStack.itemValue.Parts[i] != null)
                {
                    if (ItemClass.GetForId(itemStack.itemValue.Parts[i].type).Attributes.Count > 0)
                    {
                        for (int j = 0; j < ItemClass.GetForId(itemStack.itemValue.Parts[i].type).Attributes.Count; j++)
                        {
                            AttributeBase attr = ItemClass.GetForId(itemStack.itemValue.Parts[i].type).Attributes[j];
                            // skip display variables that are already displayed by the preceding mechanic.
                            if
                            (
                                attr is AttributeDegradationMax ||
                                attr is AttributeEntityDamage ||
                                attr is AttributeBlockDamage ||
                                attr is AttributeDegradationRate ||
                                attr is AttributeVehicleDamagePassedToPlayer ||
                                attr is AttributeVehicleSteering ||
                                attr is AttributeVehicleMaxSteeringAngle ||
                                attr is AttributeVehicleAcceleration ||
                                attr is AttributeVehicleBraking ||
                                attr is AttributeVehiclePlayerStaminaDrainRate ||
                                attr is AttributeVehicleMaxSpeed ||
                                attr is AttributeVehicleMetersPerLiter ||
                                attr is AttributeVehicleTraction ||
                                attr is AttributeVehicleDrag ||
                                attr is AttributeVehicleStartChance ||
                                attr is AttributeVehicleTankSize ||
                                attr is AttributeVehicleStartDelayInSeconds ||
                                attr is AttributeVehicleIdleSecondsPerLiter ||
                                attr is AttributeVehicleNoise ||
                                attr is AttributeVehicleAcceleration
                            )
                            {
                                // Damage, degradation and vehicle attributes are skipped here.
                                continue;
                            }
                            // Falloff range appears only above 5. Other attributes appear when
                            // worth at least 0.01.
                            if (attr is AttributeFalloffRange)
                            {
                                if (attr.GetValue(itemStack.itemValue) > 5f)
                                {
                                    sList.Add(attr.GetColoredInfoString(itemStack.itemValue));
                                }
                            }
                            else if (attr.GetValue(itemStack.itemValue) >= 0.01f)
                            {
                                sList.Add(attr.GetColoredInfoString(itemStack.itemValue));
                            }
                        }
                    }
                }
            }
        }
        else if (itemClass.HasQuality)
        {
            // Shown only for items without an attack action. Damage, degradation, protection and
            // some vehicle attributes are excluded, and the rest appear when worth at least 0.01.
            for (int j = 0; j < itemClass.Attributes.Count; j++)
            {
                AttributeBase attr = itemClass.Attributes[j];
                // show only attributes of non-attack items that are not displayed by the preceding mechanic.
                if
                (
                    !isAttackItem &&
                    !(
                        attr is AttributeDegradationMax ||
                        attr is AttributeEntityDamage ||
                        attr is AttributeBlockDamage ||
                        attr is AttributeDegradationRate ||
                        attr is AttributeVehicleStartDelayInSeconds ||
                        attr is AttributeVehicleIdleSecondsPerLiter ||
                        attr is AttributeVehicleNoise ||
                        attr is AttributeVehicleAcceleration ||
                        attr is AttributeConcussiveProtection ||
                        attr is AttributeRadiationProtection ||
                        attr is AttributePunctureProtection ||
                        attr is AttributeFireProtection ||
                        attr is AttributeVehiclePlayerStaminaDrainRate
                    )
                )
                {
                    if (attr.GetValue(itemStack.itemValue) >= 0.01f)
                    {
                        sList.Add(itemClass.Attributes[j].GetColoredInfoString(itemStack.itemValue));
                    }
                }
            }
        }

        // Without a game manager or world, this returns the raw line list: one line per element,
        // unpaged, with blank lines kept.
        if (GameManager.Instance == null || GameManager.Instance.World == null)
        {
            return sList;
        }

        EntityPlayer player_entity = player;
        if (player_entity != null && player_entity.Skills != null)
        {
            // Two skill lookups by item id, with false and then true as the second argument. Each
            // skill found shows its level plus progress, truncated, over its max level. For
            // example, level 3 with 0.6 progress and max 10 shows 3/10.
            Skill skill = player_entity.Skills.GetSkill(itemClass.Id, false);
            if (skill != null)
            {
                sList.Add(formatString(Localization.Get(skill.TitleKey), string.Format("{0}/{1}", (int)((skill.Level + skill.PercentThisLevel)), skill.MaxLevel)));
            }
            skill = player_entity.Skills.GetSkill(itemClass.Id, true);
            if (skill != null)
            {
                sList.Add(formatString(Localization.Get(skill.TitleKey), string.Format("{0}/{1}", (int)((skill.Level + skill.PercentThisLevel)), skill.MaxLevel)));
            }
        }


        // Paging drops blank lines, replaces embedded newlines with spaces, and closes a page at
        // every seventh line. The remainder always forms a final page, so 14 lines give three
        // pages with the last one empty, and no lines give one empty page.
        StringBuilder str_build_vals_columns = new StringBuilder();

        List<string> str_lines = new List<string>();

        int line_cnt = 0;

        for (int j = 0; j < sList.Count; j++)
        {
            if (sList[j].Trim() == string.Empty)
            {
                continue;
            }

            str_build_vals_columns.AppendLine(sList[j].Replace('\n', ' '));

            line_cnt++;

            if (line_cnt != 0 && line_cnt % 7 == 0)
            {
                str_lines.Add(str_build_vals_columns.ToString().Trim());
                str_build_vals_columns = new StringBuilder();
            }
        }

        str_lines.Add(str_build_vals_columns.ToString().Trim());

        return str_lines;

    }

    /// <summary>
    /// Appends one line per buff action to lines. Debuffs show their class name, and other buffs with
    /// a name show it plus their chance as a whole percent, so a chance of 0.25 shows (25%).
    /// Nothing is added when BuffActions is null or empty, and the returned string is always empty.
    /// </summary>
    private static string addBuffLines(ItemAction action, List<string> lines)
    {

        if (action.BuffActions == null || action.BuffActions.IsEmpty())
        {
            return string.Empty;
        }

        StringBuilder act_str = new StringBuilder();
        foreach (MultiBuffClassAction buff_cls in action.BuffActions)
        {
            if (buff_cls.IsDebuffAction)
            {
                lines.Add(formatString(Localization.Get("debuff"), buff_cls.Class.Name));
            }
            else
            {
                if (string.IsNullOrEmpty(buff_cls.Class.Name) == false)
                {
                    lines.Add(formatString(Localization.Get("buffWithChance"),
                            string.Format("{0} ({1}%)", buff_cls.Class.Name, (int)(buff_cls.Chance * 100)).ToString()
                        )
                    );
                }
            }
        }

        return act_str.ToString();
    }

    /// <summary>
    /// Positive values get a plus sign inside green color tags, and negative ones get red tags.
    /// Zero returns an empty string, which the pager skips.
    /// </summary>
    private static string formatValue(string key, float val)
    {
        if (val > 0)
        {
            return string.Format("{0}: [00FF00]+{1}[-]", key, val);
        }

        if (val < 0)
        {
            return string.Format("{0}: [FF0000]{1}[-]", key, val);
        }

        return string.Empty;
    }
    private static string formatString(string key, object val)
    {
        return string.Format("{0}: {1}", key, val);
    }
}
