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
			// The lists are read whole, then put in place together: a reload while the server runs
			// never shows half a list.
			Dictionary<String, AdminToolsClientInfo> admins = new Dictionary<String, AdminToolsClientInfo>();
			Dictionary<String, AdminToolsClientInfo> whitelisted = new Dictionary<String, AdminToolsClientInfo>();
			Dictionary<String, AdminToolsClientInfo> banned = new Dictionary<String, AdminToolsClientInfo>();
			// Command names are matched in any case, as the console matches them.
			Dictionary<String, AdminToolsCommandPermissions> permissions = new Dictionary<String, AdminToolsCommandPermissions>(StringComparer.OrdinalIgnoreCase);
			if (doc != null)
			{
				int level;
				foreach (XmlElement element in doc.SelectNodes("/adminTools/admins/admin"))
				{
					if (int.TryParse(element.GetAttribute("permission_level"), out level))
					{
						admins[element.GetAttribute("steamID")] = new AdminToolsClientInfo(element.GetAttribute("steamID"), level);
					}
				}
				foreach (XmlElement element in doc.SelectNodes("/adminTools/command_permissions/command_permission"))
				{
					if (int.TryParse(element.GetAttribute("permission_level"), out level))
					{
						permissions[element.GetAttribute("command")] = new AdminToolsCommandPermissions(element.GetAttribute("command"), level);
					}
				}
				foreach (XmlElement element in doc.SelectNodes("/adminTools/whitelist/whitelist"))
				{
					whitelisted[element.GetAttribute("steamID")] = new AdminToolsClientInfo(element.GetAttribute("steamID"), 0);
				}
				foreach (XmlElement element in doc.SelectNodes("/adminTools/blacklist/blacklist"))
				{
					DateTime unbanDate;
					if (DateTime.TryParse(element.GetAttribute("unbandate"), Utils.StandardCulture, System.Globalization.DateTimeStyles.None, out unbanDate))
					{
						banned[element.GetAttribute("steamID")] = new AdminToolsClientInfo(element.GetAttribute("steamID"), unbanDate, element.GetAttribute("reason"));
					}
				}
			}
			adminList = admins;
			whiteList = whitelisted;
			banList = banned;
			commands = permissions;
			if (doc == null && !File.Exists(GetXMLPath()))
			{
				Save();
			}
		}
	}
}
