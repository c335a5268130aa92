/*
 * Loads quest definitions from XML; parsing exceptions are caught, logged, and turned into a false
 * result. Actions, objectives and rewards are built by reflection: the type attribute becomes a
 * class name, that class is instantiated and added to the quest, and then id, value and other
 * optional attributes are copied onto it.
 */
using System;
using System.Linq;

using System.Xml;

public partial class QuestsFromXml
{
    public static bool CreateQuests(XmlFile xmlFile)
    {
        try
        {
            // The registry is emptied before parsing, so a reload replaces the earlier quests
            // instead of adding to them.
            QuestClass.s_Quests.Clear();
            XmlElement documentElement = xmlFile.XmlDoc.DocumentElement;
            if (documentElement.ChildNodes.Count < 1)
            {
                throw new Exception("No element <quests> found!");
            }
            QuestsFromXml.ParseQuests(documentElement);
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load XML for quests: XML " + xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error("The XML loading will continue, but the quests will not work as you expected.");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }

    private static void ParseAction(QuestClass _quest, XmlElement _elemAction)
    {
        if (!_elemAction.HasAttribute("type"))
        {
            throw new Exception("Quest action has no type");
        }
        BaseQuestAction baseQuestAction = null;
        // A type "Foo" becomes "Quests.QuestActionFoo".
        string typeName = string.Format("Quests.QuestAction{0}", _elemAction.GetAttribute("type"));
        try
        {
            // An unknown name makes Type.GetType return null, and CreateInstance then throws. That
            // throw, or a failed cast, is replaced by this message, and the original exception
            // text is dropped.
            Type type = Type.GetType(typeName);
            baseQuestAction = (BaseQuestAction)Activator.CreateInstance(type);
            _quest.AddAction(baseQuestAction);
        }
        catch (Exception)
        {
            throw new Exception("Could not find quest action with type '" + typeName + "'!");
        }
        if (_elemAction.HasAttribute("id"))
        {
            baseQuestAction.ID = _elemAction.GetAttribute("id");
        }
        if (_elemAction.HasAttribute("value"))
        {
            baseQuestAction.Value = _elemAction.GetAttribute("value");
        }
    }

    private static void ParseObjective(QuestClass _quest, XmlElement _elemObjective)
    {
        if (!_elemObjective.HasAttribute("type"))
        {
            throw new Exception("Quest objective has no type");
        }
        BaseObjective baseObjective = null;
        // Unlike actions and rewards, objective names have no "Quests." namespace prefix.
        string typeName = string.Format("Objective{0}", _elemObjective.GetAttribute("type"));
        try
        {
            Type type = Type.GetType(typeName);
            baseObjective = (BaseObjective)Activator.CreateInstance(type);
            BaseObjective item = _quest.AddObjective(baseObjective);
        }
        catch (Exception)
        {
            throw new Exception("Could not find quest objective with type '" + typeName + "'!");
        }
        if (_elemObjective.HasAttribute("id"))
        {
            baseObjective.ID = _elemObjective.GetAttribute("id");
        }
        if (_elemObjective.HasAttribute("value"))
        {
            baseObjective.Value = _elemObjective.GetAttribute("value");
        }
        if (_elemObjective.HasAttribute("optional"))
        {
            // Convert.ToBoolean accepts "true" or "false" in any case and throws on other text.
            baseObjective.Optional = Convert.ToBoolean(_elemObjective.GetAttribute("optional"));
        }
    }

    private static void ParseReward(QuestClass _quest, XmlElement _elemReward)
    {
        if (!_elemReward.HasAttribute("type"))
        {
            throw new Exception("Quest reward has no type");
        }
        BaseReward baseReward = null;
        string typeName = string.Format("Reward{0}", _elemReward.GetAttribute("type"));
        try
        {
            Type type = Type.GetType(typeName);
            baseReward = (BaseReward)Activator.CreateInstance(type);
            BaseReward item = _quest.AddReward(baseReward);
        }
        catch (Exception)
        {
            throw new Exception("Could not find quest reward with type '" + typeName + "'!");
        }
        if (_elemReward.HasAttribute("id"))
        {
            baseReward.ID = _elemReward.GetAttribute("id");
        }
        if (_elemReward.HasAttribute("value"))
        {
            baseReward.Value = _elemReward.GetAttribute("value");
        }
        if (_elemReward.HasAttribute("hidden"))
        {
            baseReward.HiddenReward = Convert.ToBoolean(_elemReward.GetAttribute("hidden"));
        }
        if (_elemReward.HasAttribute("recv"))
        {
            string receive = _elemReward.GetAttribute("recv");
            // Any recv value other than start, end or comp leaves ReceiveStage unchanged.
            switch (receive)
            {
                case "start":
                    baseReward.ReceiveStage = BaseReward.ReceiveStages.QuestStart;
                    break;
                case "end":
                    baseReward.ReceiveStage = BaseReward.ReceiveStages.QuestCompletion;
                    break;
                case "comp":
                    baseReward.ReceiveStage = BaseReward.ReceiveStages.AfterCompleteNotification;
                    break;
            }
        }
        if (_elemReward.HasAttribute("optional"))
        {
            baseReward.Optional = Convert.ToBoolean(_elemReward.GetAttribute("optional"));
        }
        // Called last, after every attribute has been applied to the reward.
        baseReward.SetupGlobalRewardSettings();
    }
}
