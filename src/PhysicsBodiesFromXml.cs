/*
 * Writes every layout in PhysicsBodyLayout.BodyLayouts under a physicsbodies root, passing 1 to
 * each layout's Write. File.CreateText overwrites any existing file, and the using block closes
 * it.
 */
using System;
using System.IO;
using System.Xml;

public class PhysicsBodiesFromXml
{
    /// <summary>
    /// Reads physics_bodies.xml: <physicsbodies> <body name=".."> <collider .../> </body> </physicsbodies>.
    /// </summary>
    public static bool Load(XmlFile _xmlFile)
    {
        try
        {
            foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "body")
                {
                    PhysicsBodyLayout.BodyLayouts.Add(PhysicsBodyLayout.Read((XmlElement)node));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load XML for physics bodies: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }

    public static void Save(string path)
    {
        using (StreamWriter streamWriter = File.CreateText(path))
        {
            streamWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            streamWriter.WriteLine("<physicsbodies>");
            foreach (PhysicsBodyLayout layout in PhysicsBodyLayout.BodyLayouts)
            {
                layout.Write(streamWriter, 1);
            }
            streamWriter.WriteLine("</physicsbodies>");
        }
    }
}
