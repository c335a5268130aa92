/*
 * A cave that opens at the surface and winds down towards the middle of its hub cell; a side
 * passage forks off half way and a grotto entry leads on from its end.
 */
using RWG2.MathUtils;
using UnityEngine;

namespace RWG2.PathGenerators
{
	public class PathCave : CaveAbstract
	{
		private const float FloorHeight = 12f;

		private Vector2 target;

		public PathCave()
		{
		}

		public PathCave(Vector3 _startPoint, Vector2 _cellCenter, HubCell _parent)
			: base(_startPoint, _parent)
		{
			target = _cellCenter;
			subdivisions = 12;
			depth = 2;
			SetupDefaults(BlockValue.Air, 8, 3);
		}

		protected override void growPath()
		{
			RNG rng = new RNG(Points[0].Point.ToString().GetStableHashCode());
			Vector3 point = Points[0].Point;
			for (int i = 1; i < subdivisions; i++)
			{
				Vector2 toTarget = (target - new Vector2(point.x, point.z)).normalized;
				Vector2 wander = new Vector2((float)rng.NextDouble() * 2f - 1f, (float)rng.NextDouble() * 2f - 1f);
				Vector2 step = (toTarget + wander).normalized * jiggleMaxOffsetDistance * 2f;
				float drop = point.y > FloorHeight + jiggleMaxOffsetDistance ? jiggleMaxOffsetDistance * (0.5f + (float)rng.NextDouble() * 0.5f) : ((float)rng.NextDouble() - 0.5f) * 2f;
				point = new Vector3((int)(point.x + step.x), (int)Mathf.Max(point.y - drop, FloorHeight), (int)(point.z + step.y));
				Points.Add(new PathPoint3D { Point = point, Parent = this });
			}
		}

		protected override void generateBranches()
		{
			children.Add(new PathCaveY(Points[Points.Count / 2].Point, parent, depth - 1));
			children.Add(new PathGrottoEntry(Points[Points.Count - 1].Point, parent, depth - 1));
		}
	}
}
