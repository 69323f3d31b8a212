/*
 * Keeps client-side VIP state in step with server messages. This covers the due-time state,
 * whether the daily reward was taken, per-level upgrade reward flags, special fairies with their
 * dates, and member reward flags and static data keyed by EMomoMemberType. Protocol handlers come
 * in through RegistLogicMsg and event handlers through RegisterLogicEvent; each one writes its
 * field and then broadcasts an L2U event for the UI. MomoMemberRewardReq sends a claim and starts
 * a network wait on the reply that HandleMOMOReward handles. HandleMOMOVIPRewardState fills both
 * member maps, so GetMMVIPRewardData and HasMMVIPReward only return real data after it has run.
 */
using System;
using System.Collections.Generic;
using Protocols;
using ProtoBuf;
using StaticData;
using UnityEngine;


public class VipLogic : LogicModule
{
    public const int Max_Vip_Level = 16;

    static VipLogic s_VipLogic;
    /// <summary>
    /// Lazy singleton; because ClearLogicData nulls the field, every dictionary and flag starts
    /// again from its initializer on the next access.
    /// </summary>
    public static VipLogic Instance
    {
        get 
        {
            if (s_VipLogic == null)
            {
                s_VipLogic = new VipLogic();
            }

            return s_VipLogic; 
        }
    }

    /// <summary>
    /// Written only by HandleServerVipDueTimeNtf; it keeps its default enum value until that notice
    /// arrives.
    /// </summary>
    public EVipDueTimeState VipDueTimeState { get; private set; }

    // 是否获取每日福利
    public bool VipGetDailyReward;

    // vip升级福利
    Dictionary<int, bool> m_VipUpgradeRewardDic = new Dictionary<int, bool>();

    /// <summary>
    /// Keys are VIP levels. Values are the isReward flags from check replies, or true after a
    /// successful claim; a level never reported has no entry.
    /// </summary>
    public Dictionary<int, bool> VipUpgradeRewardDic
    {
        get { return m_VipUpgradeRewardDic; }
    }

