using System;
using UnityEngine;

// Token: 0x02000B83 RID: 2947
public class NGuiRandomlyCycleUITexture : MonoBehaviour
{
	// Token: 0x04003593 RID: 13699
	public Texture2D[] textures;

	// Token: 0x06005A7A RID: 23162 RVA: 0x00235760 File Offset: 0x00233960
	protected void Awake()
	{
		UITexture uiTexture = base.transform.GetComponent<UITexture>();
		if (uiTexture != null && this.textures.Length > 0)
		{
			uiTexture.mainTexture = this.textures[UnityEngine.Random.Range(0, this.textures.Length)];
		}
	}
}
