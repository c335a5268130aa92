/*
 * A cave: a centre line of points with a round tunnel of a radius around it, and the caves that
 * branch off it. A kind's constructor ends with SetupDefaults, which grows the line
 * (growPath), the branches while depth is left (generateBranches), and the box around them all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RWG2.PathGenerators
{
	public class CaveAbstract
	{
		/// <summary>
		/// Write stores this byte before each branch, and Read turns it back into a class. Each
		/// member other than None must match the name of a class.
		/// </summary>
		public enum CaveType : byte
		{
			None,
			PathCave,
			PathCaveY,
			CaveGrotto,
			PathGrottoEntry
		}

		public List<PathPoint3D> Points = new List<PathPoint3D>();
		public List<CaveAbstract> children = new List<CaveAbstract>();
		/// <summary>
		/// Footprint in x and z. The Rect's y holds world z. It is widened by the radius and covers
		/// every branch.
		/// </summary>
		public Rect BoundingBox;

		protected HubCell parent;
		protected BlockValue pathMaterial;
		protected int subdivisions;
		protected int depth;
		protected int jiggleMaxOffsetDistance;
		protected int radius;

		public CaveAbstract()
		{
		}

		public CaveAbstract(Vector3 _startPoint, HubCell _parent)
		{
			parent = _parent;
			Points.Add(new PathPoint3D { Point = _startPoint, Parent = this });
		}

		/// <summary>
		/// growPath must run before generateBranches, and updateBoundingBox must run last because
		/// it reads the branches' boxes. With depth 0 there are no branches.
		/// </summary>
		protected void SetupDefaults(BlockValue _material, int _jiggleMaxOffset, int _radius)
		{
			pathMaterial = _material;
			jiggleMaxOffsetDistance = _jiggleMaxOffset;
			radius = _radius;
			growPath();
			if (depth > 0)
			{
				generateBranches();
			}
			updateBoundingBox();
		}

		protected virtual void growPath()
		{
		}

		protected virtual void generateBranches()
		{
		}

		/// <summary>
		/// This cave and every cave branching off it.
		/// </summary>
		public IEnumerable<CaveAbstract> GetCavePaths()
		{
			// Depth first: the cave itself, then each branch with its own branches before the
			// next.
			yield return this;
			for (int i = 0; i < children.Count; i++)
			{
				foreach (CaveAbstract cave in children[i].GetCavePaths())
				{
					yield return cave;
				}
			}
		}

		/// <summary>
		/// True when point lies inside the tunnel: blockValue becomes the cave's material and
		/// density an air density that grows towards the centre line.
		/// </summary>
		public bool CalculateCutout(Vector3 point, ref float fullheight, float amount, ref BlockValue blockValue, ref sbyte density)
		{
			// A cave with a single point has no segments, so only its branches can hit.
			for (int i = 0; i < Points.Count - 1; i++)
			{
				float dist = Mathf.Sqrt(distSqrToSegment(point, Points[i].Point, Points[i + 1].Point));
				if (dist < radius)
				{
					blockValue = pathMaterial;
					// For example, with radius 3: a distance of 2.5 gives 0.5 * 64 = 32; a
					// distance of 0.9 gives 134.4, clamped to 127; a distance near 3 gives at
					// least 1. The first segment within reach decides.
					density = (sbyte)Mathf.Clamp((radius - dist) * 64f, 1f, 127f);
					return true;
				}
			}
			// Branches are tried only after no segment of this cave was near enough.
			for (int i = 0; i < children.Count; i++)
			{
				if (children[i].CalculateCutout(point, ref fullheight, amount, ref blockValue, ref density))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The floor heights of this cave and its branches in the column _x, _z.
		/// </summary>
		public List<int> GetDecorationPositions(int _x, int _z)
		{
			List<int> floors = new List<int>();
			foreach (CaveAbstract cave in GetCavePaths())
			{
				for (int i = 0; i < cave.Points.Count - 1; i++)
				{
					Vector3 a = cave.Points[i].Point;
					Vector3 b = cave.Points[i + 1].Point;
					Vector2 ab = new Vector2(b.x - a.x, b.z - a.z);
					// t projects the column onto the segment in x and z only, clamped to the
					// segment's ends. A zero-length segment uses its start.
					float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(new Vector2(_x - a.x, _z - a.z), ab) / ab.sqrMagnitude) : 0f;
					Vector3 c = a + (b - a) * t;
					float flatSqr = (c.x - _x) * (c.x - _x) + (c.z - _z) * (c.z - _z);
					if (flatSqr < cave.radius * cave.radius)
					{
						// The floor is the lowest point of the tunnel's round section above the
						// column. For example, with radius 4, flatSqr 7 and c.y 20, it is 20 - 3 =
						// 17.
						int floor = Mathf.CeilToInt(c.y - Mathf.Sqrt(cave.radius * cave.radius - flatSqr));
						// Crossings at the same height are listed once.
						if (!floors.Contains(floor))
						{
							floors.Add(floor);
						}
					}
				}
			}
			return floors;
		}

		private static float distSqrToSegment(Vector3 _p, Vector3 _a, Vector3 _b)
		{
			Vector3 ab = _b - _a;
			float lenSqr = ab.sqrMagnitude;
			// For a zero-length segment this is the distance to _a.
			float t = lenSqr > 0f ? Mathf.Clamp01(Vector3.Dot(_p - _a, ab) / lenSqr) : 0f;
			return (_a + ab * t - _p).sqrMagnitude;
		}

		private void updateBoundingBox()
		{
			float xMin = float.MaxValue, zMin = float.MaxValue, xMax = float.MinValue, zMax = float.MinValue;
			for (int i = 0; i < Points.Count; i++)
			{
				xMin = Mathf.Min(xMin, Points[i].Point.x - radius);
				zMin = Mathf.Min(zMin, Points[i].Point.z - radius);
				xMax = Mathf.Max(xMax, Points[i].Point.x + radius);
				zMax = Mathf.Max(zMax, Points[i].Point.z + radius);
			}
			for (int i = 0; i < children.Count; i++)
			{
				Rect r = children[i].BoundingBox;
				xMin = Mathf.Min(xMin, r.xMin);
				zMin = Mathf.Min(zMin, r.yMin);
				xMax = Mathf.Max(xMax, r.xMax);
				zMax = Mathf.Max(zMax, r.yMax);
			}
			// A cave without points gets an empty box, even if it has branches.
			BoundingBox = Points.Count > 0 ? Rect.MinMaxRect(xMin, zMin, xMax, zMax) : new Rect();
		}

		/// <summary>
		/// The field order here must match Read exactly: radius, depth, material type, points, and
		/// then for each branch its type byte and its own data.
		/// </summary>
		public void Write(BinaryWriter _bw)
		{
			_bw.Write(radius);
			_bw.Write(depth);
			_bw.Write(pathMaterial.type);
			_bw.Write(Points.Count);
			for (int i = 0; i < Points.Count; i++)
			{
				NetworkUtils.Write(_bw, Points[i].Point);
			}
			_bw.Write(children.Count);
			for (int i = 0; i < children.Count; i++)
			{
				// The kinds are named like their CaveType.
				_bw.Write((byte)(CaveType)Enum.Parse(typeof(CaveType), children[i].GetType().Name));
				children[i].Write(_bw);
			}
		}

		public void Read(BinaryReader _br)
		{
			radius = _br.ReadInt32();
			depth = _br.ReadInt32();
			// Only the material's type is stored, so it is rebuilt from that number alone.
			pathMaterial = new BlockValue((uint)_br.ReadInt32());
			int count = _br.ReadInt32();
			Points = new List<PathPoint3D>(count);
			for (int i = 0; i < count; i++)
			{
				Points.Add(new PathPoint3D { Point = NetworkUtils.ReadVector3(_br), Parent = this });
			}
			int childCount = _br.ReadInt32();
			children = new List<CaveAbstract>(childCount);
			for (int i = 0; i < childCount; i++)
			{
				CaveAbstract child;
				switch ((CaveType)_br.ReadByte())
				{
					case CaveType.PathCave:
						child = new PathCave();
						break;
					case CaveType.PathCaveY:
						child = new PathCaveY();
						break;
					case CaveType.CaveGrotto:
						child = new CaveGrotto();
						break;
					case CaveType.PathGrottoEntry:
						child = new PathGrottoEntry();
						break;
					// None or an unknown byte becomes a plain cave. Its data is still read, so the
					// stream stays in step.
					default:
						child = new CaveAbstract();
						break;
				}
				child.Read(_br);
				children.Add(child);
			}
			// The box is not stored, so it is rebuilt from the points and branches just read.
			updateBoundingBox();
		}
	}
}
