/*
 * When the gore prefab starts, it plays its one-shot Sound through the Entity on RootTransform,
 * unless it is restoring saved state or Sound is empty.
 */
using UnityEngine;

public class GorePrefab : RootTransformRefEntity
{
	public bool restoreState
	{
		set
		{
			this.isRestoringState = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		if (!this.isRestoringState && this.RootTransform != null && this.Sound != null && this.Sound != string.Empty)
		{
			this.RootTransform.GetComponent<Entity>().PlayOneShot(this.Sound);
		}
	}

	public string Sound;

	private bool isRestoringState;
}
