/*
 * Holds the client-side state of the player's own dance group in a singleton that is created on
 * first access through s_MyDanceGroupData. Server responses and notifications come in through the
 * Set and Update methods: group base info, job names and authorities, members and applicants,
 * activity briefs and configs, sign-in and mission info, and store items. UI code reads them back
 * through the Get methods. Several members expect a Set call to have run first: GetDGJobName,
 * GetMyDanceGroupBadgeID and UpdateBadge need SetMyDanceGroup, GetDGMyStatusName and
 * UpdateMemberInfoSelf need SetMyDGMemberInfo, and SetMallItemsInfo reads the group level from the
 * base info. ClearData drops the instance, so the next access builds an empty one.
 */
using UnityEngine;
using Protocols;
using System.Collections.Generic;

/// <summary>
/// 我的舞团基本信息
/// </summary>
public class MyDanceGroupData
{
    /// <summary>
    /// Backing field for s_MyDanceGroupData; ClearData sets it to null.
    /// </summary>
    private static MyDanceGroupData s_Instance;

    /// <summary>
    /// 是否开启舞团
    /// </summary>
    public static bool m_DGActvity = false;

    /// <summary>
    /// 是否可开启舞团活动
    /// </summary>
    public bool m_IsInDanceGroup = false;

    /// <summary>
    /// 我的舞团信息
    /// </summary>
    private BasicDanceGroup m_DGBaseInfo;

    /// <summary>
    /// 自己的成员信息
    /// </summary>
    private DGMemberInfo m_MemberInfoSelf;

    /// <summary>
    /// 舞团职务名称
    /// </summary>
    private Dictionary<EDGJob, string> m_DictJobName;

    /// <summary>
    /// 当前成员列表
    /// </summary>
    public List<DGMemberInfo> m_DGMemberInfoList = new List<DGMemberInfo>();

    /// <summary>
    /// 舞团记录条目
    /// </summary>
    public List<DanceGroupRecordBody> m_DGNoteList = new List<DanceGroupRecordBody>();

    /// <summary>
    /// 我的申请列表内成员信息
    /// </summary>
    public List<JoinDanceGroupApplicantBody> m_ListBeApplyInfo = new List<JoinDanceGroupApplicantBody>();

    /// <summary>
    /// 舞团活动列表
    /// </summary>
    public List<DanceGroupActivityBriefBaseBody> m_DGActvityList = new List<DanceGroupActivityBriefBaseBody>();

    /// <summary>
    /// 涂鸦信息
    /// </summary>
    private DGActivityDoodleInfoBody m_DoodleInfoBody;

    /// <summary>
    /// 活动签到信息
    /// </summary>
    private GetDGActivitySignInInfoRsp m_DGSignInInfo;

    /// <summary>
    /// 任务信息
    /// </summary>
    private GetDGActivityMissionInfoRsp m_DGMissionInfo;

    /// <summary>
    /// 周繁荣度每阶段配置
    /// </summary>
    public Dictionary<int, DGActivityBoomStageRewardItemConfigBody> m_PorsperousDic = new Dictionary<int, DGActivityBoomStageRewardItemConfigBody>();

    /// <summary>
    /// 签到奖励列表
    /// </summary>
    private List<KeyValuePair<GameResourceTypes, int>> m_SignInRewardList = new List<KeyValuePair<GameResourceTypes, int>>();

    /// <summary>
    /// 活动配置信息(签到)
    /// </summary>
    private DanceGroupActivityConfigSignInBody m_SignInConfig;

    /// <summary>
    /// 活动配置信息(任务)
    /// </summary>
    private DanceGroupActivityConfigMissionBody m_MissionConfig;

    /// <summary>
    /// Created on the first read of EnvelopeData.
    /// </summary>
    GuildFortuneEnvelopeData m_EnvelopeData = null;

    /// <summary>
    /// 舞团成员权限列表
    /// </summary>
    public List<EDGJobAuthority> DictJobAuthority { get; set; }

    /// <summary>
    /// 涂鸦笔刷列表
    /// </summary>
    public List<DGActivityDoodleBrushItemConfigBody> DoodleBrushSetting { get; set; }


    /// <summary>
    /// 舞团礼堂捐赠可兑换物品数据
    /// </summary>
    public List<DanceGroupDonateResourceExchangeItemBody> DonateResourceExchangeItemSet { get; set; }

    /// <summary>
    /// 商店列表内容
    /// </summary>
    List<MallItem> m_DGMallItemList = new List<MallItem>();

