/*
 * Shares one TextureLoader per resolved path. The given relative path is appended to AppDir, or to
 * BakDir when that file is missing, and the result becomes the registry key. Repeated LoadTexture
 * calls call AssetInUse on the cached loader, and ReleaseTexture calls AssetNoUse. Processing
 * keeps the bundle's main asset as the texture that GetTexture returns; it is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class TextureLoader : AssetLoader
{
    private UnityEngine.Texture m_MainTexture = null;

    private TextureLoader(string strTexturePath)
        :base(strTexturePath)
    {
    }

    private static Dictionary<string, TextureLoader> s_AllTexture = new Dictionary<string, TextureLoader>();
    public static TextureLoader LoadTexture(string strTexMidPath)
    {
        TextureLoader loaderTexture = null;

        // strTexMidPath is appended as given, so it must carry its own separator, file name and
        // extension.
        string strTexturePath = GlobalDefine.AppDir + strTexMidPath;

        if (!File.Exists(strTexturePath))
        {
            strTexturePath = GlobalDefine.BakDir + strTexMidPath;
        }

        if (s_AllTexture.ContainsKey(strTexturePath))
        {
            loaderTexture = s_AllTexture[strTexturePath];
            loaderTexture.AssetInUse();
        }
        else
        {
            loaderTexture = new TextureLoader(strTexturePath);
            s_AllTexture.Add(strTexturePath, loaderTexture);
        }
        return loaderTexture;
    }
    public void ReleaseTexture()
    {
        AssetNoUse();
    }

    public Texture GetTexture()
    {
        return m_MainTexture;
    }

    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            // The cast throws if the bundle's main asset is not a Texture.
            m_MainTexture = (Texture)m_AssetBundle.mainAsset;
        }
    }

    protected override void OnLoaderUseless()
    {
        s_AllTexture.Remove(m_strAssetPath);
    }
}
