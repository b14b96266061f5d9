using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads an asset by its path, such as "Textures_Game/bg_a01": from the downloaded asset bundles
/// (by the path's last part) while LoadFromAssetBundle is on, else from Resources.
/// </summary>
public static class AssetLoader
{
	public static bool LoadFromAssetBundle = true;

	static Dictionary<string, Object> cached = new Dictionary<string, Object>();

	/// <summary>
	/// With cache true the asset is kept, and later loads of that path and type return it.
	/// </summary>
	public static T LoadAsset<T>(string path, bool cache = false) where T : Object
	{
		return LoadAsset(path, typeof(T), cache) as T;
	}

	public static Object LoadAsset(string path, bool cache = false)
	{
		return LoadAsset(path, typeof(Object), cache);
	}

	static Object LoadAsset(string path, System.Type type, bool cache)
	{
		string key = type.FullName + ":" + path;
		Object asset;
		if (cached.TryGetValue(key, out asset) && asset != null)
		{
			return asset;
		}
		asset = null;
		if (LoadFromAssetBundle)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			foreach (AssetBundle bundle in AssetBundleManager.LoadedBundles)
			{
				if (bundle != null && bundle.Contains(name))
				{
					asset = bundle.Load(name, type);
					break;
				}
			}
		}
		if (asset == null)
		{
			asset = Resources.Load(path, type);
		}
		if (cache && asset != null)
		{
			cached[key] = asset;
		}
		return asset;
	}
}
