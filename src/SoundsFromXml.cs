/*
 * Loads sound definitions from a parsed XML document: a root with no child nodes is rejected, the
 * audio manager is reset, then the tree is walked. Any failure is logged and returns false.
 */
using System;
using UnityEngine;

public partial class SoundsFromXml
{
	public static bool CreateSounds(XmlFile xmlFile)
	{
		try
		{
			var element = xmlFile.XmlDoc.DocumentElement;
			if (element.ChildNodes.Count < 1)
			{
				throw new Exception("No root node <sounds> found!");
			}

			Audio.Manager.Reset();

			ParseNode(null, element);
		}
		catch (Exception e)
		{
			Log.Error("Failed loading sounds file XML ({0}): {1}", xmlFile.Filename, e.Message);
			Log.Error("sounds.xml failed loading - our modding guide is online at http://modding.example/forums/showthread.php?22675");
			Log.Error(e.StackTrace);
			return false;
		}

		return true;
	}
}
