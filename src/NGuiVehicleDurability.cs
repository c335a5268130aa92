using UnityEngine;

/// <summary>
/// The vehicle gauges' durability gauge (the gauges window holds it; nothing sets it yet).
/// </summary>
public class NGuiVehicleDurability : MonoBehaviour
{
}
