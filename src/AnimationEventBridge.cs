/*
 * Sits on a character's model, where the animator raises its animation events, so that the events
 * reach the model's scripts.
 */
using UnityEngine;

public class AnimationEventBridge : MonoBehaviour
{
}
