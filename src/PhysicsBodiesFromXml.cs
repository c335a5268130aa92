/*
 * Writes every layout in PhysicsBodyLayout.BodyLayouts under a physicsbodies root, passing 1 to
 * each layout's Write. File.CreateText overwrites any existing file, and the using block closes
 * it.
 */
using System.IO;

public class PhysicsBodiesFromXml
{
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
