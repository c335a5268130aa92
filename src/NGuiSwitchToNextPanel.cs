/*
 * A click shows NextPanel and starts CurrentPanel fading out through its NGuiPanelFade.
 */
using UnityEngine;

public class NGuiSwitchToNextPanel : MonoBehaviour {
	public Transform CurrentPanel;
	public Transform NextPanel;

	protected void OnClick() {
        NextPanel.gameObject.SetActive(true);
        CurrentPanel.GetComponent<NGuiPanelFade>().StartFadeOut();
	}

}