    /// <summary>
    /// vip折扣数值
    /// </summary>
    float m_VipDiscount = 0;

    /// <summary>
    /// 信封数据
    /// </summary>
    public GuildFortuneEnvelopeData EnvelopeData
    {
        get
        {
            // Created lazily, so EnvelopeData never returns null.
            if (m_EnvelopeData == null)
                m_EnvelopeData = new GuildFortuneEnvelopeData();

            return m_EnvelopeData;
        }
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static MyDanceGroupData s_MyDanceGroupData
    {
        get
        {
            // A null instance is replaced on read, so the getter never yields null, even after
            // ClearData or after the setter assigns null.
            if (s_Instance == null)
            {
                s_Instance = new MyDanceGroupData();
            }

            return s_Instance;
        }
        set
        {
            s_Instance = value;
        }
    }

    public int DailyExploit
    {
        get;
        set;
    }

    /// <summary>
    /// 活动配置信息(解散请求数量，最低次数)
    /// </summary>
    public int DismissCount
    {
        get;
        set;
    }

    /// <summary>
    /// 活动配置信息(解散请求时限)
    /// </summary>
    public float DismissTimeOffset
    {
        get;
        set;
    }

    /// <summary>
    /// 活动配置信息(解散需要消耗的物品id)
    /// </summary>
    public int RequiredItemId
    {
        get;
        set;
    }

    /// <summary>
    /// 舞团通用配置
    /// </summary>
    public DanceGroupCommonConfigInfoNtf CommonConfig { get; set; }


    /// <summary>
    /// Rebuilds the store item list and keeps the VIP discount that arrives in the same store
    /// response.
    /// </summary>
    public void ReFreshDgMallData(GetDanceGroupStoreInfoRsp rsp)
    {
        SetMallItemsInfo(rsp.ItemSet);
        m_VipDiscount = rsp.VIPDiscount;
        
    }

    /// <summary>
    /// 保存我的舞团信息
    /// </summary>
    /// <param name="rsp"></param>
    public void SetMyDanceGroup(GetRoleDanceGroupInfoRsp rsp)
    {
        // A new BasicDanceGroup is made on each call, so group info from an earlier call is
        // discarded.
        m_DGBaseInfo = new BasicDanceGroup();

        // A response with no GroupInfo gets empty base info and an empty job-name map. Later reads
        // of DanceGroupInfo and m_DictJobName then find objects rather than null.
        if (rsp.GroupInfo == null)
        {
            rsp.GroupInfo = new DanceGroupOverallInfoBody();
            rsp.GroupInfo.GroupBaseInfo = new DanceGroupBaseInfo();
            rsp.GroupInfo.JobNameSet = new Dictionary<EDGJob, string>();
        }
        m_DGBaseInfo.DanceGroupInfo = rsp.GroupInfo.GroupBaseInfo;
        m_DictJobName = rsp.GroupInfo.JobNameSet;
        // A missing authority list becomes an empty one, so GetMyAuthority always has a list to
        // return.
        if (rsp.AuthorityList == null)
        {
            rsp.AuthorityList = new List<EDGJobAuthority>();
        }
        DictJobAuthority = rsp.AuthorityList;
    }


    /// <summary>
    /// 保存活动信息
    /// </summary>
    /// <param name="activiyConfigList"></param>
    public void SetDGActivityConfig(List<DanceGroupActivityConfigBaseBody> activiyConfigList)
    {
        // A null list changes nothing. Each config is matched by its Type and cast to its body
        // type. If a type appears more than once, the last one wins for sign-in, mission, doodle
        // and intro.
        if (activiyConfigList != null)
        {
            DanceGroupActivityConfigBoomBody boomConfig = null;
            DanceGroupActivityConfigDoodleBody doodleConfig = null;
            DanceGroupActivityConfigIntroBody introConfig = null;
            for (int i = 0; i < activiyConfigList.Count; i++)
            {
                if (activiyConfigList[i].Type == EDGActivityTypes.WeeklyBoom)
                {
                    boomConfig = activiyConfigList[i] as DanceGroupActivityConfigBoomBody;
                }
                else if (activiyConfigList[i].Type == EDGActivityTypes.SignIn)
                {
                    m_SignInConfig = activiyConfigList[i] as DanceGroupActivityConfigSignInBody;
                }
                else if (activiyConfigList[i].Type == EDGActivityTypes.Mission)
                {
                    m_MissionConfig = activiyConfigList[i] as DanceGroupActivityConfigMissionBody;
                }
                else if (activiyConfigList[i].Type == EDGActivityTypes.Doodle)
                {
                    doodleConfig = activiyConfigList[i] as DanceGroupActivityConfigDoodleBody;
                    DoodleBrushSetting = doodleConfig.DoodleBrushRequiredConditionSet;

                }
                else if (activiyConfigList[i].Type == EDGActivityTypes.Intro)
                {
                    introConfig = activiyConfigList[i] as DanceGroupActivityConfigIntroBody;
                    DonateResourceExchangeItemSet = introConfig.DonateResourceExchangeItemSet;
                }
            }
            // Boom stages are keyed by ReachPoints. A points value already present, from this list
            // or an earlier call, is skipped, so the first stage seen for a value is kept. For
            // example, stages at 100, 300 and 100 give keys 100 and 300, with the first 100 entry.
            if (boomConfig != null && boomConfig.ActivityBoomStageRewardItemSet != null)
            {
                for (int i = 0; i < boomConfig.ActivityBoomStageRewardItemSet.Count; i++)
                {
                    if (!m_PorsperousDic.ContainsKey(boomConfig.ActivityBoomStageRewardItemSet[i].ReachPoints))
                    {
                        m_PorsperousDic.Add(boomConfig.ActivityBoomStageRewardItemSet[i].ReachPoints, boomConfig.ActivityBoomStageRewardItemSet[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 保存涂鸦信息
    /// </summary>
    /// <param name="info"></param>
    public void SetDoodleInfoBody(DGActivityDoodleInfoBody info)
    {
        // A null body logs an error and keeps the previously stored one.
        if (info != null)
        {
            m_DoodleInfoBody = info;
        }
        else
        {
            Debug.LogError("DGActivityDoodleInfoBody is Null!");
        }
    }

    public DGActivityDoodleInfoBody GetDoodleInfoBody()
    {
        DGActivityDoodleInfoBody info = null;
        if (m_DoodleInfoBody != null)
        {
            info = m_DoodleInfoBody;
        }
        return info;
    }
    /// <summary>
    /// 舞团礼徽ID
    /// </summary>
    /// <returns></returns>
    public int GetMyDanceGroupBadgeID()
    {
        // Falls back to 0 and logs an error when DanceGroupInfo is missing. m_DGBaseInfo itself
        // must already exist from SetMyDanceGroup.
        int m_BadgeId = 0;
        if (m_DGBaseInfo.DanceGroupInfo != null)
        {
            m_BadgeId = m_DGBaseInfo.DanceGroupInfo.badgeIndex;
        }
        else
        {
            Debug.LogError("DanceGroupInfo is null!");
        }
        return m_BadgeId;
    }
    /// <summary>
    /// 舞团ID
    /// </summary>
    public uint GetMyDanceGroupID()
    {
        // Returns 0 both when no base info is stored and when the stored id is 0.
        uint m_Id = 0;
        if (m_DGBaseInfo.DanceGroupInfo != null)
        {
            if (m_DGBaseInfo.DanceGroupInfo.id != 0)
            {
                m_Id = m_DGBaseInfo.DanceGroupInfo.id;
            }
        }
        return m_Id;
    }
    /// <summary>
    /// 根据职位获取职务名字
    /// </summary>
    /// <param name="job"></param>
    /// <returns></returns>
    public string GetDGJobName(EDGJob job)
    {
        // Needs m_DictJobName to be set by SetMyDanceGroup. A job with no entry yields null.
        string JobName = null;
        if (m_DictJobName.TryGetValue(job, out JobName))
        {
            return JobName;
        }
        else
            return null;
    }

    /// <summary>
    /// 获得我的舞团状态
    /// </summary>
    /// <returns></returns>
    public string GetDGMyStatusName()
    {
        // A status of 0 counts as unset: an error is logged and null is returned instead of
        // statusName.
        string statusName = null;
        short status = m_MemberInfoSelf.status;
        if (status != 0)
        {
            statusName = m_MemberInfoSelf.statusName;
        }
        else
        {
            Debug.LogError("My Dance Group Status is Null!");
        }

        return statusName;
    }

    /// <summary>
    /// 获得对应状态的舞团字样
    /// </summary>
    /// <returns></returns>
    public string GetDGStatusName(EDGStatus status)
    {
        // Maps each of the five EDGStatus values to a fixed English title. Any other value returns
        // null.
        string statusTitle = null;
        switch (status)
        {
            case Protocols.EDGStatus.Tsukkomi:
                statusTitle = "Mock";
                break;
            case Protocols.EDGStatus.Warrior:
                statusTitle = "Warrior";
                break;
            case Protocols.EDGStatus.Chivalrous:
                statusTitle = "Knight";
                break;
            case Protocols.EDGStatus.KnightCommander:
                statusTitle = "Knight-Captain";
                break;
            case Protocols.EDGStatus.King:
                statusTitle = "King";
                break;
        }
        return statusTitle;
    }

    /// <summary>
    /// 获得我的成员信息（舞团）
    /// </summary>
    /// <returns></returns>
    public DGMemberInfo GetMyDGMemberInfo()
    {
        DGMemberInfo info = null;
        if (m_MemberInfoSelf != null)
        {
            info = m_MemberInfoSelf;
        }
        return info;
    }

    /// <summary>
    /// 繁荣度配表信息
    /// </summary>
    /// <param name="reachPoints"></param>
    /// <returns></returns>
    public DGActivityBoomStageRewardItemConfigBody GetProsperousReward(int reachPoints)
    {
        // Looks for an exact ReachPoints key. Points that fall between stages get null and a
        // logged error, not the nearest stage. For example, 250 with stages at 100 and 300 returns
        // null.
        DGActivityBoomStageRewardItemConfigBody proConfig = null;
        foreach (KeyValuePair<int, DGActivityBoomStageRewardItemConfigBody> kvp in m_PorsperousDic)
        {
            if (kvp.Key == reachPoints)
            {
                proConfig = kvp.Value;
            }
        }
        if (proConfig == null)
        {
            Debug.LogError("Not matching reach points!");
        }
        return proConfig;
    }

    /// <summary>
    /// 保存本周签到奖励
    /// </summary>
    /// <param name="signInReward"></param>
    public void SetSignInRewardList(List<KeyValuePair<GameResourceTypes, int>> signInReward)
    {
        // A null list logs an error and keeps the previous reward list.
        if (signInReward != null)
        {
            m_SignInRewardList = signInReward;
        }
        else
        {
            Debug.LogError("SignInReward is Null!");
        }
    }

    public List<KeyValuePair<GameResourceTypes, int>> GetSignInRewardList()
    {
        List<KeyValuePair<GameResourceTypes, int>> rewardList = null;
        if (m_SignInRewardList != null)
        {
            rewardList = m_SignInRewardList;
        }
        return rewardList;
    }

    /// <summary>
    /// 保存自己的成员信息（舞团列表）
    /// </summary>
    /// <param name="MemberInfoSelf"></param>
    public void SetMyDGMemberInfo(DGMemberInfo MemberInfoSelf)
    {
        // Stored only when the info belongs to the main player, meaning its id equals RoleId. Null
        // or another member's info is rejected with an error, and the previous value stays.
        if (MemberInfoSelf != null && MemberInfoSelf.id == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_MemberInfoSelf = MemberInfoSelf;
        }
        else
        {
            Debug.LogError("This Info is NULL or None of Mime Info! ");
        }
    }

    /// <summary>
    /// 获得自己的权利列表
    /// </summary>
    /// <returns></returns>
    public List<EDGJobAuthority> GetMyAuthority()
    {
        // Returns the stored DictJobAuthority list when it is set, so changes made by the caller
        // reach it. Otherwise a new empty list is returned.
        List<EDGJobAuthority> list = new List<EDGJobAuthority>();
        if (DictJobAuthority != null)
        {
            list = DictJobAuthority;
        }

        return list;
    }




    /// <summary>
    /// 获得舞团基本信息
    /// </summary>
    /// <returns></returns>
    public BasicDanceGroup GetMyDGInfo()
    {
        // Returns the stored object only when it has DanceGroupInfo. Otherwise it returns a new
        // empty BasicDanceGroup, which is not stored.
        BasicDanceGroup info = new BasicDanceGroup();
        if (m_DGBaseInfo != null && m_DGBaseInfo.DanceGroupInfo != null)
        {
            info = m_DGBaseInfo;
        }

        return info;
    }

    /// <summary>
    /// 修改舞团职务名字
    /// </summary>
    /// <param name="list"></param>
    public void ModifyJobName(Dictionary<EDGJob, string> list)
    {
        // Replaces the whole map only when the new one has the same number of entries. A partial
        // map is ignored here; UpdateJobName is the method that merges partial changes.
        if (list.Count == m_DictJobName.Count)
        {
            m_DictJobName = list;
        }
    }

    /// <summary>
    /// 更新个别舞团职务称呼
    /// </summary>
    /// <param name="dicJobName"></param>
    public void UpdateJobName(Dictionary<EDGJob, string> dicJobName)
    {
        // Merges entry by entry: a job already stored gets its name replaced, and a new job is
        // added. For example, applying {Leader: "A"} to five stored names changes only Leader.
        foreach(KeyValuePair<EDGJob,string> item in dicJobName)
        {
            if (m_DictJobName.ContainsKey(item.Key))
            {
                m_DictJobName.Remove(item.Key);
                m_DictJobName.Add(item.Key, item.Value);
            }
            else
            {
                m_DictJobName.Add(item.Key, item.Value);
            }
        }

    }

    /// <summary>
    /// 更改现有舞团礼徽ID
    /// </summary>
    /// <param name="badgeId"></param>
    public void UpdateBadge(int badgeId)
    {
        // Nothing changes when no base info is stored.
        if (m_DGBaseInfo.DanceGroupInfo != null)
        {
            m_DGBaseInfo.DanceGroupInfo.badgeIndex = badgeId;
        }
    }

    /// <summary>
    /// 仅仅更新我的舞团信息， 但不能改变我的舞团数据，不然会影响申请舞团的逻辑
    /// </summary>
    /// <param name="info"></param>
    public void UpdateDanceGroupInfo(DanceGroupOverallInfoBody info)
    {
        // Replaces only DanceGroupInfo inside the existing object. If SetMyDanceGroup never ran,
        // the info is not stored.
        if (m_DGBaseInfo != null)
        {
            m_DGBaseInfo.DanceGroupInfo = info.GroupBaseInfo;
        }

        // If the player had no group yet, this update counts as a successful join. A bubble tip is
        // shown, the player's group id is set from info, and the group-list page in view is
        // requested again.
        if (GamePlayer.MainPlayer != null && GamePlayer.MainPlayer.PlayerAttr != null && !GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("DG_ApplyDGSuccess"), false);
            GamePlayer.MainPlayer.PlayerAttr.AttrData.SetDanceGroupId(info.GroupBaseInfo.id);
            GetDanceGroupListPagingInfoReq req = new GetDanceGroupListPagingInfoReq();
            req.CurPageIndex = (short)DanceGroupPagination.CurrentPage;
            ClientNet.SendMessage(req);
        }

    }

    /// <summary>
    /// 更改我的成员信息（舞团）
    /// </summary>
    /// <param name="ntf"></param>
    public void UpdateMemberInfoSelf(RoleMemberChangedNtf ntf)
    {
        // Each field is copied only when the notification carries a value for it. Contribution and
        // merits are copied when non-negative; job and status when non-zero, so 0 leaves them
        // unchanged. m_MemberInfoSelf must already be set.
        if (ntf.MemberInfo.contribution >= 0)
        {
            m_MemberInfoSelf.contribution = ntf.MemberInfo.contribution;
        }
        if (ntf.MemberInfo.job != 0)
        {
            m_MemberInfoSelf.job = ntf.MemberInfo.job;
        }
        if (ntf.MemberInfo.merits >= 0)
        {
            m_MemberInfoSelf.merits = ntf.MemberInfo.merits;
        }
        if (ntf.MemberInfo.status != 0)
        {
            m_MemberInfoSelf.status = ntf.MemberInfo.status;
        }
    }

    /// <summary>
    /// 保存当前已成功加入的团员列表
    /// </summary>
    /// <param name="listMembers"></param>
    public void SetCurMemberInfoList(List<DGMemberInfo> listMembers)
    {
        // For a null list, the new empty list goes only to the local parameter, and
        // m_DGMemberInfoList keeps its previous contents.
        if (listMembers == null)
        {
            listMembers = new List<DGMemberInfo>();
        }
        else
        {
            m_DGMemberInfoList = listMembers;
        }
    }

    /// <summary>
    /// 删除成员表信息
    /// </summary>
    /// <param name="id"></param>
    public void ReMoveMember (ulong id)
    {
        // Removes members whose id matches.
        for (int i = 0; i < m_DGMemberInfoList.Count; i++)
        {
            if (m_DGMemberInfoList[i].id == id)
            {
                m_DGMemberInfoList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 修改成员职务
    /// </summary>
    /// <param name="id"></param>
    /// <param name="job"></param>
    public void ModifyMemberJob (ulong id, EDGJob job)
    {
        // Changes the job of the first member with this id and stops. An unknown id changes
        // nothing.
        for (int i = 0; i < m_DGMemberInfoList.Count; i++)
        {
            if (m_DGMemberInfoList[i].id == id)
            {
                m_DGMemberInfoList[i].job = job;
                return;
            }
        }
    }

    /// <summary>
    /// 增加一个团员
    /// </summary>
    /// <param name="playerId"></param>
    public void AddBeAppliedList (ulong playerId)
    {
        // A matching applicant is moved into the member list as a Member with zero contribution
        // and merits, status 1 and online. The name, id and level come from the application;
        // isMale is always set true here.
        for (int i = 0; i < m_ListBeApplyInfo.Count; i++)
        {
            if (playerId == m_ListBeApplyInfo[i].roleId)
            {
                DGMemberInfo info = new DGMemberInfo();
                info.name = m_ListBeApplyInfo[i].name;
                info.id = m_ListBeApplyInfo[i].roleId;
                info.contribution = 0;
                info.merits = 0;
                info.status = 1;
                info.job = EDGJob.Member;
                info.isMale = true;
                info.isOnline = true;
                info.level = m_ListBeApplyInfo[i].level;
                m_DGMemberInfoList.Add(info);
                m_ListBeApplyInfo.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 从申请列表中移除
    /// </summary>
    /// <param name="playerId"></param>
    public void RemoveBeApplied(ulong playerId)
    {
        // Drops applications whose roleId matches.
        for (int i = 0; i < m_ListBeApplyInfo.Count; i++)
        {
            if (playerId == m_ListBeApplyInfo[i].roleId)
            {
                m_ListBeApplyInfo.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 获得舞团成员列表
    /// </summary>
    /// <returns></returns>
    public List<DGMemberInfo> GetCurMemberInfoList()
    {
        // Returns the stored list itself when present, not a copy.
        List<DGMemberInfo> listMembers = new List<DGMemberInfo>();
        if (m_DGMemberInfoList != null)
        {
            listMembers = m_DGMemberInfoList;
        }
        return listMembers;
    }

    /// <summary>
    /// 保存舞团活动列表信息
    /// </summary>
    /// <param name="activityList"></param>
    public void SetActivityListInfo(List<DanceGroupActivityBriefBaseBody> activityList)
    {
        // A null list is replaced by an empty one, so the brief getters below can loop over
        // m_DGActvityList without checking for null.
        if (activityList == null)
        {
            activityList = new List<DanceGroupActivityBriefBaseBody>();
            Debug.Log("DanceGroupActivityBriefBaseBody is Null!");
        }
        m_DGActvityList = activityList;
    }

    /// <summary>
    /// 获得舞团签到简要信息
    /// </summary>
    /// <returns></returns>
    public DanceGroupActivityBriefSignInBody GetDGSignInBody()
    {
        // If several briefs have the SignIn type, the last one is returned. With none, the result
        // is null.
        DanceGroupActivityBriefSignInBody signInBody = null;
        for (int i = 0; i < m_DGActvityList.Count; i++)
        {
            if (m_DGActvityList[i].Type == EDGActivityTypes.SignIn)
            {
                signInBody = m_DGActvityList[i] as DanceGroupActivityBriefSignInBody;
            }
        }
        return signInBody;
    }

    /// <summary>
    /// 签到成功后，简要信息修改为已签到
    /// </summary>
    public void UpdateDGSignInBody()
    {
        // Marks every sign-in brief as signed in on the client side.
        for (int i = 0; i < m_DGActvityList.Count; i++)
        {
            if (m_DGActvityList[i].Type == EDGActivityTypes.SignIn)
            {
                ((DanceGroupActivityBriefSignInBody)m_DGActvityList[i]).IsRoleSignIn = true;
            }
        }
    }

    /// <summary>
    /// 获得本地舞团周活动简要信息
    /// </summary>
    /// <returns></returns>
    public DanceGroupActivityBriefBoomBody GetDGProsperousBody()
    {
        // The last WeeklyBoom brief wins; null when there is none.
        DanceGroupActivityBriefBoomBody proBody = null;
        for (int i = 0; i < m_DGActvityList.Count; i++)
        {
            if (m_DGActvityList[i].Type == EDGActivityTypes.WeeklyBoom)
            {
                proBody = m_DGActvityList[i] as DanceGroupActivityBriefBoomBody;
            }
        }
        return proBody;
    }

    /// <summary>
    /// 获得本地舞团简要信息(任务)
    /// </summary>
    /// <returns></returns>
    public DanceGroupActivityBriefMissionBody GetDGMissionBody()
    {
        // The last Mission brief wins; null when there is none.
        DanceGroupActivityBriefMissionBody missionBody = null;
        for (int i = 0; i < m_DGActvityList.Count; i++)
        {
            if (m_DGActvityList[i].Type == EDGActivityTypes.Mission)
            {
                missionBody = m_DGActvityList[i] as DanceGroupActivityBriefMissionBody;
            }
        }
        return missionBody;
    }

    /// <summary>
    /// 获得本地舞团简要信息(Quest)
    /// </summary>
    /// <returns></returns>
    public DanceGroupActivityBriefQuestBody GetBriefQuestBody()
    {
        // The last Quest brief wins; null when there is none.
        DanceGroupActivityBriefQuestBody questBody = null;
        for (int i=0;i< m_DGActvityList.Count; i++)
        {
            if (m_DGActvityList[i].Type == EDGActivityTypes.Quest)
            {
                questBody = m_DGActvityList[i] as DanceGroupActivityBriefQuestBody;
            }
        }
        return questBody;
    }

    /// <summary>
    /// 保存当前舞团签到信息
    /// </summary>
    /// <param name="rsp"></param>
    public void SetDGSignInInfo(GetDGActivitySignInInfoRsp rsp)
    {
        // Only successful responses are kept. An error response leaves the previous info in place.
        if (rsp.Error == Protocols.Error.ErrorID.Success)
        {
            m_DGSignInInfo = rsp;
        }
    }

    /// <summary>
    /// 获得当前舞团签到信息
    /// </summary>
    /// <returns></returns>
    public GetDGActivitySignInInfoRsp GetDGSignInInfo()
    {
        // Returns null and logs an error if SetDGSignInInfo has not stored a successful response.
        GetDGActivitySignInInfoRsp info = null;
        if (m_DGSignInInfo != null)
        {
            info = m_DGSignInInfo;
        }
        else
        {
            Debug.LogError("GetDGActivitySignInInfoRsp is Null!");
        }

        return info;
    }


    /// <summary>
    /// 保存当前舞团任务信息
    /// </summary>
    /// <param name="rsp"></param>
    public void SetDGMissoin(GetDGActivityMissionInfoRsp rsp)
    {
        // Only successful responses are kept, as with sign-in info.
        if (rsp.Error == Protocols.Error.ErrorID.Success)
        {
            m_DGMissionInfo = rsp;
        }
    }

    /// <summary>
    /// 获得当前舞团任务信息
    /// </summary>
    /// <returns></returns>
    public GetDGActivityMissionInfoRsp GetDGMissionInfo()
    {
        // Returns null and logs an error if no successful mission response was stored.
        GetDGActivityMissionInfoRsp info = null;
        if (m_DGMissionInfo != null)
        {
            info = m_DGMissionInfo;
        }
        else
        {
            Debug.LogError("GetDGActivityMissionInfoRsp is Null!");
        }

        return info;
    }

    /// <summary>
    /// 获得舞团签到配置表（签到记录，奖励内容）
    /// </summary>
    /// <returns></returns>
    public DanceGroupActivityConfigSignInBody GetSignInConfig()
    {
        // Returns null and logs an error when no SignIn config came through SetDGActivityConfig.
        DanceGroupActivityConfigSignInBody info = null;
        if (m_SignInConfig != null)
        {
            info = m_SignInConfig;
        }
        else
        {
            Debug.LogError("SignInConfig is Null!");
        }

        return info;
    }

    public DanceGroupActivityBriefDoodleBody GetDoodleBody()
    {
        // The last Doodle brief wins; null when there is none.
        DanceGroupActivityBriefDoodleBody doodleBody = null;
        for (int i = 0; i < m_DGActvityList.Count; i++)
        {
            if (m_DGActvityList[i].Type == EDGActivityTypes.Doodle)
            {
                doodleBody = m_DGActvityList[i] as DanceGroupActivityBriefDoodleBody;
            }
        }
        return doodleBody;
    }

    //商店数据
    List<int> m_UnlockLevelList = new List<int>();
    /// <summary>
    /// 放入商店数据
    /// </summary>
    /// <param name="ItemList"></param>
    public void SetMallItemsInfo(List<DanceGroupStoreItemBody> ItemList)
    {
        // Unlock levels are collected only on the first call that brings items, and later store
        // responses reuse them. Each distinct RequiredGroupLevel appears once, in the order it was
        // first seen.
        if (m_UnlockLevelList.Count == 0 && ItemList != null)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                if (!m_UnlockLevelList.Contains((int)ItemList[i].RequiredGroupLevel))
                {
                    m_UnlockLevelList.Add((int)ItemList[i].RequiredGroupLevel);
                }
            }
        }

        // Cleared before rebuilding, so a null ItemList leaves the store empty.
        m_DGMallItemList.Clear();
        List<MallItem> listItem = new List<MallItem>();
        if (ItemList != null)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                // An item is listed when its required level is at most the next unlock level above
                // the group's level, so items one stage ahead are shown too. For example, with
                // unlock levels 1, 3, 5 and group level 2, the next level is 3: items needing 1 or
                // 3 appear, and 5 does not.
                if (this.GetNextUnlockLevel(m_DGBaseInfo.DanceGroupInfo.level) >= ItemList[i].RequiredGroupLevel)
                {
                    MallItem fasionItem = new MallItem();
                    fasionItem.m_nId = ItemList[i].GameItemTemplateId;

                    fasionItem.RequiredGroupLevel = ItemList[i].RequiredGroupLevel;
                    fasionItem.RequiredResourceLevel1 = ItemList[i].RequiredResourceLevel1;
                    fasionItem.RequiredResourceLevel2 = ItemList[i].RequiredResourceLevel2;
                    fasionItem.RequiredResourceLevel3 = ItemList[i].RequiredResourceLevel3;
                    fasionItem.DiscountRatio = ItemList[i].DiscountRatio;
                    listItem.Add(fasionItem);
                }
            }
            m_DGMallItemList = listItem;
        }
    }

    /// <summary>
    /// 商店所有时装列表
    /// </summary>
    /// <returns></returns>
    public List<MallItem> GetMallClothesInfo()
    {
        // Keeps equipment items whose Sex is 0 or matches the player's sex. Items without ItemInfo
        // are logged and left out.
        List<MallItem> list = new List<MallItem>();
        for (int i =0; i < m_DGMallItemList.Count; i++)
        {
            if (m_DGMallItemList[i].ItemInfo != null && ItemTypeFilter.IsEquip((StaticData.EItemType)m_DGMallItemList[i].ItemInfo.Type))
            {
                if (m_DGMallItemList[i].ItemInfo.Sex == 0 || m_DGMallItemList[i].ItemInfo.Sex == (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex)
                {
                    list.Add(m_DGMallItemList[i]);
                }
            }
            if (m_DGMallItemList[i].ItemInfo == null)
            {
                Debug.LogError("item list do not have this item "+ m_DGMallItemList[i].m_nId);
            }
        }
        return list;
    }
    
    /// <summary>
    /// 商店所有道具列表
    /// </summary>
    /// <returns></returns>
    public List<MallItem> GetMallPropsInfo()
    {
        // Keeps every item with ItemInfo that is not equipment. Items without ItemInfo are logged
        // and left out.
        List<MallItem> list = new List<MallItem>();
        for (int i = 0; i < m_DGMallItemList.Count; i++)
        {
            if (m_DGMallItemList[i].ItemInfo != null)
            {
                if (!ItemTypeFilter.IsEquip((StaticData.EItemType)m_DGMallItemList[i].ItemInfo.Type))
                {
                    list.Add(m_DGMallItemList[i]);
                }
            }
            else
            {
                Debug.LogError("item list do not have this item " + m_DGMallItemList[i].m_nId);
            }
        }
        return list;
    }

    public void ClearData()
    {
        // Drops the singleton. The next s_MyDanceGroupData read creates a new empty instance, so
        // everything here must be set again.
        s_Instance = null;
    }

    public int GetNextUnlockLevel(int level)
    {
        // Returns the first level, in list order, that is above the given level. The list keeps
        // its first-seen order from SetMallItemsInfo and is not sorted.
        for (int i = 0; i < m_UnlockLevelList.Count; i++)
        {
            if (m_UnlockLevelList[i] > level)
            {
                return m_UnlockLevelList[i];
            }
        }

        // When no level is higher, the last listed level is returned. For example, [1, 3, 5] with
        // level 7 returns 5.
        return m_UnlockLevelList[m_UnlockLevelList.Count - 1];
    }
}
