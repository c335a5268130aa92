/*
 * Seat part with no behaviour beyond what VehiclePart provides.
 */
using UnityEngine;

public class VPSeat : VehiclePart {
    public VPSeat() {
    }
}