    //vip特殊妖精 EVipSpecialFairy:特殊妖精类型,DateTime:最后一天的时间
    public Dictionary<EVipSpecialFairy, DateTime> VipFairyDic = new Dictionary<EVipSpecialFairy, DateTime>();
    //是否初始化陌陌VIP模块
    public bool IsInitedMMVIPReward { get; set; }
    //陌陌vip特权是否领取
    private Dictionary<EMomoMemberType, bool> m_rewardStateMap = new Dictionary<EMomoMemberType, bool>();
    //陌陌VIp特权静态数据
    private Dictionary<EMomoMemberType, MomoMemberStaticData> m_rewardInfoMap = new Dictionary<EMomoMemberType, MomoMemberStaticData>();
    /// <summary>
    /// 陌陌VIP特权状态
    /// </summary>
    public Dictionary<EMomoMemberType, bool> MMVIPRewardStateMap
    {
        // Returns the live dictionary, so callers see, and can change, the same entries that
        // HandleMOMOVIPRewardState and HandleMOMOReward write.
        get { return m_rewardStateMap; }
    }
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_SERVER_VIPDUETIME_NTF, HandleServerVipDueTimeNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_GET_MOMO_MEMBER_STATE_RSP, HandleMOMOVIPRewardState);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MOMO_MEMBER_REWARD_RSP, HandleMOMOReward);
    }
    public override void RegisterLogicEvent()
    {
        AttachLogicEventProcesser("N2L_PlayerGetVipUpGradeRewardRsp", HandleVipUpgradeRewardRsp);
        AttachLogicEventProcesser("N2L_PlayerCheckGetRewardRsp", HandleCheckGetRewardRsp);
        AttachLogicEventProcesser("N2L_PlayerGetVipEveryDayRewardRsp", HandleVipEveryDayRewardRsp);
        AttachLogicEventProcesser("N2L_ServerOpenOrCloseSpecialFairyNtf", HandleOpenCloseSpecialFairyNtf);
        AttachLogicEventProcesser("N2L_PlayerGetSpecialFairyRsp", HandleGetSpecialFairyRsp);
    }

    /// <summary>
    /// 领取陌陌VIP特权
    /// </summary>
    /// <param name="mmVIPtype"></param>
    public void MomoMemberRewardReq(EMomoMemberType mmVIPtype)
    {
        MomoMemberRewardReq req = new MomoMemberRewardReq();
        req.memberType = mmVIPtype;
        req.puid = GameMain.maingame.m_UserId;
        // The token joins three session values with commas in the order app id, vtoken, user id.
        req.token = GameMain.maingame.m_AppID + "," +
                    GameMain.maingame.m_Vtoken + "," + GameMain.maingame.m_UserId;
        ClientNet.SendMessage(req);
        // The wait is keyed on the reward reply id, the same reply that HandleMOMOReward
        // processes.
        NetWaitControl.StartWaiting(ProtoID.CMD_MOMO_MEMBER_REWARD_RSP);
    }
    /// <summary>
    /// 获取陌陌VIP特权配置
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public MomoMemberStaticData GetMMVIPRewardData(EMomoMemberType type)
    {
        MomoMemberStaticData mmVIPData = null;
        // Returns null and logs an error when the type is absent, which is the case for every type
        // before HandleMOMOVIPRewardState has filled the map.
        if (m_rewardInfoMap.ContainsKey(type))
        {
            mmVIPData = m_rewardInfoMap[type];
        }
        else
        {
            Debug.LogError("the EMomoMemberType is not available:" + type);
        }
        return mmVIPData;
    }

    /// <summary>
    /// 检测是否有留存的陌陌VIP特权
    /// </summary>
    /// <returns></returns>
    public bool HasMMVIPReward()
    {
        bool hasMMVIPReward = false;
        // Stops at the first true entry; an empty map, before any state reply, gives false.
        foreach (var item in m_rewardStateMap)
        {
            hasMMVIPReward = item.Value;
            if (hasMMVIPReward)
            {
                break;
            }
        }
        return hasMMVIPReward;
    }

    private void HandleMOMOReward(Protocols.Protocol netMsg)
    {
        MomoMemberRewardRsp rsp = netMsg.GetBody() as MomoMemberRewardRsp;
        // On failure the flags stay as they are. On success only types already in the map are
        // updated, using the type echoed back in rsp.req.
        if (rsp.errorCode == Protocols.Error.ErrorID.Success)
        {
            if (m_rewardStateMap.ContainsKey(rsp.req.memberType))
            {
                m_rewardStateMap[rsp.req.memberType] = rsp.isReward;
            }
            else
            {
                Debug.LogError("the EMomoMemberType is not available:" + rsp.req.memberType);
            }
        }
        // The reply is broadcast in every case, so listeners read errorCode themselves.
        EventManager.BroadcastL2UEvent<MomoMemberRewardRsp>("L2U_MomoMemberRewardRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    private void HandleMOMOVIPRewardState(Protocols.Protocol netMsg)
    {
        GetMomoMemberStateRsp rsp = netMsg.GetBody() as GetMomoMemberStateRsp;
        // Both maps are rebuilt from scratch on each state reply rather than merged.
        m_rewardStateMap.Clear();
        m_rewardInfoMap.Clear();
        // The four known types start as true, so any type the server leaves out stays true.
        // Example: a reply of {Annual: false} leaves Normal, AnnualSVIP and Flagship true and
        // Annual false, and HasMMVIPReward then returns true.
        m_rewardStateMap.Add(EMomoMemberType.Normal, true);
        m_rewardStateMap.Add(EMomoMemberType.Annual, true);
        m_rewardStateMap.Add(EMomoMemberType.AnnualSVIP, true);
        m_rewardStateMap.Add(EMomoMemberType.Flagship,  true);
        foreach (var kv in rsp.m_rewardStateMap)
        {
            if (m_rewardStateMap.ContainsKey(kv.Key))
            {
                m_rewardStateMap[kv.Key] = kv.Value;
                Debug.Log("the EMomoMemberType:" + kv.Key + "  value:" + kv.Value);
            }
            else
            {
                // Unknown types are still stored, with an error log, so the map can grow beyond
                // the four seeded keys.
                m_rewardStateMap.Add(kv.Key, kv.Value);
                Debug.LogError("the EMomoMemberType:" + kv.Key + "  not available");
            }
        }
        foreach (var momoMember in rsp.m_rewardInfoList)
        {
            // Static data is keyed by the cast MomoMemberType; for a duplicate the first entry
            // wins and later ones are only logged.
            if (!m_rewardInfoMap.ContainsKey((EMomoMemberType)momoMember.MomoMemberType))
            {
                m_rewardInfoMap.Add((EMomoMemberType)momoMember.MomoMemberType, momoMember);
            }
            else
            {
                Debug.LogError(" have same mmVIPreward  :" + momoMember.MomoMemberType);
            }
        }
        // Set after both maps are filled, so a listener to the following event sees complete data.
        IsInitedMMVIPReward = true;
        EventManager.BroadcastL2UEvent("L2U_GetMomoMemberStateRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }
    void HandleServerVipDueTimeNtf(Protocols.Protocol protocol)
    {
        Protocols.ServerVipDueTimeNtf ntf = protocol.GetBody() as Protocols.ServerVipDueTimeNtf;
        VipDueTimeState = ntf.dueState;
    }

    void HandleGetSpecialFairyRsp(Protocols.Protocol protocol)
    {
        Protocols.PlayerGetSpecialFairyRsp rsp = protocol.GetBody() as Protocols.PlayerGetSpecialFairyRsp;
        // A null dictionary in the reply becomes an empty one, so the ContainsKey calls in
        // HandleOpenCloseSpecialFairyNtf have an object to work on. Otherwise the reply's
        // dictionary replaces the old one outright.
        if(rsp.dict==null)
        {
            VipFairyDic = new Dictionary<EVipSpecialFairy, DateTime>();
        }
        else
        {
            VipFairyDic = rsp.dict;
        }
        Messenger.Broadcast("L2U_Vip_PlayerGetSpecialFairyRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleOpenCloseSpecialFairyNtf(Protocols.Protocol protocol)
    {
        Protocols.ServerOpenOrCloseSpecialFairyNtf ntf = protocol.GetBody() as Protocols.ServerOpenOrCloseSpecialFairyNtf;
        // A notice for another role, or one that arrives before the main player exists, leaves the
        // dictionary untouched but still triggers the broadcast below.
        if(GamePlayer.MainPlayer!=null && ntf.roleId==GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            // Opening sets or overwrites the date for that fairy type, while closing removes the
            // entry if present, so an absent key means the fairy is off.
            if(ntf.isOpen)
            {
                if(VipFairyDic.ContainsKey(ntf.specialFairyType))
                {
                    VipFairyDic[ntf.specialFairyType] = ntf.date;
                }
                else
                {
                    VipFairyDic.Add(ntf.specialFairyType, ntf.date);
                }
            }
            else
            {
                if (VipFairyDic.ContainsKey(ntf.specialFairyType))
                {
                    VipFairyDic.Remove(ntf.specialFairyType);
                }
            }
        }
        Messenger.Broadcast("L2U_Vip_ServerOpenOrCloseSpecialFairyNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleCheckGetRewardRsp(Protocols.Protocol protocol)
    {
        Protocols.PlayerCheckGetRewardRsp rsp = protocol.GetBody() as Protocols.PlayerCheckGetRewardRsp;

        // EveryDay updates the daily flag. UpGrade sets or overwrites the entry for
        // rsp.req.vipLevel; for example, level 5 with isReward false gives
        // m_VipUpgradeRewardDic[5] = false. Other reward types change nothing but are still
        // broadcast.
        if (rsp.req.rewardType == EVipRewardType.EveryDay)
        {
            VipGetDailyReward = rsp.isReward;
        }
        else if(rsp.req.rewardType==EVipRewardType.UpGrade)
        {
            if(m_VipUpgradeRewardDic.ContainsKey(rsp.req.vipLevel))
            {
                m_VipUpgradeRewardDic[rsp.req.vipLevel] = rsp.isReward;
            }
            else
            {
                m_VipUpgradeRewardDic.Add(rsp.req.vipLevel, rsp.isReward);
            }
        }

        Messenger<EVipRewardType>.Broadcast("L2U_Vip_PlayerCheckGetRewardRsp", rsp.req.rewardType, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleVipUpgradeRewardRsp(Protocols.Protocol protocol)
    {
        Protocols.PlayerGetVipUpGradeRewardRsp rsp = protocol.GetBody() as Protocols.PlayerGetVipUpGradeRewardRsp;

        // A successful claim records the level as true. A failure leaves the dictionary alone and
        // pushes the error enum's name as the bubble text, without a SystemTips lookup.
        if (rsp.errorCode == Protocols.Error.ErrorID.Success)
        {
            if (m_VipUpgradeRewardDic.ContainsKey(rsp.req.vipLevel))
            {
                m_VipUpgradeRewardDic[rsp.req.vipLevel] = true;
            }
            else
            {
                m_VipUpgradeRewardDic.Add(rsp.req.vipLevel, true);
            }
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(rsp.errorCode.ToString());
        }

        Messenger.Broadcast("L2U_Vip_PlayerGetVipUpGradeRewardRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleVipEveryDayRewardRsp(Protocols.Protocol protocol)
    {
        PlayerGetVipEveryDayRewardRsp rsp = protocol.GetBody() as PlayerGetVipEveryDayRewardRsp;
        // Only success changes the flag, and it is never set back to false here; only a check
        // reply through HandleCheckGetRewardRsp can clear it.
        if (rsp.errorCode == Protocols.Error.ErrorID.Success)
        {
            VipGetDailyReward = true;
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errorCode.ToString()));
        }

        Messenger.Broadcast("L2U_Vip_PlayerGetVipEveryDayRewardRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }


    public override void ClearLogicData()
    {
        // Only this flag and the singleton are reset; the other fields stay on the old object,
        // which the next Instance access replaces.
        IsInitedMMVIPReward = false;
        s_VipLogic = null;
    }
}
