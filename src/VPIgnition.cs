/*
 * Tracks whether the key is in and drives battery draws. TurnOn draws 12 immediately, and TurnOff
 * emits the Off event. After a PowerDepleted battery event, Update counts ignitionTime down while
 * the key is in, then emits one 12-unit DischargeBattery and clears the pending flag.
 */
using System;
using UnityEngine;

public class VPIgnition : VehiclePart {
    public enum Action {
        TurnOn,
        TurnOff,
        Toggle
    }

    public enum Event {
        On,
        Off
    }

    private bool keyInIgnition;
    private bool batteryRecharged;
    private const float ignitionTime = 1.0f;
    private float ignitionTimer;

    public VPIgnition() {
        batteryRecharged = false;
        ignitionTimer = 0f;
    }

    public override void Update(float _dt) {
        if (batteryRecharged) {
            if (keyInIgnition) {
                // With a timer of 1.0 and a _dt of 0.25, four updates bring it to 0 and the fifth
                // emits the draw.
                if (ignitionTimer <= 0f) {
                    vehicle.EmitEvent(this, VehiclePart.Event.DischargeBattery, 12f);
                    batteryRecharged = false;
                } else {
                    ignitionTimer -= _dt;
                }
            }
        }
    }

    public void HandleEvent(Action _event) {
        if (IsBroken())
            return;
        switch (_event) {
        case Action.TurnOn:
            keyInIgnition = true;
            vehicle.EmitEvent(this, VehiclePart.Event.DischargeBattery, 12f);
            break;
        case Action.TurnOff:
            keyInIgnition = false;
            vehicle.EmitEvent(Event.Off);
            break;
        }
    }

    public void HandleEvent(VPIgnition _ignition, VPBattery.Event _event) {
        if (IsBroken())
            return;
        switch (_event) {
        case VPBattery.Event.PowerRemoved:
            keyInIgnition = true;
            vehicle.EmitEvent(Event.On);
            break;
        case VPBattery.Event.PowerDepleted:
            batteryRecharged = true;
            // Each PowerDepleted restarts the countdown from the full second.
            ignitionTimer = ignitionTime;
            break;
        }
    }
}
