/*
 * The editor's terrain tools window: while it is shown the player holds the terrain adjust tool,
 * which reports the last position and direction it worked at.
 */
using UnityEngine;

public class NguiWdwTerrainEditor : MonoBehaviour
{
	public Vector3i lastPosition;

	public Vector3 lastDirection;

	private void OnEnable()
	{
		GameManager.Instance.SetActiveBlockTool(new BlockToolTerrainAdjust(new BlockTools.Brush(), this));
	}

	private void OnDisable()
	{
		GameManager.Instance.SetActiveBlockTool(null);
	}

	public void HideWindow(bool _bHide)
	{
		this.gameObject.SetActive(!_bHide);
	}
}
