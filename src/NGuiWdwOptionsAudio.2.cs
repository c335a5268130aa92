using UnityEngine;

public class NGuiWdwOptionsAudio : MonoBehaviour
{
}
