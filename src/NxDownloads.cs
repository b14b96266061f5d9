/*
 * Downloads asset bundles listed in an XML manifest and indexes what they contain. GetDownloadList
 * fetches the platform's manifest into the static downloads table, keyed 0 to n-1 in manifest
 * order. DoDownloads then loads each bundle through Unity's versioned cache and writes the
 * AssetBundle back into that table. LoadContents and LoadAtlas read XML index files from inside a
 * bundle, and FindAsset, FindSprite and ReplaceSprites look entries up by alias. Both async steps
 * report "OK" or an error code through a ResultType callback, and progress can be polled through
 * IsDoneList, IsDoneDownloads and NowDownload.
 */
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NxDownloads : NxMonoSingleton<NxDownloads>
{
    public enum AssetType
    {
        Texture,
        Atlas,
        Prefab,
        AudioClip,
        Material,
        Xml,
        Text,
        Unknown
    };
    
    /// <summary>
    /// Receives "OK" on success, otherwise the code returned by NxWWW.GetErrorCode.
    /// </summary>
    public delegate void ResultType(string errorCode);
    
    /// <summary>
    /// One manifest entry. ios and android are per-platform file names without the extension,
    /// version is the cache version, and assetBundle stays null until DoDownloads loads it.
    /// </summary>
    public struct AssetBundleInfo
    {
        public string       name;
        public string       ios;
        public string       android;
        public int          version;
        public AssetBundle  assetBundle;

        public AssetBundleInfo(string _name, string _ios, string _android, int _version)
        {
            name        = _name;
            ios         = _ios;
            android     = _android;
            version     = _version;
            assetBundle = null;
        }
    }

    public struct AssetInfo
    {
        public string           name;
        public AssetType        type;
        public string           alias;
        public AssetBundleInfo  info;
        /// <summary>
        /// FindAsset fills this on the copy it returns, and entries stored in LoadContents'
        /// dictionary keep it null.
        /// </summary>
        public UnityEngine.Object     obj;

        public AssetInfo(string _name, AssetType _type, string _alias)
        {
            name    = _name;
            type    = _type;
            alias   = _alias;
            info    = new AssetBundleInfo(null, null, null, 0);
            obj     = null;
        }
    }
    
    public struct AtlasInfo
    {
        public string       name;
        public string       alias;
        public UIAtlas      atlas;

        public AtlasInfo(string _name, string _alias, UIAtlas _atlas)
        {
            name    = _name;
            alias   = _alias;
            atlas   = _atlas;
        }
    }

    /// <summary>
    /// Number of entries from the last successful manifest, reset to 0 when the manifest request
    /// fails.
    /// </summary>
    public int                                  NumberOfDownloads = 0;

    /// <summary>
    /// Static, so shared by every instance. Entries are added with Add, so keys 0 to n-1 must not
    /// already exist when a manifest is loaded.
    /// </summary>
    public static Dictionary<int, AssetBundleInfo>     downloads = new Dictionary<int, AssetBundleInfo>();

    private string                              downloadListURL;
    private bool                                _isDoneList = false;
    private bool                                _isDoneDownloads = false;
    /// <summary>
    /// One-based index of the bundle being fetched, and 0 when idle or finished.
    /// </summary>
    private int                                 currentDownload = 0;

    public void GetDownloadList(string filename, ResultType callback)
    {
        // Any non-Android platform, the editor included, uses the iOS base path.
        if (Application.platform == RuntimePlatform.Android)
        {
            downloadListURL = androidPath + filename;
        }
        else
        {
            downloadListURL = iosPath + filename;
        }

        _isDoneList = false;
        StartCoroutine(_GetDownloadList(callback));
    }

    IEnumerator _GetDownloadList(ResultType callback)
    {
        WWW www = new WWW(downloadListURL);
        yield return www;

        // On failure the callback runs before _isDoneList becomes true, so a callback that polls
        // IsDoneList still sees false.
        if (!string.IsNullOrEmpty(www.error))
        {
            callback(NxWWW.GetErrorCode(www.error));
            NumberOfDownloads = 0;
            _isDoneList = true;
            yield break;
        }

        XmlDocument xDoc = new XmlDocument();
        xDoc.LoadXml(www.text);

        int i = 0;
        // Each child of the root "downloads" element needs name, ios, android and version
        // attributes. A missing attribute throws NullReferenceException, and a non-integer version
        // throws FormatException.
        foreach (XmlNode xn in xDoc.SelectSingleNode("downloads").ChildNodes)
        {
            AssetBundleInfo info;
            info.name       = xn.SelectSingleNode(".").Attributes["name"].Value;
            info.ios        = xn.SelectSingleNode(".").Attributes["ios"].Value;
            info.android    = xn.SelectSingleNode(".").Attributes["android"].Value;
            info.version    = int.Parse(xn.SelectSingleNode(".").Attributes["version"].Value);
            info.assetBundle = null;

            downloads.Add(i, info);
            i++;
        }
        NumberOfDownloads = i;

        // Here the flag is set before "OK" is reported, the reverse of the failure path.
        _isDoneList = true;
        callback("OK");
    }

    public bool IsDoneList()
    {
        return _isDoneList;
    }

    public void DoDownloads(ResultType callback)
    {
        // If the list step has not finished, this returns without starting anything, and the
        // callback is never called.
        if (_isDoneList == false) return;

        _isDoneDownloads = false;
        StartCoroutine(_DoDownloads(callback));

    }

    /// <summary>
    /// Downloads all that listed in the download list xml file from the specified server.
    /// </summary>
    IEnumerator _DoDownloads(ResultType callback)
    {
        for (int key = 0; key < NumberOfDownloads; key++)
        {
            AssetBundleInfo info = downloads[key];
            string name;
            if (Application.platform == RuntimePlatform.Android)
            {
                name = androidPath + info.android + extention;
            }
            else
            {
                name = iosPath + info.ios + extention;
            }

            // With three bundles, this reads 2 while the second one is loading.
            currentDownload = key + 1;

            // A cached copy with the same version is reused. Raising version in the manifest
            // forces a fresh download.
            WWW wwwFile = WWW.LoadFromCacheOrDownload(name, info.version);
            while (!wwwFile.isDone)
            {
                // Checks completion every 0.2 s instead of every frame.
                yield return new WaitForSeconds(0.2f);
            }

            // Stops at the first failure. Bundles loaded earlier stay in the table, and later ones
            // are not attempted.
            if (string.IsNullOrEmpty(wwwFile.error) == false)
            {
                callback(NxWWW.GetErrorCode(wwwFile.error));
                currentDownload = 0;
                _isDoneDownloads = true;

                yield break;
            }

            if (wwwFile.isDone)
            {
                info.assetBundle = wwwFile.assetBundle;
                // AssetBundleInfo is a struct, so the changed copy must be stored back or the
                // bundle would be lost.
                downloads[key] = info;
            }
        }

        currentDownload = 0;
        _isDoneDownloads = true;

        callback("OK");
    }

    public bool IsDoneDownloads()
    {
        return _isDoneDownloads;
    }

    public int NowDownload()
    {
        return currentDownload;
    }

    /// <summary>
    /// Read assets' name, type, alias name from XML file in AssetBundle.
    /// </summary>
    /// <returns>Dictionary<int, AssetInfo>(int key, AssetInfo value).</returns>
    public Dictionary<int, AssetInfo> LoadContents(string assetBundleName)
    {
        // Linear search by bundle name. If the loop runs to downloads.Count, nothing matched and
        // null is returned. For example, with entries A and B, searching for C ends with max = 2.
        uint max = 0;
        AssetBundleInfo info = new AssetBundleInfo(null, null, null, 0);

        for (max = 0; max < downloads.Count; max++)
        {
            info = downloads[(int)max];
            if (info.name == assetBundleName)
            {
                break;
            }
        }
        if (max >= downloads.Count)
        {
            return null;
        }

        Object[] objs = info.assetBundle.LoadAll();
        uint count = 0;
        foreach (Object obj in objs)
        {
            count++;
        }

        Dictionary<int, AssetInfo> dict = new Dictionary<int, AssetInfo>();

        // The bundle must hold a TextAsset named "contents", whose root "contents" element has
        // children with name, type and alias attributes.
        TextAsset txtAsset = info.assetBundle.Load("contents", typeof(TextAsset)) as TextAsset;
        XmlDocument xDoc = new XmlDocument();
        xDoc.LoadXml(txtAsset.text);

        count = 0;
        foreach (XmlNode xn in xDoc.SelectSingleNode("contents").ChildNodes)
        {
            AssetInfo asset;
            asset.name = xn.SelectSingleNode(".").Attributes["name"].Value;
            string type = xn.SelectSingleNode(".").Attributes["type"].Value;
            switch (type)
            {
                case "Texture":
                    asset.type = AssetType.Texture;
                    break;
                case "Atlas":
                    asset.type = AssetType.Atlas;
                    break;
                case "Prefab":
                    asset.type = AssetType.Prefab;
                    break;
                case "AudioClip":
                    asset.type = AssetType.AudioClip;
                    break;
                case "Material":
                    asset.type = AssetType.Material;
                    break;
                case "Xml":
                    asset.type = AssetType.Xml;
                    break;
                case "Text":
                    asset.type = AssetType.Text;
                    break;
                // Any type string not listed, including a different capitalization, maps to
                // Unknown instead of failing.
                default:
                    asset.type = AssetType.Unknown;
                    break;
            }
            asset.alias = xn.SelectSingleNode(".").Attributes["alias"].Value;
            asset.info  = info;
            asset.obj   = null;

            // Keys run from 0 in document order, matching how LoadAtlas reads key 0.
            dict.Add((int)count, asset);
            count++;
        }

        return dict;
    }

    /// <summary>
    /// Read atlas names from AssetBundle.
    /// </summary>
    public Dictionary<int, AtlasInfo> LoadAtlas(Dictionary<int, AssetInfo> assetDict, string atlasName)
    {
        // Takes the bundle from entry 0, so assetDict must be non-empty and come from the bundle
        // that holds the atlas.
        AssetInfo asset = assetDict[0];
        AssetBundle bundle = asset.info.assetBundle;
        string str = (bundle == null ? "null" : "NOT null");
        GameObject prefab = bundle.Load(atlasName, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        UIAtlas atlas = prefab.GetComponent<UIAtlas>();

        // The same name is loaded twice, once as a GameObject carrying UIAtlas and once as a
        // TextAsset listing the sprites, so the bundle needs both assets under atlasName.
        TextAsset txtAsset = bundle.Load(atlasName, typeof(TextAsset)) as TextAsset;
        XmlDocument xDoc = new XmlDocument();
        xDoc.LoadXml(txtAsset.text);

        uint count = 0;
        Dictionary<int, AtlasInfo> dict = new Dictionary<int, AtlasInfo>();
        foreach (XmlNode xn in xDoc.SelectSingleNode("atlas").ChildNodes)
        {
            AtlasInfo atlasInfo;
            atlasInfo.name  = xn.SelectSingleNode(".").Attributes["name"].Value;
            atlasInfo.alias = xn.SelectSingleNode(".").Attributes["alias"].Value;
            // Every entry shares the one UIAtlas from the prefab.
            atlasInfo.atlas = atlas;
            dict.Add((int)count++, atlasInfo);
        }
        return dict;
    }

    /// <summary>
    /// Find specified atlas name's AtlasInfo struct from dictionary.
    /// </summary>
    /// <returns>AtlasInfo struct</returns>
    public AtlasInfo FindSprite(Dictionary<int, AtlasInfo> dict, string alias)
    {
        // Returns the first alias match in enumeration order. With no match it returns a struct
        // with all fields null, which ReplaceSprites detects through name.
        foreach (KeyValuePair<int, AtlasInfo> kvp in dict)
        {
            AtlasInfo info = kvp.Value;
            if (info.alias == alias)
            {
                return kvp.Value;
            }
        }

        AtlasInfo tmpInfo = new AtlasInfo(null, null, null);
        return tmpInfo;
    }

    /// <summary>
    /// Replace sprite atlas.
    /// </summary>
    /// <param name="sprites">UISprite arrary before replacement.</param>
    /// <param name="dict">Prepared dictionary of AtlasInfo.</param>
    /// <returns>bool: always true.</returns>
    public bool ReplaceSprites(UISprite[] sprites, Dictionary<int, AtlasInfo> dict)
    {
        foreach (UISprite sprite in sprites)
        {
            // Matches on the sprite's GameObject name, not on its current sprite name.
            AtlasInfo info = FindSprite(dict, sprite.transform.name);
            if (info.name != null)
            {
                sprite.atlas = info.atlas;
                // Drops the last four characters of the listed name, so "icon.png" becomes "icon".
                // A name shorter than four characters throws.
                sprite.spriteName = info.name.Substring(0, info.name.Length - 4);
            }
        }

        return true;
    }

    /// <summary>
    /// Each match loads the object from the bundle again and returns it on a copy, so the
    /// dictionary entry is left unchanged. With no match it returns an Unknown entry whose fields
    /// are null.
    /// </summary>
    public AssetInfo FindAsset(Dictionary<int, AssetInfo> dict, string alias)
    {
        foreach (KeyValuePair<int, AssetInfo> kvp in dict)
        {
            AssetInfo info = kvp.Value;
            if (info.alias == alias)
            {
                info.obj = info.info.assetBundle.Load(info.name);
                return info;
            }
        }

        AssetInfo tmpInfo = new AssetInfo(null, AssetType.Unknown, null);
        return tmpInfo;
    }

    /// <summary>
    /// Base URLs. Manifest file names are appended as given, while bundle names also get the
    /// extension below.
    /// </summary>
    const string    iosPath     = "https://downloads.example/ios/";
    const string    androidPath = "https://downloads.example/android/";
    const string    extention = ".unity3d";

}
