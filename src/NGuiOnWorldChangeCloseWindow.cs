using System;
using UnityEngine;

// Token: 0x02000B79 RID: 2937
public class NGuiOnWorldChangeCloseWindow : MonoBehaviour
{
	// Token: 0x06005A42 RID: 23106 RVA: 0x002345E9 File Offset: 0x002327E9
	protected void Awake()
	{
		GameManager.Instance.OnWorldChanged += this.OnWorldChanged;
	}

	protected void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.OnWorldChanged -= this.OnWorldChanged;
		}
	}

	// Token: 0x06005A43 RID: 23107 RVA: 0x002345FC File Offset: 0x002327FC
	private void OnWorldChanged(World _world)
	{
		EnumNGUIWindow window = (EnumNGUIWindow)Enum.Parse(typeof(EnumNGUIWindow), this.Window.name.Substring(3));
		NGUIWindowManager.Instance.Close(window);
	}

	// Token: 0x04003570 RID: 13680
	public Transform Window;
}
