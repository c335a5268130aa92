/*
 * One point of a path: its place on the map, the height of the road there, the direction to the
 * next point, and the path it belongs to.
 */
using UnityEngine;

namespace RWG2.PathGenerators
{
	public struct PathPoint
	{
		public Vector2 Point;
		public float Height;
		public Vector2 Normal;
		public PathAbstract Parent;

		public float RadiusSqr
		{
			get { return Parent != null ? Parent.RadiusSqr : 0f; }
		}
	}
}
