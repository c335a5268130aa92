/*
 * The protection values of the character sheet, as text: for one armour item, or summed over
 * everything the player wears.
 */
using System.Collections.Generic;

/// <summary>
/// Gives the character sheet its protection values as text, either for one armour item or summed by
/// sum over every occupied equipment slot of a player. Absorption figures come from
/// Equipment.CalcAbsorbtion for the damage source matching each armour type and show two decimals.
/// Waterproofing is shown as a whole percentage, and insulation and the player's total weight as
/// whole numbers.
/// </summary>
public class XUiM_PlayerDefense : XUiModel
{
	public static string GetConcussive(ItemValue _itemValue)
	{
		return absorbtion(_itemValue, EnumArmorTypes.Concussive).ToString("0.00");
	}

	public static string GetPuncture(ItemValue _itemValue)
	{
		return absorbtion(_itemValue, EnumArmorTypes.Puncture).ToString("0.00");
	}

	public static string GetRadiation(ItemValue _itemValue)
	{
		return absorbtion(_itemValue, EnumArmorTypes.Radiation).ToString("0.00");
	}

	public static string GetFireproof(ItemValue _itemValue)
	{
		return absorbtion(_itemValue, EnumArmorTypes.Fire).ToString("0.00");
	}

	public static string GetWaterproof(ItemValue _itemValue)
	{
		// WaterProof is a fraction, so 0.35 shows as "35%".
		return string.Format("{0:0}%", ItemClass.GetForId(_itemValue.type).WaterProof * 100f);
	}

	public static string GetInsulation(ItemValue _itemValue)
	{
		return ItemClass.GetForId(_itemValue.type).Insulation.ToString("0");
	}

	public static string GetWeight(ItemValue _itemValue)
	{
		// Unlike the player total, the weight of one item is not rounded when formatted.
		return ItemClass.GetForId(_itemValue.type).GetWeight().ToString();
	}

	public static string GetConcussive(EntityPlayer _player)
	{
		return sum(_player, a => absorbtion(a, EnumArmorTypes.Concussive)).ToString("0.00");
	}

	public static string GetPuncture(EntityPlayer _player)
	{
		return sum(_player, a => absorbtion(a, EnumArmorTypes.Puncture)).ToString("0.00");
	}

	public static string GetRadiation(EntityPlayer _player)
	{
		return sum(_player, a => absorbtion(a, EnumArmorTypes.Radiation)).ToString("0.00");
	}

	public static string GetFireproof(EntityPlayer _player)
	{
		return sum(_player, a => absorbtion(a, EnumArmorTypes.Fire)).ToString("0.00");
	}

	public static string GetWaterproof(EntityPlayer _player)
	{
		// The fractions are summed before scaling, so items at 0.3 and 0.4 show "70%", and nothing
		// caps the total at 100%.
		return string.Format("{0:0}%", sum(_player, a => ItemClass.GetForId(a.type).WaterProof) * 100f);
	}

	public static string GetInsulation(EntityPlayer _player)
	{
		return sum(_player, a => ItemClass.GetForId(a.type).Insulation).ToString("0");
	}

	public static string GetWeight(EntityPlayer _player)
	{
		return sum(_player, a => ItemClass.GetForId(a.type).GetWeight()).ToString("0");
	}

	private static float absorbtion(ItemValue _itemValue, EnumArmorTypes _armorType)
	{
		// CalcAbsorbtion takes a damage source rather than an armour type, so the type is mapped
		// to its source first.
		return Equipment.CalcAbsorbtion(_itemValue, Equipment.GetDamageSourceFromArmorType(_armorType), EnumArmorDamageModifier.ItemDegradation);
	}

	/// <summary>
	/// The value summed over every item in the player's equipment slots.
	/// </summary>
	private static float sum(EntityPlayer _player, System.Func<ItemValue, float> _value)
	{
		float total = 0f;
		// Remembers which slot indices were already counted, so an index reached through more than
		// one equipment slot is only added once.
		HashSet<int> seen = new HashSet<int>();
		// Walks the enum from Headgear up to Count, excluded, so this relies on Headgear being the
		// first slot value.
		for (EquipmentSlots slot = EquipmentSlots.Headgear; slot < EquipmentSlots.Count; slot++)
		{
			foreach (int index in XUiM_PlayerEquipment.GetSlotIndicesByEquipmentSlot(slot))
			{
				ItemValue item = _player.equipment.GetSlotItem(index);
				// The index is marked as seen even when its item is empty; empty items add nothing
				// to the total.
				if (seen.Add(index) && !item.IsEmpty())
				{
					total += _value(item);
				}
			}
		}
		return total;
	}
}
