/*
 * Adds no members; it exposes the base motion object under its own component menu entry.
 */
using UnityEngine;

[AddComponentMenu( "Image Effects/Amplify Motion Object" )]
public class AmplifyMotionObject : AmplifyMotionObjectBase
{
}
