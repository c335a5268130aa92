/*
 * Spatial audio mode: None, SpeakerPan or Full3D positioning.
 */
using UnityEngine.Audio;

public enum ThreeDMode
{
  None,
  SpeakerPan,
  Full3D
}
