// Stands in for the NGUI library: UIButtonMessage; a click (the OnClick message) sends functionName to the target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	protected void OnClick()
	{
		if (string.IsNullOrEmpty(this.functionName))
		{
			return;
		}
		GameObject go = this.target != null ? this.target : base.gameObject;
		go.SendMessage(this.functionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
