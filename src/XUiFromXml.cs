/*
 * Reads an XML file and sends it by its root element name to the parser for controls, windows,
 * styles or resolutions. Nothing runs on a dedicated server or outside play mode. Window nodes,
 * controller nodes and styles collect in static dictionaries that persist between calls. Style
 * groups add themselves to the styles dictionary from their constructor. A "controls" load
 * initializes the UI, parses, late-initializes, and then clears all three dictionaries and stops
 * the shared stopwatch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using UnityEngine;

public partial class XUiFromXml
{
    private static Dictionary<String, XmlNode> windowNodes = new Dictionary<String, XmlNode>();
    private static Dictionary<String, XmlNode> controllerNodes = new Dictionary<String, XmlNode>();
    /// <summary>
    /// Keyed by "type@name", or by type or name alone when the other is empty; filled only by the
    /// StyleData constructor.
    /// </summary>
    private static Dictionary<String, StyleData> styles = new Dictionary<String, StyleData>();

    public struct StyleData
    {
        public String Name;
        public String Type;
        public Dictionary<String, StyleEntryData> StyleEntries;

        /// <summary>
        /// Builds the registry key from type and name. For example, type "label" and name "big"
        /// give "label@big", and type "label" with an empty name gives "label".
        /// </summary>
        public StyleData(String _name, String _type)
        {
            this.Type = _type;
            this.Name = _name;
            this.StyleEntries = new Dictionary<String, StyleEntryData>();

            string name = String.Empty;

            if (this.Type != String.Empty && this.Name != String.Empty)
                name = this.Type + "@" + this.Name;
            else if (this.Type != String.Empty && this.Name == String.Empty)
                name = this.Type;
            else if (this.Type == String.Empty && this.Name != String.Empty)
                name = this.Name;
            else
                Log.Warning("[StyleLoad]: Not being able to find a viable name for this style group so taking a best guess");

            // The struct is copied into the dictionary by value, but StyleEntries is a reference,
            // so entries added later are still seen through the stored copy. Dictionary.Add throws
            // if another group already produced the same key.
            XUiFromXml.styles.Add(name, this);
        }
    }

    public struct StyleEntryData
    {
        public String Name;
        private String value;

        public StyleEntryData(String _name, String _value)
        {
            this.Name = _name;
            this.value = _value;
        }

        public String Value
        {
            get
            {
                // A value without '#' is returned unchanged.
                string result = this.value;

                // Resolve future references if the value is likely to be referencing an other style
                if (this.value.Contains("#"))
                {
                    // Every '#' and '%' is removed to form the lookup name, so "#click%" looks up
                    // "click". The lookup reads the entry's own Value, so a chained reference
                    // resolves as well.
                    string entry = this.value.Replace("#", string.Empty).Replace("%", string.Empty);

                    // The indexer throws KeyNotFoundException if no group was registered under
                    // "@sounds".
                    StyleData styleData = XUiFromXml.styles["@sounds"];

                    if (styleData.StyleEntries.ContainsKey(entry))
                    {
                        result = styleData.StyleEntries[entry].Value;
                        this.value = result;
                    }
                }

                return result;
            }
        }
    }

    public static void Load(XmlFile _xmlFile)
    {
        if (GameManager.IsDedicatedServer || !Application.isPlaying)
            return;

        // Initialize our static stopwatch so it isn't created multiple times
        if (XUi.Stopwatch == null)
        {
            XUi.Stopwatch = new MicroStopwatch();
        }
        // The stopwatch restarts only when it is stopped, so it keeps running through windows and
        // styles loads until the controls load stops it.
        if (!XUi.Stopwatch.IsRunning)
        {
            XUi.Stopwatch.Reset();
            XUi.Stopwatch.Start();
        }
        XmlElement documentElement = _xmlFile.XmlDoc.DocumentElement;

        // Check if we got something we can work with
        if (documentElement.ChildNodes.Count == 0)
        {
            throw new Exception("No element <configs> found!");
        }

        // Save the name of the root element siince we use that as our key we parse it
        string rootName = documentElement.Name;

        // A root name not listed here is silently ignored.
        switch (rootName)
        {
            case "controls":
                XUi.Initialize();
                XUiFromXml.ParseControls(_xmlFile);
                XUi.LateInitialize();
                XUiFromXml.windowNodes.Clear();
                XUiFromXml.controllerNodes.Clear();
                XUiFromXml.styles.Clear();

                // Check the amount of time this took to execute and output it
                XUi.Stopwatch.Stop();
                Log.Out("XUI init from XML took {0} ms", XUi.Stopwatch.ElapsedMilliseconds);
                break;
            case "windows":
                XUiFromXml.ParseWindows(_xmlFile);
                break;
            case "styles":
                XUiFromXml.ParseStyles(_xmlFile);
                break;
            case "resolutions":
                XUiFromXml.ParseResolutions(_xmlFile);
                break;
        }
    }

    private static XUiView ProcessView(XmlNode node, XUiWindowGroup _windowGroup, XUiController _parentController = null, string _id = "")
    {
        return XUiFromXml.CreateViewWithController(node, _parentController, _windowGroup, _id);
    }

    /// <summary>
    /// Attaches a controller to the view, links it under the parent controller, and then applies
    /// the view defaults.
    /// </summary>
    private static void ProcessController(XmlNode node, XUiView _view, XUiController _parentController)
    {
        XmlElement xmlElement = (XmlElement)node;
        if (xmlElement.HasAttribute("controller"))
        {
            string controllerName = xmlElement.GetAttribute("controller");

            if (!controllerName.StartsWith("XUiC_"))
            {
                // A name without the prefix gets it, so "Backpack" becomes "XUiC_Backpack".
                controllerName = string.Format("XUiC_{0}", controllerName);
            }

            // Type.GetType with a bare name searches only the calling assembly and mscorlib; when
            // no type is found, the code falls back to a plain XUiController without any warning.
            Type type = Type.GetType(controllerName);

            if (type != null)
            {
                _view.Controller = (XUiController)Activator.CreateInstance(type);
            }
            else
            {
                _view.Controller = new XUiController();

            }

        }
        else
        {
            _view.Controller = new XUiController();
        }

        if (_parentController != null)
        {
            _view.Controller.Parent = _parentController;
            _parentController.AddChild(_view.Controller);
        }

        // Runs after the controller is assigned and linked, so SetDefaults sees the final
        // controller.
        _view.SetDefaults(_parentController);
    }
}
