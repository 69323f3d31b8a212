/*
 * Holds the client's activity state: a merged list of per-activity status records from the server,
 * the ids of activities with rewards to collect, and lazily created data objects for individual
 * activity kinds. Lookups join the status list with static tables. An activity id leads to its
 * ActivityStaticData, and that row's type byte leads to an ActivityTemplate saying whether that
 * kind appears in the activity center. SetActivityStatusList and SetActivityAvailableRewards feed
 * the state in, and ClearData empties it.
 */
using System.Collections.Generic;
using StaticData;
using Protocols;
using System;

public class ActivityData
{
    /// <summary>
    /// Server status records, one per activity id; SetActivityStatusList keeps the ids unique by
    /// updating matching records in place.
    /// </summary>
    private readonly List<PlayerActivityStatus> m_ActivityList;
    /// <summary>
    /// Replaced wholesale by SetActivityAvailableRewards; the order follows the last list received.
    /// </summary>
    private readonly List<int> m_AvailableRewardsActivityIds;
    private ExchangeData m_ExchangeData;
    private CompensateData m_CompensateData;


    public ActivityData()
    {
        m_ActivityList = new List<PlayerActivityStatus>();
        m_AvailableRewardsActivityIds = new List<int>();
    }

    /// <summary>
    /// 兑换
    /// </summary>
    public ExchangeData ExchangeActivityData
    {
        get
        {
            // Created on first access. ClearData clears it and sets it to null, so the next access
            // builds a new one; the other lazily created data properties follow the same pattern.
            return m_ExchangeData ?? (m_ExchangeData = new ExchangeData());
        }
    }

    /// <summary>
    /// 补偿
    /// </summary>
    public CompensateData CompensateData
    {
        get
        {
            return m_CompensateData ?? (m_CompensateData = new CompensateData());
        }
    }

    /// <summary>
    /// 情侣换装表
    /// </summary>
    public Dictionary<int, ActivityCoupleDateClothesConf> CoupleDateClothesConfDic
    {
        get
        {
            // A new dictionary is built on every get, so each read walks the whole static table
            // again.
            var coupleDateClothesConfDic = new Dictionary<int, ActivityCoupleDateClothesConf>();
            foreach (var staticData in StaticDataVisitor.Instance.GetDataEnumerator<ActivityCoupleDateClothesConf>())
            {
                var activityCoupleDateClothesConf = staticData as ActivityCoupleDateClothesConf;
                if (activityCoupleDateClothesConf != null)
                {
                    // Dictionary.Add throws if two rows share an Id, and rows that are not of the
                    // requested type are skipped. The four dictionary properties below follow the
                    // same steps.
                    coupleDateClothesConfDic.Add(activityCoupleDateClothesConf.Id, activityCoupleDateClothesConf);
                }
            }
            return coupleDateClothesConfDic;
        }
    }

    public Dictionary<int, SevenDayTargetConf> SevenDayTargetConfDic
    {
        get
        {
            var sevenDayDic = new Dictionary<int, SevenDayTargetConf>();
            foreach (var staticData in StaticDataVisitor.Instance.GetDataEnumerator<SevenDayTargetConf>())
            {
                var sevenDay = staticData as SevenDayTargetConf;
                if (sevenDay != null)
                {
                    sevenDayDic.Add(sevenDay.Id, sevenDay);
                }
            }
            return sevenDayDic;
        }
    }

    public Dictionary<int, DoubleWeekendStaticData> DoubleWeekendStaticDataDic
    {
        get
        {
            var doubleWeekendDic = new Dictionary<int, DoubleWeekendStaticData>();
            foreach (var staticData in StaticDataVisitor.Instance.GetDataEnumerator<DoubleWeekendStaticData>())
            {
                var item = staticData as DoubleWeekendStaticData;
                if (item != null)
                {
                    doubleWeekendDic.Add(item.Id, item);
                }
            }
            return doubleWeekendDic;
        }
    }

    public Dictionary<int, OnlineRewardStaticData> OnlineRewardStaticDataDic
    {
        get
        {
            var onlineRewardDic = new Dictionary<int, OnlineRewardStaticData>();
            foreach (var staticData in StaticDataVisitor.Instance.GetDataEnumerator<OnlineRewardStaticData>())
            {
                var item = staticData as OnlineRewardStaticData;
                if (item != null)
                {
                    onlineRewardDic.Add(item.Id, item);
                }
            }
            return onlineRewardDic;
        }
    }

