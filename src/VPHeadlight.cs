/*
 * Models a headlight that combines a switch state, set by switch events, with a power flag, set by
 * battery events. Each Update derives the light intensity from the parent part's light-intensity
 * attribute and drains the battery while the switch is on. The light object is shown only when the
 * switch is on and power has been received. It is forced off without a battery or steering, or
 * when the part is broken.
 */
using UnityEngine;

public class VPHeadlight : VehiclePart {

    public enum Event {
        Toggle,
        NeedsPower,
        On,
        Off
    }

    bool headlightsOn;
    bool bReceivedPower;
    Light lightSource;
    Transform headlightTransform;
    float headlightIntensity;
    float energyUsePerSecond = 12;

    public VPHeadlight() {
        headlightsOn = false;
        bReceivedPower = false;
    }

    public override void InitPrefabConnections() {
        headlightTransform = GetTransform();
        lightSource = headlightTransform.GetComponent<Light>();
    }

    /// <summary>
    /// Toggle always plays the switch sound, while On and Off play it only when the state actually
    /// changes; NeedsPower has no case and leaves the state as it is.
    /// </summary>
    public void HandleEvent(VPHeadlight.Event _event) {
        switch (_event) {
        case VPHeadlight.Event.Toggle:
            PlayHeadLightSwitchSound();
            headlightsOn = !headlightsOn;
            break;
        case VPHeadlight.Event.On:  //turn on if not already active
            if (!headlightsOn) {
                PlayHeadLightSwitchSound();
            }
            headlightsOn = true;
            break;
        case VPHeadlight.Event.Off: //turn off if not already inactive
            if (headlightsOn) {
                PlayHeadLightSwitchSound();
            }
            headlightsOn = false;
            break;
        }
    }

    /// <summary>
    /// Only PowerDepleted clears the power flag, which hides the light in Update even while the
    /// switch stays on.
    /// </summary>
    public void HandleEvent(VPHeadlight _headlight, VPBattery.Event _event) {
        switch (_event) {
        case VPBattery.Event.PowerRemoved:
            bReceivedPower = true;
            break;
        case VPBattery.Event.PowerCharged:
            bReceivedPower = true;
            break;
        case VPBattery.Event.PowerDepleted:
            bReceivedPower = false;
            break;
        }
    }

    public override void Update(float _dt) {
        // No return here, so Update continues with the switch off: nothing is drained and the
        // object stays hidden.
        if (!vehicle.HasBattery() || !vehicle.HasSteering()) {//without battery or steering there is nothing to provide power
            headlightsOn = false;
            vehicle.entity.SetHeadlightActive(false);
            if (headlightTransform != null) {
                headlightTransform.gameObject.SetActive(headlightsOn);
            }
        }
        if (IsBroken()) {
            if (headlightsOn)//if we're active we need to go off right now....otherwise nothing to do
            {
                headlightsOn = false;
                if (headlightTransform != null) {
                    headlightTransform.gameObject.SetActive(headlightsOn);
                }
            }
            return;
        }
        //part not broken.....
        if (headlightTransform == null)//init not called....call it
        {
            // Connections are made lazily, so a part whose prefab was not ready at setup still
            // hooks up once its transform exists.
            InitPrefabConnections();
        }
        if (headlightTransform == null)//if headlight is still not hooked then don't do anything 
            return;
        // The attribute is scaled by 4 and clamped to [0.01, 4]; for example 0.5 gives 2, and 0
        // gives 0.01 so the light never reaches zero intensity.
        headlightIntensity = Mathf.Clamp(AttributeBase.GetVal<AttributeLightIntensity>(vehicle.GetPartItemValueByTag(GetParentPartTag()), 0f) * 4, 0.01f, 4f);
        if (lightSource != null) {
            if (lightSource.intensity != headlightIntensity)
                lightSource.intensity = headlightIntensity;
        }

        // Drain scales linearly with intensity: intensity 2 gives 12 * 0.5 = 6, and full intensity
        // 4 gives 12.
        energyUsePerSecond = 12 * (headlightIntensity / 4);

        if (headlightsOn) {
            vehicle.EmitEvent(this, VehiclePart.Event.DischargeBattery, energyUsePerSecond);
        }
        // SetActive is only called when the visible state differs from the wanted one.
        if (headlightTransform.gameObject.activeInHierarchy != (headlightsOn && bReceivedPower))
            headlightTransform.gameObject.SetActive(headlightsOn && bReceivedPower);
    }

    /// <summary>
    /// Only the local, non-remote entity plays the sound, so a remote copy stays silent.
    /// </summary>
    private void PlayHeadLightSwitchSound() {
        if (vehicle.entity != null) {
            if (!vehicle.entity.isEntityRemote)
                vehicle.entity.PlayOneShot("veh_block_switch");
        }
    }
}
