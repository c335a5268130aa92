/*
 * Holds a static map from block id to XML element, plus an overload that forwards to CreateBlocks
 * with false.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public partial class BlocksFromXml
{
    public static Dictionary<int, XmlElement> BlockIdToXmlElement;
    public BlocksFromXml()
    {
    }

    public static bool CreateBlocks(XmlFile _xmlFile)
    {
        return BlocksFromXml.CreateBlocks(_xmlFile, false);
    }
}
