/*
 * Loads a bundle whose main asset may list texture names, then loads one TextureLoader per name
 * and holds it until the bundle is released. LoadAlly hands out one shared loader per path from a
 * static cache, and ReleaseAlly is its counterpart. The base class drives the OnAssetDownload,
 * IsPreprocDone and OnAssetRelease hooks, and OnLoaderUseless drops the cache entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllyLoader : AssetLoader
{
    /// <summary>
    /// Filled by OnAssetDownload and emptied by OnAssetRelease, which pairs each LoadTexture here
    /// with one ReleaseTexture.
    /// </summary>
    List<TextureLoader> m_TexLoaders = new List<TextureLoader>();

    private AllyLoader(string strAllyPath)
        : base(strAllyPath)
    {
    }

    #region 静态内容
    /// <summary>
    /// 所有的Ally对象（逻辑关联的序列化资源信息）
    /// </summary>
    static Dictionary<string, AllyLoader> s_AllAlly = new Dictionary<string, AllyLoader>();

    /// <summary>
    /// 载入Ally对象
    /// </summary>
    public static AllyLoader LoadAlly(string strAllyPath)
    {
        AllyLoader loader = null;
        // On a cache hit the existing loader gets one more AssetInUse; the new-loader branch does
        // not call it.
        if (s_AllAlly.ContainsKey(strAllyPath))
        {
            loader = s_AllAlly[strAllyPath];
            loader.AssetInUse();
        }
        else
        {
            loader = new AllyLoader(strAllyPath);
            s_AllAlly.Add(strAllyPath, loader);
        }
        return loader;
    }

    #endregion

    #region AssetLoader
    /// <summary>
    /// 释放Ally对象（逻辑关联的序列化资源信息）
    /// </summary>
    public void ReleaseAlly()
    {
        AssetNoUse();
    }

    protected override bool IsPreprocDone()
    {
        bool bReady = true;
        // The result is true only when every texture loader reports AssetReady. With no textures
        // listed the loop is skipped and the result is true.
        for (int i = 0; i < m_TexLoaders.Count; ++i)
        {
            if (!m_TexLoaders[i].AssetReady)
            {
                bReady = false;
                break;
            }
        }
        return bReady;
    }
    #endregion

    protected override void OnAssetDownload()
    {
        base.OnAssetDownload();

        if (m_AssetBundle != null)
        {
            Object assetObj = m_AssetBundle.mainAsset;
            Holder_ArString assetHolderStr = assetObj as Holder_ArString;
            // Only a Holder_ArString main asset whose name starts with "allytex_" adds textures;
            // any other bundle leaves m_TexLoaders empty. An entry "Skirt_A" becomes the path
            // s_DecorateMidDir + "/skirt_a.tex", with no AppDir prefix.
            if (assetHolderStr != null && assetHolderStr.name.StartsWith("allytex_"))
            {
                // 衣服换贴图，则需要换贴图的数量
                for (int i = 0; i < assetHolderStr.m_szStringContent.Length; i++)
                {
                    string sz = GlobalDefine.s_DecorateMidDir + "/" + assetHolderStr.m_szStringContent[i].ToLower() + ".tex";
                    TextureLoader tex = TextureLoader.LoadTexture(sz);
                    m_TexLoaders.Add(tex);
                }
            }
        }
    }

    protected override void OnAssetRelease()
    {
        // Releases from the front until the list is empty, so each texture is released exactly
        // once. base.OnAssetRelease runs only after the textures are let go.
        while (m_TexLoaders.Count > 0)
        {
            m_TexLoaders[0].ReleaseTexture();
            m_TexLoaders.RemoveAt(0);
        }

        base.OnAssetRelease();
    }

    protected override void OnLoaderUseless()
    {
        // Removes the entry under m_strAssetPath, which must equal the key LoadAlly used, or the
        // entry is not found.
        s_AllAlly.Remove(m_strAssetPath);
    }
}
