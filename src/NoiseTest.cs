/*
 * An empty Unity component: it imports noise libraries but declares no members.
 */
using UnityEngine;
using libnoise;
using libnoise.Generator;

public class NoiseTest : MonoBehaviour {
}
