/*
 * A part of a model that knows the root transform of the thing it belongs to.
 */
using UnityEngine;

public class RootTransformRef : MonoBehaviour
{
	public Transform RootTransform;
}
