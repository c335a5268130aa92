/*
 * Holds cloud, sun and moon names; LoadSkybox returns false on every path, logging the XML file
 * name if an exception occurs.
 */
using System;
using UnityEngine;

public class TexturesSkybox
{
	public string clouds;
	public string sun;
	public string moon;

	public bool LoadSkybox(XmlFile _xmlFile)
	{
		bool bLoaded = false;

		try
		{

		}
		catch (Exception e)
		{
			Log.Error("Loading server xml " + _xmlFile.Filename + " failed: " + e.Message +"\n");
			Log.Error("skybox");
			return false;
		}

		return bLoaded;
	}


}
