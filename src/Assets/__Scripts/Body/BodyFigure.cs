/*
 * Models one wearable body part of a character and picks the concrete kind from its item type.
 * LoadFigure maps the type to a subclass. Callers then drive the lifecycle: CreateFigure builds
 * instances once, DestroyFigure tears them down, and ReleaseFigure hands back loaded resources.
 * Body_Accessory requests its asset when constructed and clones nodes on create. It also keeps two
 * swappable lists of animation loaders, idle and special, whose readiness together with the
 * asset's makes up BodyReady. ChangeSkinTexture is a shared helper that recolors skin materials by
 * the figure's SkinColor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using StaticData;

public abstract class BodyFigure
{
    private int m_nFigureID = 0;                           // 身体的全局ID值
    private EItemType m_eBodyType = EItemType.None;   // 身体的类型

    private ESkinColor m_SkinColor = ESkinColor.Undefine;

    /// <summary>
    /// Guards the create/destroy pair so each runs at most once per cycle; ReleaseFigure does not
    /// look at it.
    /// </summary>
    private bool m_bHasCreated = false;                      // 身体是否已创建

    private string m_strBodyRes = string.Empty;

    protected BodyFigure(int nFigureID, EItemType eBodyType, string strBodyRes, ESkinColor skinColor)
    {
        m_nFigureID = nFigureID;
        m_eBodyType = eBodyType;
        m_strBodyRes = strBodyRes;
        m_SkinColor = skinColor;
    }

    public int FigureID { get { return m_nFigureID; } }
    public EItemType BodyType { get { return m_eBodyType; } }
    public string BodyRes { get { return m_strBodyRes; } }
    public ESkinColor SkinColor { get { return m_SkinColor; } }
    /// <summary>
    /// Nothing in the base assigns this, so it reads false unless a subclass overrides it, as
    /// Body_Accessory does by polling its loaders.
    /// </summary>
    public virtual bool BodyReady { get; private set; }

    protected abstract void CreateBody();               // 创建身体
    protected abstract void DestroyBody();              // 卸载身体
    protected abstract void ReleaseBody();              // 释放身体

    /// <summary>
    /// Tests run in the order cloth, surface, accessory, jewelry, so a type matching several goes
    /// to the first. Accessory and jewelry both become Body_Accessory, and any other type returns
    /// null, which callers must check.
    /// </summary>
    public static BodyFigure LoadFigure(int nFigureID, EItemType eBodyType, string strBodyRes, ESkinColor skinColor)
    {
        BodyFigure newFigure = null;
        if (GlobalFunc.IsClothPart(eBodyType))                   // 衣服类型
        {
            newFigure = new Body_Cloth(nFigureID, eBodyType, strBodyRes, skinColor);
        }
        else if (GlobalFunc.IsSurfacePart(eBodyType))            // 肌肤类型
        {
            newFigure = new Body_Surface(nFigureID, eBodyType, strBodyRes, skinColor);
        }
        else if (GlobalFunc.IsAccessoryPart(eBodyType))          // 配饰类型
        {
            newFigure = new Body_Accessory(nFigureID, eBodyType, strBodyRes, skinColor);
        }
        else  if( GlobalFunc.IsJewelryPart(eBodyType) )          // 饰品类型
        {
            newFigure = new Body_Accessory(nFigureID, eBodyType, strBodyRes, skinColor);
        }

        return newFigure;
    }

    /// <summary>
    /// 创建身体实例
    /// </summary>
    public void CreateFigure()
    {
        // Repeated calls are no-ops until DestroyFigure clears the flag, so CreateBody never runs
        // twice without a destroy in between.
        if (!m_bHasCreated)
        {
            m_bHasCreated = true;
            CreateBody();
        }
    }

    /// <summary>
    /// 卸载身体实例
    /// </summary>
    public void DestroyFigure()
    {
        if (m_bHasCreated)
        {
            DestroyBody();
            m_bHasCreated = false;
        }
    }


    public void ReleaseFigure()
    {
        ReleaseBody();
    }

    /// <summary>
    /// 根据当前节点皮肤名称设置颜色纹理
    /// </summary>
    /// <param name="nodeMaterial"></param>
    protected void ChangeSkinTexture(Material nodeMaterial)
    {
        // Matching is by substring of the material name, checked in the order boy body, boy leg,
        // girl body, girl leg; the first argument is true for the boy textures. Example: a
        // material named "girl_skin_leg (Instance)" gets GetColorSkinTex(false, ESkinType.Leg,
        // SkinColor). Names that match none return without change.
        string strMatName = nodeMaterial.name;
        Texture newSkinTex = null;
        if (strMatName.Contains("boy_skin_body"))
        {
            newSkinTex = SkinLoader.GetColorSkinTex(true, ESkinType.Body, SkinColor);
        }
        else if (strMatName.Contains("boy_skin_leg"))
        {
            newSkinTex = SkinLoader.GetColorSkinTex(true, ESkinType.Leg, SkinColor);
        }
        else if (strMatName.Contains("girl_skin_body"))
        {
            newSkinTex = SkinLoader.GetColorSkinTex(false, ESkinType.Body, SkinColor);
        }
        else if (strMatName.Contains("girl_skin_leg"))
        {
            newSkinTex = SkinLoader.GetColorSkinTex(false, ESkinType.Leg, SkinColor);
        }
        else
        {
            return;
        }

        // A null texture from the loader leaves the material's current texture in place.
        if (newSkinTex != null)
        {
            nodeMaterial.mainTexture = newSkinTex;
        }
    }
}


/// <summary>
/// Serves accessory and jewelry parts: clones nodes from one AccessoryLoader and answers each
/// node's bone name, position offset and rotation offset from that loader's tables, keyed by node
/// name.
/// </summary>
public class Body_Accessory : BodyFigure
{
    private AccessoryLoader m_AccessoryBodyLoader = null;                 // 配饰身体资源加载器
    private List<GameObject> m_AccessoryBodyNodes = new List<GameObject>();  // 配饰身体节点

    private List<AnimationLoader> m_IdleAniLoaders = new List<AnimationLoader>();      // 配饰待机动画
    private List<AnimationLoader> m_SpecAniLoaders = new List<AnimationLoader>();      // 配饰特效动画

    public Body_Accessory(int nFigureID, EItemType eBodyType, string strBodyRes, ESkinColor skinColor)
        : base(nFigureID, eBodyType, strBodyRes, skinColor)
    {
        // The loader is requested at construction, before any CreateFigure, so readiness can be
        // polled first.
        m_AccessoryBodyLoader = AccessoryLoader.LoadAccessory(strBodyRes);
    }

    public override bool BodyReady
    {
        get
        {
            // Empty animation lists count as ready, so an accessory with no animations waits only
            // on its asset.
            if (m_AccessoryBodyLoader.AssetReady && AccessoryAniReady(true) && AccessoryAniReady(false))
            {
                return true;
            }
            return false;
        }
    }  

    public List<GameObject> AccessoryBodyNodes { get { return m_AccessoryBodyNodes; } }

    public void ChangeIdleAni(string strIdleAni)
    {
        ResetAccessoryAni(strIdleAni, true);
    }
    
    public void ChangeSpecialAni(string strSpecAni)
    {
        ResetAccessoryAni(strSpecAni, false);
    }

    public List<AnimationClip> GetIdleClips()
    {
        return GetAccessoryAni(true);
    }

    public List<AnimationClip> GetSpecialClips()
    {
        return GetAccessoryAni(false);
    }

    public string GetAssignBoneName(GameObject accessoryBodyNode)
    {
        string strBoneName = string.Empty;
        // Lookup uses the node's name, so a renamed clone finds no entry; a missing name gives an
        // empty string here and Vector3.zero in the two offset getters.
        if (m_AccessoryBodyLoader.AttachBones.ContainsKey(accessoryBodyNode.name))
        {
            strBoneName = m_AccessoryBodyLoader.AttachBones[accessoryBodyNode.name];
        }
        return strBoneName;
    }

    public Vector3 GetAssignBonePosition(GameObject accessoryBodyNode)
    {
        Vector3 v3OffsetTrans = Vector3.zero;
        if (m_AccessoryBodyLoader.AttachPosition.ContainsKey(accessoryBodyNode.name))
        {
            v3OffsetTrans = m_AccessoryBodyLoader.AttachPosition[accessoryBodyNode.name];
        }
        return v3OffsetTrans;
    }

    public Vector3 GetAssignBoneRotation(GameObject accessoryBodyNode)
    {
        Vector3 v3OffsetRot = Vector3.zero;
        if (m_AccessoryBodyLoader.AttachRotation.ContainsKey(accessoryBodyNode.name))
        {
            v3OffsetRot = m_AccessoryBodyLoader.AttachRotation[accessoryBodyNode.name];
        }

        return v3OffsetRot;
    }

    #region SubInterface Implement
    protected override void CreateBody()
    {
        // Replaces the node list with the loader's fresh clones; the created flag in the base
        // keeps this from running twice without DestroyBody in between.
        m_AccessoryBodyNodes = m_AccessoryBodyLoader.CloneAccessory();
    }

    protected override void DestroyBody()
    {
        // Removes each node from the list before destroying it, which leaves the list empty for
        // the next CreateBody.
        while (m_AccessoryBodyNodes.Count > 0)
        {
            GameObject bodyNode = m_AccessoryBodyNodes[0];
            m_AccessoryBodyNodes.RemoveAt(0);
            GameObject.Destroy(bodyNode);
        }
    }

    protected override void ReleaseBody()
    {
        m_AccessoryBodyLoader.ReleaseAccessory();
        // With the loader dropped, BodyReady and the bone lookups can no longer be used on this
        // figure.
        m_AccessoryBodyLoader = null;

        while (m_IdleAniLoaders.Count > 0)
        {
            m_IdleAniLoaders[0].ReleaseAnimation();
            m_IdleAniLoaders.RemoveAt(0);
        }

        while (m_SpecAniLoaders.Count > 0)
        {
            m_SpecAniLoaders[0].ReleaseAnimation();
            m_SpecAniLoaders.RemoveAt(0);
        }
    }
    #endregion

    #region Help Funcs
    private bool AccessoryAniReady(bool bIdle)
    {
        bool bAniReady = true;
        List<AnimationLoader> aniLoaders = (bIdle ? m_IdleAniLoaders : m_SpecAniLoaders);
        for (int i = 0; i < aniLoaders.Count; ++i)
        {
            if (!aniLoaders[i].AssetReady)
            {
                bAniReady = false;
                break;
            }
        }

        return bAniReady;
    }

    private void ResetAccessoryAni(string strAniInfo, bool bIdle)
    {
        // This is the field's own list, cleared and refilled in place, so the reference held in
        // the field stays the same.
        List<AnimationLoader> oldAniLoaders = (bIdle ? m_IdleAniLoaders : m_SpecAniLoaders);
        List<AnimationLoader> tmpAniLoaders = new List<AnimationLoader>();
        tmpAniLoaders.AddRange(oldAniLoaders);

        oldAniLoaders.Clear();          // 将配饰动画列表清空，重新装配

        if (!string.IsNullOrEmpty(strAniInfo))
        {
            // Animation names are '|'-separated: "idle_a|idle_b" yields two loaders in that order.
            // Null or empty input leaves the list empty.
            string[] aniLoaderArray = strAniInfo.Split('|');
            for (int i = 0; i < aniLoaderArray.Length; ++i)
            {
                oldAniLoaders.Add(AnimationLoader.LoadAnimation(aniLoaderArray[i]));
            }
        }

        // The old loaders are released only after the new ones have been requested.
        for (int idx = 0; idx < tmpAniLoaders.Count; ++idx )
        {
            tmpAniLoaders[idx].ReleaseAnimation();
        }
    }

    private List<AnimationClip> GetAccessoryAni(bool bIdle)
    {
        List<AnimationClip> retClip = new List<AnimationClip>();

        List<AnimationLoader> aniLoaders = (bIdle ? m_IdleAniLoaders : m_SpecAniLoaders);
        for (int i = 0; i < aniLoaders.Count; ++i)
        {
            // Clips that come back null are skipped, so the result can be shorter than the loader
            // list.
            AnimationClip newClip = aniLoaders[i].GetAnimation();
            if (null != newClip)
            {
                retClip.Add(newClip);
            }
        }

        return retClip;
    }
    #endregion
}
