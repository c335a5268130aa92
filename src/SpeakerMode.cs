/*
 * Where a speaker's audio comes from: Local or Remote.
 */
using UnityEngine;

public enum SpeakerMode
{
  Local,
  Remote
}
