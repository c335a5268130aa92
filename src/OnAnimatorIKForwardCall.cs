/*
 * Passes Unity's IK call for each animator layer to an assigned handler, if one is set.
 */
using UnityEngine;

public class OnAnimatorIKForwardCall : MonoBehaviour
{
	public IOnAnimatorIKCallback Callback;

	public void OnAnimatorIK(int layerIndex)
	{
		if (this.Callback != null)
		{
			this.Callback.OnAnimatorIK(layerIndex);
		}
	}
}
