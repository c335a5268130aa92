/*
 * Plays the sound named by the part's "sound_interactable" property when a Honk action arrives,
 * unless the part is broken or the vehicle has no entity.
 */
using System;
using UnityEngine;

public class VPHorn : VehiclePart {
    public enum Action {
        Honk
    }

    public void HandleEvent(Action _event) {
        if (IsBroken())
            return;
        switch (_event) {
        case Action.Honk:
            PlayInteractabilitySound(properties.Values["sound_interactable"]);
            break;
        }
    }

    private void PlayInteractabilitySound(string _soundName) {
        if (vehicle.entity != null) {
            vehicle.entity.PlayOneShot(_soundName);
        }
    }
}
