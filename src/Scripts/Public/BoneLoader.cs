/*
 * Keeps a single shared loader for the bone bundle bone.res, trying AppDir before BakDir on first
 * load. Later LoadBone calls call AssetInUse on the same instance, and RelaeseBone calls
 * AssetNoUse. Once processed, the bundle's main asset is kept as the bone prefab. CloneBone
 * instantiates it and strips "(Clone)" from the name. OnLoaderUseless clears the static instance
 * so the next LoadBone resolves the path again.
 */
using System;
using UnityEngine;
using System.IO;

public class BoneLoader : AssetLoader
{    
    private static BoneLoader s_BoneLoader = null;
    private GameObject m_BonePreb = null;
    
    private BoneLoader(string strBonePath)
        :base(strBonePath)
    {
    }
    
    static public BoneLoader LoadBone()
    {
        if (s_BoneLoader != null)
        {
            s_BoneLoader.AssetInUse();
        }
        else
        {
            string strBonePath = GlobalDefine.AppDir + GlobalDefine.s_BoneMidDir + "/bone.res";
            if (!File.Exists(strBonePath))
            {
                strBonePath = GlobalDefine.BakDir + GlobalDefine.s_BoneMidDir + "/bone.res";
            }

            s_BoneLoader = new BoneLoader(strBonePath);
        }
        return s_BoneLoader;
    }
    
    static public void RelaeseBone()
    {
        if (s_BoneLoader != null)
        {
            s_BoneLoader.AssetNoUse();
        }
    }
    
    /// <summary>
    /// Requires LoadBone to have run and OnLoaderUseless not to have cleared the loader, since
    /// s_BoneLoader is dereferenced directly. Returns null until the bundle is processed.
    /// </summary>
    static public GameObject CloneBone()
    {
        GameObject goReturn = null;
        if (s_BoneLoader.m_BonePreb != null)
        {
            goReturn = (GameObject)GameObject.Instantiate(s_BoneLoader.m_BonePreb);
            goReturn.name = goReturn.name.Replace("(Clone)", string.Empty);
        }
        return goReturn;
    }
    
    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            // mainAsset is cast directly, so a bundle whose main asset is not a GameObject throws
            // InvalidCastException here.
            m_BonePreb = (GameObject)m_AssetBundle.mainAsset;
        }
    }
    
    protected override void OnAssetRelease()
    {
        m_BonePreb = null;
        base.OnAssetRelease();
    }
    
    protected override void OnLoaderUseless()
    {
        s_BoneLoader = null;
    }
}
