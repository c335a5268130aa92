/*
 * Parameterless UI event that signals an equipment refresh.
 */
using UnityEngine;

public delegate void XUiEvent_RefreshEquipment();
