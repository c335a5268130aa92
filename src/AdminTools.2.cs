using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public partial class AdminTools
{
	/// <summary>
	/// Reads admins, command permissions, whitelist and ban list from the file (as Save writes it);
	/// without a file the lists start empty and a file is written.
	/// </summary>
	private void Load()
	{
		lock (this)
		{
			XmlDocument doc = null;
			if (File.Exists(GetXMLPath()))
			{
				try
				{
					doc = new XmlDocument();
					doc.Load(GetXMLPath());
				}
				catch (Exception e)
				{
					// A file being edited is read again on its next change; what was read stays.
					Log.Error("Failed loading " + GetXMLPath() + ": " + e.Message);
					if (adminList != null)
					{
						return;
					}
					doc = null;
				}
			}
			adminList = new Dictionary<String, AdminToolsClientInfo>();
			whiteList = new Dictionary<String, AdminToolsClientInfo>();
			banList = new Dictionary<String, AdminToolsClientInfo>();
			// Command names are matched in any case, as the console matches them.
			commands = new Dictionary<String, AdminToolsCommandPermissions>(StringComparer.OrdinalIgnoreCase);
			if (doc == null)
			{
				if (!File.Exists(GetXMLPath()))
				{
					Save();
				}
				return;
			}
			foreach (XmlElement element in doc.SelectNodes("/adminTools/admins/admin"))
			{
				int level;
				if (int.TryParse(element.GetAttribute("permission_level"), out level))
				{
					AddAdmin(element.GetAttribute("steamID"), level, false);
				}
			}
			foreach (XmlElement element in doc.SelectNodes("/adminTools/command_permissions/command_permission"))
			{
				int level;
				if (int.TryParse(element.GetAttribute("permission_level"), out level))
				{
					AddCommandPermission(element.GetAttribute("command"), level, false);
				}
			}
			foreach (XmlElement element in doc.SelectNodes("/adminTools/whitelist/whitelist"))
			{
				AddWhitelist(element.GetAttribute("steamID"), false);
			}
			foreach (XmlElement element in doc.SelectNodes("/adminTools/blacklist/blacklist"))
			{
				DateTime unbanDate;
				if (DateTime.TryParse(element.GetAttribute("unbandate"), Utils.StandardCulture, System.Globalization.DateTimeStyles.None, out unbanDate))
				{
					banList[element.GetAttribute("steamID")] = new AdminToolsClientInfo(element.GetAttribute("steamID"), unbanDate, element.GetAttribute("reason"));
				}
			}
		}
	}
}
