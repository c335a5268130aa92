/*
 * A full-screen image effect on a camera that lays a texture over the picture, as strongly as its
 * intensity says, while enabled.
 */
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
{
	public float intensity = 1f;
}
