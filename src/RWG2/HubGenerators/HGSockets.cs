/*
 * Prepares a fixed-size hub laid out on a grid of sockets. Init builds a 198-unit square box whose
 * lower corner is at position. It sets the hub height to the lowest of five terrain samples, but
 * not below the base height, and picks a prefab spawn rule. It then fills the socket grid with
 * positions spaced 11 units apart, all of type None. generateExitPoints reads that grid, so Init
 * must run first, and it adds exits at the central socket and at the middle of the x=0 column.
 */
using UnityEngine;
using RWG2;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.Rules;

namespace RWG2.HubGenerators
{
    public class HGSockets : HGAbstract
    {

        /// <summary>
        /// Spacing between sockets; 198 / 11 gives an 18 by 18 grid.
        /// </summary>
        const int socketDelimiter = 11;

        public struct Socket
        {
            public Vector2 Position;
            public SocketTypes SocketType;
        }

        public enum SocketTypes : byte
        {
            None = 0,
            Road = 1,
            Lot = 2,
            Invalid = 3,
        }

        private Socket[,] _Sockets;





        public HGSockets(HubCell _hubCell, HubCell.TownshipType _townshipType, int _generationDistance, Vector2 _position, int _seed, RNG _random)
            : base(_hubCell, _position, _seed, _random)
        {
            township = _townshipType;
        }


        public override void Init()
        {
            blockSize = Vector2.one;

            hubSizeInCityBlocks = new Vector2(random.NextInt((int)hubCell.HubRule.WidthMinMax.x, (int)hubCell.HubRule.WidthMinMax.y), random.NextInt((int)hubCell.HubRule.HeightMinMax.x, (int)hubCell.HubRule.HeightMinMax.y));
            pathWidth = hubCell.HubRule.PathRadius * 2;
            pathMaterial = hubCell.HubRule.PathMaterial;

            // Position is the box's minimum corner, not its centre.
            BoundingBox = new Rect(position, new Vector2(198, 198));
            BoundingBox.position = position;




            float minHeight = 255f;
            float maxHeight = -255f;
            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.center.x, (int)BoundingBox.center.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.center.x, (int)BoundingBox.center.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.max.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.max.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.min.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.min.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.min.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.min.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.max.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.max.y), maxHeight);

            // The lowest sample is used, not the midpoint, so the hub sits at the height of its
            // lowest sampled point.
            Height = (int)minHeight;
            if (Height < RWGRules.Instance.CurrentTerrainGenerator.BaseHeight)
                Height = RWGRules.Instance.CurrentTerrainGenerator.BaseHeight;



            prefabSpawnRule = hubCell.HubRule.GetRandomPrefabSpawnRule(position);

            prefabSpawnRule.ResetPrefabCounters();



            // Integer division drops any remainder of the box size.
            _Sockets = new Socket[(int)BoundingBox.size.x / socketDelimiter, (int)BoundingBox.size.y / socketDelimiter];
            for (int x = 0; x < _Sockets.GetLength(0); x++)
            {
                for (int z = 0; z < _Sockets.GetLength(1); z++)
                {
                    _Sockets[x, z] = new Socket();
                    // Socket (x,z) sits at min + 11*(x,z) - (5,5), then truncated; socket (0,0)
                    // lies at min - (5,5) and socket (17,17) at min + (182,182).
                    _Sockets[x, z].Position = BoundingBox.min + new Vector2(x, z) * socketDelimiter - new Vector2(5, 5);
                    _Sockets[x, z].Position = new Vector2((int)_Sockets[x, z].Position.x, (int)_Sockets[x, z].Position.y);
                    _Sockets[x, z].SocketType = SocketTypes.None;
                }
            }
        }

        private void generateExitPoints()
        {
            // With 18 sockets per axis, midXY is (9,9) and cornerY is (0,9).
            Vector2 midXY = new Vector2((int)(_Sockets.GetLength(0) / 2.0f), (int)(_Sockets.GetLength(1) / 2.0f));
            Vector2 cornerY = new Vector2(0, (int)(_Sockets.GetLength(1) / 2.0f));

            // Exit y is the hub height above the base height plus one, the same value HGRural uses
            // for road height.
            hubExitPoints.Add(new Vector3(_Sockets[(int)midXY.x, (int)midXY.y].Position.x, Height - (RWGRules.Instance.CurrentTerrainGenerator.BaseHeight - 1), _Sockets[(int)midXY.x, (int)midXY.y].Position.y));
            hubExitPoints.Add(new Vector3(_Sockets[(int)cornerY.x, (int)cornerY.y].Position.x, Height - (RWGRules.Instance.CurrentTerrainGenerator.BaseHeight - 1), _Sockets[(int)cornerY.x, (int)cornerY.y].Position.y));
        }
    }

}