    public Dictionary<int, SevenDayCrazyConf> SevenDayCarnivalStaticDataDic
    {
        get
        {
            var sevenDayCarnivalDic = new Dictionary<int, SevenDayCrazyConf>();
            foreach (var staticData in StaticDataVisitor.Instance.GetDataEnumerator<SevenDayCrazyConf>())
            {
                var item = staticData as SevenDayCrazyConf;
                if (item != null)
                {
                    sevenDayCarnivalDic.Add(item.Id, item);
                }
            }
            return sevenDayCarnivalDic;
        }
    }

    public List<PlayerActivityStatus> GetAllActivityStatus()
    {
        // Returns a copy of the list, so callers can add or remove entries without changing the
        // stored list; the status objects inside are shared, not copied.
        return new List<PlayerActivityStatus>(m_ActivityList);
    }

    /// <summary>
    /// Linear search by id; returns null when no status has been received for that id.
    /// </summary>
    public PlayerActivityStatus GetActivityStatusById(int activityId)
    {
        for (int i = 0; i < m_ActivityList.Count; i++)
        {
            PlayerActivityStatus activity = m_ActivityList[i];
            if (activity.activityId == activityId)
            {
                return activity;
            }
        }

        return null;
    }

    public PlayerActivityStatus GetActivityStatusByType(ACTIVITY_TYPE activityType)
    {
        // Stops at the first static activity of the given type. If that id has no status record,
        // null is returned even when a later activity of the same type has one.
        foreach (var staticData in StaticDataVisitor.Instance.GetDataEnumerator<ActivityStaticData>())
        {
            ActivityStaticData activity = staticData as ActivityStaticData;
            if (activity != null && activity.ActivityType == (byte) activityType)
            {
                return GetActivityStatusById(activity.ActivityId);
            }
        }
        return null;
    }

    public List<PlayerActivityStatus> GetActivitiesHasBigIconInCenter()
    {
        List<PlayerActivityStatus> showInActivityCenterList = new List<PlayerActivityStatus>();
        for (int i = 0; i < m_ActivityList.Count; i++)
        {
            PlayerActivityStatus activity = m_ActivityList[i];
            // Keeps only center activities with a non-empty big icon; unlike
            // GetActivitiesCanShowInCenter, it does not check for the DELETED status.
            if (activity.isActivityCenter && !string.IsNullOrEmpty(activity.BigIcon))
            {
                showInActivityCenterList.Add(activity);
            }
        }

        return showInActivityCenterList;
    }

    public ActivityGroupType GetActivityGroupType(int activityId)
    {
        ActivityStaticData activity = GetActivityStaticDataById(activityId);
        if (activity != null)
        {
            return (ActivityGroupType)activity.GroupType;
        }
        else
        {
            // An unknown id logs an error and falls back to the Limit group.
            UnityEngine.Debug.LogError("this activity no exist");
            return ActivityGroupType.Limit;
        }
    }

    public List<PlayerActivityStatus> GetActivitiesCanShowInCenter(ActivityGroupType type)
    {
        List<PlayerActivityStatus> showInActivityCenterList = new List<PlayerActivityStatus>();
        for (int i = 0; i < m_ActivityList.Count; i++)
        {
            PlayerActivityStatus activity = m_ActivityList[i];
            // Kept only if the entry is flagged for the center, is not DELETED, and its static
            // group matches. A status whose id has no static row counts as Limit and logs an
            // error.
            if (activity.isActivityCenter && activity.activityStatus != ACTIVITY_STATUS_TYPE.DELETED && GetActivityGroupType(activity.activityId) == type)
            {
                showInActivityCenterList.Add(activity);
            }
        }

        return showInActivityCenterList;
    }

    public bool HasAvailableRewardsInCenter()
    {
        // True as soon as one rewarded activity's type is marked for the activity center in its
        // ActivityTemplate; an empty list gives false.
        for (int i = 0; i < m_AvailableRewardsActivityIds.Count; i++)
        {
            if (IsInActivityCenter(m_AvailableRewardsActivityIds[i]))
            {
                return true;
            }
        }
        return false;
    }

