// Stands in for the NGUI library: UIRect, the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
