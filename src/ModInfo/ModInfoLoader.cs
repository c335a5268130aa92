/*
 * Parses a mod's info file text into one ModInfo for each ModInfo element anywhere in the
 * document. XML that does not parse is rethrown, or yields an empty list with an optional warning
 * naming the file.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ModInfo
{
	/// <summary>
	/// Reads ModInfo.xml: every &lt;ModInfo&gt; element with its &lt;Name value="..."/&gt; and
	/// &lt;Version value="..."/&gt;.
	/// </summary>
	public static class ModInfoLoader
	{
		// Malformed XML gives no entries (logged with _logWarnings), or throws with _throwOnError.
		public static List<ModInfo> ParseXml(string _fileName, string _content, bool _logWarnings, bool _throwOnError)
		{
			List<ModInfo> result = new List<ModInfo>();
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(_content);
			}
			catch (XmlException e)
			{
				if (_throwOnError)
				{
					throw;
				}
				if (_logWarnings)
				{
					Log.Warning("Could not parse " + _fileName + ": " + e.Message);
				}
				return result;
			}
			foreach (XmlElement element in doc.GetElementsByTagName("ModInfo"))
			{
				ModInfo info = new ModInfo();
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child == null)
					{
						continue;
					}
					// A missing value attribute gives an empty string. Elements with other names
					// are ignored, and a repeated Name or Version keeps the last one.
					ModInfo.Entry entry = new ModInfo.Entry { Value = child.GetAttribute("value") };
					if (child.Name == "Name")
					{
						info.Name = entry;
					}
					else if (child.Name == "Version")
					{
						info.Version = entry;
					}
				}
				// Name is never left null, so callers can read its Value; a missing Version stays
				// null.
				if (info.Name == null)
				{
					info.Name = new ModInfo.Entry { Value = string.Empty };
				}
				result.Add(info);
			}
			return result;
		}
	}
}
