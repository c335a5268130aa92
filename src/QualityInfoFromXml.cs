using System;
using System.Xml;
using UnityEngine;




/// <summary>
/// A Unity component with no members or behaviour.
/// </summary>
public class QualityInfoFromXml : MonoBehaviour
{
    /// <summary>
    /// Reads qualityinfo.xml: <qualityinfo> <quality level="0" color="r,g,b" name="qualityFaulty"/> </qualityinfo>,
    /// each tier starting at its level.
    /// </summary>
    public static bool CreateQualityInfo(XmlFile _xmlFile)
    {
        try
        {
            QualityInfo.Cleanup();
            foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "quality")
                {
                    XmlElement element = (XmlElement)node;
                    QualityInfo.Add(int.Parse(element.GetAttribute("level")), Utils.ParseColor32(element.GetAttribute("color")), element.GetAttribute("name"));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load XML for quality info: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }
}
