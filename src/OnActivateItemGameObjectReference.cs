/*
 * Shows or hides one assigned object and reports its state; with nothing assigned, activating does
 * nothing and the check reports false.
 */
using UnityEngine;

public class OnActivateItemGameObjectReference : MonoBehaviour
{
	public Transform ActivateGameObjectTransform;

	public void ActivateItem(bool _activate)
	{
		if (this.ActivateGameObjectTransform != null)
		{
			this.ActivateGameObjectTransform.gameObject.SetActive(_activate);
		}
	}

	public bool IsActivated()
	{
		if (this.ActivateGameObjectTransform != null)
		{
			// activeSelf is the object's own flag, so this returns true even if a parent is
			// inactive.
			return this.ActivateGameObjectTransform.gameObject.activeSelf;
		}
		return false;
	}
}
