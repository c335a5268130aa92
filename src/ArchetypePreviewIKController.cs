/*
 * The foot IK of an archetype's preview figure; the previews keep a slot for it.
 */
using UnityEngine;

public class ArchetypePreviewIKController : MonoBehaviour
{
}
