/*
 * Unity component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class XUiM_PlayerGeneral : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
