/*
 * Keeps a static Id-to-NPCInfo registry: InitStatic creates it, Init registers an instance,
 * Cleanup drops it.
 */
using System.Collections.Generic;

public class NPCInfo
{
    public static Dictionary<string, NPCInfo> npcInfoList;

    public string Id;
    public string Name;

    public string Faction;

    public int TraderID = -1;

    public static void InitStatic()
    {
        npcInfoList = new Dictionary<string, NPCInfo>();
    }

    public void Init()
    {
        // A repeated Id replaces the earlier entry.
        npcInfoList[Id] = this;
    }

    public static void Cleanup()
    {
        npcInfoList = null;
    }
}
