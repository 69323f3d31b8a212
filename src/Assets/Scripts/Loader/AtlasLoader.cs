/*
 * Loads sprite atlas bundles (.ats) and indexes their sprites by name, with one shared loader per
 * resolved path kept in a static cache. LoadAtlas resolves the path by the same app-then-backup
 * rule as the other loaders. OnAssetProcess fills the sprite table once the bundle is available,
 * and GetSprite reads from it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AtlasLoader : AssetLoader
{
    readonly string m_strAtlasName = string.Empty;
    /// <summary>
    /// Filled only in OnAssetProcess, so GetSprite returns null for every name before processing
    /// has run.
    /// </summary>
    Dictionary<string, Sprite> m_AtlasSprite = new Dictionary<string, Sprite>();

    private AtlasLoader(string strAtlasName, string strAtlasPath)
        : base(strAtlasPath)
    {
        m_strAtlasName = strAtlasName;
    }

    #region 静态内容
    /// <summary>
    /// 所有的Atlas对象（逻辑关联的序列化资源信息）
    /// </summary>
    static Dictionary<string, AtlasLoader> s_AllAtlas = new Dictionary<string, AtlasLoader>();

    /// <summary>
    /// Returns the name as passed to LoadAtlas, in its original casing; the path built from it is
    /// lowercased.
    /// </summary>
    public string AtlasName
    {
        get { return m_strAtlasName; }
    }

    /// <summary>
    /// 载入Atlas对象
    /// </summary>
    public static AtlasLoader LoadAtlas(string strAtlasName)
    {
        AtlasLoader loader = null;

        // A null name logs an error and returns null without touching the cache.
        if (strAtlasName != null)
        {
            string strAtlasPath = GlobalDefine.AppDir + GlobalDefine.s_AtlasMidDir + "/" + strAtlasName.ToLower() + ".ats";
            if (!File.Exists(strAtlasPath))
            {
                strAtlasPath = GlobalDefine.BakDir + GlobalDefine.s_AtlasMidDir + "/" + strAtlasName.ToLower() + ".ats";
            }

            if (s_AllAtlas.ContainsKey(strAtlasPath))
            {
                loader = s_AllAtlas[strAtlasPath];
                loader.AssetInUse();
            }
            else
            {
                loader = new AtlasLoader(strAtlasName, strAtlasPath);
                s_AllAtlas.Add(strAtlasPath, loader);
            }
        }
        else
        {
            Debug.LogError("strAtlasName is null");
        }

        return loader;
    }
    #endregion

    #region AssetLoader
    /// <summary>
    /// 释放Atlas对象
    /// </summary>
    public void ReleaseAtlas()
    {
        AssetNoUse();
    }

    public Sprite GetSprite(string strSpriteName)
    {
        if (m_AtlasSprite.ContainsKey(strSpriteName))
            return m_AtlasSprite[strSpriteName];
        else
            return null;
    }
    #endregion  


    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            // Every object in the bundle is loaded and non-Sprite objects are skipped. When two
            // sprites share a name, the first one stays in the table and the later one is only
            // logged.
            Object[] assetObjs = m_AssetBundle.LoadAll();

            for (int i = 0; i < assetObjs.Length; i++)
            {
                Sprite sprt = assetObjs[i] as Sprite;
                if (sprt == null)
                {
                    continue;
                }

                if (!m_AtlasSprite.ContainsKey(sprt.name))
                {
                    m_AtlasSprite.Add(sprt.name, sprt);
                }
                else
                {
                    Debug.LogError("sprite exist: " + sprt.name + " -- " + m_strAssetPath);
                }
            }
        }
    }

    protected override void OnLoaderUseless()
    {
        s_AllAtlas.Remove(m_strAssetPath);
    }
}
