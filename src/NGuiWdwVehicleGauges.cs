/*
 * Holds fields for a fuel gauge, a battery gauge and a vehicle durability display, but its Unity
 * lifecycle methods do nothing.
 */
using UnityEngine;

public class NGuiWdwVehicleGauges : MonoBehaviour
{
    protected NGuiFuelGauge fuelGauge;
    protected NGuiBatteryGauge batteryGauge;
    protected NGuiVehicleDurability vehicleDurability;

    public NGuiWdwVehicleGauges()
    {
    }

    public void Awake()
    {
        return;
    }

    public void OnDisable()
    {
        return;
    }

    public void OnEnable()
    {
        return;
    }

    public void Update()
    {
        return;
    }
}
