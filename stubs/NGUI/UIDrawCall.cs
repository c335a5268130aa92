// Stands in for the NGUI library: UIDrawCall (only its clipping modes are used).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		SoftClip = 3,
		ConstrainButDontClip = 4
	}
}
