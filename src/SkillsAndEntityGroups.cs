/*
 * Tracks one player's skills and picks creature classes for spawning. Skills copies the shared
 * skill catalog at construction, resolves an item or block to its action or crafting skill, and
 * runs value changes through that skill and then through the passive skills and perks. Read and
 * Write save only skills that differ from their defaults, as a count followed by id and skill data
 * pairs. EntityGroups holds weighted class lists per group name. EntityGroupSpawnState copies one
 * list and adds per-class spawn counts, which callers advance through DidSpawn after each spawn.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class Skills
{
    public static int BaseExpToLevel = 100;
    public static int SkillPointCostPerLevel;
    public static int MaxLevel = 100;
    public static float ExpMultiplier = 1.02f;
    public static float SkillPointCostMultiplier;
    /// <summary>
    /// Shared catalog keyed the same way as m_dSkills; the constructor and Read both clone from it.
    /// </summary>
    public static Dictionary<int, Skill> AllSkills = new Dictionary<int, Skill>();
    private Dictionary<int, Skill> m_dSkills;
    private Skill[] arraySkills;
    public EntityPlayer playerEntity;

    /// <summary>
    /// Every catalog entry is cloned into this player's dictionary under the same key, with Parent
    /// pointing back here, so a new player starts with every skill.
    /// </summary>
    public Skills()
    {
        this.m_dSkills = new Dictionary<int, Skill>();
        foreach (int id in Skills.AllSkills.Keys)
        {
            this.m_dSkills[id] = Skills.AllSkills[id].Clone();
            this.m_dSkills[id].Parent = this;
        }
    }

    /// <summary>
    /// Returns the skill for an item's action group, or for its crafting group when _craftingSkill
    /// is set. Items with an unknown id return null. Blocks take their groups from Block.list at
    /// the same id. Only the crafting lookups fall back to the skill keyed by "general"; a missing
    /// action group gives null. Parent is set again on every hit before returning.
    /// </summary>
    public Skill GetSkill(int _itemId, bool _craftingSkill = false)
    {
        ItemClass itemClass = ItemClass.GetForId(_itemId);
        if (itemClass != null)
        {
            if (!itemClass.IsBlock())
            {
                if (!_craftingSkill)
                {
                    if (this.m_dSkills.ContainsKey(itemClass.ActionSkillGroup.GetHashCode()))
                    {
                        this.m_dSkills[itemClass.ActionSkillGroup.GetHashCode()].Parent = this;
                        return this.m_dSkills[itemClass.ActionSkillGroup.GetHashCode()];
                    }
                    return null;
                }
                else
                {
                    if (itemClass.CraftingSkillGroup != null && this.m_dSkills.ContainsKey(itemClass.CraftingSkillGroup.GetHashCode()))
                    {
                        this.m_dSkills[itemClass.CraftingSkillGroup.GetHashCode()].Parent = this;
                        return this.m_dSkills[itemClass.CraftingSkillGroup.GetHashCode()];
                    }
                    int key = "general".GetHashCode();
                    if (this.m_dSkills.ContainsKey(key))
                    {
                        this.m_dSkills[key].Parent = this;
                        return this.m_dSkills[key];
                    }
                    return null;
                }
            }
            else
            {
                Block block = Block.list[itemClass.Id];
                if (block != null)
                {
                    if (!_craftingSkill)
                    {
                        if (this.m_dSkills.ContainsKey(block.ActionSkillGroup.GetHashCode()))
                        {
                            this.m_dSkills[block.ActionSkillGroup.GetHashCode()].Parent = this;
                            return this.m_dSkills[block.ActionSkillGroup.GetHashCode()];
                        }
                        return null;
                    }
                    else
                    {
                        if (this.m_dSkills.ContainsKey(block.CraftingSkillGroup.GetHashCode()))
                        {
                            this.m_dSkills[block.CraftingSkillGroup.GetHashCode()].Parent = this;
                            return this.m_dSkills[block.CraftingSkillGroup.GetHashCode()];
                        }
                        int key = "general".GetHashCode();
                        if (this.m_dSkills.ContainsKey(key))
                        {
                            this.m_dSkills[key].Parent = this;
                            return this.m_dSkills[key];
                        }
                        return null;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Works because skills are keyed by the hash code of their name.
    /// </summary>
    public Skill GetSkillByName(string name)
    {
        if (this.m_dSkills.ContainsKey(name.GetHashCode()))
        {
            return this.m_dSkills[name.GetHashCode()];
        }
        return null;
    }

    public Skill GetSkillById(int _id)
    {
        if (this.m_dSkills.ContainsKey(_id))
        {
            return this.m_dSkills[_id];
        }
        return null;
    }

    /// <summary>
    /// Applies the item's own skill first, then every other passive skill and perk. The item's
    /// skill is passed on as the calling skill so it is not applied twice.
    /// </summary>
    public void ModifyValue(Skill.Effects _effect, ref float _value, int _itemId, bool _isCrafting = false)
    {
        Skill skill = this.GetSkill(_itemId, _isCrafting);
        if (skill != null)
        {
            skill.ModifyValue(_effect, ref _value);
        }
        this.ModifyValue(_effect, ref _value, skill);
    }

    /// <summary>
    /// Visits every skill, but only passive skills and perks that are unlocked take part, and the
    /// calling skill is skipped by name.
    /// </summary>
    public void ModifyValue(Skill.Effects _effect, ref float _value, Skill _callingSkill = null)
    {
        using (Dictionary<int, Skill>.ValueCollection.Enumerator enumerator = this.m_dSkills.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Skill skill = enumerator.Current;
                if (skill.IsPassive || skill.IsPerk)
                {
                    if (_callingSkill != null && skill.Name == _callingSkill.Name)
                    {
                        continue;
                    }
                    if (!skill.IsLocked)
                    {
                        // A perk that is not passive, not AlwaysFire and has requirements only
                        // applies when one of them names the calling skill, compared
                        // case-insensitively. With no calling skill such a perk never applies.
                        if (!skill.AlwaysFire && skill.SkillRequirements != null && (skill.SkillRequirements.Count > 0 && skill.IsPerk) && !skill.IsPassive)
                        {
                            bool namesCallingSkill = false;
                            if (_callingSkill != null)
                            {
                                for (int index = 0; index < skill.SkillRequirements.Count; ++index)
                                {
                                    if (_callingSkill.Name.ToLower().Equals(skill.SkillRequirements[index].SkillRequired.ToLower()))
                                    {
                                        namesCallingSkill = true;
                                        break;
                                    }
                                }
                            }
                            if (!namesCallingSkill)
                            {
                                continue;
                            }
                        }
                        skill.ModifyValue(_effect, ref _value);
                    }
                }
            }
        }
    }

    public List<Skill> GetAllSkills()
    {
        return new List<Skill>(this.m_dSkills.Values);
    }

    /// <summary>
    /// Expects the layout Write produces: a count, then for each entry an id and that skill's own
    /// data.
    /// </summary>
    public void Read(BinaryReader _reader, uint _version)
    {
        int count = _reader.ReadInt32();
        for (int index = 0; index < count; ++index)
        {
            // An id missing from the catalog still gets a fresh Skill, so its data is read and the
            // stream stays aligned.
            Skill skill = new Skill();
            int id = _reader.ReadInt32();
            if (Skills.AllSkills.ContainsKey(id))
            {
                skill = Skills.AllSkills[id].Clone();
            }
            skill.Read(_reader, _version);
            skill.Parent = this;
            // The skill is stored under the Id it reads back, not the id read just before it,
            // replacing any existing entry.
            if (this.m_dSkills.ContainsKey(skill.Id))
            {
                this.m_dSkills[skill.Id] = skill;
            }
            else
            {
                this.m_dSkills.Add(skill.Id, skill);
            }
            skill.RefreshRecipes();
        }
    }

    /// <summary>
    /// Skills still at their default values are left out. The count goes to _writer first, and the
    /// entries are staged in a memory stream whose buffer is then written as raw bytes.
    /// </summary>
    public void Write(BinaryWriter _writer)
    {
        int[] keys = new int[this.m_dSkills.Count];
        this.m_dSkills.Keys.CopyTo(keys, 0);
        MemoryStream output = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(output);
        int count = 0;
        for (int index = 0; index < keys.Length; ++index)
        {
            if (!this.m_dSkills[keys[index]].IsDefaultValues)
            {
                ++count;
            }
        }
        _writer.Write(count);
        for (int index = 0; index < keys.Length; ++index)
        {
            if (!this.m_dSkills[keys[index]].IsDefaultValues)
            {
                writer.Write(keys[index]);
                this.m_dSkills[keys[index]].Write(writer);
            }
        }
        _writer.Write(output.GetBuffer(), 0, (int)output.Length);
    }
}

public class BiomeSpawnEntityGroupList
{
    public List<BiomeSpawnEntityGroupData> list = new List<BiomeSpawnEntityGroupData>();

    /// <summary>
    /// A name such as "group_Night" is split at '_' into a group name and a daytime, parsed with
    /// Enum.Parse, which throws on an unknown value; any further parts are ignored. A plain name
    /// uses Any and matches every daytime. The first matching entry wins; null if none match.
    /// </summary>
    public BiomeSpawnEntityGroupData Find(string _entityGroupName)
    {
        EDaytime daytime = EDaytime.Any;
        string[] nameParts = _entityGroupName.Split(new char[1]
        {
            '_'
        });
        if (nameParts.Length > 1)
        {
            _entityGroupName = nameParts[0];
            daytime = (EDaytime)Enum.Parse(typeof(EDaytime), nameParts[1]);
        }
        for (int index = 0; index < this.list.Count; ++index)
        {
            if (this.list[index].entityGroupRefName.Equals(_entityGroupName) && (daytime == EDaytime.Any || daytime == this.list[index].daytime))
            {
                return this.list[index];
            }
        }
        return null;
    }
}

public class BiomeSpawnEntityGroupData
{
    public string entityGroupRefName;
    public int maxCount;
    public int respawnDelayInWorldTime;
    public float spawnDeadChance;
    public EDaytime daytime;

    public BiomeSpawnEntityGroupData(int _maxCount, int _respawndelay, float _spawnDeadChance, EDaytime _daytime)
    {
        this.maxCount = _maxCount;
        this.daytime = _daytime;
        this.respawnDelayInWorldTime = _respawndelay;
        this.spawnDeadChance = _spawnDeadChance;
    }
}

public class BiomeSpawningClass
{
    public static DictionarySave<string, BiomeSpawnEntityGroupList> list = new DictionarySave<string, BiomeSpawnEntityGroupList>();
}

public class EntityGroups
{
    public static DictionarySave<string, List<SEntityClassAndProb>> list = new DictionarySave<string, List<SEntityClassAndProb>>();
    public static string DefaultGroupName;

    /// <summary>
    /// Weighted pick over entries with reqMax below 1, each adding its prob to a running total
    /// until the random roll falls under it. With probs 0.2, 0.5, 0.3 and roll 0.6, the totals are
    /// 0.2 and then 0.7, so the second class is picked. Returns -1 when the roll is above the total
    /// or the group is empty. An entry with prob 0 is never picked.
    /// </summary>
    public static int GetRandomFromGroup(string _sEntityGroupName)
    {
        List<SEntityClassAndProb> class_and_probList = EntityGroups.list[_sEntityGroupName];
        float roll = UnityEngine.Random.value;
        float cumulative = 0.0f;
        for (int index = 0; index < class_and_probList.Count; ++index)
        {
            SEntityClassAndProb entityClassAndProb = class_and_probList[index];
            if (entityClassAndProb.reqMax < 1)
            {
                cumulative += entityClassAndProb.prob;
                if (roll <= cumulative && entityClassAndProb.prob > 0f)
                    return entityClassAndProb.entityClassId;
            }
        }
        return -1;
    }

    /// <summary>
    /// Decides from the first entry's entity class alone.
    /// </summary>
    public static bool IsEnemyGroup(string _sEntityGroupName)
    {
        List<SEntityClassAndProb> entityClassAndProbList = EntityGroups.list[_sEntityGroupName];
        if (entityClassAndProbList == null || entityClassAndProbList.Count < 1)
            return false;
        return EntityClass.list[entityClassAndProbList[0].entityClassId].bIsEnemyEntity;
    }

    /// <summary>
    /// Divides each prob by totalp, so probs 2, 6, 2 with totalp 10 become 0.2, 0.6, 0.2, ready for
    /// the roll in GetRandomFromGroup.
    /// </summary>
    public static void Normalize(string _sEntityGroupName, float totalp)
    {
        List<SEntityClassAndProb> entityClassAndProbList = EntityGroups.list[_sEntityGroupName];
        for (int index = 0; index < entityClassAndProbList.Count; ++index)
        {
            SEntityClassAndProb entityClassAndProb = entityClassAndProbList[index];
            entityClassAndProb.prob /= totalp;
            entityClassAndProbList[index] = entityClassAndProb;
        }
    }

    public static void Cleanup()
    {
        EntityGroups.list.Clear();
    }
}

public class EntityGroupSpawnState
{
    private List<EntityGroupSpawnState.SpawnableEntity> entities = new List<EntityGroupSpawnState.SpawnableEntity>();

    /// <summary>
    /// Copies the group's entries, and each one rolls its own count cap when it is created.
    /// </summary>
    public EntityGroupSpawnState(string _sEntityGroupName)
    {
        List<SEntityClassAndProb> class_and_probList = EntityGroups.list[_sEntityGroupName];
        for (int index = 0; index < class_and_probList.Count; ++index)
            this.entities.Add(new EntityGroupSpawnState.SpawnableEntity(class_and_probList[index]));
    }

    /// <summary>
    /// Walks the entries in list order. A capped entry returns its class while its count is below
    /// its cap, and it never adds to the weighted total. Uncapped entries use the same cumulative
    /// roll as EntityGroups.GetRandomFromGroup. Without DidSpawn calls, the first capped entry
    /// keeps being returned.
    /// </summary>
    public int GetRandomFromGroup()
    {
        float roll = UnityEngine.Random.value;
        float cumulative = 0.0f;
        for (int index = 0; index < this.entities.Count; ++index)
        {
            EntityGroupSpawnState.SpawnableEntity entity = this.entities[index];
            if (entity.maxCount > 0)
            {
                if (entity.curCount < entity.maxCount)
                    return entity.clsId;
            }
            else
            {
                cumulative += entity.prob;
                if (roll <= cumulative && entity.prob > 0f)
                    return entity.clsId;
            }
        }
        return -1;
    }

    /// <summary>
    /// SpawnableEntity is a struct, so the changed copy is written back into the list. Every entry
    /// with a matching class id is counted.
    /// </summary>
    public void DidSpawn(int _classId)
    {
        for (int index = 0; index < this.entities.Count; ++index)
        {
            EntityGroupSpawnState.SpawnableEntity entity = this.entities[index];
            if (entity.clsId == _classId)
                ++entity.curCount;
            this.entities[index] = entity;
        }
    }

    /// <summary>
    /// Per-class state for one group: the cap is fixed at creation and curCount rises through
    /// DidSpawn.
    /// </summary>
    private struct SpawnableEntity
    {
        public readonly int clsId;
        public readonly int maxCount;
        public readonly float prob;
        public int curCount;

        public SpawnableEntity(SEntityClassAndProb _src)
        {
            this.clsId = _src.entityClassId;
            // The int overload of Random.Range excludes its upper bound, so reqMin 2 and reqMax 5
            // give 2, 3 or 4. With both at 0 the cap is 0 and the entry takes part in the weighted
            // roll instead.
            this.maxCount = UnityEngine.Random.Range(_src.reqMin, _src.reqMax);
            this.prob = _src.prob;
            this.curCount = 0;
        }
    }
}
