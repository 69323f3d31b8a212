/*
 * Runs the fireworks panel of a wedding scene. The player picks a firework, the request goes to
 * the server, and every fireworks notice, including the player's own, is shown as a pooled effect
 * at the position that was sent. EmissionFireWork builds a FireWorkInfo and asks WeddingRoomLogic
 * whether another firework can play; only then does it send a FireworksReq. OnPlayFireWorkNtf
 * rebuilds the info from the notice, registers it with WeddingRoomLogic and plays it. Effects move
 * from m_FreeEffectPool into m_FreeEffectList while they play, and StopEffect moves them back and
 * removes their info from WeddingRoomLogic.
 */
using System;
using System.Collections.Generic;
using Protocols;
using Error = Protocols.Error;
using UnityEngine;

/// <summary>
/// 烟花
/// </summary>
public class FireWorksControl : UIWindow 
{

    /// <summary>
    /// 烟花效果列表
    /// </summary>
    [SerializeField]
    private FireWorkItem[] m_FireWorks;

    /// <summary>
    /// Item的父对象
    /// </summary>
    [SerializeField]
    private Transform m_FireWorkEffectParent;

    /// <summary>
    /// 单烟花效果(预设)
    /// </summary>
    [SerializeField]
    private FireWorkEffect[] m_PreFireWorkEffectList;
    
    /// <summary>
    /// PrepareToShow moves this container's anchored position depending on whether the wedding view
    /// is outside or inside.
    /// </summary>
    [SerializeField]
    private RectTransform m_FireWorkPosition; 



    /// <summary>
    /// Idle effect instances kept for reuse. They are searched by firework level before any new one
    /// is cloned.
    /// </summary>
    private List<FireWorkEffect> m_FreeEffectPool = new List<FireWorkEffect>();
    /// <summary>
    /// Despite its name, this list holds the effects that are currently playing. OnDoEnable adds no
    /// entries to it, and OnDoDestroy destroys everything in both lists.
    /// </summary>
    private List<FireWorkEffect> m_FreeEffectList = new List<FireWorkEffect>();
    /// <summary>
    /// Used when the show data is true. The inside placement is used when it is false, and null
    /// show data leaves the position unchanged.
    /// </summary>
    private Vector2 m_WeddingOutPosition = new Vector2(-195,40);
    private Vector2 m_WeddingInPosition = new Vector2(-53, -20);

    protected override void PrepareToShow(object uiData)
    {
        InitFireWorks();
        if (uiData!=null)
        {
            // The show data must be a boxed bool; any other non-null type throws on this cast.
            bool isOut = (bool)uiData;
            if (isOut)
            {
                m_FireWorkPosition.anchoredPosition = m_WeddingOutPosition;
            }
            else
            {
                m_FireWorkPosition.anchoredPosition = m_WeddingInPosition;
            } 
        }
    }

    protected override void ReadyToShow(object uiData)
    {
        
    }

    protected override void OnDoEnable()
    {
        // The fail response carries both the error and the level, so the handler can name the
        // missing item.
        EventManager.AddL2UEventListener<Error.ErrorID, EFireWorkLevel>("L2U_Wedding_FireworksFailRsp", OnPlayFireWorkFailRSP);
        EventManager.AddL2UEventListener<FireworksNtf>("L2U_Wedding_FireworksNtf", OnPlayFireWorkNtf);
        // Any change in the bag recounts every button's item count through InitFireWorks.
        EventManager.AddL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", OnItemUpdateNtf);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<Error.ErrorID, EFireWorkLevel>("L2U_Wedding_FireworksFailRsp", OnPlayFireWorkFailRSP);
        EventManager.RemoveL2UEventListener<FireworksNtf>("L2U_Wedding_FireworksNtf", OnPlayFireWorkNtf);
        EventManager.RemoveL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", OnItemUpdateNtf);
    }

    public void StopEffect(FireWorkEffect effect, FireWorkInfo fireworkInfo)
    {
        m_FreeEffectList.Remove(effect);
        m_FreeEffectPool.Add(effect);
        // Lets WeddingRoomLogic drop the finished firework, so CanPlayFireWork can allow new ones.
        WeddingRoomLogic.Instance.RemoveFirework(fireworkInfo);
    }

