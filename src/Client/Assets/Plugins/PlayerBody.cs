/*
 * Dresses a player's cloned skeleton with equipment figures and attached effects, all driven by
 * coroutines. Callers first record the wanted figure info for each item slot, in either the normal
 * set or the shapeshift set; ProcessBody then diffs that against the installed figures, waits for
 * new figures to load, removes replaced ones, binds new ones to bones and reapplies the buffs tied
 * to each figure ID. Body changes and effect installs are each serialized by a busy flag, and
 * waiting coroutines poll it once per frame. Surface figures supply materials that cloth figures
 * in the Cloth_Hair to Cloth_Shoes range adopt, and those materials are reverted when a surface is
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBody : MonoBehaviour
{
    /// <summary>
    /// Busy flags taken by BeginProcBody and BeginProcEffect and cleared by the matching End call.
    /// Only the coroutine that takes a flag proceeds; the others yield a frame and retry until it
    /// is cleared.
    /// </summary>
    private bool m_bInProcBody;
    private bool m_bInProcEffect;
    /// <summary>
    /// Chooses which desired-info array CollectChange reads: the shape set when true, the normal
    /// set otherwise.
    /// </summary>
    private bool m_bInShapeshift;

    private GamePlayer m_OwnerPlayer;

    private Transform m_BodyNode;
    public Transform BodyNode
    {
        get { return m_BodyNode; }
    }

    private Transform m_BipNode;
    public Transform BipNode
    {
        get { return m_BipNode; }
    }

    /// <summary>
    /// Uniform skeleton scale used when the owner's attributes report IsBoy; otherwise the skeleton
    /// keeps scale 1.
    /// </summary>
    private static float s_BoyScale = 1.086f;

    private bool m_bUseLightProbe = true;

    /// <summary>
    /// All three arrays are indexed by (int)EItemType from None through Fashion_Eye inclusive,
    /// hence length Fashion_Eye + 1. Normal and shape info hold the wanted figures; m_szBodyFigure
    /// holds the figures actually installed. The change methods never write the None slot.
    /// </summary>
    private FigureInfo[] m_szNormalInfo = new FigureInfo[(int)StaticData.EItemType.Fashion_Eye + 1];
    private FigureInfo[] m_szShapeInfo = new FigureInfo[(int)StaticData.EItemType.Fashion_Eye + 1];
    private BodyFigure[] m_szBodyFigure = new BodyFigure[(int)StaticData.EItemType.Fashion_Eye + 1];

    /// <summary>
    /// Installed effects keyed by effect ID; InstallEffect does nothing for an ID already present.
    /// </summary>
    private Dictionary<string, EffectFigure> m_EffectFigures = new Dictionary<string, EffectFigure>();

    private void Awake()
    {
        // The GamePlayer component must already be on this GameObject, because its PlayerAttr is
        // read a few steps later to pick the scale.
        m_OwnerPlayer = gameObject.GetComponent<GamePlayer>();

        // The cloned bone hierarchy is parented under this object at local origin with zero
        // rotation, so every bone lookup below is relative to it.
        m_BodyNode = BoneLoader.CloneBone().transform;
        m_BodyNode.SetParent(transform);
        BodyNode.localPosition = Vector3.zero;
        BodyNode.localRotation = Quaternion.Euler(Vector3.zero);
        BodyNode.localScale = m_OwnerPlayer.PlayerAttr.AttrData.IsBoy() ? (s_BoyScale * Vector3.one) : Vector3.one;

        // Looked up by child path; the result is null if the cloned bones have no child of that
        // name.
        m_BipNode = BodyNode.Find("Bip01");
    }

    private void OnDestroy()
    {
        for (StaticData.EItemType eBodyType = StaticData.EItemType.None; eBodyType <= StaticData.EItemType.Fashion_Eye; ++eBodyType)
        {
            // Each slot is cleared before its figure is uninstalled, so no slot keeps pointing at
            // a released figure. Buffs are not undone on this path.
            BodyFigure bodyFigure = m_szBodyFigure[(int)eBodyType];
            m_szBodyFigure[(int)eBodyType] = null;
            UninstallBody(bodyFigure);
        }
    }

    /// <summary>
    /// Only records the converted info in the normal set; nothing visible changes until RebuildBody
    /// or another ProcessBody caller runs. Taking the body flag keeps the arrays from changing
    /// while another body coroutine holds it.
    /// </summary>
    public IEnumerator ChangeNormalInfo(Dictionary<StaticData.EItemType, FigureInfo> dicFigureInfo)
    {
        while (!BeginProcBody())
        {
            yield return null;
        }

        foreach (var curFigureInfo in dicFigureInfo)
        {
            ChangeNormalFigure(curFigureInfo.Key, curFigureInfo.Value);
        }

        EndProcBody();
    }

    public IEnumerator ChangeNormalInfo(StaticData.EItemType eBodyType, FigureInfo figureInfo)
    {
        while (!BeginProcBody())
        {
            yield return null;
        }

        ChangeNormalFigure(eBodyType, figureInfo);

        EndProcBody();
    }

    /// <summary>
    /// Replaces the whole shape set: slots missing from the dictionary stay null after
    /// ClearShapeInfo, so ProcessBody uninstalls whatever they held. ProcessBody is stepped inline,
    /// yielding once for each frame it yields.
    /// </summary>
    public IEnumerator EnterShapeshift(Dictionary<StaticData.EItemType, FigureInfo> dicFigureInfo)
    {
        while (!BeginProcBody())
        {
            yield return null;
        }

        m_bInShapeshift = true;

        ClearShapeInfo();
        foreach (var curFigureInfo in dicFigureInfo)
        {
            ChangeShapeInfo(curFigureInfo.Key, curFigureInfo.Value);
        }

        IEnumerator itor = ProcessBody();
        while (itor.MoveNext())
        {
            yield return null;
        }

        EndProcBody();
    }

    /// <summary>
    /// Clears the shape set and switches back to normal info; ProcessBody then installs, removes or
    /// refreshes each slot according to the normal set.
    /// </summary>
    public IEnumerator ExitShapeshift()
    {
        while (!BeginProcBody())
        {
            yield return null;
        }

        m_bInShapeshift = false;

        ClearShapeInfo();

        IEnumerator itor = ProcessBody();
        while (itor.MoveNext())
        {
            yield return null;
        }

        EndProcBody();
    }

    /// <summary>
    /// Applies whatever info is currently recorded for the active set.
    /// </summary>
    public IEnumerator RebuildBody()
    {
        //等待完成
        while (!BeginProcBody())
        {
            yield return null;
        }

        IEnumerator itor = ProcessBody();
        while (itor.MoveNext())
        {
            yield return null;
        }

        EndProcBody();
    }

    /// <summary>
    /// Uses its own flag, separate from the body flag, so an effect install can run while a body
    /// change is in progress. For a new ID the EffectFigure is polled each frame until EffectReady,
    /// then created, registered and each node attached to its assigned bone.
    /// </summary>
    public IEnumerator InstallEffect(string strEffectID, string strEffectRes)
    {
        while (!BeginProcEffect())
        {
            //等待完成
            yield return null;
        }

        if (!m_EffectFigures.ContainsKey(strEffectID))
        {
            EffectFigure effectFigure = new EffectFigure(strEffectID, strEffectRes);
            while (!effectFigure.EffectReady)
            {
                yield return null;
            }

            effectFigure.CreateFigure();
            m_EffectFigures.Add(effectFigure.EffectID, effectFigure);

            List<GameObject> effectPartNodes = effectFigure.EffectNodes;
            for (int i = 0; i < effectPartNodes.Count; ++i)
            {
                GameObject curEffectPart = effectPartNodes[i];
                string strBoneName = effectFigure.GetAssignBoneName(curEffectPart);
                Vector3 assignPosition = effectFigure.GetAssignBonePosition(curEffectPart);
                Vector3 assignRotation = effectFigure.GetAssignBoneRotation(curEffectPart);
                AssignExternEffectLocation(curEffectPart, strBoneName, assignPosition, assignRotation);
            }
        }

        EndProcEffect();
    }

    /// <summary>
    /// Synchronous and does not take the effect flag. The entry is removed from the dictionary
    /// before the figure is destroyed and released.
    /// </summary>
    public void UninstallEffect(string strEffectID)
    {
        if (m_EffectFigures.ContainsKey(strEffectID))
        {
            EffectFigure effectFigure = m_EffectFigures[strEffectID];
            m_EffectFigures.Remove(strEffectID);
            if (effectFigure != null)
            {
                effectFigure.DestroyFigure();
                effectFigure.ReleaseFigure();
            }
        }
    }

	/// <summary>
	/// Toggles the trail object of every node of the effect that carries a MeleeWeaponTrail;
	/// unknown IDs are ignored.
	/// </summary>
	public void VisableEffectTail(string strEffectID, bool isVisable)
	{
        if (m_EffectFigures.ContainsKey(strEffectID))
        {
            EffectFigure effectFigure = m_EffectFigures[strEffectID];

            List<GameObject> effectPartNodes = effectFigure.EffectNodes;
            for (int i = 0; i < effectPartNodes.Count; ++i)
            {
                MeleeWeaponTrail tailModel = effectPartNodes[i].GetComponent<MeleeWeaponTrail>();
                if (tailModel != null)
                {
                    tailModel._trailObject.SetActive(isVisable);                
                }
            }
        }
	}

    /// <summary>
    /// Walks installed slots and applies only the BuffAddEffect buffs of each figure, running each
    /// ApplyAsync to completion before the next. DisableBuffs undoes the same subset synchronously.
    /// </summary>
    public IEnumerator EnableBuffs()
    {
        for (StaticData.EItemType eBodyType = StaticData.EItemType.None; eBodyType <= StaticData.EItemType.Fashion_Eye; ++eBodyType)
        {
            BodyFigure figure = m_szBodyFigure[(int)eBodyType];
            if (figure != null)
            {
                List<BuffBase> buffList = BuffTool.GetBuffListByItemId(figure.FigureID);
                for (int i = 0; i < buffList.Count; ++i)
                {
                    BuffAddEffect buff = buffList[i] as BuffAddEffect;
                    if (buff != null)
                    {
                        IEnumerator itor = buff.ApplyAsync(m_OwnerPlayer);
                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }
                }
            }
        }
    }

    public void DisableBuffs()
    {
        for (StaticData.EItemType eBodyType = StaticData.EItemType.None; eBodyType <= StaticData.EItemType.Fashion_Eye; ++eBodyType)
        {
            BodyFigure figure = m_szBodyFigure[(int)eBodyType];
            if (figure != null)
            {
                List<BuffBase> buffList = BuffTool.GetBuffListByItemId(figure.FigureID);
                for (int i = 0; i < buffList.Count; ++i)
                {
                    BuffAddEffect buff = buffList[i] as BuffAddEffect;
                    if (buff != null)
                    {
                        buff.UndoApply(m_OwnerPlayer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only installed figures whose BodyType counts as an accessory part are cast and replayed.
    /// </summary>
    public void ReplayAllAccessoryAnis()
    {
        for (StaticData.EItemType eBodyType = StaticData.EItemType.None; eBodyType <= StaticData.EItemType.Fashion_Eye; ++eBodyType)
        {
            BodyFigure figure = m_szBodyFigure[(int)eBodyType];
            if (figure != null && GlobalFunc.IsAccessoryPart(figure.BodyType))
            {
                ReplayAccessoryAni((Body_Accessory)figure);
            }
        }
    }

    /// <summary>
    /// Returns false without changing anything while the flag is set; callers loop on this each
    /// frame.
    /// </summary>
    private bool BeginProcBody()
    {
        if (m_bInProcBody)
        {
            return false;
        }

        m_bInProcBody = true;
        return true;
    }

    private void EndProcBody()
    {
        m_bInProcBody = false;
    }

    private bool BeginProcEffect()
    {
        if (m_bInProcEffect)
        {
            return false;
        }

        m_bInProcEffect = true;
        return true;
    }

    private void EndProcEffect()
    {
        m_bInProcEffect = false;
    }

    private void ChangeNormalFigure(StaticData.EItemType eBodyType, FigureInfo figureInfo)
    {
        // Types outside None exclusive to Fashion_Eye inclusive are ignored without error.
        if (eBodyType > StaticData.EItemType.None && eBodyType <= StaticData.EItemType.Fashion_Eye)
        {
            m_szNormalInfo[(int)eBodyType] = ConvertFigureInfo(figureInfo);
        }
    }

    /// <summary>
    /// Returns the argument itself, so the caller's object is modified in place. Only two figure
    /// IDs are rewritten: for 719999, a ToggleBlack skin gives "head_0719999_black" and
    /// ToggleYellow gives "head_0719999_yellow"; any other skin color keeps the original resource.
    /// Null passes through unchanged, leaving the slot empty.
    /// </summary>
    private FigureInfo ConvertFigureInfo(FigureInfo figureInfo)
    {
        FigureInfo convertFigure = figureInfo;
        if (convertFigure != null)
        {
            ESkinColor skinColor = m_OwnerPlayer.PlayerAttr.AttrData.SkinColour;
            if (convertFigure.m_nFigureID == 719999)
            {
                if (skinColor == ESkinColor.ToggleBlack)
                {
                    convertFigure.m_strFigureRes = "head_0719999_black";
                }
                else if (skinColor == ESkinColor.ToggleYellow)
                {
                    convertFigure.m_strFigureRes = "head_0719999_yellow";
                }
            }
            else if (convertFigure.m_nFigureID == 729999)
            {
                if (skinColor == ESkinColor.ToggleBlack)
                    convertFigure.m_strFigureRes = "head_0729999_black";
                else if (skinColor == ESkinColor.ToggleYellow)
                    convertFigure.m_strFigureRes = "head_0729999_yellow";
            }
        }

        return convertFigure;
    }

    private void ChangeShapeInfo(StaticData.EItemType eBodyType, FigureInfo figureInfo)
    {
        if (eBodyType > StaticData.EItemType.None && eBodyType <= StaticData.EItemType.Fashion_Eye)
        {
            m_szShapeInfo[(int)eBodyType] = ConvertFigureInfo(figureInfo);
        }
    }

    private void ClearShapeInfo()
    {
        // Nulls every slot including None, so a later shapeshift starts from an empty set.
        for (int i = 0; i < m_szShapeInfo.Length; ++i )
        {
            m_szShapeInfo[i] = null;
        }
    }

    /// <summary>
    /// For each slot, compares the wanted info with the installed figure. No info with an installed
    /// figure queues an uninstall. Info with an empty slot loads a new figure. A different resource
    /// name queues both uninstall and load. The same resource name only queues the slot in
    /// sameParts. Matching is by resource name alone, so a new figure ID with an unchanged resource
    /// is treated as unchanged.
    /// </summary>
    private void CollectChange(List<BodyFigure> installFigures, List<StaticData.EItemType> uninstallParts, List<StaticData.EItemType> sameParts)
    {
        for (StaticData.EItemType eBodyType = StaticData.EItemType.None; eBodyType <= StaticData.EItemType.Fashion_Eye; ++eBodyType)
        {
            //获取当前状态的部件
            FigureInfo figureInfo = m_bInShapeshift ? m_szShapeInfo[(int)eBodyType] : m_szNormalInfo[(int)eBodyType];

            //获取已穿戴的部件
            BodyFigure oldFigure = m_szBodyFigure[(int)eBodyType];

            //检查是否要更换部件
            if (figureInfo == null)
            {
                //卸载旧部件
                if (oldFigure != null)
                {
                    // The old figure's own BodyType is stored; ProcessBody later uses it as the
                    // slot index to clear.
                    uninstallParts.Add(oldFigure.BodyType);
                }
            }
            else
            {
                //装载新部件
                BodyFigure newFigure = null;
                ESkinColor skinColor = m_OwnerPlayer.PlayerAttr.AttrData.SkinColour;

                if (oldFigure == null)
                {
                    newFigure = BodyFigure.LoadFigure(figureInfo.m_nFigureID, eBodyType, figureInfo.m_strFigureRes, skinColor);
                }
                else if (oldFigure.BodyRes != figureInfo.m_strFigureRes)
                {
                    uninstallParts.Add(oldFigure.BodyType);
                    newFigure = BodyFigure.LoadFigure(figureInfo.m_nFigureID, eBodyType, figureInfo.m_strFigureRes, skinColor);
                }
                else if (oldFigure.BodyRes == figureInfo.m_strFigureRes)
                {
                    sameParts.Add(oldFigure.BodyType);
                }

                // LoadFigure is assumed to start loading; PrepareBody later waits on BodyReady
                // before anything is attached.
                if (newFigure != null)
                {
                    // Accessory figures get their idle and special animation names before they are
                    // queued, so InstallAccessoryBody sees them.
                    if (GlobalFunc.IsAccessoryPart(newFigure.BodyType))
                    {
                        Body_Accessory accessoryFigure = (Body_Accessory)newFigure;
                        accessoryFigure.ChangeIdleAni(figureInfo.m_strIdleAni);
                        accessoryFigure.ChangeSpecialAni(figureInfo.m_strSpecialAni);
                    }

                    installFigures.Add(newFigure);
                }
            }
        }
    }

    /// <summary>
    /// Polls each figure's BodyReady in list order, yielding a frame per check, and finishes only
    /// once every non-null figure is ready.
    /// </summary>
    private IEnumerator PrepareBody(List<BodyFigure> installFigures)
    {
        for (int i = 0; i < installFigures.Count; ++i)
        {
            if (installFigures[i] != null)
            {
                while (!installFigures[i].BodyReady)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// CreateFigure runs first, then the figure is attached by category. Jewelry takes the
    /// accessory path, so jewelry figures must be Body_Accessory instances. A figure matching no
    /// category is created but not attached anywhere.
    /// </summary>
    private void InstallBody(BodyFigure bodyFigure)
    {
        if (bodyFigure != null)
        {
            bodyFigure.CreateFigure();
            if (GlobalFunc.IsClothPart(bodyFigure.BodyType))
            {
                InstallClothBody((Body_Cloth)bodyFigure);
            }
            else if (GlobalFunc.IsSurfacePart(bodyFigure.BodyType))
            {
                InstallSurfaceBody((Body_Surface)bodyFigure);
            }
            else if (GlobalFunc.IsAccessoryPart(bodyFigure.BodyType))
            {
                InstallAccessoryBody((Body_Accessory)bodyFigure);
            }
            else if (GlobalFunc.IsJewelryPart(bodyFigure.BodyType))
            {
                InstallAccessoryBody((Body_Accessory)bodyFigure);
            }
        }
    }

    /// <summary>
    /// Removing a surface first reverts the surface materials on every installed cloth slot from
    /// Cloth_Hair through Cloth_Shoes. This happens before the surface figure is destroyed and
    /// released, so no cloth keeps a material from it.
    /// </summary>
    private void UninstallBody(BodyFigure bodyFigure)
    {
        if (bodyFigure != null)
        {
            if (GlobalFunc.IsSurfacePart(bodyFigure.BodyType))
            {
                for (StaticData.EItemType eClothType = StaticData.EItemType.Cloth_Hair; eClothType <= StaticData.EItemType.Cloth_Shoes; ++eClothType)
                {
                    Body_Cloth clothBodyFigure = (Body_Cloth)m_szBodyFigure[(int)eClothType];
                    RevertClothSurface(clothBodyFigure);
                }
            }

            bodyFigure.DestroyFigure();
            bodyFigure.ReleaseFigure();
        }
    }

    /// <summary>
    /// Binds each skinned mesh to the skeleton, then pulls materials from whichever surfaces are
    /// already installed.
    /// </summary>
    private void InstallClothBody(Body_Cloth clothBodyFigure)
    {
        if (clothBodyFigure != null)
        {
            List<SkinnedMeshRenderer> bodyNodes = clothBodyFigure.ClothBodyNodes;
            for (int i = 0; i < bodyNodes.Count; ++i)
            {
                SkinnedMeshRenderer curBodyNode = bodyNodes[i];
                string[] szBoneNames = clothBodyFigure.GetBindBoneNames(curBodyNode);
                BindSkinedBodyBone(curBodyNode, szBoneNames);
            }

            ChangeClothSurface(clothBodyFigure);
        }
    }

    /// <summary>
    /// After binding, the surface pushes its material to every installed cloth in Cloth_Hair
    /// through Cloth_Shoes. Together with ChangeClothSurface in InstallClothBody, this makes the
    /// result independent of whether cloth or surface is installed first.
    /// </summary>
    private void InstallSurfaceBody(Body_Surface surfaceBodyFigure)
    {
        if (surfaceBodyFigure != null)
        {
            List<SkinnedMeshRenderer> bodyNodes = surfaceBodyFigure.SurfaceBodyNode;
            for (int i = 0; i < bodyNodes.Count; ++i)
            {
                SkinnedMeshRenderer curBodyNode = bodyNodes[i];
                string[] szBoneNames = surfaceBodyFigure.GetBindBoneNames(curBodyNode);
                BindSkinedBodyBone(curBodyNode, szBoneNames);
            }

            for (StaticData.EItemType eClothType = StaticData.EItemType.Cloth_Hair; eClothType <= StaticData.EItemType.Cloth_Shoes; ++eClothType)
            {
                Body_Cloth clothBodyFigure = (Body_Cloth)m_szBodyFigure[(int)eClothType];
                ChangeClothSurface(clothBodyFigure);
            }
        }
    }

    /// <summary>
    /// Each node is attached to its assigned bone. For nodes with a legacy Animation component,
    /// each idle clip whose name starts with the node's name is added as "Idle", set to loop on the
    /// Accessory layer at full weight and played.
    /// </summary>
    private void InstallAccessoryBody(Body_Accessory accessoryFigure)
    {
        if (accessoryFigure != null)
        {
            List<GameObject> bodyNodes = accessoryFigure.AccessoryBodyNodes;
            List<AnimationClip> idleClips = accessoryFigure.GetIdleClips();
            for (int i = 0; i < bodyNodes.Count; ++i)
            {
                GameObject curBodyNode = bodyNodes[i];
                string strBoneName = accessoryFigure.GetAssignBoneName(curBodyNode);
                Vector3 assignPosition = accessoryFigure.GetAssignBonePosition(curBodyNode);
                Vector3 assignRotation = accessoryFigure.GetAssignBoneRotation(curBodyNode);
                AssignExternBodyLocation(curBodyNode, strBoneName, assignPosition, assignRotation);
                if (curBodyNode.animation != null)
                {
                    for (int j = 0; j < idleClips.Count; ++j)
                    {
                        if (idleClips[j].name.StartsWith(curBodyNode.name))
                        {
                            curBodyNode.animation.AddClip(idleClips[j], "Idle");
                            curBodyNode.animation["Idle"].wrapMode = WrapMode.Loop;
                            curBodyNode.animation["Idle"].layer = (int)AnimatorLayer.Accessory;
                            curBodyNode.animation["Idle"].weight = 1.0f;
                            curBodyNode.animation.Play("Idle");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For nodes that already have an "Idle" clip, the Animation component is disabled and
    /// re-enabled in the same frame.
    /// </summary>
    private void ReplayAccessoryAni(Body_Accessory accessoryFigure)
    {
        if (accessoryFigure != null)
        {
            List<GameObject> bodyNodes = accessoryFigure.AccessoryBodyNodes;
            for (int i = 0; i < bodyNodes.Count; ++i)
            {
                GameObject curBodyNode = bodyNodes[i];
                if (curBodyNode.animation != null && curBodyNode.animation.GetClip("Idle") != null)
                {
                    curBodyNode.animation.enabled = false;
                    curBodyNode.animation.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Suit, Coat and Hand take the material of the Fashion_Body surface; Suit, Pant and Shoes take
    /// the material of the Fashion_Leg surface. A suit therefore takes both. Those two slots are
    /// cast to Body_Surface, and nothing changes if either is empty or has no material.
    /// </summary>
    private void ChangeClothSurface(Body_Cloth clothBodyFigure)
    {
        if (clothBodyFigure != null)
        {
            if (clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Suit ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Coat ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Hand)
            {
                Body_Surface bodyFigure = (Body_Surface)m_szBodyFigure[(int)StaticData.EItemType.Fashion_Body];
                if (bodyFigure != null && bodyFigure.SurfaceBodyMaterial != null)
                {
                    clothBodyFigure.ChangeBodySurface(bodyFigure.SurfaceBodyMaterial);
                }
            }

            if (clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Suit ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Pant ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Shoes)
            {
                Body_Surface bodyFigure = (Body_Surface)m_szBodyFigure[(int)StaticData.EItemType.Fashion_Leg];
                if (bodyFigure != null && bodyFigure.SurfaceBodyMaterial != null)
                {
                    clothBodyFigure.ChangeLegSurface(bodyFigure.SurfaceBodyMaterial);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors ChangeClothSurface by type: body surface for Suit, Coat and Hand, leg surface for
    /// Suit, Pant and Shoes.
    /// </summary>
    private void RevertClothSurface(Body_Cloth clothBodyFigure)
    {
        if (clothBodyFigure != null)
        {
            if (clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Suit ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Coat ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Hand)
            {
                clothBodyFigure.RevertBodySurface();
            }

            if (clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Suit ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Pant ||
                clothBodyFigure.BodyType == StaticData.EItemType.Cloth_Shoes)
            {
                clothBodyFigure.RevertLegSurface();
            }
        }
    }

    private void BindSkinedBodyBone(SkinnedMeshRenderer bodyNode, string[] szBoneNames)
    {
        if (bodyNode != null)
        {
            // The world rotation is reset rather than the local one, and updateWhenOffscreen keeps
            // the skinned bounds updating while off screen.
            bodyNode.transform.SetParent(m_BodyNode);
            bodyNode.transform.localPosition = Vector3.zero;
            bodyNode.transform.rotation = Quaternion.Euler(Vector3.zero);
            bodyNode.transform.localScale = Vector3.one;
            GlobalFunc.SetLayer(bodyNode.gameObject, EGameLayer.Player, true);
            bodyNode.updateWhenOffscreen = true;
            bodyNode.useLightProbes = m_bUseLightProbe;
            if (szBoneNames != null)
            {
                List<Transform> bones = new List<Transform>();
                for (int i = 0; i < szBoneNames.Length; ++i)
                {
                    string curBoneName = szBoneNames[i];
                    // Bones are resolved by name under the skeleton root. A name resolving to the
                    // root itself is left out, and if no bone is collected the renderer keeps its
                    // existing bones array.
                    Transform curBoneNode = BodyNode.Find(curBoneName);
                    if (curBoneNode != BodyNode)
                    {
                        bones.Add(curBoneNode);
                    }
                }
                if (bones.Count > 0)
                {
                    bodyNode.bones = bones.ToArray();
                }
            }

        }
    }

    private void AssignExternBodyLocation(GameObject bodyNode, 
        string strBoneName, Vector3 assignPosition, Vector3 assignRotation)
    {
        //装配
        Transform assignBone = BodyNode.Find(strBoneName);
        // A bone name that resolves to the skeleton root is redirected to the owner's
        // RolePivot.PlayerRot. The position and rotation offsets are then applied in that parent's
        // local space.
        if (assignBone == BodyNode)
        {
            assignBone = m_OwnerPlayer.RolePivot.PlayerRot;
        }

        //设置
        GlobalFunc.SetLayer(bodyNode, EGameLayer.Player, true);
        bodyNode.transform.SetParent(assignBone);
        bodyNode.transform.localPosition = assignPosition;
        bodyNode.transform.localRotation = Quaternion.Euler(assignRotation);
        bodyNode.transform.localScale = Vector3.one;

        //可见性
        SkinnedMeshRenderer[] meshRenders = bodyNode.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        for (int i = 0; i < meshRenders.Length; ++i)
        {
            meshRenders[i].useLightProbes = m_bUseLightProbe;
            meshRenders[i].updateWhenOffscreen = true;
        }
    }

    private void AssignExternEffectLocation(GameObject effectNode,
        string strBoneName, Vector3 assignPosition, Vector3 assignRotation)
    {
        // The node stays inactive while it is reparented and placed, and is reactivated only at
        // its final spot. Unlike body nodes, its scale is left untouched.
        effectNode.SetActive(false);

        //装配
        Transform assignBone = BodyNode.Find(strBoneName);
        if (assignBone == BodyNode)
        {
            assignBone = m_OwnerPlayer.RolePivot.PlayerRot;
        }

        //设置
        GlobalFunc.SetLayer(effectNode, EGameLayer.Player, true);
        effectNode.transform.SetParent(assignBone);
        effectNode.transform.localPosition = assignPosition;
        effectNode.transform.localRotation = Quaternion.Euler(assignRotation);

        effectNode.SetActive(true);
    }

    //应用穿戴改变
    private IEnumerator ProcessBody()
    {
        //收集穿戴变化
        List<BodyFigure> installLoaders = new List<BodyFigure>();
        List<StaticData.EItemType> uninstallParts = new List<StaticData.EItemType>();
        List<StaticData.EItemType> sameParts = new List<StaticData.EItemType>();
        // The steps run in a fixed order. All new figures finish loading before anything is
        // removed, so the old look stays until the replacements are ready. Removals precede
        // installs so a replaced slot is cleared before the new figure is stored.
        CollectChange(installLoaders, uninstallParts, sameParts);

        //等待装载完成
        IEnumerator itor = PrepareBody(installLoaders);
        while (itor.MoveNext())
        {
            yield return null;
        }

        //卸载部件，并移除相关Buff
        for (int i = 0; i < uninstallParts.Count; ++i)
        {
            // Each slot is cleared before UninstallBody, and that figure's buffs are then undone
            // using its FigureID.
            StaticData.EItemType eBodyType = uninstallParts[i];
            BodyFigure bodyFigure = m_szBodyFigure[(int)eBodyType];
            m_szBodyFigure[(int)eBodyType] = null;
            UninstallBody(bodyFigure);
            UninstallBuff(bodyFigure.FigureID);
        }

        //安装部件，并添加新Buff
        for (int i = 0; i < installLoaders.Count; ++i)
        {
            BodyFigure bodyFigure = installLoaders[i];
            // The slot is filled before InstallBody because the surface install paths read
            // m_szBodyFigure; a surface pushes its material through ChangeClothSurface, which
            // reads the Fashion_Body or Fashion_Leg slot it now occupies.
            m_szBodyFigure[(int)bodyFigure.BodyType] = bodyFigure;
            InstallBody(bodyFigure);
        
            itor = InstallBuff(bodyFigure.FigureID);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        //部件不变，直接更新Buff
        for (int i = 0; i < sameParts.Count; ++i)
        {
            // Unchanged parts keep their meshes, but their buffs are undone and reapplied so buff
            // state is refreshed on every ProcessBody run.
            StaticData.EItemType eBodyType = sameParts[i];
            BodyFigure bodyFigure = m_szBodyFigure[(int)eBodyType];
            UninstallBuff(bodyFigure.FigureID);

            itor = InstallBuff(bodyFigure.FigureID);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Applies every buff listed for the figure ID, not only BuffAddEffect ones, running each
    /// ApplyAsync to completion in list order.
    /// </summary>
    private IEnumerator InstallBuff(int nFigureID)
    {
        List<BuffBase> buffList = BuffTool.GetBuffListByItemId(nFigureID);
        for (int i = 0; i < buffList.Count; ++i)
        {
            IEnumerator itor = buffList[i].ApplyAsync(m_OwnerPlayer);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private void UninstallBuff(int nFigureID)
    {
        // Undoes every buff listed for the figure ID, synchronously.
        List<BuffBase> buffList = BuffTool.GetBuffListByItemId(nFigureID);
        for (int i = 0; i < buffList.Count; ++i)
        {
            buffList[i].UndoApply(m_OwnerPlayer);
        }
    }
}
