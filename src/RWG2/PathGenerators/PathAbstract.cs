/*
 * A road between two points of a hub cell. A kind's constructor sets its fields and ends with
 * SetupDefaults, which lays the path out again from its two end points: the kind shapes it
 * (modifyPathShape), then every point gets the direction to the next one and each segment a box
 * that holds the road and the band where the terrain blends into it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RWG2.PathGenerators
{
	public class PathAbstract
	{
		public List<PathPoint> Points = new List<PathPoint>();
		public HubCell parent;
		public PathType Type;
		public BlockValue PathMaterial;
		public int Radius;
		public float RadiusSqr;
		public Rect BoundingBox;
		public Rect[] SubBoundingBoxes = new Rect[0];

		protected Vector2 startPoint;
		protected Vector2 endPoint;
		protected int smoothPointsOnCurve;
		protected int subdivisions;
		protected int jiggleMaxOffsetDistance;
		// Squared distance from the road over which the terrain blends into it.
		protected float trimDistSqr;

		public PathAbstract()
		{
		}

		public PathAbstract(Vector2 _pointA, Vector2 _pointB, HubCell _parent)
		{
			startPoint = _pointA;
			endPoint = _pointB;
			parent = _parent;
		}

		protected void SetupDefaults(int _jiggleMaxOffset, BlockValue _material, int _trimDistance, int _radius)
		{
			jiggleMaxOffsetDistance = _jiggleMaxOffset;
			PathMaterial = _material;
			trimDistSqr = _trimDistance * _trimDistance;
			Radius = _radius;
			RadiusSqr = _radius * _radius;
			Points = new List<PathPoint>();
			Points.Add(new PathPoint { Point = startPoint, Parent = this });
			Points.Add(new PathPoint { Point = endPoint, Parent = this });
			modifyPathShape();
			finishPath();
		}

		protected virtual void modifyPathShape()
		{
		}

		protected virtual void subdividePath(int _subdivisionCount)
		{
		}

		protected virtual void jigglePath(float _offsetDist)
		{
		}

		protected virtual void generatePointHeights()
		{
		}

		/// <summary>
		/// The squared distance from _point to the path and the two points of the nearest segment.
		/// </summary>
		protected virtual float getPointDistance(Vector2 _point, ref Vector2 lastPointOnLine, ref float lastPOLNormDist, ref PathPoint pointA, ref PathPoint pointB)
		{
			return float.MaxValue;
		}

		/// <summary>
		/// True when _point lies on the road; with calculateTrimming the terrain height there is
		/// pulled towards the road's height, fully on it and less with distance in the blend band.
		/// </summary>
		public virtual bool CalculateTrimming(Vector2 _point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
		{
			return false;
		}

		public bool IsInBoundingBox(Vector2 _point)
		{
			return BoundingBox.Contains(_point);
		}

		protected void generateNormals()
		{
			for (int i = 0; i < Points.Count; i++)
			{
				PathPoint p = Points[i];
				Vector2 dir = i + 1 < Points.Count ? Points[i + 1].Point - p.Point : (i > 0 ? p.Point - Points[i - 1].Point : Vector2.zero);
				p.Normal = dir.normalized;
				Points[i] = p;
			}
		}

		/// <summary>
		/// Replaces the points by _count points on the Bezier curve they span.
		/// </summary>
		protected void smoothenPath(int _count)
		{
			if (Points.Count < 3 || Points.Count > 32 || _count < 2)
			{
				return;
			}
			Vector2[] control = new Vector2[Points.Count];
			for (int i = 0; i < control.Length; i++)
			{
				control[i] = Points[i].Point;
			}
			List<Vector2> curve;
			RWGCore.Instance.Bezier.BezierVector2D(control, _count, out curve);
			Points = new List<PathPoint>();
			for (int i = 0; i < curve.Count; i++)
			{
				Points.Add(new PathPoint { Point = curve[i], Parent = this });
			}
			generateNormals();
		}

		/// <summary>
		/// The squared distance from _point to the segment _a to _b, whose direction is _normal;
		/// _idealPoint is the nearest point on it, or zero when _point lies beyond either end.
		/// </summary>
		protected float GetPointToLineDistance(Vector2 _point, Vector2 _a, Vector2 _b, Vector2 _normal, out Vector2 _idealPoint)
		{
			float along = Vector2.Dot(_point - _a, _normal);
			if (along < 0f || along * along > DistSqr(_a, _b))
			{
				_idealPoint = Vector2.zero;
				return float.MaxValue;
			}
			_idealPoint = _a + _normal * along;
			return DistSqr(_idealPoint, _point);
		}

		protected float DistSqr(Vector2 _a, Vector2 _b)
		{
			float dx = _a.x - _b.x;
			float dy = _a.y - _b.y;
			return dx * dx + dy * dy;
		}

		private void finishPath()
		{
			generateNormals();
			float margin = Mathf.Sqrt(RadiusSqr + trimDistSqr) + 1f;
			SubBoundingBoxes = new Rect[Mathf.Max(Points.Count - 1, 0)];
			for (int i = 0; i < SubBoundingBoxes.Length; i++)
			{
				Vector2 a = Points[i].Point;
				Vector2 b = Points[i + 1].Point;
				SubBoundingBoxes[i] = Rect.MinMaxRect(Mathf.Min(a.x, b.x) - margin, Mathf.Min(a.y, b.y) - margin, Mathf.Max(a.x, b.x) + margin, Mathf.Max(a.y, b.y) + margin);
			}
			BoundingBox = SubBoundingBoxes.Length > 0 ? SubBoundingBoxes[0] : new Rect();
			for (int i = 1; i < SubBoundingBoxes.Length; i++)
			{
				Rect r = SubBoundingBoxes[i];
				BoundingBox = Rect.MinMaxRect(Mathf.Min(BoundingBox.xMin, r.xMin), Mathf.Min(BoundingBox.yMin, r.yMin), Mathf.Max(BoundingBox.xMax, r.xMax), Mathf.Max(BoundingBox.yMax, r.yMax));
			}
		}

		public virtual void Write(BinaryWriter _bw)
		{
			_bw.Write((int)Type);
			_bw.Write(Radius);
			_bw.Write(trimDistSqr);
			_bw.Write(PathMaterial.type);
			_bw.Write(startPoint.x);
			_bw.Write(startPoint.y);
			_bw.Write(endPoint.x);
			_bw.Write(endPoint.y);
			_bw.Write(Points.Count);
			for (int i = 0; i < Points.Count; i++)
			{
				_bw.Write(Points[i].Point.x);
				_bw.Write(Points[i].Point.y);
				_bw.Write(Points[i].Height);
			}
		}

		public virtual void Read(BinaryReader _br)
		{
			Type = (PathType)_br.ReadInt32();
			Radius = _br.ReadInt32();
			RadiusSqr = Radius * Radius;
			trimDistSqr = _br.ReadSingle();
			PathMaterial = new BlockValue((uint)_br.ReadInt32());
			startPoint = new Vector2(_br.ReadSingle(), _br.ReadSingle());
			endPoint = new Vector2(_br.ReadSingle(), _br.ReadSingle());
			int count = _br.ReadInt32();
			Points = new List<PathPoint>(count);
			for (int i = 0; i < count; i++)
			{
				Points.Add(new PathPoint { Point = new Vector2(_br.ReadSingle(), _br.ReadSingle()), Height = _br.ReadSingle(), Parent = this });
			}
			finishPath();
		}
	}
}
