using UnityEngine;

public partial class NGuiWdwOptionsAudio : MonoBehaviour
{
}
