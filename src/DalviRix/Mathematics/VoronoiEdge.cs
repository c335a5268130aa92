/*
 * One edge of a Voronoi graph: the two sites it separates and its two ends, which stay
 * Fortune.VVUnkown until the sweep sets them and are Fortune.VVInfinite where the edge never closes.
 */
using System;

namespace DalviRix.Mathematics
{
	public class VoronoiEdge
	{
		public Vector LeftData;
		public Vector RightData;
		public Vector VVertexA = Fortune.VVUnkown;
		public Vector VVertexB = Fortune.VVUnkown;
		// Set once the sweep has closed the edge.
		public bool Closed;

		public bool IsInfinite
		{
			get { return ReferenceEquals(VVertexA, Fortune.VVInfinite) && ReferenceEquals(VVertexB, Fortune.VVInfinite); }
		}

		public bool IsPartlyInfinite
		{
			get { return ReferenceEquals(VVertexA, Fortune.VVInfinite) || ReferenceEquals(VVertexB, Fortune.VVInfinite); }
		}

		public void AddVertex(Vector _v)
		{
			if (ReferenceEquals(VVertexA, Fortune.VVUnkown))
			{
				VVertexA = _v;
			}
			else if (ReferenceEquals(VVertexB, Fortune.VVUnkown))
			{
				VVertexB = _v;
			}
			else
			{
				throw new Exception("Tried to add third vertex!");
			}
		}
	}
}
