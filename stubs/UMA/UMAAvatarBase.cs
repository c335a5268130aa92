// Stands in for UMA's UMAAvatarBase: the avatar component holding its UMAData, generator and animation controller.
using UnityEngine;

namespace UMA
{
	public abstract class UMAAvatarBase : MonoBehaviour
	{
		public UMAData umaData;
		public UMAGeneratorBase umaGenerator;
		public RuntimeAnimatorController animationController;

		/// <summary>
		/// Finds or adds the UMAData on this object; calling it again changes nothing.
		/// </summary>
		public virtual void Initialize()
		{
			if (umaData == null)
			{
				umaData = GetComponent<UMAData>();
				if (umaData == null)
				{
					umaData = gameObject.AddComponent<UMAData>();
				}
			}
		}

		/// <summary>
		/// Queues the character for a build by the generator's next update, with the recipe's race
		/// and the avatar's animation controller; with _newRace the old root, bones and renderer are
		/// dropped first and built afresh.
		/// </summary>
		public virtual void UpdateNewRace(bool _newRace = false)
		{
			Initialize();
			if (umaData.umaGenerator == null)
			{
				umaData.umaGenerator = umaGenerator;
			}
			if (_newRace)
			{
				if (umaData.umaRoot != null)
				{
					Destroy(umaData.umaRoot);
					umaData.umaRoot = null;
				}
				if (umaData.myRenderer != null)
				{
					Destroy(umaData.myRenderer.gameObject);
					umaData.myRenderer = null;
				}
			}
			umaData.animationController = animationController;
			umaData.Dirty(true, true, true);
		}
	}
}
