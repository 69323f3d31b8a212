/*
 * Loads a clothes asset bundle (.drs) for a lowercase name and shares one loader per resolved path
 * through a static registry, so repeated LoadClothes calls for that path return the same instance.
 * After the bundle downloads, a companion loader is started for the matching "_i" path if that
 * file exists, and IsPreprocDone holds processing until the companion reports AssetReady.
 * Processing picks out the clothes prefab and the bone path lists for each renderer. CloneClothes
 * then instantiates the prefab and hands back its skinned mesh renderers as root objects. Release
 * clears both results and releases the companion, and OnLoaderUseless drops the registry entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class ClothesLoader : AssetLoader
{
    private string m_strClothesName = string.Empty;
    private GameObject m_ClothesPreb = null;
    private AllyLoader m_AllyLoader = null;
    private string m_strAllyPath = string.Empty;

    /// <summary>
    /// Keyed by the holder name with its "bonepath_" prefix removed: holder "bonepath_body" gives
    /// key "body". The value is that holder's m_szStringContent.
    /// </summary>
    private Dictionary<string, string[]> m_BindBones = new Dictionary<string,string[]>();
    public Dictionary<string, string[]> BindBones
    {
        get { return m_BindBones; }
    }

    private ClothesLoader(string strClothesName, string strClothesPath, string strAllyPath)
        : base(strClothesPath)
    {
        m_strClothesName = strClothesName;
        m_strAllyPath = strAllyPath;
    }

    /// <summary>
    /// Keyed by the full resolved path, so a name found under AppDir and the same name found under
    /// BakDir are separate entries.
    /// </summary>
    private static Dictionary<string, ClothesLoader> s_AllClothes = new Dictionary<string, ClothesLoader>();
    public static ClothesLoader LoadClothes(string strClothesName)
    {
        ClothesLoader loaderClothes = null;

        // For name "Shirt" this gives AppDir + s_DressMidDir + "/shirt.drs", and the companion
        // path ends in "/shirt_i".
        string strClothesPath = GlobalDefine.AppDir + GlobalDefine.s_DressMidDir + "/" + strClothesName.ToLower() + ".drs";
        string strAllyPath = GlobalDefine.AppDir + GlobalDefine.s_DressMidDir + "/" + strClothesName.ToLower() + "_i";
        // Only the .drs file decides the root. The "_i" path always switches with it, whether or
        // not the companion file exists there.
        if (!File.Exists(strClothesPath))
        {
            strClothesPath = GlobalDefine.BakDir + GlobalDefine.s_DressMidDir + "/" + strClothesName.ToLower() + ".drs";
            strAllyPath = GlobalDefine.BakDir + GlobalDefine.s_DressMidDir + "/" + strClothesName.ToLower() + "_i";
        }
        // A cached loader is reused and AssetInUse is called on it; a newly constructed loader
        // gets no such call here.
        if (s_AllClothes.ContainsKey(strClothesPath))
        {
            loaderClothes = s_AllClothes[strClothesPath];
            loaderClothes.AssetInUse();
        }
        else
        {
            loaderClothes = new ClothesLoader(strClothesName.ToLower(), strClothesPath, strAllyPath);
            s_AllClothes.Add(strClothesPath, loaderClothes);
        }

        return loaderClothes;
    }
    public void ReleaseClothes()
    {
        AssetNoUse();
    }

    /// <summary>
    /// Returns an empty list while the prefab has not been processed, or after release has cleared
    /// it.
    /// </summary>
    public List<SkinnedMeshRenderer> CloneClothes()
    {
        List<SkinnedMeshRenderer> listReturn = new List<SkinnedMeshRenderer>();
        if (m_ClothesPreb != null)
        {
            GameObject goClothes = GameObject.Instantiate(m_ClothesPreb) as GameObject;
            goClothes.name = goClothes.name.Replace("(Clone)", string.Empty);

            SkinnedMeshRenderer[] allRender = goClothes.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            for (int block = 0; block < allRender.Length; ++block)
            {
                // Detaching each renderer first lets it survive the Destroy of the clone's root
                // below.
                allRender[block].transform.SetParent(null);
                listReturn.Add(allRender[block]);
            }
            // GetComponentsInChildren includes the root itself, so a root that carries a renderer
            // is already in the returned list and must be kept.
            if (goClothes.GetComponent<SkinnedMeshRenderer>() == null)
            {
                GameObject.Destroy(goClothes);
            }
        }
        return listReturn;
    }

    protected override bool IsPreprocDone()
    {
        bool bDone = false;
        // Without a companion loader there is nothing to wait for, so preprocessing counts as
        // done.
        if (m_AllyLoader != null)
        {
            bDone = m_AllyLoader.AssetReady;
        }
        else
        {
            bDone = true;
        }
        return bDone;
    }

    protected override void OnAssetDownload()
    {
        base.OnAssetDownload();
        if (File.Exists(m_strAllyPath))
        {
            m_AllyLoader = AllyLoader.LoadAlly(m_strAllyPath);
        }
    }
    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            UnityEngine.Object[] arrayObject = m_AssetBundle.LoadAll();
            for (int objectIndex = 0; objectIndex < arrayObject.Length; objectIndex++)
            {
                GameObject goAsset = (arrayObject[objectIndex] as UnityEngine.GameObject);
                if (goAsset != null)
                {
                    // If the bundle holds several GameObjects, the last one enumerated becomes the
                    // prefab.
                    m_ClothesPreb = goAsset;
                    continue;
                }
                Holder_ArString holder = (arrayObject[objectIndex] as Holder_ArString);
                if ((holder != null) && (holder.name.StartsWith("bonepath_")))
                {
                    // 9 is the length of "bonepath_". A repeated renderer name makes
                    // Dictionary.Add throw.
                    string strRendererName = holder.name.Substring(9);
                    m_BindBones.Add(strRendererName, holder.m_szStringContent);
                }

            }
        }
    }
    protected override void OnAssetRelease()
    {
        m_ClothesPreb = null;
        m_BindBones.Clear();
        if (m_AllyLoader != null)
        {
            // The companion is released and nulled so a later download can create a fresh one in
            // OnAssetDownload.
            m_AllyLoader.ReleaseAlly();
            m_AllyLoader = null;
        }
        base.OnAssetRelease();
    }

    protected override void OnLoaderUseless()
    {
        s_AllClothes.Remove(m_strAssetPath);
    }
}
