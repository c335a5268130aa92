/*
 * Turns on the assigned sky GameObject when this component starts.
 */
using UnityEngine;

public class ActivateSky : MonoBehaviour
{
	public void Start()
	{
		this.sky.SetActive(true);
	}

	public GameObject sky;
}
