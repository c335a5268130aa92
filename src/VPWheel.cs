/*
 * Spins the wheel model by the distance rolled each frame and feeds the vehicle's traction and
 * drag from the installed item. At zero health traction is set to 0 and drag to 1. With positive
 * health, the attributes are reloaded whenever traction is 0 or drag is 1. Each Rotate action
 * stores the previous and current roll distances. updateParticles compares them to decide whether
 * to raycast below the wheel and spawn a surface effect.
 */
using System;
using UnityEngine;

public class VPWheel : VehiclePart {
    private float DamaggedMark = 0.25f;

    public enum Action {
        Rotate
    }

    Transform referenceWheelTransform;
    float circumferenceOfWheel;
    float wheelSize;
    float MAXSLIPRATE;
    float metersCurrentFrame;
    float lastFrameRollDistance;

    public VPWheel() {
    }

    /// <summary>
    /// The radius is half the renderer's bounds width on x; a width of 0.8 gives a radius of 0.4
    /// and a circumference of about 2.513.
    /// </summary>
    public override void InitPrefabConnections() {
        referenceWheelTransform = GetTransform();
        Renderer wheelSizeGetter = GetMesh().GetComponent<Renderer>();
        wheelSize = wheelSizeGetter.bounds.size.x / 2f;
        circumferenceOfWheel = 2 * Mathf.PI * wheelSize;
    }

    public override void SetItemValue(ItemValue _itemValue) {
        base.SetItemValue(_itemValue);
        vehicle.HandleVehicleAction(Vehicle.Action.SetTraction, AttributeBase.GetVal<AttributeVehicleTraction>(_itemValue, 0f));
        // Drag defaults to 1 when the item lacks the attribute, which is the same value the
        // zero-health branch in Update uses.
        vehicle.HandleVehicleAction(Vehicle.Action.SetDrag, AttributeBase.GetVal<AttributeVehicleDrag>(_itemValue, 1f));
    }

    public override void Update(float _dt) {
        float percent = GetHealthPercentage();
        if (percent == 0f) {//broken zero everything but just once to save computations
            if (vehicle.Traction != 0f || vehicle.Drag != 1f) {
                vehicle.HandleVehicleAction(Vehicle.Action.SetTraction, 0f);
                vehicle.HandleVehicleAction(Vehicle.Action.SetDrag, 1f);
            }
        } else if (percent > 0f) {
            // Because drag defaults to 1, an item with drag 1 or no drag attribute makes this
            // reload run on every Update.
            if (vehicle.Traction == 0f || vehicle.Drag == 1f)//something is off but we've got it fixed so lets update
            {
                vehicle.HandleVehicleAction(Vehicle.Action.SetTraction, AttributeBase.GetVal<AttributeVehicleTraction>(GetItemValue(), 0f));
                vehicle.HandleVehicleAction(Vehicle.Action.SetDrag, AttributeBase.GetVal<AttributeVehicleDrag>(GetItemValue(), 1f));
            }
        }
    }

    public void HandleEvent(Action _action, float _metersCurrentFrame) {
        if (IsBroken())
            return;
        switch (_action) {
        case Action.Rotate:
            updateWheel(_metersCurrentFrame);
            break;
        }
    }

    public void updateWheel(float _metersCurrentFrame) {
        // The previous frame's distance is kept so updateParticles can see whether the wheel sped
        // up.
        lastFrameRollDistance = metersCurrentFrame;
        metersCurrentFrame = _metersCurrentFrame;
        if (referenceWheelTransform != null) {
            if (_metersCurrentFrame > 0f) {
                // Rolling 0.5 m on a circumference of 2.513 turns the wheel about 71.6 degrees;
                // distances of zero or less leave it unturned.
                float RotationAngle = (_metersCurrentFrame / circumferenceOfWheel) * 360f;
                // Direction comes from the simulation input rather than the sign of the distance.
                if (!vehicle.SimulationInput.bWheelSpinForward)//vehicle is moving in reverse
                    RotationAngle *= -1;
                referenceWheelTransform.Rotate(Vector3.right, RotationAngle);
            }
        }
    }

    public void updateParticles() {
        if (IsBroken())
            return;
        // Effects only spawn when the roll distance grew by at least 0.1 since the previous
        // Rotate; for example 0.30 then 0.35 returns here.
        if (metersCurrentFrame < lastFrameRollDistance)
            return;
        if (metersCurrentFrame - lastFrameRollDistance < 0.1f)
            return;
        Ray ray = new Ray(referenceWheelTransform.position, Vector3.down);
        int optionsMask = 4095;
        // The ray is cast straight down with a length of 1 from the wheel's position.
        if (Voxel.Raycast(GameManager.Instance.World, ray, 1f, -1486853, optionsMask, 0f)) {
            WorldRayHitInfo worldRayHitInfo = Voxel.voxelRayHitInfo.Clone();
            // Hits farther than 1 unit, compared by squared distance, are ignored.
            if (worldRayHitInfo.hit.distanceSq > 1f)
                return;
            string particleEffectName = null;
            string materialName = null;
            float lightBrightness = 1f;
            Color color = Color.white;
            Block block = Block.list[worldRayHitInfo.fmcHit.blockValue.type];
            lightBrightness = GameManager.Instance.World.GetLightBrightness(worldRayHitInfo.fmcHit.blockPos);
            color = block.GetColorForSide(worldRayHitInfo.fmcHit.blockValue, worldRayHitInfo.fmcHit.blockFace);
            particleEffectName = block.GetParticleForSide(worldRayHitInfo.fmcHit.blockValue, worldRayHitInfo.fmcHit.blockFace);
            materialName = block.GetMaterialForSide(worldRayHitInfo.fmcHit.blockValue, worldRayHitInfo.fmcHit.blockFace).SurfaceCategory;
            // An effect is spawned only when the hit block side defines a particle name; it is
            // tinted by that side's colour and local light, and attached to the wheel transform.
            if (particleEffectName != null) {
                GameManager.Instance.SpawnParticleEffectServer(new ParticleEffect("vb", worldRayHitInfo.fmcHit.pos, lightBrightness, color, string.Empty, referenceWheelTransform, false), vehicle.entity.entityId);
            }
        }
    }
}