    /// <summary>
    /// 收到烟花通知
    /// </summary>
    private void OnPlayFireWorkNtf(FireworksNtf ntf)
    {
        WeddingRoomLogic.Instance.m_IndexCount++;
        FireWorkInfo info = new FireWorkInfo();
        info.index = WeddingRoomLogic.Instance.m_IndexCount;
        info.level = (int)ntf.req.level;

        float continueTime = 0f;
        // Free and Normal last 2 seconds and Advance lasts 9 seconds. Any other level leaves 0, so
        // its effect stops on its next frame.
        switch (ntf.req.level)
        {
            case EFireWorkLevel.Free:
                continueTime = 2f;
                break;
            case EFireWorkLevel.Normal:
                continueTime = 2f;
                break;
            case EFireWorkLevel.Advance:
                continueTime = 9f;
                break;
        }
        info.continueTime = continueTime;
        info.plyayerid = ntf.playerId;
        info.x = ntf.req.x;
        info.y = ntf.req.y;

        // A notice that WeddingRoomLogic rejects is not shown at all, even though the server
        // accepted it.
        if(WeddingRoomLogic.Instance.CanPlayFireWork(info))
        {
            WeddingRoomLogic.Instance.AddFireWork(info);
            PlayFireWorkEffect(info);
        }
    }

