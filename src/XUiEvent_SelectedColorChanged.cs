/*
 * Color picker event that passes the Color that was selected.
 */
using UnityEngine;

public delegate void XUiEvent_SelectedColorChanged(Color color);
