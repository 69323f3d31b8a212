/*
 * Shares one AccessoryLoader per resolved .drs path. LoadAccessory looks under AppDir and falls
 * back to BakDir when that file is absent. It then reuses the cached loader, calling AssetInUse,
 * or creates a loader and caches it. ReleaseAccessory calls AssetNoUse, and OnLoaderUseless
 * removes the loader from the cache, so the next load builds a new one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AccessoryLoader : AttachLoader
{
    private AccessoryLoader(string strAccessoryName, string strAccessoryPath, string strAllyPath)
        : base(strAccessoryName, strAccessoryPath, strAllyPath)
    {
    }

    private static Dictionary<string, AccessoryLoader> s_AllAccessory = new Dictionary<string, AccessoryLoader>();
    public static AccessoryLoader LoadAccessory(string strAccessoryName)
    {
        AccessoryLoader loaderAccessory = null;

        // Names are lowercased, so "Hat" and "hat" resolve to one file and one cache entry.
        string strAccessoryPath = GlobalDefine.AppDir + GlobalDefine.s_DressMidDir + "/" + strAccessoryName.ToLower() + ".drs";
        string strAllyPath = GlobalDefine.AppDir + GlobalDefine.s_DressMidDir + "/" + strAccessoryName.ToLower() + "_i";
        if (!File.Exists(strAccessoryPath))
        {
            strAccessoryPath = GlobalDefine.BakDir + GlobalDefine.s_DressMidDir + "/" + strAccessoryName.ToLower() + ".drs";
            strAllyPath = GlobalDefine.BakDir + GlobalDefine.s_DressMidDir + "/" + strAccessoryName.ToLower() + "_i";
        }

        // The key is the full resolved path, so one name found in AppDir and later in BakDir gets
        // two loaders.
        if (s_AllAccessory.ContainsKey(strAccessoryPath))
        {
            loaderAccessory = s_AllAccessory[strAccessoryPath];
            loaderAccessory.AssetInUse();
        }
        else
        {
            loaderAccessory = new AccessoryLoader(strAccessoryName.ToLower(), strAccessoryPath, strAllyPath);
            s_AllAccessory.Add(strAccessoryPath, loaderAccessory);
        }

        return loaderAccessory;
    }

    public void ReleaseAccessory()
    {
        AssetNoUse();
    }

    public List<GameObject> CloneAccessory()
    {
        return CloneAttach();
    }

    protected override void OnLoaderUseless()
    {
        // The removal uses m_strAssetPath, which has to equal the cache key set in LoadAccessory.
        s_AllAccessory.Remove(m_strAssetPath);
    }
}
