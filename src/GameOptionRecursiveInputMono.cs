/*
 * Forwards the UIInput's current value, not the text argument, to SetValueOnTarget on the
 * grandparent object.
 */
using UnityEngine;

public class GameOptionRecursiveInputMono : MonoBehaviour
{
	protected void OnInput(string text)
	{
		base.transform.parent.parent.gameObject.SendMessage("SetValueOnTarget", base.GetComponent<UIInput>().value);
	}
}
