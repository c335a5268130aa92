// Stands in for UMA's UMAData: an avatar's recipe and the character the generator built from it (root, bones, animator, renderer); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UMA
{
	public class UMAData : MonoBehaviour
	{
		public UMARecipe umaRecipe = new UMARecipe();
		public UMAGeneratorBase umaGenerator;
		public RuntimeAnimatorController animationController;
		public GameObject umaRoot;
		public Animator animator;
		public SkinnedMeshRenderer myRenderer;
		public float atlasResolutionScale = 1f;
		public bool dirty;
		public bool isShapeDirty;
		public bool isTextureDirty;
		public bool isMeshDirty;
		public bool ArchetypeIsPlayer;
		public string ArchetypeName;
		bool created;

		/// <summary>
		/// Fires once, after the first build.
		/// </summary>
		public event Action<UMAData> OnCharacterCreated;

		/// <summary>
		/// Fires after every build, the first included.
		/// </summary>
		public event Action<UMAData> OnCharacterUpdated;

		/// <summary>
		/// Marks the character for a rebuild and queues it with its generator.
		/// </summary>
		public void Dirty()
		{
			dirty = true;
			if (umaGenerator != null)
			{
				umaGenerator.addDirtyUMA(this);
			}
		}

		public void Dirty(bool _shapeDirty, bool _textureDirty, bool _meshDirty)
		{
			isShapeDirty |= _shapeDirty;
			isTextureDirty |= _textureDirty;
			isMeshDirty |= _meshDirty;
			Dirty();
		}

		public T GetDna<T>() where T : UMADnaBase
		{
			return umaRecipe.GetDna<T>();
		}

		public SlotData GetSlot(int _index)
		{
			return umaRecipe.GetSlot(_index);
		}

		/// <summary>
		/// Called by the generator once the character is built: clears the dirty flags, then fires
		/// OnCharacterCreated the first time and OnCharacterUpdated every time.
		/// </summary>
		public void FireUpdatedEvent()
		{
			dirty = false;
			isShapeDirty = false;
			isTextureDirty = false;
			isMeshDirty = false;
			if (!created)
			{
				created = true;
				OnCharacterCreated?.Invoke(this);
			}
			OnCharacterUpdated?.Invoke(this);
		}

		public class UMARecipe
		{
			public RaceData raceData;
			public SlotData[] slotDataList = new SlotData[0];
			Dictionary<Type, UMADnaBase> umaDna = new Dictionary<Type, UMADnaBase>();

			public void SetRace(RaceData _raceData)
			{
				raceData = _raceData;
			}

			/// <summary>
			/// Adds a DNA set; one of the same kind already there is replaced.
			/// </summary>
			public void AddDna(UMADnaBase _dna)
			{
				if (_dna != null)
				{
					umaDna[_dna.GetType()] = _dna;
				}
			}

			public void ClearDna()
			{
				umaDna.Clear();
			}

			public T GetDna<T>() where T : UMADnaBase
			{
				UMADnaBase dna;
				return umaDna.TryGetValue(typeof(T), out dna) ? (T)dna : null;
			}

			public SlotData GetSlot(int _index)
			{
				return _index >= 0 && _index < slotDataList.Length ? slotDataList[_index] : null;
			}

			/// <summary>
			/// Puts a slot at _index, growing the list when needed.
			/// </summary>
			public void SetSlot(int _index, SlotData _slot)
			{
				if (_index >= slotDataList.Length)
				{
					Array.Resize(ref slotDataList, _index + 1);
				}
				slotDataList[_index] = _slot;
			}

			/// <summary>
			/// A recipe that shows the same character: it shares this one's race, slots and DNA.
			/// </summary>
			public UMARecipe Mirror()
			{
				UMARecipe mirror = new UMARecipe();
				mirror.raceData = raceData;
				mirror.slotDataList = slotDataList;
				mirror.umaDna = umaDna;
				return mirror;
			}

			/// <summary>
			/// Lets slots whose overlays are the same, name for name, share one overlay list.
			/// </summary>
			public void MergeMatchingOverlays()
			{
				for (int i = 0; i < slotDataList.Length; i++)
				{
					if (slotDataList[i] == null)
					{
						continue;
					}
					for (int j = 0; j < i; j++)
					{
						if (slotDataList[j] != null && SameOverlays(slotDataList[i].GetOverlayList(), slotDataList[j].GetOverlayList()))
						{
							slotDataList[i].SetOverlayList(slotDataList[j].GetOverlayList());
							break;
						}
					}
				}
			}

			static bool SameOverlays(List<OverlayData> _a, List<OverlayData> _b)
			{
				if (_a.Count != _b.Count)
				{
					return false;
				}
				for (int i = 0; i < _a.Count; i++)
				{
					if (_a[i].asset.overlayName != _b[i].asset.overlayName)
					{
						return false;
					}
				}
				return true;
			}
		}
	}
}
