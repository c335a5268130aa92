/*
 * One point of a cave's centre line and the cave it belongs to.
 */
using UnityEngine;

namespace RWG2.PathGenerators
{
	public struct PathPoint3D
	{
		public Vector3 Point;
		public CaveAbstract Parent;
	}
}
