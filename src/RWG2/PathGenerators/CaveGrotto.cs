/*
 * A wide chamber at the end of a grotto entry.
 */
using RWG2.MathUtils;
using UnityEngine;

namespace RWG2.PathGenerators
{
	public class CaveGrotto : CaveAbstract
	{
		public CaveGrotto()
		{
		}

		public CaveGrotto(Vector3 _center, HubCell _parent, int _depth)
			: base(_center, _parent)
		{
			subdivisions = 4;
			depth = _depth;
			SetupDefaults(BlockValue.Air, 6, 6);
		}

		protected override void growPath()
		{
			// Seeding from the first point's text, plus 2, repeats a grotto at the same centre and
			// keeps its random stream apart from the PathCave (+0) and PathCaveY (+1) streams.
			RNG rng = new RNG(Points[0].Point.ToString().GetStableHashCode() + 2);
			Vector3 center = Points[0].Point;
			for (int i = 1; i < subdivisions; i++)
			{
				// Offsets are taken from the fixed centre, not the last point, so the chamber is a
				// cluster: x and z lie within ±jiggleMaxOffsetDistance, y within a quarter of it.
				Vector3 offset = new Vector3((float)rng.NextDouble() * 2f - 1f, ((float)rng.NextDouble() - 0.5f) * 0.5f, (float)rng.NextDouble() * 2f - 1f) * jiggleMaxOffsetDistance;
				Points.Add(new PathPoint3D { Point = center + offset, Parent = this });
			}
		}
	}
}
