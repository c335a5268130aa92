// Stands in for UMA's SlotLibrary: the slot assets known to the scene, instantiated by name.
using System.Collections.Generic;
using UnityEngine;

namespace UMA
{
	public class SlotLibrary : MonoBehaviour
	{
		readonly Dictionary<string, SlotDataAsset> slots = new Dictionary<string, SlotDataAsset>();

		public void AddSlotAsset(SlotDataAsset _slot)
		{
			slots[_slot.slotName] = _slot;
		}

		public bool ContainsSlot(string _name)
		{
			return _name != null && slots.ContainsKey(_name);
		}

		/// <summary>
		/// A new slot on the asset of that name; a name the library does not hold gets a bare
		/// asset of that name.
		/// </summary>
		public SlotData InstantiateSlot(string _name)
		{
			SlotDataAsset asset;
			if (_name == null || !slots.TryGetValue(_name, out asset))
			{
				asset = new SlotDataAsset(_name);
			}
			return new SlotData(asset);
		}
	}
}
