// Stands in for the NGUI library: UILocalize, which keeps the localization key of its label.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
}
