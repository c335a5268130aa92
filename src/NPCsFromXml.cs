/*
 * Loads NPC entries from XML into the static NPCInfo.npcInfoList. Each entry needs a name that
 * becomes its id, and faction and trader id are optional. Any exception is logged, and the loader
 * returns false instead of passing the exception on.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

using System.Xml;

public partial class NPCsFromXml
{
    public static bool LoadNPCInfo(XmlFile xmlFile)
    {
        try
        {
            XmlElement documentElement = xmlFile.XmlDoc.DocumentElement;
            if (documentElement.ChildNodes.Count < 1)
            {
                throw new Exception("No element <npcs> found!");
            }
            NPCsFromXml.ProcessNPCInfo(documentElement);
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load NPCs: XML " + xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error("The XML loading will continue, but the progression will not work as you expected.");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }

    private static void ParseNPCInfo(XmlElement _elemNPC)
    {
        if (!_elemNPC.HasAttribute("name"))
        {
            throw new Exception("NPCInfo has no _name");
        }
        string npcName = _elemNPC.GetAttribute("name");
        // A repeated name throws instead of replacing the first entry, and that exception ends
        // this file's load.
        if (NPCInfo.npcInfoList.ContainsKey(npcName))
        {
            throw new Exception("The named NPCInfo has already been created: " + npcName);
        }
        NPCInfo npcInfo = new NPCInfo();
        npcInfo.Id =npcName;
        // The entry is registered before its optional attributes are read.
        NPCInfo.npcInfoList.Add(npcName, npcInfo);
        if (_elemNPC.HasAttribute("faction"))
        {
            npcInfo.Faction =_elemNPC.GetAttribute("faction");
        }
        if (_elemNPC.HasAttribute("traderid"))
        {
            int result = 0;
            // A traderid that is not an integer is skipped silently, and TraderID is not assigned
            // here.
            if (int.TryParse(_elemNPC.GetAttribute("traderid"), out result))
            {
                npcInfo.TraderID =result;
            }
        }
    }
}