    private void OnPlayFireWorkFailRSP(Error.ErrorID error, EFireWorkLevel level)
    {
        switch (error)
        {
            case Error.ErrorID.Success:
                break;
            case Error.ErrorID.ItemNotEnough:
            case Error.ErrorID.Couple_ItemNotEnouth:
                int itemId;
                // Both not-enough errors map the level to its configured cost item so the tip can
                // name it, and the error's name is used as the tip key. An unknown level gives id
                // 0, and then no tip is shown.
                switch (level)
                {
                    case EFireWorkLevel.Free:itemId = ServerSetting.CoupleSetting.freeFireworkCostItemId;
                        break;
                    case EFireWorkLevel.Normal: itemId = ServerSetting.CoupleSetting.normalFireworkCostItemId;
                        break;
                    case EFireWorkLevel.Advance: itemId = ServerSetting.CoupleSetting.advanceFireworkCostItemId;
                        break;
                    default:
                        itemId = 0;
                        break;
                }
                if (itemId != 0)
                {
                    StaticData.ItemStaticData item = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(itemId);
                    if (item != null)
                    {
                        var content = SystemTips.GetTipsContent(error.ToString(), new string[] { item.Name });
                        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(content), null);
                    }
                }
                break;
            default:
                // Every other error uses its enum name as the tip key, with no arguments.
                var tipsContent = SystemTips.GetTipsContent(error.ToString());
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tipsContent), null);
                break;
        }
    }

    private void OnItemUpdateNtf(List<GridItem> itemList)
    {
        InitFireWorks();
    }

    public void EmissionFireWork(EFireWorkLevel level)
    {
        // Random.Range with ints excludes the maximum, so x falls in -400..399 and y in -200..199.
        var pos = GetRandomPos();

        WeddingRoomLogic.Instance.m_IndexCount++;
        FireWorkInfo info = new FireWorkInfo();
        info.index = WeddingRoomLogic.Instance.m_IndexCount;
        info.level = (int)level;

        float continueTime = 0f;
        switch (level)
        {
            case EFireWorkLevel.Free:
                continueTime = 2f;
                break;
            case EFireWorkLevel.Normal:
                continueTime = 2f;
                // Normal fireworks keep the random x but always start at y = -200, the bottom of
                // the range.
                pos.y = -200;
                break;
            case EFireWorkLevel.Advance:
                continueTime = 9f;
                break;
        }
        info.continueTime = continueTime;
        info.x = pos.x;
        info.y = pos.y;

        // Uses the same check as the notice handler, but here it only decides whether to send.
        // Nothing is added or played until the server notice arrives.
        if (WeddingRoomLogic.Instance.CanPlayFireWork(info))
        {
            FireworksReq req = new FireworksReq();
            req.x = pos.x;
            req.y = pos.y;
            req.level = level;
            ClientNet.SendMessage(req);
        }
        else
        {
            // The local check refused the launch, so a tip says too many fireworks are playing.
            var content = SystemTips.GetTipsContent("Wedding_FireWorksTooMuch");
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(content), null);
        }
    }

    private Vector2 GetRandomPos()
    {
        Vector2 pos = new Vector2();
        pos.x = UnityEngine.Random.Range(-400, 400);
        pos.y = UnityEngine.Random.Range(-200, 200);
        return pos;
    }

    private void InitFireWorks()
    {
        for (int i = 0; i < m_FireWorks.Length; i++)
        {
            var fireWork = m_FireWorks[i];
            // Each button gets a 3-second cooldown and a back reference that its click handler
            // uses to call EmissionFireWork.
            fireWork.InitFireWork(3,this);
            fireWork.InitData(GetFireworkItemCount(fireWork.m_FireWorkLevel));
        }
    }

    private int GetFireworkItemCount(EFireWorkLevel fireworkLevel)
    {
        // Free has no counted item, so Free and any other level return 0. FireWorkItem.InitData
        // ignores the count for Free anyway.
        if (fireworkLevel == EFireWorkLevel.Normal)
        {
            return ItemBagLogic.Instance.GetItemCount(ServerSetting.CoupleSetting.normalFireworkCostItemId);
        }
        else if (fireworkLevel == EFireWorkLevel.Advance)
        {
            return ItemBagLogic.Instance.GetItemCount(ServerSetting.CoupleSetting.advanceFireworkCostItemId);
        }
        return 0;
    }

    void PlayFireWorkEffect(FireWorkInfo info)
    {
        FireWorkEffect item = null;
        // Reuses the first idle effect whose level matches. This only works if the level stored on
        // each prefab matches the enum value used for info.level.
        for (int i = 0; i < m_FreeEffectPool.Count; i++)
        {
            if (info.level == (int)m_FreeEffectPool[i].FireWorkLevl)
            {
                item = m_FreeEffectPool[i];
                m_FreeEffectPool.Remove(item);
                break;
            }
        }
        if (item == null)
        {
            // Otherwise clones the prefab at index info.level, so m_PreFireWorkEffectList must be
            // ordered by the enum's integer values. A level beyond the array's length plays
            // nothing.
            if (info.level < m_PreFireWorkEffectList.Length)
            {
                GameObject temp = Instantiate(m_PreFireWorkEffectList[info.level].gameObject) as GameObject;
                item = temp.GetComponent<FireWorkEffect>();
                item.InitTemplate(m_FireWorkEffectParent, this);
            }
        }
        if (item != null)
        {
            m_FreeEffectList.Add(item);
            item.RefreshData(info);
        }

        // Only the player's own firework refreshes that level's count. It also starts the cooldown
        // on every button, not only the one that was used.
        if (GamePlayer.MainPlayer != null && GamePlayer.MainPlayer.PlayerAttr != null)
        {
            //自己播放时改变烟花数量
            if (info.plyayerid == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
            {
                for (int i = 0; i < m_FireWorks.Length; i++)
                {
                    var fireWork = m_FireWorks[i];
                    if ((int)fireWork.m_FireWorkLevel == info.level)
                    {
                        fireWork.InitData(GetFireworkItemCount(fireWork.m_FireWorkLevel));
                    }
                    fireWork.StartCD();
                }
            }
        }
    }

    protected override void OnDoDestroy()
    {
        // Destroys all pooled and playing effects and empties WeddingRoomLogic's firework list, so
        // a newly created panel starts with no tracked fireworks.
        while (m_FreeEffectPool.Count > 0)
        {
            FireWorkEffect effect = m_FreeEffectPool[0];
            m_FreeEffectPool.Remove(effect);
            Destroy(effect.gameObject);
        }
        while (m_FreeEffectList.Count > 0)
        {
            FireWorkEffect effect = m_FreeEffectList[0];
            m_FreeEffectList.Remove(effect);
            Destroy(effect.gameObject);
        }
        WeddingRoomLogic.Instance.m_FireWorkList.Clear();
        for (int i = 0; i < m_FireWorks.Length; i++)
        {
            m_FireWorks[i].ReleaseAtlas();
        }
    }
}//end FireWorksControl
