/*
 * Holds a ContentHeight value set in the Inspector; Awake does nothing.
 */
using UnityEngine;

public class NGuiGridPanelClipping : MonoBehaviour
{
	public float ContentHeight;

	protected void Awake()
	{
	}
}
