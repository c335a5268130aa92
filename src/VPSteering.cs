/*
 * Turns steering input into a pose for the steering transform and into vehicle handling values.
 * Simulation updates slerp the active transform between the Left and Right poses. Hand IK anchors
 * are parented to that transform, so the hands follow the wheel. Installing an item pushes its
 * braking, steering and max-angle attributes into the vehicle, and Update restores them after
 * repair or forces full braking and no steering while broken.
 */
using System;
using UnityEngine;

public class VPSteering : VehiclePart {
    public enum Event {
        SteerLeft,
        SteerRight
    }

    private Transform activeRotationTransform;
    private Transform steeringLeft;
    private Transform steeringRight;
    private Transform leftHandIK;
    private Transform rightHandIK;
    private float steeringValue;

    public VPSteering() {
    }

    public override void InitPrefabConnections() {
        activeRotationTransform = GetTransform();
        steeringLeft = GetTransform("Left");
        steeringRight = GetTransform("Right");
        SetupHandIK();
    }

    /// <summary>
    /// Anchor offsets come from part properties parsed as vectors, with rotations read as Euler
    /// degrees; because the anchors are children of the rotating transform, these offsets are local
    /// to it.
    /// </summary>
    private void SetupHandIK() {
        leftHandIK = new GameObject("LeftHandIK").transform;
        rightHandIK = new GameObject("RightHandIK").transform;
        leftHandIK.parent = activeRotationTransform;
        rightHandIK.parent = activeRotationTransform;

        leftHandIK.localPosition = Utils.ParseVector3(GetProperty("IKLeftLocalPosition"));
        rightHandIK.localPosition = Utils.ParseVector3(GetProperty("IKRightLocalPosition"));

        leftHandIK.localRotation = Quaternion.Euler(Utils.ParseVector3(GetProperty("IKLeftLocalRotation")));
        rightHandIK.localRotation = Quaternion.Euler(Utils.ParseVector3(GetProperty("IKRightLocalRotation")));
    }

    /// <summary>
    /// Only SimulationUpdate moves the wheel, and a broken part leaves it frozen in its last pose.
    /// </summary>
    public void HandleEvent(Vehicle.Event _event) {
        if (IsBroken())
            return;
        switch (_event) {
        case Vehicle.Event.SimulationUpdate:
            updateMovingParts(vehicle.SimulationInput.steering);
            break;
        }
    }

    public override void Update(float _dt) {
        float percent = GetHealthPercentage();
        // Braking is set to 1 only when it is not already 1, so a part with zero health does not
        // resend the action every frame.
        if (percent == 0f) {//broken, set braking but just once to save computations
            if (vehicle.BrakingPower != 1f) {
                vehicle.HandleVehicleAction(Vehicle.Action.SetBrakingPower, 1f);
            }
        } else if (percent > 0f) {
            // If any of the three values is zero while health is positive, all three are reloaded
            // from the item; an attribute missing on the item reads as 0, so this branch runs
            // again on each Update.
            if (vehicle.MaxSteeringAngle == 0f || vehicle.Steering == 0f || vehicle.BrakingPower == 0f)//something is off but we've got it fixed so lets update
            {
                vehicle.HandleVehicleAction(Vehicle.Action.SetBrakingPower, AttributeBase.GetVal<AttributeVehicleBraking>(GetItemValue(), 0f));
                vehicle.HandleVehicleAction(Vehicle.Action.SetSteering, AttributeBase.GetVal<AttributeVehicleSteering>(GetItemValue(), 0f));
                vehicle.HandleVehicleAction(Vehicle.Action.SetMaxSteeringAngle, AttributeBase.GetVal<AttributeVehicleMaxSteeringAngle>(GetItemValue(), 0f));
            }                                       
        }
        // The broken check is separate from the health checks, so a broken part can still be reset
        // here after the branch above has run.
        if (IsBroken()) {
            if (vehicle.BrakingPower != 1f || vehicle.Steering != 0f || vehicle.MaxSteeringAngle != 0f) {
                vehicle.HandleVehicleAction(Vehicle.Action.SetBrakingPower, 1f);
                vehicle.HandleVehicleAction(Vehicle.Action.SetSteering, 0f);
                vehicle.HandleVehicleAction(Vehicle.Action.SetMaxSteeringAngle, 0f);
            }
        } else {
            base.Update(_dt);
        }
    }

    private void updateMovingParts(float _value) {
        // Maps steering from -1..1 onto 0..1: -1 gives the Left pose, 0 gives the midpoint, 1
        // gives the Right pose, and values outside that range are clamped.
        float t = Mathf.Clamp01((_value + 1f) / 2f);
        activeRotationTransform.localRotation = Quaternion.Slerp(steeringLeft.localRotation, steeringRight.localRotation, t);
    }

    public override void SetItemValue(ItemValue _itemValue) {
        base.SetItemValue(_itemValue);
        // Attributes missing on the new item read as 0, which leaves the vehicle with no braking
        // or steering.
        vehicle.HandleVehicleAction(Vehicle.Action.SetBrakingPower, AttributeBase.GetVal<AttributeVehicleBraking>(_itemValue, 0f));
        vehicle.HandleVehicleAction(Vehicle.Action.SetSteering, AttributeBase.GetVal<AttributeVehicleSteering>(_itemValue, 0f));
        vehicle.HandleVehicleAction(Vehicle.Action.SetMaxSteeringAngle, AttributeBase.GetVal<AttributeVehicleMaxSteeringAngle>(_itemValue, 0f));
        // When the item is removed, the headlights are also switched off.
        if (_itemValue.type == ItemValue.None.type)
            vehicle.EmitEvent(VPHeadlight.Event.Off);
    }

    /// <summary>
    /// Returns null until InitPrefabConnections has created the anchors.
    /// </summary>
    public Transform GetLeftHandIK() {
        return leftHandIK;
    }

    public Transform GetRightHandIK() {
        return rightHandIK;
    }
}
