/*
 * Fades the texture as the percentage rises: fully opaque below 0.25, otherwise alpha is 1 minus
 * the value.
 */
using UnityEngine;

public class NGuiBatteryGauge : MonoBehaviour
{
	protected UITexture texture;

	public float CurrentPercentage { set { if(texture != null){ if(value < .25f){ texture.alpha = 1; }else{ texture.alpha = 1-value;} } } }

	public void Awake()
	{
		texture = GetComponent<UITexture>();
	}
}
