// Stands in for the NGUI library: UIWidgetContainer, the base of the interactive controls.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
