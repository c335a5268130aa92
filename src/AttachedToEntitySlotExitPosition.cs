using UnityEngine;

/// <summary>
/// Where a rider is put when leaving a seat, and the rotation (yaw first) it then faces.
/// </summary>
public class AttachedToEntitySlotExitPosition
{
	public Vector3 exitPosition;

	public Vector3 exitRotation;
}
