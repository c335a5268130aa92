/*
 * Holds global world-generation state: the seed, biome definitions read from biomes.xml, the biome
 * provider and the data loader that supplies hub cells. The constructor sets Instance first.
 * Outside debug mode it loads mixer data, then pregenerates hub cells on a server or requests them
 * on a client. In debug mode it instead seeds the current terrain and biome generators. A world
 * position maps to the hub cell whose seeded, shifted centre is nearest within its 3×3
 * neighbourhood.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using RWG2.Rules;
using RWG2.MathUtils;

namespace RWG2
{
    public class RWGCore
    {
        public static RWGCore Instance;
        private int seed;
        public Dictionary<byte, BiomeDefinition> BiomeDefinitions;
        public WorldBiomes WorldBiomes;
        public BezierCurve Bezier;

        private static bool logToWaitScreen;

        /// <summary>
        /// Cache of shifted cell centres keyed by grid position, guarded by a lock in
        /// GetHubCellCenterOffset.
        /// </summary>
        Dictionary<Vector2i, Vector2> cellOffsetMap = new Dictionary<Vector2i, Vector2>();

        public DynamicPrefabDecorator PrefabDecorator;
        public RWGBiomeGenerator biomeProvider;
        public BaseRWGDataLoader rwgDataLoader;
        public bool IsDebugMode = false;

        public static float TerrainDetailSpacing = 0.001953125f;

        public int Seed
        {
            get { return seed; }
        }

        public void ClearCache()
        {
            rwgDataLoader.Cleanup();
        }

        public RWGCore(int _seed, DynamicPrefabDecorator _dynamicDecorator, IBiomeProvider _provider, bool _isDebugMode = false)
        {
            Instance = this;
            seed = _seed;
            PrefabDecorator = _dynamicDecorator;
            // The provider must be an RWGBiomeGenerator, or this cast throws.
            biomeProvider = (RWGBiomeGenerator)_provider;

            IsDebugMode = _isDebugMode;
            BiomeDefinitions = new Dictionary<byte, BiomeDefinition>();
            WorldBiomes = new WorldBiomes(new XmlFile(Utils.GetGameDir("Data/Config"), "biomes.xml").XmlDoc, true);
            Bezier = new BezierCurve();
            foreach (uint biomeID in WorldBiomes.GetBiomeMap().Keys)
            {
                BiomeDefinition biomeDef = WorldBiomes.GetBiomeMap()[biomeID];
                // Definitions are keyed by their own m_Id, so two biomes with the same id make
                // Dictionary.Add throw.
                BiomeDefinitions.Add(biomeDef.m_Id, biomeDef);
            }

            // The client flag is passed as true only outside debug mode on a network client.
            rwgDataLoader = new BaseRWGDataLoader(seed, new PCRWGDataLoader(), (!IsDebugMode ? Steam.Network.IsClient : false));
            if (!IsDebugMode)
            {
                rwgDataLoader.LoadRWGMixer();
            }
            else
            {
                if (RWGRules.Instance != null)
                {
                    if (RWGRules.Instance.CurrentTerrainGenerator != null)
                    {
                        RWGRules.Instance.CurrentTerrainGenerator.SetSeed(seed);
                    }
                    if (RWGRules.Instance.CurrentBiomeGenerator != null)
                    {
                        RWGRules.Instance.CurrentBiomeGenerator.SetSeed(seed);
                    }
                }
            }

            if (!IsDebugMode && Steam.Network.IsServer)
            {
                if (GameManager.IsDedicatedServer)
                {
                    rwgDataLoader.PregenerateHubCellData();
                }
                else
                {
                    Coroutine pregenerateCoroutine = GameManager.Instance.StartCoroutine(rwgDataLoader.PregenerateHubCellDataCoroutine());
                }
            }
            else if (!IsDebugMode && Steam.Network.IsClient)
            {
                Coroutine requestCoroutine = GameManager.Instance.StartCoroutine(rwgDataLoader.RequestHubCellsFromServer());
            }
        }

        public HubCell GetBiomeCellByWorldPos(float x, float y)
        {
            return GetBiomeCellByGridPos(WorldPosToGridPos(new Vector2(x, y)));
        }

        public HubCell GetBiomeCellByCenterOffset(Vector2 offset)
        {
            // The offset is given in cell units and is scaled to world units before the lookup.
            offset *= (float)RWGRules.Instance.CurrentRuleset.CellSize;
            return GetBiomeCellByWorldPos(offset.x, offset.y);
        }

        public HubCell GetBiomeCellByGridPos(Vector2i gridPos)
        {
            return rwgDataLoader.LoadHubCell(gridPos);
        }

        public Vector2i WorldPosToGridPos(Vector2 pos)
        {
            pos.x /= RWGRules.Instance.CurrentRuleset.CellSize;
            pos.y /= RWGRules.Instance.CurrentRuleset.CellSize;

            // This floor rounds positive values down and subtracts 1 otherwise, so -0.5 gives -1
            // but 0 also gives -1. The 3×3 search below covers that shift.
            int nodeFlooredX = pos.x > 0 ? (int)pos.x : (int)pos.x - 1;
            int nodeFlooredY = pos.y > 0 ? (int)pos.y : (int)pos.y - 1;

            // Only centres closer than 1 cell unit (squared) count. If none is that close, (0,0)
            // is returned.
            float closestDist = 1.0f;
            int idealX = 0;
            int idealY = 0;
            Vector2 idealPoint = Vector2.zero;

            for (int checkY = (nodeFlooredY - 1); checkY <= nodeFlooredY + 1; checkY += 1)
            {
                for (int checkX = (nodeFlooredX - 1); checkX <= nodeFlooredX + 1; checkX += 1)
                {
                    Vector2 interNode = GetHubCellCenterOffset(new Vector2i(checkX, checkY));
                    float interCellNodeX = interNode.x;
                    float interCellNodeZ = interNode.y;
                    float distanceX = interCellNodeX - pos.x;
                    float distanceZ = interCellNodeZ - pos.y;
                    float distToNode = (distanceX * distanceX) + (distanceZ * distanceZ);
                    if (distToNode < closestDist)
                    {
                        closestDist = distToNode;
                        idealX = checkX;
                        idealY = checkY;
                        idealPoint = new Vector2(interCellNodeX, interCellNodeZ);
                    }
                }
            }

            return new Vector2i(idealX, idealY);
        }

        public Vector2 GetHubCellCenterOffset(Vector2i currentPosition)
        {
            lock (cellOffsetMap)
            {
                if (cellOffsetMap.ContainsKey(currentPosition))
                {
                    return cellOffsetMap[currentPosition];
                }

                Vector2 output = Vector2.zero;

                // Every cell except the origin gets a seeded shift in [0, CellOffset) on each
                // axis; the origin's centre stays at exactly (0,0). The seed sum wraps on
                // overflow, since C# int addition is unchecked by default.
                if (currentPosition != Vector2i.zero)
                {
                    int result = currentPosition.ToString().GetStableHashCode();
                    output.x = ((float)currentPosition.x) + (float)(new RNG(seed + result).NextDouble() * RWGRules.Instance.CurrentRuleset.CellOffset);
                    output.y = ((float)currentPosition.y) + (float)(new RNG(seed + result + 1).NextDouble() * RWGRules.Instance.CurrentRuleset.CellOffset);
                }

                cellOffsetMap[currentPosition] = output;
                return output;
            }
        }

        public static void Log(string text)
        {
            if (!logToWaitScreen) return;
            SetWaitMessage(text);
        }

        public static void SetWaitMessage(string text)
        {
            // The wait text is shown only on a non-dedicated instance that is not a network
            // client.
            if (!GameManager.IsDedicatedServer && !Steam.Network.IsClient)
            {
                ((GUIWindowSelectSpawnData)GameManager.Instance.windowManager.GetWindow(EnumNGUIWindow.Respawn.ToString())).SetWaitingText(text);
            }
        }
    }
}
