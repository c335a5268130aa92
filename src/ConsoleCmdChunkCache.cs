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
        int num = 1;
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        object syncRoot = GameManager.Instance.World.ChunkClusters[0].GetSyncRoot();
        Monitor.Enter(syncRoot);
        try
        {
            foreach (Chunk chunk in GameManager.Instance.World.ChunkClusters[0].GetChunkArray())
            {
                int usedMem = chunk.GetUsedMem();
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
                {
                    string.Empty,
                    num++,
                    ": chunk ",
                    chunk.X,
                    ",",
                    chunk.Z,
                    ": ",
                    usedMem / 1024,
                    " KB; ",
                    (!chunk.IsDisplayed) ? string.Empty : "displayed"
                }));
                num2 += ((!chunk.IsDisplayed) ? 0 : 1);
                num3 += usedMem;
                num4 += chunk.MeshLayerCount;
            }
        }
        finally
        {
            Monitor.Exit(syncRoot);
        }
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Chunks in cache: " + GameManager.Instance.World.ChunkClusters[0].Count());
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Total memory: " + num3 / 1048576 + " MiB");
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Displayed: " + num2);
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Layer count: " + num4);
    }

    public override string GetDescription()
    {
        return "Show information about chunks in the chunk cache";
    }
}
