/*
 * Keeps a camera turned to its target.
 */
using UnityEngine;

public class CameraTrack : MonoBehaviour
{
	public Transform target;

	protected void LateUpdate()
	{
		if (target != null)
		{
			base.transform.LookAt(target);
		}
	}
}
