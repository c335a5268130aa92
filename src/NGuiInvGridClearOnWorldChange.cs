/*
 * Empties the NGuiInvGrid on the same object to row × col empty stacks when the game manager
 * reports that the world changed to null; it subscribes in Awake and unsubscribes on destroy.
 */
using UnityEngine;

public class NGuiInvGridClearOnWorldChange : MonoBehaviour
{
	protected void Awake()
	{
		GameManager.Instance.OnWorldChanged += new GameManager.OnWorldChangedEvent(this.Instance_OnWorldChanged);
	}

	protected void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.OnWorldChanged -= new GameManager.OnWorldChangedEvent(this.Instance_OnWorldChanged);
		}
	}

	private void Instance_OnWorldChanged(World _world)
	{
		if (_world != null)
		{
			return;
		}
		NGuiInvGrid grid = base.transform.GetComponent<NGuiInvGrid>();
		if (grid)
		{
			grid.SetContent(ItemStack.CreateArray(grid.row * grid.col));
		}
	}
}
