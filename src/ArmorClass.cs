/*
 * Holds ten armor absorption values and a minimum degradation modifier.
 */
using DLS.Package.PackageManager;
using UnityEngine;

public class ArmorClass
{
    public float[] Absorbtion = new float[10];

    public float DegradationModifierMin = 1f;
}
