// Stands in for UMA's UMAGeneratorBase: the scene object that builds the avatars queued with it.
using UnityEngine;

namespace UMA
{
	public abstract class UMAGeneratorBase : MonoBehaviour
	{
		public bool IsDedicatedServer;

		public abstract void addDirtyUMA(UMAData _umaData);

		public abstract void OnDirtyUpdate();
	}
}
