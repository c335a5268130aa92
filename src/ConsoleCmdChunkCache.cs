/*
 * Prints a report on each chunk in the first chunk cluster, followed by totals. Each chunk line
 * shows a running number from 1, the X and Z position, used memory in KB, and whether the chunk is
 * displayed. The totals give cache size, total memory in MiB, the displayed count and the summed
 * mesh layer count.
 */
using System.Collections.Generic;
using System.Threading;

public class ConsoleCmdChunkCache : ConsoleCmdAbstract
{
    public override bool IsExecuteOnClient
    {
        get
        {
            return true;
        }
    }

    public override string[] GetCommands()
    {
        return new string[]
        {
            "cc",
            "chunkcache"
        };
    }

    public override int DefaultPermissionLevel
    {
        get
        {
            return 1000;
        }
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        int chunkNumber = 1;
        int displayedCount = 0;
        int totalMem = 0;
        int layerCount = 0;
        // Monitor.Enter holds the cluster's sync root for the whole walk over the chunk array. The
        // finally block releases it even if output or a chunk call throws.
        object syncRoot = GameManager.Instance.World.ChunkClusters[0].GetSyncRoot();
        Monitor.Enter(syncRoot);
        try
        {
            foreach (Chunk chunk in GameManager.Instance.World.ChunkClusters[0].GetChunkArray())
            {
                // Sizes use integer division. For example, 2,621,440 bytes print as 2560 KB, and a
                // 5,000,000-byte total prints as 4 MiB because the fraction is dropped.
                int usedMem = chunk.GetUsedMem();
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
                {
                    string.Empty,
                    chunkNumber++,
                    ": chunk ",
                    chunk.X,
                    ",",
                    chunk.Z,
                    ": ",
                    usedMem / 1024,
                    " KB; ",
                    (!chunk.IsDisplayed) ? string.Empty : "displayed"
                }));
                displayedCount += ((!chunk.IsDisplayed) ? 0 : 1);
                totalMem += usedMem;
                layerCount += chunk.MeshLayerCount;
            }
        }
        finally
        {
            Monitor.Exit(syncRoot);
        }
        // The cache count is read after the lock has been released.
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Chunks in cache: " + GameManager.Instance.World.ChunkClusters[0].Count());
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Total memory: " + totalMem / 1048576 + " MiB");
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Displayed: " + displayedCount);
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Layer count: " + layerCount);
    }

    public override string GetDescription()
    {
        return "Show information about chunks in the chunk cache";
    }
}
