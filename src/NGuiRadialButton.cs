using UnityEngine;

// Token: 0x02000B81 RID: 2945
public class NGuiRadialButton : MonoBehaviour
{
	// Token: 0x04003581 RID: 13697
	public int CommandIndex;

	// Token: 0x06005A6E RID: 23150 RVA: 0x00234F18 File Offset: 0x00233118
	protected void OnHover(bool isOver)
	{
		if (isOver)
		{
			base.SendMessageUpwards("OnRadialMenuHover", new object[]
			{
				base.transform,
				this.CommandIndex
			}, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Token: 0x06005A6F RID: 23151 RVA: 0x00234F5C File Offset: 0x0023315C
	protected void OnClick()
	{
		base.SendMessageUpwards("OnRadialMenuHover", new object[]
		{
			base.transform,
			this.CommandIndex
		}, SendMessageOptions.DontRequireReceiver);
		base.SendMessageUpwards("OnClearData", SendMessageOptions.DontRequireReceiver);
	}
}
