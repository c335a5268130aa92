/*
 * A hub laid out by a hub layout of the rules: its streets and lots, placed relative to the hub's
 * position, on ground flattened to the hub's height. A lot without a prefab of its own (or whose
 * prefab does not load) takes one from the hub rule's prefab spawn rule by its zoning.
 */
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.Rules;
using UnityEngine;

namespace RWG2.HubGenerators
{
	public class HGHubLayout : HGAbstract
	{
		private HubLayout layout;

		public HGHubLayout(HubCell _hubCell, Vector2 _position, int _seed, RNG _random, HubCell.TownshipType _township, HubLayout _layout)
			: base(_hubCell, _position, _seed, _random)
		{
			township = _township;
			layout = _layout;
		}

		public HGHubLayout()
		{
		}

		public override void Init()
		{
			BoundingBox = new Rect(position, Vector2.zero);
			for (int i = 0; i < layout.Streets.Count; i++)
			{
				HubLayout.StreetInfo s = layout.Streets[i];
				grow(new Rect(position + s.StartPoint - Vector2.one * s.PathRadius, Vector2.one * s.PathRadius * 2));
				grow(new Rect(position + s.EndPoint - Vector2.one * s.PathRadius, Vector2.one * s.PathRadius * 2));
			}
			for (int i = 0; i < layout.Lots.Count; i++)
			{
				grow(new Rect(position + layout.Lots[i].Position, layout.Lots[i].Size));
			}

			Height = boundingBoxHeight();
			int streetHeight = Height - ((int)RWGTerrainGenerator.BaseHeight - 1);

			for (int i = 0; i < layout.Streets.Count; i++)
			{
				HubLayout.StreetInfo street = layout.Streets[i];
				HubGenerationHelper.CreatePathFromTo(hubCell.CenterInWorld, position + street.StartPoint, position + street.EndPoint, street.PathRadius, street.PathMaterial, RWG2.PathGenerators.PathType.Highway, ref paths, hubCell, streetHeight);
				hubExitPoints.Add(new Vector3(position.x + street.StartPoint.x, streetHeight, position.y + street.StartPoint.y));
				hubExitPoints.Add(new Vector3(position.x + street.EndPoint.x, streetHeight, position.y + street.EndPoint.y));
			}

			prefabSpawnRule = hubCell.HubRule.GetRandomPrefabSpawnRule(position);
			for (int i = 0; i < layout.Lots.Count; i++)
			{
				HubLayout.LotInfo info = layout.Lots[i];
				HubCell.Lot lot = new HubCell.Lot();
				lot.Area = new Rect(position + info.Position, info.Size);
				lot.MinCorner = lot.Area.min;
				lot.MaxCorner = lot.Area.max;
				lot.RoadDirection = info.RotationFromNorth;
				lot.Type = info.Zoning;
				lot.Township = township;
				lot.Height = Height;
				lot.FlattenGround = true;
				// a prefab that does not load is passed over, as the rules' own picks pass it over
				lot.PrefabName = string.IsNullOrEmpty(info.PrefabName) || RWGRules.Instance.GetPrefab(info.PrefabName) == null ? string.Empty : info.PrefabName;
				if (lot.PrefabName.Length == 0 && prefabSpawnRule != null)
				{
					PrefabInfo prefab = prefabSpawnRule.GetRandomPrefab(lot.Area.center, township, info.Zoning, string.Empty, info.Size);
					lot.PrefabName = prefab == null ? string.Empty : prefab.Name;
				}
				lots.Add(lot);
			}
			if (prefabSpawnRule != null)
			{
				prefabSpawnRule.ResetPrefabCounters();
			}
			UpdatePathNodes();
		}

		private void grow(Rect _r)
		{
			BoundingBox = Rect.MinMaxRect(Mathf.Min(BoundingBox.xMin, _r.xMin), Mathf.Min(BoundingBox.yMin, _r.yMin), Mathf.Max(BoundingBox.xMax, _r.xMax), Mathf.Max(BoundingBox.yMax, _r.yMax));
		}

		public override void SetModifiedTerrainHeight(ref float terrainHeight, int x, int z)
		{
			if (BoundingBox.Contains(new Vector2(x, z)))
			{
				terrainHeight = Mathf.Max(Height - (int)RWGTerrainGenerator.BaseHeight, 0);
			}
		}
	}
}
