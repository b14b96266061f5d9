/*
 * Central store for asset bundle settings: PlayerPrefs key names, server URLs, file naming and
 * path constants, default values, and static flags that start from those defaults.
 * GetAssetBundleURL reads the saved URL type from PlayerPrefs, updates BundleURLType to match, and
 * turns it into the base server URL.
 */
using UnityEngine;

public static class AssetBundleSettings
{
    //Keys for Playerprefs
    public const string LoadSceneBundlesPrefKey = "LoadSceneBundles";
    public const string LoadResourcesBundlesPrefKey = "LoadResourcesBundle";
    public const string LoadFromAssetBundlesPrefKey = "LoadFromAssetBundles";
    public const string FallbackOnResourcesPrefKey = "FallBackOnResources";
    public const string LoadFromResourcesFirstPrefKey = "LoadFromResourcesFirst";
    public const string AssetBundleURLCustomPrefKey = "AssetBundleCustomURL";
    /// <summary>
    /// The URL type is saved as an int; GetAssetBundleURL casts it back to AssetBundleURLType.
    /// </summary>
    public const string AssetBundleURLTypePrefKey = "AssetBundleURLType";

    public const string AssetBundleURLDev = "http://bundles.example/";
    public const string AssetBundleURLStaging = "http://bundles.example/";
    public const string AssetBundleURLProduction = "http://bundles.example/";
    public const string DefaultAssetBundleURLCustom = "http://bundles.example/";

    //Default setting values
    public const bool DefaultLoadResourceBundles = true;
    /// <summary>
    /// These defaults only set the starting values of the matching static flags below.
    /// </summary>
    public const bool DefaultLoadFromAssetBundles = true;
    public const bool DefaultFallbackOnResources = true;
    public const bool DefaultLoadFromResourcesFirst = false;

    #region AssetBundle Serverlist, xml, versioncheck, extensions
    public const string assetBundleList = "assetBundleList.txt";
    public const string versionFilePostName = "_version.txt";
    public const string CRCFilePostName = "_crc.txt";
    public const string AssetBundleFilePreName = "";
    public const string AssetBundleFilePostName = ".unity3d";
    #endregion

    #region file paths
    public const string AssetBundleDefaultCreationPath = "/AssetBundle/Bundles/";
    public const string AssetBundleResourcePath = "/GameMain/AssetBundleResources/Resources_Back/";
    public const string AssetBundleResourceBakPath = "/AssetBundle/Resources_bak/";
    public const string PostBundleCreationScript = "/AssetBundle/Bundles/syncBundleToServer";
    #endregion

    //Flags to hold current state of the preferences
    public static bool LoadResourceBundles = DefaultLoadResourceBundles;
    public static bool LoadFromAssetBundles = DefaultLoadFromAssetBundles;
    public static bool FallbackOnResources = DefaultFallbackOnResources;
    public static bool LoadFromResourcesFirst = DefaultLoadFromResourcesFirst;
    /// <summary>
    /// Starts as Production and is also the PlayerPrefs fallback, so with no saved type
    /// GetAssetBundleURL returns the Production URL and leaves this as Production.
    /// </summary>
    public static AssetBundleURLType BundleURLType = AssetBundleURLType.Production;
    public static string AssetBundleURLCustom = DefaultAssetBundleURLCustom;

    /// <summary>
    /// Starts empty; nothing in this class assigns it.
    /// </summary>
    public static string AssetBundleFullCreationPath = string.Empty;

    //Preloaded Scene bundles.
    public static readonly string[] SceneBundlesToLoad = new string[] { };

    //Preloaded Resource bundles
    public static readonly string[] ResourcesBundlesToLoad = new string[] { };

    /// <summary>   
    /// a string containing the servers asset bundle url
    /// </summary>
    public static string GetAssetBundleURL()
    {
        // This Dev URL is kept only when the saved int matches no enum member, e.g. a stored 7
        // reaches the default branch.
        string strAssetBundleURL = AssetBundleURLDev;

        // The int-to-enum cast is unchecked and overwrites the static field, so each call syncs
        // BundleURLType with the saved preference.
        BundleURLType = (AssetBundleURLType)PlayerPrefs.GetInt(AssetBundleSettings.AssetBundleURLTypePrefKey, (int)AssetBundleSettings.BundleURLType);

        switch (BundleURLType)
        {
            // Custom (stored as 3) reads the saved custom string, falling back to the current
            // AssetBundleURLCustom field when no key exists.
            case AssetBundleURLType.Custom:
                //Gets the saved url
                strAssetBundleURL = PlayerPrefs.GetString(AssetBundleSettings.AssetBundleURLCustomPrefKey, AssetBundleSettings.AssetBundleURLCustom);
                break;
            case AssetBundleURLType.Dev:
                strAssetBundleURL = AssetBundleURLDev;
                break;
            case AssetBundleURLType.Staging:
                strAssetBundleURL = AssetBundleURLStaging;
                break;
            case AssetBundleURLType.Production:
                strAssetBundleURL = AssetBundleURLProduction;
                break;
            default:
                //Gets the fallback url
                break;
        }

        return strAssetBundleURL;
    }

    /// <summary>
    /// Members take the implicit values 0 to 3 that are saved in PlayerPrefs, so reordering them
    /// changes how saved values are read.
    /// </summary>
    public enum AssetBundleURLType
    {
        Dev,
        Staging,
        Production,
        Custom,
    }
}
