/*
 * A side passage forking off a cave, running roughly level in one direction.
 */
using RWG2.MathUtils;
using UnityEngine;

namespace RWG2.PathGenerators
{
	public class PathCaveY : CaveAbstract
	{
		public PathCaveY()
		{
		}

		public PathCaveY(Vector3 _startPoint, HubCell _parent, int _depth)
			: base(_startPoint, _parent)
		{
			subdivisions = 8;
			depth = _depth;
			SetupDefaults(BlockValue.Air, 6, 2);
		}

		protected override void growPath()
		{
			// Adding 1 keeps this stream apart from a PathCave that starts at the same point.
			RNG rng = new RNG(Points[0].Point.ToString().GetStableHashCode() + 1);
			float angle = (float)rng.NextDouble() * Mathf.PI * 2f;
			Vector3 point = Points[0].Point;
			for (int i = 1; i < subdivisions; i++)
			{
				// The heading turns by at most 0.4 radians per step, so the passage curves gently
				// instead of zigzagging.
				angle += ((float)rng.NextDouble() - 0.5f) * 0.8f;
				float rise = ((float)rng.NextDouble() - 0.5f) * jiggleMaxOffsetDistance;
				// Each step moves 2 * jiggleMaxOffsetDistance along the heading and rises or falls
				// by under half of it, truncated to whole numbers. The height never goes below 8.
				point = new Vector3((int)(point.x + Mathf.Cos(angle) * jiggleMaxOffsetDistance * 2f), (int)Mathf.Max(point.y + rise, 8f), (int)(point.z + Mathf.Sin(angle) * jiggleMaxOffsetDistance * 2f));
				Points.Add(new PathPoint3D { Point = point, Parent = this });
			}
		}
	}
}
