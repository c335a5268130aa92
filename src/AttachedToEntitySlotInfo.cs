using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A seat of an entity: where the rider sits relative to which transform, how far it may look
/// around, whether its own model stays visible and its inventory is swapped for the seat's, and
/// where it may get off.
/// </summary>
public class AttachedToEntitySlotInfo
{
	public bool bKeep3rdPersonModelVisible;

	public bool bReplaceLocalInventory;

	public Transform enterParentTransform;

	public Vector3 enterPosition;

	public Vector3 enterRotation;

	public Vector2 pitchRestriction;

	public Vector2 yawRestriction;

	public List<AttachedToEntitySlotExitPosition> exitPositions = new List<AttachedToEntitySlotExitPosition>();
}