    public bool HasAvailableRewardsOfActivity(int activityId)
    {
        return m_AvailableRewardsActivityIds.Contains(activityId);
    }


    public ActivityStaticData GetActivityStaticDataById(int activityId)
    {
        return GlobalFunc.GetStaticDataById<ActivityStaticData>(activityId);
    }

    public ACTIVITY_TYPE GetActivityTypeById(int activityId)
    {
        ActivityStaticData activity = GetActivityStaticDataById(activityId);
        if (activity != null)
        {
            return (ACTIVITY_TYPE)activity.ActivityType;
        }
        // Unknown ids log an error and are treated as SevenDayTarget, and that type then decides
        // the center check in IsInActivityCenter.
        UnityEngine.Debug.LogError("Invalid activity id");
        return ACTIVITY_TYPE.SevenDayTarget;
    }

    public int GetActivityIdByType(ACTIVITY_TYPE type)
    {
        // Resolves through the first static activity of the type; when that activity has no status
        // record, an error is logged and 0 is returned.
        PlayerActivityStatus activity = GetActivityStatusByType(type);
        if (activity != null)
        {
            return activity.activityId;
        }
        UnityEngine.Debug.LogError("Invalid activity type :" + type);
        return 0;
    }

    public bool IsInActivityCenter(int activityId)
    {
        return IsInActivityCenter(GetActivityTypeById(activityId));
    }

    public bool IsInActivityCenter(ACTIVITY_TYPE activityType)
    {
        // The template table is keyed by the activity type value, not by the activity id; a
        // missing template or an IsActivityCenter of 0 gives false.
        ActivityTemplate activity = GlobalFunc.GetStaticDataById<ActivityTemplate>((byte)activityType);
        return activity != null && activity.IsActivityCenter != 0;
    }

    public void ClearData()
    {
        // Both lists are emptied in place, so the same list objects are kept.
        m_ActivityList.Clear();
        m_AvailableRewardsActivityIds.Clear();

        // Each data object present is cleared and then set to null, so a later property read
        // builds a new, empty one.
        if (m_ExchangeData != null)
        {
            m_ExchangeData.Clear();
            m_ExchangeData = null;
        }

        if (m_TotalRechargeData != null)
        {
            m_TotalRechargeData.Clear();
            m_TotalRechargeData = null;
        }

        if (m_DayRechargeData != null)
        {
            m_DayRechargeData.Clear();
            m_DayRechargeData = null;
        }

        if (m_TotalConsumptionData != null)
        {
            m_TotalConsumptionData.Clear();
            m_TotalConsumptionData = null;
        }

        if (m_TotalOnlineData != null)
        {
            m_TotalOnlineData.Clear();
            m_TotalOnlineData = null;
        }

        if (m_CompensateData != null)
        {
            m_CompensateData.Clear();
            m_CompensateData = null;
        }

        if (m_TotalOnlineGiftData != null)
        {
            m_TotalOnlineGiftData.Clear();
            m_TotalOnlineGiftData = null;
        }

        if (m_DiscountBuyData != null)
        {
            m_DiscountBuyData.Clear();
            m_DiscountBuyData = null;
        }

        if (m_DailyActivityData != null)
        {
            m_DailyActivityData.Clear();
            m_DailyActivityData = null;
        }

        if (m_PuzzleActivityData != null)
        {
            m_PuzzleActivityData.Clear();
            m_PuzzleActivityData = null;
        }

    }

    /// <summary>
    /// Merges instead of replacing. For an incoming id already present, only activityStatus is
    /// overwritten on the stored record and its other fields stay. Unknown ids are appended as the
    /// incoming objects themselves. Example: stored ids {1,2} and incoming {2,3} give {1,2,3}, with
    /// record 2's status updated.
    /// </summary>
    public void SetActivityStatusList(List<PlayerActivityStatus> activities)
    {
        for (int i = 0; i < activities.Count; i++)
        {
            bool isExisted = false;
            for (int j = 0; j < m_ActivityList.Count; j++)
            {
                if (m_ActivityList[j].activityId == activities[i].activityId)
                {
                    isExisted = true;
                    m_ActivityList[j].activityStatus = activities[i].activityStatus;
                    break;
                }
            }
            if (!isExisted)
            {
                m_ActivityList.Add(activities[i]);
            }
        }
    }

