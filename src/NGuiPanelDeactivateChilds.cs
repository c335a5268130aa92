using UnityEngine;

// Token: 0x02000B7C RID: 2940
public class NGuiPanelDeactivateChilds : MonoBehaviour
{
	// Token: 0x06005A4B RID: 23115 RVA: 0x0023475C File Offset: 0x0023295C
	protected void Awake()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(false);
		}
		base.transform.GetChild(0).gameObject.SetActive(true);
	}
}
