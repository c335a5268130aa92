// Stands in for the engine (UnityEngine): asset bundles; a missing bundle file loads as null, an existing one holds no loadable asset.
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{

		public Object LoadAsset(string _name)
		{
			return null;
		}

		public AssetBundleRequest LoadAssetAsync(string _name)
		{
			return new AssetBundleRequest { asset = LoadAsset(_name) };
		}
	}
}
