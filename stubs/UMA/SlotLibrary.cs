// Stands in for UMA's SlotLibrary: the slot assets known to the scene, instantiated by name.
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace UMA
{
	public class SlotLibrary : MonoBehaviour
	{
		readonly Dictionary<string, SlotDataAsset> slots = new Dictionary<string, SlotDataAsset>();

		/// <summary>
		/// Takes the scene's slot assets from Resources/UMA/Slots: &lt;slot name=".."&gt; elements
		/// with the &lt;bone name=".." parent=".."/&gt; elements of their mesh.
		/// </summary>
		void Awake()
		{
			TextAsset text = Resources.Load("UMA/Slots") as TextAsset;
			if (text == null)
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text.text);
			foreach (XmlElement slot in doc.DocumentElement.GetElementsByTagName("slot"))
			{
				XmlNodeList bones = slot.GetElementsByTagName("bone");
				SlotDataAsset asset = new SlotDataAsset(slot.GetAttribute("name"));
				asset.umaBones = new UMATransform[bones.Count];
				for (int i = 0; i < bones.Count; i++)
				{
					XmlElement bone = (XmlElement)bones[i];
					asset.umaBones[i] = new UMATransform(bone.GetAttribute("name"), bone.GetAttribute("parent"));
				}
				AddSlotAsset(asset);
			}
		}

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
