/*
 * Holds the driving input for one simulation update. VPSteering maps steering from -1..1 onto its
 * poses, and bIsIdle simply means not accelerating.
 */
using UnityEngine;

public struct VehicleSimulationInput {
    public float steering;
    public bool bAccelerate;
    public bool bReverse;
    public bool bBreak;
    public bool bIsIdle { get { return !bAccelerate; } }
    public bool bWheelSpinForward;
    public Vector3 velocity;
    public bool bOnGround;
    public bool bHasData;
}
