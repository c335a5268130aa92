/*
 * Builds, caches, stores and transfers hub cells for one world through a pluggable IRWGDataLoader,
 * which does the actual storage. Every call passes the shared RWGDataInfo, so the loader can find
 * the world's save location and read the client, debug and pregeneration flags. Pregeneration
 * covers grid positions from -i_hubCellGenerationDistance up to one below it on both axes, which
 * is 12 by 12 = 144 cells at distance 6. It can run in one blocking pass, as a coroutine, or with
 * one worker thread per column. The server sends stored cells to clients as raw bytes, and clients
 * request missing ones by position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;
using RWG2.MathUtils;
using RWG2.Rules;

namespace RWG2
{
    public class BaseRWGDataLoader
    {
        /// <summary>
        /// Storage backend; existence checks, loading, creation, saving and byte transfer are all
        /// delegated to it.
        /// </summary>
        public IRWGDataLoader dataLoader;

        /// <summary>
        /// Shared context handed to every dataLoader call; the pregeneration methods toggle
        /// isPregenerating here while other calls read it.
        /// </summary>
        RWGDataInfo RDI;

        /// <summary>
        /// Worker threads started by PregenerateHubCellDataThreaded, kept so Cleanup can wait for
        /// them to end.
        /// </summary>
        List<ThreadManager.ThreadInfo> TIList;

        /// <summary>
        /// Hub cells held in memory, keyed by grid position. Worker threads write to it, so every
        /// access locks the dictionary itself.
        /// </summary>
        Dictionary<Vector2i, HubCell> cachedHubCells;

        float f_cellOffset;
        int i_hubCellCacheCount;
        int i_hubCellGenerationDistance;
        /// <summary>
        /// Count of pending pregeneration participants, changed only through Interlocked;
        /// isPregenerating is cleared when it drops to zero.
        /// </summary>
        int i_pregenWorkers;

        public BaseRWGDataLoader(int _seed, IRWGDataLoader _dataLoader, bool _isClient)
        {
            TIList = new List<ThreadManager.ThreadInfo>();

            dataLoader = _dataLoader;

            RDI = new RWGDataInfo()
            {
                gameName = (_isClient) ? GamePrefs.GetString(EnumGamePrefs.GameNameClient) : GamePrefs.GetString(EnumGamePrefs.GameName),
                worldName = GamePrefs.GetString(EnumGamePrefs.GameWorld),
                seed = _seed,
                isClient = _isClient,
                isDebugMode = RWGCore.Instance.IsDebugMode,
            };
            cachedHubCells = new Dictionary<Vector2i, HubCell>();
            // The cast to int truncates the ruleset's CellOffset, so 2.7 is stored as 2.
            f_cellOffset = (int)RWGRules.Instance.CurrentRuleset.CellOffset;
            // Holds the square of the ruleset's GenerationDistanceFromCenter; for example, 100
            // gives 10000.
            i_hubCellCacheCount = RWGRules.Instance.CurrentRuleset.MaxGenDistSqr;
            i_hubCellGenerationDistance = 6;
            if (i_hubCellGenerationDistance == 0)
                i_hubCellGenerationDistance = 5;
        }

        public IEnumerator PregenerateHubCellDataCoroutine()
        {
            // Set first so that a CreateHubCell call made with pregenCall false during this run
            // returns its cell unsaved.
            RDI.isPregenerating = true;
            int count = 0;

            for (int x = -i_hubCellGenerationDistance; x < i_hubCellGenerationDistance; x++)
            {
                for (int z = -i_hubCellGenerationDistance; z < i_hubCellGenerationDistance; z++)
                {
                    Vector2i gridPos = new Vector2i(x, z);
                    // Only positions without stored data are built, so a rerun after a partial
                    // pregeneration skips the finished cells.
                    if (!HubCellExists(new Vector2i(x, z)))
                    {
                        count++;
                        // Progress message formatted with the running count of created cells and
                        // the current grid position.
                        RWGCore.SetWaitMessage(string.Format(A.IT.CC(383316), count, gridPos.ToString()));
                        StoreCachedHubCell(dataLoader.CreateHubCell(new Vector2i(x, z), RDI, true));
                        // Pauses about 0.16 s after each created cell, so 144 new cells take
                        // roughly 23 s; positions that are already stored add no pause.
                        yield return new WaitForSeconds(0.16f);
                    }
                }
            }

            // Drops the cells kept during pregeneration from memory, so later LoadHubCell calls
            // read them back from storage.
            cachedHubCells.Clear();

            RDI.isPregenerating = false;


            // When distant terrain exists it is redrawn from the new data and a message is shown;
            // otherwise the wait message is cleared.
            if (DistantTerrain.Instance != null)
            {
                DistantTerrain.Instance.RedrawTerrain();
                RWGCore.SetWaitMessage(A.IT.CC(276703));
            }
            else
            {
                RWGCore.SetWaitMessage(string.Empty);
            }

            yield break;
        }

        /// <summary>
        /// Same work as the coroutine, but it blocks until every missing cell is created and shows
        /// no messages.
        /// </summary>
        public void PregenerateHubCellData()
        {
            RDI.isPregenerating = true;

            for (int x = -i_hubCellGenerationDistance; x < i_hubCellGenerationDistance; x++)
            {
                for (int z = -i_hubCellGenerationDistance; z < i_hubCellGenerationDistance; z++)
                {
                    Vector2i gridPos = new Vector2i(x, z);
                    if (!HubCellExists(new Vector2i(x, z)))
                    {
                        StoreCachedHubCell(dataLoader.CreateHubCell(new Vector2i(x, z), RDI, true));
                    }
                }
            }

            cachedHubCells.Clear();

            RDI.isPregenerating = false;
        }

        /// <summary>
        /// Sends every stored cell in the pregeneration square to one client, one package per cell
        /// carrying the game name, the position and the loader's raw bytes. Positions with no
        /// stored data are skipped.
        /// </summary>
        public void SendHubCellDataToClient(ClientInfo _cInfo)
        {
            for (int x = -i_hubCellGenerationDistance; x < i_hubCellGenerationDistance; x++)
            {
                for (int z = -i_hubCellGenerationDistance; z < i_hubCellGenerationDistance; z++)
                {
                    if (HubCellExists(new Vector2i(x, z)))
                    {
                        _cInfo.SendPackage(new NetPackageHubCellData(RDI.gameName, new Vector2i(x, z), dataLoader.GetHubCellBytes(new Vector2i(x, z), RDI)));
                    }
                }
            }
        }

        /// <summary>
        /// Sends a single cell only if storage has it.
        /// </summary>
        public void SendHubCellDataToClient(ClientInfo _cInfo, Vector2i _gridPos)
        {
            if (HubCellExists(new Vector2i(_gridPos.x, _gridPos.y)))
            {
                _cInfo.SendPackage(new NetPackageHubCellData(RDI.gameName, new Vector2i(_gridPos.x, _gridPos.y), dataLoader.GetHubCellBytes(new Vector2i(_gridPos.x, _gridPos.y), RDI)));
            }
        }

        /// <summary>
        /// Client-side counterpart that sends one request for each position missing locally,
        /// pausing 0.16 s between requests; it does not wait for the replies.
        /// </summary>
        public IEnumerator RequestHubCellsFromServer()
        {
            List<Vector2i> gridPositions = new List<Vector2i>();
            for (int x = -i_hubCellGenerationDistance; x < i_hubCellGenerationDistance; x++)
            {
                for (int z = -i_hubCellGenerationDistance; z < i_hubCellGenerationDistance; z++)
                {
                    Vector2i gridPos = new Vector2i(x, z);
                    if (!HubCellExists(new Vector2i(x, z)))
                    {
                        gridPositions.Add(gridPos);
                        GameManager.Instance.SendToServer(new NetPackageRequestHubCellData(new Vector2i(x, z)));
                        yield return new WaitForSeconds(0.16f);
                    }
                }
            }
        }
        
        /// <summary>
        /// Starts one thread per column x, and each thread builds the missing cells of its column.
        /// The counter is raised once for this caller before any thread starts and once per thread.
        /// A fast thread therefore cannot bring it to zero and clear isPregenerating while other
        /// threads are still being started. The caller's own decrement at the end releases its
        /// hold.
        /// </summary>
        public void PregenerateHubCellDataThreaded()
        {
            RDI.isPregenerating = true;
            Interlocked.Increment(ref i_pregenWorkers);

            for (int x = -i_hubCellGenerationDistance; x < i_hubCellGenerationDistance; x++)
            {
                // The thread name includes the seed and the column; seed 42 and column -3 give
                // RWG_Seed_42_Pregen_-3. A column whose thread is still listed under that name is
                // not started again.
                string taskName = "RWG_Seed_" + RDI.seed.ToString() + "_Pregen_" + x.ToString();
                if (!ThreadManager.ActiveThreads.ContainsKey(taskName))
                {
                    Interlocked.Increment(ref i_pregenWorkers);
                    TIList.Add(ThreadManager.StartThread(taskName,
                        new ThreadManager.ThreadFunctionDelegate(ThreadedPregenerateHubCellDataThreaded), System.Threading.ThreadPriority.Normal, x, null));
                }
            }

            if (Interlocked.Decrement(ref i_pregenWorkers) == 0)
                RDI.isPregenerating = false;
        }

        /// <summary>
        /// Worker body: the column arrives as the thread parameter boxed as an int. Whichever
        /// participant decrements the counter last clears isPregenerating.
        /// </summary>
        private void ThreadedPregenerateHubCellDataThreaded(ThreadManager.ThreadInfo _threadInfo)
        {
            int x = (int)_threadInfo.parameter;
            for (int z = -i_hubCellGenerationDistance; z < i_hubCellGenerationDistance; z++)
            {
                Vector2i gridPos = new Vector2i(x, z);
                if (!HubCellExists(new Vector2i(x, z)))
                {
                    // Several threads may reach this at once; StoreCachedHubCell takes the cache
                    // lock.
                    StoreCachedHubCell(dataLoader.CreateHubCell(new Vector2i(gridPos.x, gridPos.y), RDI, true));
                }
            }

            if (Interlocked.Decrement(ref i_pregenWorkers) == 0)
                RDI.isPregenerating = false;
        }

        /// <summary>
        /// Returns the grid position plus an offset in [0, f_cellOffset) on each axis. The offsets
        /// come from two RNGs seeded with the world seed plus a hash of the position text, with 1
        /// added for the second axis. With f_cellOffset 2, cell (3,1) lands in [3,5) by [1,3). The
        /// origin cell always returns zero.
        /// </summary>
        private Vector2 GetCellOffset(Vector2i gridPosition)
        {
            int hash = gridPosition.ToString().GetStableHashCode();

            if (gridPosition.x == 0 && gridPosition.y == 0)
                return Vector2.zero;

            // Create an RNG based on the seed and gridPos
            return new Vector2(gridPosition.x + (float)(new RNG(RDI.seed + hash).NextDouble() * f_cellOffset),
                                   gridPosition.y + (float)(new RNG(RDI.seed + hash + 1).NextDouble() * f_cellOffset));
        }

        /// <summary>
        /// Waits for every started pregeneration thread to end before clearing the cache, so no
        /// worker writes into it afterward.
        /// </summary>
        public void Cleanup()
        {
            if (TIList != null)
                for (int i = 0; i < TIList.Count; i++)
                    TIList[i].WaitForEnd();

            cachedHubCells.Clear();
        }

        /// <summary>
        /// Lets the loader replace the rules first, then reseeds the current terrain and biome
        /// generators with this world's seed. A generator that is absent is skipped.
        /// </summary>
        public void LoadRWGMixer()
        {
            dataLoader.LoadRWGMixer(RDI);

            if (RWGRules.Instance != null)
            {
                if (RWGRules.Instance.CurrentTerrainGenerator != null)
                    RWGRules.Instance.CurrentTerrainGenerator.SetSeed(RDI.seed);

                if (RWGRules.Instance.CurrentBiomeGenerator != null)
                    RWGRules.Instance.CurrentBiomeGenerator.SetSeed(RDI.seed);
            }
        }

        public void SaveRWGMixer()
        {
            dataLoader.SaveRWGMixer(RDI);
        }

        public bool HubCellExists(Vector2i gridPosition)
        {
            return dataLoader.HubCellExists(gridPosition, RDI);
        }

        /// <summary>
        /// Looks in memory first, then in storage, and only then creates the cell with pregenCall
        /// false; cells from storage or creation are added to the cache.
        /// </summary>
        public HubCell LoadHubCell(Vector2i gridPosition)
        {
            if (IsHubCellCached(gridPosition))
                return GetCachedHubCellData(gridPosition);

            if (HubCellExists(gridPosition))
                return StoreCachedHubCell(dataLoader.LoadHubCell(gridPosition, RDI));
            else
                return StoreCachedHubCell(dataLoader.CreateHubCell(gridPosition, RDI, false));
        }

        public void SaveHubCell(Vector2i gridPosition, HubCell hubCell)
        {
            dataLoader.SaveHubCell(gridPosition, hubCell, RDI);
        }

        /// <summary>
        /// Keeps the first cell stored for a position and ignores later ones, but always returns
        /// the argument, so two threads creating the same position can get different instances.
        /// IsHubCellCached takes the same lock again, which C# allows on the same thread.
        /// </summary>
        private HubCell StoreCachedHubCell(HubCell _hubCell)
        {
            lock (cachedHubCells)
            {
                if (!IsHubCellCached(_hubCell.GridPos))
                {
                    cachedHubCells[_hubCell.GridPos] = _hubCell;
                }
            }

            return _hubCell;
        }

        private bool IsHubCellCached(Vector2i _gridpos)
        {
            lock (cachedHubCells)
            {
                return cachedHubCells.ContainsKey(_gridpos);
            }
        }

        /// <summary>
        /// Throws if the position is not cached; LoadHubCell checks IsHubCellCached first.
        /// </summary>
        private HubCell GetCachedHubCellData(Vector2i _gridpos)
        {
            lock (cachedHubCells)
            {
                return cachedHubCells[_gridpos];
            }
        }
    }
}
