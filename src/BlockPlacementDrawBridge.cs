/*
 * Keeps only the low two bits of the rotation, so 6 becomes 2.
 */
using UnityEngine;

public class BlockPlacementDrawBridge : BlockPlacementTowardsPlacer {
    // Methods.
    public override byte LimitRotation( BlockValue _bv, byte _rotation )
    {
        // Mask out anything but first two bits (ignore flip). Just make sure it doesn't face up or down.
        return (byte) (_rotation & 3);
    }
}
