/*
 * Turns one spawn element into a spawn entry on a game stage. It requires an entity group and a
 * count. Defaults are interval 8, min_scaled 0 and days 0 when those attributes are missing, and
 * the days value is passed as maxAliveTime.
 */
using System;

using System.Xml;

public class GameStagesFromXml
{
    /// <summary>
    /// Reads GameStage.xml: <gamestages> <spawner name=".."> <gamestage stage="1">
    /// <spawn entitygroup=".." count="5" interval="8" min_scaled="0" days="0"/> </gamestage>
    /// </spawner> </gamestages>.
    /// </summary>
    public static bool Load(XmlFile _xmlFile)
    {
        try
        {
            GameStageDefinition.Clear();
            foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element || node.Name != "spawner")
                {
                    continue;
                }
                GameStageDefinition definition = new GameStageDefinition(((XmlElement)node).GetAttribute("name"));
                foreach (XmlNode stageNode in node.ChildNodes)
                {
                    if (stageNode.NodeType != XmlNodeType.Element || stageNode.Name != "gamestage")
                    {
                        continue;
                    }
                    GameStageDefinition.Stage stage = new GameStageDefinition.Stage(int.Parse(((XmlElement)stageNode).GetAttribute("stage")));
                    foreach (XmlNode spawnNode in stageNode.ChildNodes)
                    {
                        if (spawnNode.NodeType == XmlNodeType.Element && spawnNode.Name == "spawn")
                        {
                            GameStagesFromXml.ParseSpawn(stage, (XmlElement)spawnNode);
                        }
                    }
                    definition.AddStage(stage);
                }
                GameStageDefinition.AddGameStage(definition);
            }
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load XML for game stages: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }

    private static void ParseSpawn(GameStageDefinition.Stage _stage, XmlElement _elemSpawn)
    {
        string attribute;
        // GetAttribute returns an empty string for a missing attribute, so a missing group and an
        // empty group both take the exception branch.
        if (!string.IsNullOrEmpty(attribute = _elemSpawn.GetAttribute("entitygroup")))
        {
            // count is required; when it is missing, GetAttribute returns an empty string and
            // int.Parse throws.
            int count = int.Parse(_elemSpawn.GetAttribute("count"));
            int interval = 8;
            if (_elemSpawn.HasAttribute("interval"))
            {
                interval = int.Parse(_elemSpawn.GetAttribute("interval"));
            }
            float minScaled = 0f;
            if (_elemSpawn.HasAttribute("min_scaled"))
            {
                minScaled = Utils.ParseFloat(_elemSpawn.GetAttribute("min_scaled"));
            }
            ulong maxAliveTime = 0uL;
            if (_elemSpawn.HasAttribute("days"))
            {
                maxAliveTime = ulong.Parse(_elemSpawn.GetAttribute("days"));
            }
            _stage.AddSpawn(new GameStageDefinition.Spawn(attribute, count, interval, minScaled, maxAliveTime));
        }
        else
        {
            throw new Exception("At least one spawn has no entity group specified!");
        }
    }
}
