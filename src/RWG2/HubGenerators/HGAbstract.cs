/*
 * Base of the hub generators, which lay out the settlement of a hub cell around a position: its
 * bounding box and ground height, its streets, its city blocks and lots, and the points where
 * roads from the cell's exits may join it. A kind's Init does the layout; the box, height and
 * township are saved with the cell, the paths and lots by the cell itself.
 */
using System.Collections.Generic;
using System.IO;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.Rules;
using UnityEngine;

namespace RWG2.HubGenerators
{
	public class HGAbstract
	{
		public Rect BoundingBox;
		// Ground height of the hub in world blocks, base height included.
		public int Height;
		public HubCell.TownshipType township;

		protected HubCell hubCell;
		protected Vector2 position;
		protected int seed;
		protected RNG random;
		protected Vector2 blockSize;
		protected Vector2 hubSizeInCityBlocks;
		protected int pathWidth;
		protected BlockValue pathMaterial;
		protected PrefabSpawnRule prefabSpawnRule;
		protected List<PathAbstract> paths = new List<PathAbstract>();
		protected List<HubCell.Lot> lots = new List<HubCell.Lot>();
		protected List<HubCell.Lot> blocks = new List<HubCell.Lot>();
		protected List<Vector3> hubExitPoints = new List<Vector3>();
		protected Dictionary<string, int> usedPrefabs = new Dictionary<string, int>();

		public HGAbstract()
		{
		}

		public HGAbstract(HubCell _hubCell, Vector2 _position, int _seed, RNG _random)
		{
			hubCell = _hubCell;
			position = _position;
			seed = _seed;
			random = _random;
			// Until Init measures the whole hub, the ground at its middle; too high a hub is dropped.
			Height = (int)getFullHeightAt((int)_position.x, (int)_position.y);
		}

		public virtual void Init()
		{
		}

		public List<PathAbstract> GetPaths()
		{
			return paths;
		}

		public virtual List<HubCell.Lot> GetLots()
		{
			return lots;
		}

		public List<Vector3> GetHubExitPoints()
		{
			return hubExitPoints;
		}

		/// <summary>
		/// Flattens the terrain where the hub stands; terrainHeight is relative to the base height.
		/// </summary>
		public virtual void SetModifiedTerrainHeight(ref float terrainHeight, int x, int z)
		{
		}

		/// <summary>
		/// The untrimmed ground height in world blocks.
		/// </summary>
		protected float getFullHeightAt(int _x, int _z)
		{
			return RWGCore.Instance.biomeProvider.GetPreTrimHeightAt(_x, _z) + RWGTerrainGenerator.BaseHeight;
		}

		/// <summary>
		/// The hub's ground height: halfway between the lowest and highest ground at the bounding
		/// box's centre and corners, never below the base height.
		/// </summary>
		protected int boundingBoxHeight()
		{
			float minHeight = 255f;
			float maxHeight = -255f;
			Vector2[] corners = { BoundingBox.center, BoundingBox.min, BoundingBox.max, new Vector2(BoundingBox.xMin, BoundingBox.yMax), new Vector2(BoundingBox.xMax, BoundingBox.yMin) };
			for (int i = 0; i < corners.Length; i++)
			{
				float h = getFullHeightAt((int)corners[i].x, (int)corners[i].y);
				minHeight = Mathf.Min(minHeight, h);
				maxHeight = Mathf.Max(maxHeight, h);
			}
			return Mathf.Max((int)((minHeight + maxHeight) * 0.5f), (int)RWGTerrainGenerator.BaseHeight);
		}

		/// <summary>
		/// Marks the cell's path nodes under the hub: inside it as hub, across its border as hub
		/// edge and under its streets as road, all at the hub's ground height, so that roads from
		/// the cell's exits stop at its edge or join its streets.
		/// </summary>
		protected void UpdatePathNodes()
		{
			HubCell.HubPathNode[] nodes = hubCell.HubPathNodeData.HubPathNodes;
			if (nodes == null)
			{
				return;
			}
			short hubHeight = (short)(Height - RWGTerrainGenerator.BaseHeight);
			for (int i = 0; i < nodes.Length; i++)
			{
				if (nodes[i].BlockedType == HubCell.BlockedType.OutOfBounds || !nodes[i].Area.Overlaps(BoundingBox))
				{
					continue;
				}
				Rect a = nodes[i].Area;
				bool inside = a.xMin >= BoundingBox.xMin && a.xMax <= BoundingBox.xMax && a.yMin >= BoundingBox.yMin && a.yMax <= BoundingBox.yMax;
				nodes[i].BlockedType = inside ? HubCell.BlockedType.Hub : HubCell.BlockedType.HubEdge;
				nodes[i].Height = hubHeight;
			}
			for (int i = 0; i < paths.Count; i++)
			{
				for (int j = 0; j < paths[i].Points.Count; j++)
				{
					PathPoint p = paths[i].Points[j];
					HubCell.HubPathNode node = hubCell.GetHubPathNodeByWorldPos((int)p.Point.x, (int)p.Point.y);
					if (node.BlockedType != HubCell.BlockedType.OutOfBounds && node.Area.Contains(p.Point))
					{
						node.BlockedType = HubCell.BlockedType.Road;
						node.Height = (short)p.Height;
						hubCell.SetHubPathNodeByGridPos(node, node.IndexX, node.IndexY);
					}
				}
			}
		}

		/// <summary>
		/// Cuts _lot across its longer side, leaving _padding between the parts, until no part is
		/// larger than _maxArea; the parts get the type _lotType.
		/// </summary>
		protected List<HubCell.Lot> Split(HubCell.Lot _lot, int _maxArea, int _padding, HubCell.LotType _lotType)
		{
			List<HubCell.Lot> result = new List<HubCell.Lot>();
			Rect area = _lot.Area;
			bool alongX = area.width >= area.height;
			float length = (alongX ? area.width : area.height) - _padding;
			if (area.width * area.height <= _maxArea || length < 16f)
			{
				HubCell.Lot lot = new HubCell.Lot();
				lot.Area = area;
				lot.MinCorner = area.min;
				lot.MaxCorner = area.max;
				lot.Type = _lotType;
				result.Add(lot);
				return result;
			}
			float first = (int)(length * (0.4f + (float)random.NextDouble() * 0.2f));
			HubCell.Lot a = new HubCell.Lot();
			HubCell.Lot b = new HubCell.Lot();
			if (alongX)
			{
				a.Area = new Rect(area.xMin, area.yMin, first, area.height);
				b.Area = new Rect(area.xMin + first + _padding, area.yMin, length - first, area.height);
			}
			else
			{
				a.Area = new Rect(area.xMin, area.yMin, area.width, first);
				b.Area = new Rect(area.xMin, area.yMin + first + _padding, area.width, length - first);
			}
			result.AddRange(Split(a, _maxArea, _padding, _lotType));
			result.AddRange(Split(b, _maxArea, _padding, _lotType));
			return result;
		}

		public virtual void Write(BinaryWriter _bw)
		{
			_bw.Write((byte)township);
			_bw.Write(position.x);
			_bw.Write(position.y);
			_bw.Write(BoundingBox.x);
			_bw.Write(BoundingBox.y);
			_bw.Write(BoundingBox.width);
			_bw.Write(BoundingBox.height);
			_bw.Write(Height);
		}

		public virtual void Read(BinaryReader _br)
		{
			township = (HubCell.TownshipType)_br.ReadByte();
			position = new Vector2(_br.ReadSingle(), _br.ReadSingle());
			BoundingBox = new Rect(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
			Height = _br.ReadInt32();
		}
	}
}
