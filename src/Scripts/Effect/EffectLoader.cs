/*
 * Provides one shared EffectLoader per resolved .eff path, in the same way as the clothes loader.
 * The lowercase name is tried under AppDir first and under BakDir if that file is missing, and a
 * companion "_i" path under the same root is passed to AttachLoader. Repeated LoadEffect calls for
 * a registered path call AssetInUse and return the cached instance. ReleaseEffect calls
 * AssetNoUse, OnLoaderUseless removes the registry entry, and CloneEffect returns whatever
 * CloneAttach produces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class EffectLoader : AttachLoader
{
    private EffectLoader(string strEffectName, string strEffectPath, string strAllyPath)
        : base(strEffectName, strEffectPath, strAllyPath)
    {
    }

    private static Dictionary<string, EffectLoader> s_AllEffect = new Dictionary<string, EffectLoader>();
    public static EffectLoader LoadEffect(string strEffectName)
    {
        EffectLoader loaderEffect = null;

        string strEffectPath = GlobalDefine.AppDir + GlobalDefine.s_EffectMidDir + "/" + strEffectName.ToLower() + ".eff";
        string strAllyPath = GlobalDefine.AppDir + GlobalDefine.s_EffectMidDir + "/" + strEffectName.ToLower() + "_i";
        if (!File.Exists(strEffectPath))
        {
            strEffectPath = GlobalDefine.BakDir + GlobalDefine.s_EffectMidDir + "/" + strEffectName.ToLower() + ".eff";
            strAllyPath = GlobalDefine.BakDir + GlobalDefine.s_EffectMidDir + "/" + strEffectName.ToLower() + "_i";
        }

        // The registry key is the resolved path, so the AppDir and BakDir copies of one name get
        // separate loaders.
        if (s_AllEffect.ContainsKey(strEffectPath))
        {
            loaderEffect = s_AllEffect[strEffectPath];
            loaderEffect.AssetInUse();
        }
        else
        {
            loaderEffect = new EffectLoader(strEffectName.ToLower(), strEffectPath, strAllyPath);
            s_AllEffect.Add(strEffectPath, loaderEffect);
        }        

        return loaderEffect;
    }

    public void ReleaseEffect()
    {
        AssetNoUse();
    }

    public List<GameObject> CloneEffect()
    {
        List<GameObject> listReturn = CloneAttach();
        return listReturn;
    }

    protected override void OnLoaderUseless()
    {
        s_AllEffect.Remove(m_strAssetPath);
    }
}
