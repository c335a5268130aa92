/*
 * Assets of named bundles, read as resources from the bundle's folder.
 */
using UnityEngine;

public class AssetBundleManager
{
	public static AssetBundleManager Instance = new AssetBundleManager();

	public Object GetObject(string _bundle, string _path)
	{
		return Resources.Load(_bundle + "/" + Utils.RemoveFileExtension(_path));
	}
}