    public void SetActivityAvailableRewards(List<int> activityList)
    {
        // The reward ids are replaced. A null list just empties them and leaves the compensate
        // list untouched.
        m_AvailableRewardsActivityIds.Clear();
        if (activityList != null)
        {
            m_AvailableRewardsActivityIds.AddRange(activityList);
            var activityComensateList = new List<int>();
            for (var i = 0; i < activityList.Count; i++)
            {
                var activityId = activityList[i];
                var activity = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(activityId);
                // Ids whose static type is Compensate are collected in order; ids without a static
                // row are skipped.
                if (activity != null && activity.ActivityType == (int) StaticData.ACTIVITY_TYPE.Compensate)
                {
                    activityComensateList.Add(activityId);
                }
            }

            // The compensate list is replaced by the collected ids on the activity data that
            // ActivityLogic.Instance returns.
            ActivityLogic.Instance.GetActivityData().CompensateData.UpdateCompensateList(activityComensateList);
        }
    }

    /// <summary>
    /// Stored for callers as set from outside; no method here reads it.
    /// </summary>
    public PlayerActivitySevenDayTargetStateNtf TargetStateNtf { get; set; }

    public PlayerActivityCrazyInfoRsp CrazyInfo { get; set; }

    private TotalRechargeData m_TotalRechargeData;
    public TotalRechargeData TotalRechargeData
    {
        get { return m_TotalRechargeData ?? (m_TotalRechargeData = new TotalRechargeData()); }
    }

    private DayRechargeData m_DayRechargeData;
    public DayRechargeData DayRechargeData
    {
        get { return m_DayRechargeData ?? (m_DayRechargeData = new DayRechargeData()); }
    }

    private TotalConsumptionData m_TotalConsumptionData;
    public TotalConsumptionData TotalConsumptionData
    {
        get { return m_TotalConsumptionData ?? (m_TotalConsumptionData = new TotalConsumptionData()); }
    }

    private TotalOnlineData m_TotalOnlineData;
    public TotalOnlineData TotalOnlineData
    {
        get
        {
            return m_TotalOnlineData ?? (m_TotalOnlineData = new TotalOnlineData());
        }
    }

    private TotalOnlineGiftData m_TotalOnlineGiftData;
    public TotalOnlineGiftData TotalOnlineGiftData
    {
        get
        {
            return m_TotalOnlineGiftData ?? (m_TotalOnlineGiftData = new TotalOnlineGiftData());
        }
    }

    private ShoppingStreetData m_ShoppingStreetData;
    public ShoppingStreetData ShoppingStreetData
    {
        get
        {
            return m_ShoppingStreetData ?? (m_ShoppingStreetData = new ShoppingStreetData());
        }
    }

    private ActivityFirstChargeData m_ActivityFirstChargeData;
    public ActivityFirstChargeData ActivityFirstChargeData
    {
        get
        {
            // Same lazy creation as the other properties, written with an explicit null check.
            if (m_ActivityFirstChargeData == null)
                m_ActivityFirstChargeData = new ActivityFirstChargeData();
            return m_ActivityFirstChargeData;
        }
    }

    private StarDanceData m_StarDanceData;
    public StarDanceData StarDanceData
    {
        get
        {
            return m_StarDanceData ?? (m_StarDanceData = new StarDanceData());
        }
    }

    private DiscountBuyData m_DiscountBuyData;
    public DiscountBuyData DiscountBuyData
    {
        get
        {
            return m_DiscountBuyData ?? (m_DiscountBuyData = new DiscountBuyData());
        }
    }

    private DailyActivityData m_DailyActivityData;
    public DailyActivityData DailyActivityData
    {
        get
        {
            return m_DailyActivityData ?? (m_DailyActivityData = new DailyActivityData());
        }
    }

    private PuzzleActivityData m_PuzzleActivityData;
    public PuzzleActivityData PuzzleActivityData
    {
        get
        {
            return m_PuzzleActivityData ?? (m_PuzzleActivityData = new PuzzleActivityData());
        }
    }

    private CoupleDateData m_CoupleDateData;
    public CoupleDateData CoupleDateData
    {
        get
        {
            return m_CoupleDateData ?? (m_CoupleDateData = new CoupleDateData());
        }
    }

}
