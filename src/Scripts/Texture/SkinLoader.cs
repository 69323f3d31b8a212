/*
 * Keeps a single shared loader for the default skin bundle skin.res, together with a 2×2×3 table
 * of skin textures indexed by sex, skin type and skin color. Color 0 comes from the bundle, and
 * colors 1 and 2 come from CommonUI.Instance.GetColorSkin, so processing needs CommonUI to be
 * available. GetColorSkinTex reads the table through the static instance, and release clears every
 * slot.
 */
using UnityEngine;
using System.IO;
using Protocols;

public class SkinLoader : AssetLoader
{
    private static SkinLoader s_SkinLoader = null;
    private SkinLoader(string strSkinPath)
        : base(strSkinPath)
    {
    }

    /// <summary>
    /// In the first dimension, 0 is boy and 1 is girl. For color 0, second-dimension slot 0 holds
    /// the body texture and slot 1 the leg texture.
    /// </summary>
    private Texture2D[, ,] m_szSkinTexture = new Texture2D[2, 2, 3];    
    static public SkinLoader LoadDefaultSkin()
    {
        if (s_SkinLoader != null)
        {
            s_SkinLoader.AssetInUse();
        }
        else
        {
            string strSkinPath = GlobalDefine.AppDir + GlobalDefine.s_SkinMidDir + "/skin.res";

            if (!File.Exists(strSkinPath))
            {
                strSkinPath = GlobalDefine.BakDir + GlobalDefine.s_SkinMidDir + "/skin.res";
            }

            s_SkinLoader = new SkinLoader(strSkinPath);
        }

        return s_SkinLoader;
    }
    static public void RelaeseDefaultSkin()
    {
        if (s_SkinLoader != null)
        {
            s_SkinLoader.AssetNoUse();
        }
    }

    /// <summary>
    /// Requires LoadDefaultSkin to have run and returns null before processing. A skinType outside
    /// 0–1 or a skinColor outside 0–2 throws IndexOutOfRangeException.
    /// </summary>
    static public Texture2D GetColorSkinTex(bool bIsBoy, ESkinType skinType, ESkinColor skinColor)
    {
        Texture2D texReturn = null;
        if (bIsBoy)
        {
            texReturn = s_SkinLoader.m_szSkinTexture[0, (int)skinType, (int)skinColor];
        }
        else
        {
            texReturn = s_SkinLoader.m_szSkinTexture[1, (int)skinType, (int)skinColor];
        }
        return texReturn;
    }
    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            m_szSkinTexture[0, 1, 0] = (Texture2D)m_AssetBundle.Load("boy_skin_leg_1");
            m_szSkinTexture[1, 1, 0] = (Texture2D)m_AssetBundle.Load("girl_skin_leg_1");
            m_szSkinTexture[0, 0, 0] = (Texture2D)m_AssetBundle.Load("boy_skin_body_1");
            m_szSkinTexture[1, 0, 0] = (Texture2D)m_AssetBundle.Load("girl_skin_body_1");

            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // k starts at 1 because slot 0 was filled from the bundle above.
                    for (int k = 1; k < 3; k++)
                    {
                        m_szSkinTexture[i, j, k] = CommonUI.Instance.GetColorSkin((ESex)i, (ESkinType)j, (ESkinColor)k);
                    }
                }
            }
        }
    }
    protected override void OnAssetRelease()
    {
        // All 12 slots are nulled, including the ones filled from CommonUI.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    m_szSkinTexture[i, j, k] = null;
                }
            }
        }

        base.OnAssetRelease();
    }
    
    protected override void OnLoaderUseless()
    {
        s_SkinLoader = null;
    }
}
