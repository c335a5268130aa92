/*
 * Publishes its GameObject in a static field during Awake, so other code can reach the HUD root.
 */
using UnityEngine;

public class NGuiHUDRoot : MonoBehaviour
{
	public static GameObject go;

	protected void Awake()
	{
		NGuiHUDRoot.go = base.gameObject;
	}
}
