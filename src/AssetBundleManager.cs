using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads asset bundles through the engine's cache, keyed by URL and version, and keeps the
/// loaded ones for AssetLoader.
/// </summary>
public static class AssetBundleManager
{
	static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	static string Key(string url, int version)
	{
		return url + "#" + version;
	}

	/// <summary>
	/// The bundles loaded so far, oldest first.
	/// </summary>
	public static IEnumerable<AssetBundle> LoadedBundles
	{
		get { return bundles.Values; }
	}

	/// <summary>
	/// Does nothing when that version is loaded already. A failed download is logged and leaves
	/// nothing loaded.
	/// </summary>
	public static IEnumerator DownloadAssetBundle(string url, int version)
	{
		string key = Key(url, version);
		if (bundles.ContainsKey(key))
		{
			yield break;
		}
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;
		if (www.error != null)
		{
			Debug.LogWarning("AssetBundle download failed: " + url + " " + www.error);
			yield break;
		}
		bundles[key] = www.assetBundle;
	}

	/// <summary>
	/// Drops that version of the bundle, with the objects loaded from it when allObjects is true.
	/// </summary>
	public static void Unload(string url, int version, bool allObjects)
	{
		AssetBundle bundle;
		string key = Key(url, version);
		if (bundles.TryGetValue(key, out bundle))
		{
			if (bundle != null)
			{
				bundle.Unload(allObjects);
			}
			bundles.Remove(key);
		}
	}
}
