/*
 * Fills a loot container with generated items the first time anyone opens it, outside the editor.
 * The quality fraction passed to the loot list depends on who opened it, and for a player each
 * spawned item's quality, or each part's quality, is further adjusted by the player's loot-quality
 * skill effect.
 */
using UnityEngine;

public class LootManager
{
    private WorldBase world;

    public LootManager(WorldBase _world)
    {
        this.world = _world;
    }

    public void LootContainerOpened(TileEntityLootContainer _tileEntity, int _entityIdThatOpenedIt)
    {
        if (this.world.IsEditor())
        {
            return;
        }
        if (_tileEntity.bTouched)
        {
            return;
        }
        if (_tileEntity.lootListIndex >= LootContainer.lootList.Length || LootContainer.lootList[_tileEntity.lootListIndex] == null)
        {
            return;
        }
        // The container is marked touched even when it already holds items, so a container found
        // non-empty is never filled later.
        bool wasEmpty = _tileEntity.IsEmpty();
        _tileEntity.bTouched = true;
        _tileEntity.worldTimeTouched = this.world.GetWorldTime();
        if (!wasEmpty)
        {
            return;
        }
        // Quality fraction in 0..1: -1 gives a random value, a player gives level over max level
        // (level 25 of 100 is 0.25), replaced by the hidden_LootQuality skill ratio when present
        // (3 of 5 is 0.6), and any other entity keeps 1.
        float quality = 1f;
        Skill skill = null;
        if (_entityIdThatOpenedIt == -1)
        {
            quality = UnityEngine.Random.Range(0f, 1f);
        }
        else if (this.world.GetEntity(_entityIdThatOpenedIt) is EntityPlayer)
        {
            EntityPlayer entityPlayer = (EntityPlayer)this.world.GetEntity(_entityIdThatOpenedIt);
            quality = (float)entityPlayer.GetLevel() / (float)Progression.MaxLevel;
            skill = entityPlayer.Skills.GetSkillByName("hidden_LootQuality");
            if (skill != null)
            {
                quality = (float)skill.Level / (float)skill.MaxLevel;
            }
        }
        ItemStack[] loot = LootContainer.lootList[_tileEntity.lootListIndex].Spawn(_tileEntity.items.Length, quality, 0f);
        // Bounded by both lengths in case Spawn returns more or fewer stacks than there are slots.
        for (int i = 0; i < loot.Length && i < _tileEntity.items.Length; i++)
        {
            _tileEntity.items[i] = loot[i].Clone();
            if (this.world.GetEntity(_entityIdThatOpenedIt) is EntityPlayer)
            {
                EntityPlayer entityPlayer = (EntityPlayer)this.world.GetEntity(_entityIdThatOpenedIt);
                ItemValue itemValue = _tileEntity.items[i].itemValue.Clone();
                if (itemValue.HasQuality)
                {
                    ItemClass itemClass = ItemClass.GetForId(itemValue.type);
                    if (!itemClass.HasParts || itemClass == null)
                    {
                        float value = (float)itemValue.Quality;
                        entityPlayer.Skills.ModifyValue(Skill.Effects.LootQuality, ref value, skill);
                        // Adjusted quality is clamped to 1..600 and then truncated, so 650.7
                        // becomes 600 and 42.9 becomes 42.
                        itemValue.Quality = (int)Mathf.Clamp(value, 1f, AttributeBase.MAX_QUALITY);
                    }
                    else
                    {
                        for (int j = 0; j < itemValue.Parts.Length; j++)
                        {
                            float value = (float)itemValue.Parts[j].Quality;
                            entityPlayer.Skills.ModifyValue(Skill.Effects.LootQuality, ref value, skill);
                            itemValue.Parts[j].Quality = (int)Mathf.Clamp(value, 1f, AttributeBase.MAX_QUALITY);
                        }
                    }
                }
                _tileEntity.items[i].itemValue = itemValue.Clone();
            }
        }
    }
}
