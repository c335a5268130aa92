/*
 * Turns a gauge needle about its Z axis in proportion to a fraction between 0 and 1.
 */
using UnityEngine;

public class NGuiFuelGauge : MonoBehaviour
{
	public float MinRotation;

	public float MaxRotation;

	protected Transform myTransform;

	protected float currentValue;

	protected float lastValue;

	public float CurrentPercentage
	{
		set
		{
			if (this.myTransform != null)
			{
				// Lerp clamps the value, so 0.5 with a MinRotation of 0 and a MaxRotation of 180
				// gives 90 degrees. Values outside 0 to 1 pin the needle to either end.
				this.myTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Lerp(this.MinRotation, this.MaxRotation, value)));
			}
		}
	}

	public void Awake()
	{
		this.currentValue = 0f;
		this.myTransform = base.transform;
	}
}
