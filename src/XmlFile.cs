/*
 * Parses XML into XmlDoc from raw bytes, a Unity TextAsset, a named file under the game's
 * Data/Config folder, or a file in a given directory. Every constructor ends in Init, which
 * decodes the bytes as UTF-8 and parses them, logging instead of throwing on failure. File reads
 * go through Get, which takes the first listed .xml file when no name is given.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class XmlFile
{
    public string Directory;
    public string Filename;

    public XmlDocument XmlDoc;

    public XmlFile(string _name)
    {
        byte[] data = ToBytes(_name);
        Init(data);
    }

    public XmlFile(TextAsset _ta)
    {
        Init(_ta.bytes);
    }

    public XmlFile(byte[] _data)
    {
        Init(_data);
        }

    public XmlFile(string _directory, string _file)
    {
        Directory = _directory;
        // Adds a missing .xml suffix, checked case-insensitively: "items" becomes "items.xml",
        // "A.XML" stays; null is kept so Get picks a file.
        Filename = _file != null && !_file.ToLower().EndsWith(".xml") ? _file + ".xml" : _file;

        byte[] data = Get(_directory, Filename);
        Init(data);
        }


    public static byte[] ToBytes(string _name)
    {
        return Get(Utils.GetGameDir("Data/Config"), _name + ".xml");
    }


    //Stream Data
    private void Init(byte[] _data)
    {
        try
        {
            this.XmlDoc = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched.
            XmlDoc.XmlResolver = null;
            string xml = System.Text.Encoding.UTF8.GetString(_data).TrimStart('\uFEFF');
            XmlDoc.LoadXml(xml);
        }
        catch (Exception e)
        {
            // Null input bytes also end here, because GetString throws on null.
            Log.Error("Error in Init " + e.Message + "\n");
        }
    }

    // Primary file access for the XML class
    private static byte[] Get(string _dir, string _file)
    {
        // if we didn't pass a filename, give us the first file in the directory
        if (_file == null)
        {
            // get a list of xml files in the directory
            object[] files = Utils.GetDirectory(_dir, "xml");

            // No files, fail out
            if (files.Length == 0)
                return null;

            // Use first file
            if (Constants.IsWebPlayer)
                _file = ((UnityEngine.Object) files[0]).name;
            else
                _file = ((FileInfo) files[0]).Name;
        }

        return File.ReadAllBytes(_dir + "/" + _file);
        }
    }
