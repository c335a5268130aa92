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
		NGuiInvGrid component = base.transform.GetComponent<NGuiInvGrid>();
		if (component)
		{
			component.SetContent(ItemStack.CreateArray(component.row * component.col));
		}
	}
}
