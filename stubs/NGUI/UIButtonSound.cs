// Stands in for the NGUI library: UIButtonSound, the sound a control plays; no sound is played.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;
}
