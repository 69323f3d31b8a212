/*
 * Holds the online-gift activity's state: a countdown in seconds, per-target statuses, claimed
 * items per target and the VIP flag, all set by InitData from the server notification. Reading
 * TotalOnlineGiftDataDic rebuilds the TotalOnlineGiftConf table. On the first read only, it also
 * fills the three display item lists from a table row, using the main player's sex.
 * CommonItemBaseList, VipItemBaseList and LuxuryItemBaseList therefore stay null until that
 * property has been read once.
 */
using Protocols;
using StaticData;
using System.Collections.Generic;

public class TotalOnlineGiftData
{
    /// <summary>
    /// Claimed items keyed by target id; null until InitData runs.
    /// </summary>
    private Dictionary<int, List<ActivityClaimedItem>> m_ClaimedItems = null;
    private List<GameItemBase> m_CommonItemBaseList = null;
    private List<GameItemBase> m_VipItemBaseList = null;
    private List<GameItemBase> m_luxuryItemBaseList = null;
    private List<GameItemBase> m_CommonRewardItemList;
    private List<GameItemBase> m_VipRewardItemList;
    private List<GameItemBase> m_LuxuryRewardItemList;

    private float m_StartTime;
    private float m_OnlineGiftSeconds;

    /// <summary>
    /// Set after the first enumerated row is handed to AddBaseItemToList, so later reads of the
    /// table skip that step.
    /// </summary>
    private bool m_HasAddBase = false;

    public TotalOnlineGiftData()
    {

    }

    public float CurTotalOnlineGiftSeconds
    {
        get
        {
            var time = UnityEngine.Time.realtimeSinceStartup;
            // Remaining seconds are the value set minus the real time elapsed since then, floored
            // at 0. Example: set to 300 at realtime 50, a read at 110 gives 240.
            float leftTime = m_OnlineGiftSeconds - (time - m_StartTime);
            if (leftTime <= 0)
            {
                leftTime = 0;
            }
            return leftTime;
        }
        set
        {
            // Each set restarts the clock from the current realtimeSinceStartup.
            m_OnlineGiftSeconds = value;
            m_StartTime = UnityEngine.Time.realtimeSinceStartup;
        }
    }

    public List<GameItemBase> CommonItemBaseList { get { return m_CommonItemBaseList; } }

    public List<GameItemBase> VipItemBaseList { get { return m_VipItemBaseList; } }

    public List<GameItemBase> LuxuryItemBaseList { get { return m_luxuryItemBaseList; } }

    /// <summary>
    /// 有激活目标的ID（可为空）
    /// </summary>
    public int CountdownTargetId { get; private set; }

    /// <summary>
    /// 是否激活VIP
    /// </summary>
    public bool IsActivateVip { get; private set; }

    /// <summary>
    /// 活动ID
    /// </summary>
    public int ActivityId { get; private set; }

    /// <summary>
    /// 目标状态信息
    /// </summary>
    public List<ACTIVITY_TARGET_STATUS_TYPE> TargetStatus { get; set; }

	/// <summary>
	/// 累计在线礼包静态数据
	/// </summary>
	public Dictionary<int, TotalOnlineGiftConf> TotalOnlineGiftDataDic
	{
		get
		{
			var dic = new Dictionary<int, TotalOnlineGiftConf>();
			var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<TotalOnlineGiftConf>();
			var it = enumerator.GetEnumerator();
            while (it.MoveNext())
			{
				var data = it.Current as TotalOnlineGiftConf;
                // Only the first row of the first enumeration supplies the display lists.
                if (!m_HasAddBase)
                {
                    AddBaseItemToList(data);
                    m_HasAddBase = true;
                }
				if (data != null)
				{
					if (!dic.ContainsKey(data.Id))
					{
						dic.Add(data.Id, data);
					}
					else
					{
						UnityEngine.Debug.LogError("Two TotalOnlineConf has same id !");
					}
				}
			}
			return dic;
		}
	}

	public int GetRewardQualityById(int id)
	{
        // Builds the whole table twice for one hit; an unknown id gives 0.
        if (TotalOnlineGiftDataDic.ContainsKey(id))
        {
            return TotalOnlineGiftDataDic[id].RewardQuality;
        }
		return 0;
	}

    public void Clear()
    {
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ntf"></param>
    public void InitData(Protocols.PlayerActivityTotalOnlineGiftStateNtf ntf)
    {
        CurTotalOnlineGiftSeconds = ntf.countdownSeconds;
        TargetStatus = ntf.targetStatus;
        CountdownTargetId = ntf.countdownTargetId;
        IsActivateVip = ntf.isActivateVip;
        // Keeps the notification's inner claimed-items dictionary by reference.
        m_ClaimedItems = ntf.claimedItems.claimedItems;
        ActivityId = ntf.activityId;
    }

    /// <summary>
    /// 根据目标ID获取领取的物品ID
    /// </summary>
    public List<ActivityClaimedItem> GetItemIdListByTargetId(int id)
    {
        if (m_ClaimedItems != null)
        {
            // Scans linearly for the target id; returns null when the id is absent or before
            // InitData has run.
            var it = m_ClaimedItems.GetEnumerator();
            while (it.MoveNext())
            {
                var current = it.Current;
                if (current.Key == id)
                {
                    return current.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 是否可领取
    /// </summary>
    /// <returns></returns>
    public bool CanReceive()
    {
        if (TargetStatus == null)
        {
            return false;
        }
        for (int index = 0; index < TargetStatus.Count; index++)
        {
            // Returns true as soon as any target is COMPLETED; a null or empty status list gives
            // false.
            if (TargetStatus[index] == ACTIVITY_TARGET_STATUS_TYPE.COMPLETED)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否全部领取
    /// </summary>
    /// <returns></returns>
    public bool IsAllFinish()
    {
        if (TargetStatus == null)
        {
            return false;
        }
        for (int index = 0; index < TargetStatus.Count; index++)
        {
            // Every target must be CLAIMED; an empty list returns true and a null one returns
            // false.
            if (TargetStatus[index] != ACTIVITY_TARGET_STATUS_TYPE.CLAIMED)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 是否有开启
    /// </summary>
    /// <returns></returns>
    public bool HasOpen()
    {
        if (TargetStatus == null)
        {
            return false;
        }
        for (int index = 0; index < TargetStatus.Count; index++)
        {
            // Returns true if any target is in a state other than UNOPENED; a null or empty list
            // gives false.
            if (TargetStatus[index]
                != ACTIVITY_TARGET_STATUS_TYPE.UNOPENED)
            {
                return true;
            }
        }
        return false;
    }

    private void AddBaseItemToList(TotalOnlineGiftConf conf)
    {
        // If any of the three lists is already set, none of them is rebuilt.
        if (m_CommonItemBaseList!=null || m_VipItemBaseList!=null || m_luxuryItemBaseList!=null)
        {
            return;
        }

        // Config slot 1 fills the VIP list, slot 2 the luxury list and slot 3 the common list,
        // each resolved for the main player's sex.
        m_VipItemBaseList =  RewardItem.CreateAndFill(conf.DemonstrateLibraryMale1, conf.DemonstrateLibraryFemale1).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        m_luxuryItemBaseList = RewardItem.CreateAndFill(conf.DemonstrateLibraryMale2, conf.DemonstrateLibraryFemale2).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        m_CommonItemBaseList =  RewardItem.CreateAndFill(conf.DemonstrateLibraryMale3, conf.DemonstrateLibraryFemale3).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
    }
}
