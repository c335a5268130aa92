/*
 * The far terrain drawn beyond the loaded chunks; nothing is drawn here, so a redraw is ready at
 * once.
 */
using UnityEngine;

public class DistantTerrain : MonoBehaviour
{
	public static DistantTerrain Instance;

	public bool IsTerrainReady;

	private void Awake()
	{
		DistantTerrain.Instance = this;
	}

	private void OnDestroy()
	{
		if (DistantTerrain.Instance == this)
		{
			DistantTerrain.Instance = null;
		}
	}

	public void RedrawTerrain()
	{
		this.IsTerrainReady = true;
	}
}
