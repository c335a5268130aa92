/*
 * Reads weather.xml: the smells that buffs and items give off,
 *   <weather_survival> <smells> <smell name="smellFood" range="20" strength="1" belt_range="10"
 *     belt_strength="0.5"/> </smells> </weather_survival>
 * Items (read before) get the smell their Smell property names.
 */
using System;
using System.Xml;

public class WeatherSurvivalParametersFromXml
{
	public static bool Load(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <weather_survival> found!");
			}
			foreach (XmlNode node in root.GetElementsByTagName("smell"))
			{
				XmlElement smell = (XmlElement)node;
				AIDirectorData.AddSmell(new AIDirectorData.Smell(smell.GetAttribute("name"), Utils.ParseFloat(smell.GetAttribute("range")), Utils.ParseFloat(smell.GetAttribute("strength")), Utils.ParseFloat(smell.GetAttribute("belt_range")), Utils.ParseFloat(smell.GetAttribute("belt_strength"))));
			}
			foreach (ItemClass itemClass in ItemClass.list)
			{
				string name = (itemClass != null) ? itemClass.Properties.Values["Smell"] : null;
				if (name != null && !AIDirectorData.FindSmell(name, out itemClass.Smell))
				{
					throw new Exception("Item " + itemClass.Name + " gives off the unknown smell " + name);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for weather: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
