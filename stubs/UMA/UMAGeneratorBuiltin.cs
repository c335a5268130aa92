// Stands in for UMA's UMAGeneratorBuiltin: builds each queued avatar (root, bones from its slots, animator, renderer) once a frame and fires its callbacks; nothing is drawn.
using System.Collections.Generic;
using UMA.PoseTools;
using UnityEngine;

namespace UMA
{
	public class UMAGeneratorBuiltin : UMAGeneratorBase
	{
		public RuntimeAnimatorController suvivorController;
		public RuntimeAnimatorController zombieController;
		public RuntimeAnimatorController bearController;
		public RuntimeAnimatorController characterPreviewController;
		public RuntimeAnimatorController bearPreviewController;
		public UMAExpressionSet MaleExpressionSet;
		public UMAExpressionSet FemaleExpressionSet;
		readonly List<UMAData> dirtyList = new List<UMAData>();

		public override void addDirtyUMA(UMAData _umaData)
		{
			if (_umaData != null && !dirtyList.Contains(_umaData))
			{
				dirtyList.Add(_umaData);
			}
		}

		void Update()
		{
			OnDirtyUpdate();
		}

		/// <summary>
		/// Builds every queued avatar that still exists. One queued again from its own callbacks is
		/// built on the next call.
		/// </summary>
		public override void OnDirtyUpdate()
		{
			UMAData[] queued = dirtyList.ToArray();
			dirtyList.Clear();
			foreach (UMAData umaData in queued)
			{
				if (umaData == null)
				{
					continue;
				}
				Build(umaData);
				umaData.FireUpdatedEvent();
			}
		}

		static void Build(UMAData _umaData)
		{
			Transform avatar = _umaData.transform;
			if (_umaData.umaRoot == null)
			{
				_umaData.umaRoot = new GameObject("Root");
				_umaData.umaRoot.transform.SetParent(avatar, false);
			}
			Transform root = _umaData.umaRoot.transform;
			var bones = new Dictionary<string, Transform>();
			foreach (SlotData slot in _umaData.umaRecipe.slotDataList)
			{
				if (slot == null)
				{
					continue;
				}
				foreach (UMATransform bone in slot.asset.umaBones)
				{
					AddBone(root, bone, slot.asset.umaBones, bones);
				}
			}

			_umaData.animator = avatar.GetComponent<Animator>();
			if (_umaData.animator == null)
			{
				_umaData.animator = avatar.gameObject.AddComponent<Animator>();
			}
			if (_umaData.animationController != null)
			{
				_umaData.animator.runtimeAnimatorController = _umaData.animationController;
			}

			if (_umaData.myRenderer == null)
			{
				var rendererObject = new GameObject("UMARenderer");
				rendererObject.transform.SetParent(avatar, false);
				_umaData.myRenderer = rendererObject.AddComponent<SkinnedMeshRenderer>();
			}
			if (_umaData.myRenderer.sharedMesh == null)
			{
				_umaData.myRenderer.sharedMesh = new Mesh();
			}
			_umaData.myRenderer.sharedMesh.name = _umaData.umaRecipe.raceData != null ? _umaData.umaRecipe.raceData.raceName : "UMA";
			var boneList = new List<Transform>(bones.Values);
			_umaData.myRenderer.bones = boneList.ToArray();
		}

		/// <summary>
		/// Finds or makes the bone under its parent (made first when it is in the same slot),
		/// under the root when it has none.
		/// </summary>
		static Transform AddBone(Transform _root, UMATransform _bone, UMATransform[] _slotBones, Dictionary<string, Transform> _bones)
		{
			Transform found;
			if (_bones.TryGetValue(_bone.name, out found))
			{
				return found;
			}
			Transform parent = _root;
			if (!string.IsNullOrEmpty(_bone.parent))
			{
				UMATransform parentBone = System.Array.Find(_slotBones, b => b.name == _bone.parent);
				parent = parentBone != null ? AddBone(_root, parentBone, _slotBones, _bones) : FindBone(_root, _bone.parent) ?? _root;
			}
			Transform t = parent.Find(_bone.name);
			if (t == null)
			{
				t = new GameObject(_bone.name).transform;
				t.SetParent(parent, false);
			}
			_bones[_bone.name] = t;
			return t;
		}

		static Transform FindBone(Transform _t, string _name)
		{
			if (_t.name == _name)
			{
				return _t;
			}
			for (int i = 0; i < _t.childCount; i++)
			{
				Transform found = FindBone(_t.GetChild(i), _name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
