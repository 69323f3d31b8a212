/*
 * Keeps the shopping-street activity state sent by the server and derives reward lists and timing
 * from the ShoppingStreetConf static table. ReFresh stores the notification and starts a countdown
 * toward the next target. CountDownTime then reports the remaining seconds from Unity's real time.
 * The static table is rebuilt as a dictionary on every access, so each lookup reads a fresh copy.
 */
using StaticData;
using System;
using System.Collections.Generic;

public class ShoppingStreetData
{
    /// <summary>
    /// Countdown length when it was last set; it pairs with m_StartTime, the realtimeSinceStartup
    /// value at that moment.
    /// </summary>
    private float m_CountDownTime;
    private float m_StartTime;


    public ShoppingStreetData() {}

    /// <summary>
    /// 活动id
    /// </summary>
    public int ActivityId { get; set; }

    /// <summary>
    /// 目标进度
    /// </summary>
    public int TargetId { get; set; }

    /// <summary>
    /// 逛街累计时间(毫秒)
    /// </summary>
    public double TotalShoppingTimeMs { get; set; }

    /// <summary>
    /// 领取状态
    /// </summary>
    public Protocols.ShoppingStreetStatus ClaimStatus { get; set; }

    /// <summary>
    /// 逛街有礼静态数据字典
    /// </summary>
    private Dictionary<int, ShoppingStreetConf> ShoppingStreetDic
    {
        // On a duplicate id the first row is kept and an error is logged.
        get
        {
            var dic = new Dictionary<int, ShoppingStreetConf>();
            var enumerator = StaticDataVisitor.Instance.GetDataEnumerator<ShoppingStreetConf>();
            var it = enumerator.GetEnumerator();
            while (it.MoveNext())
            {
                var data = it.Current as ShoppingStreetConf;
                if (data != null)
                {
                    if (!dic.ContainsKey(data.Id))
                    {
                        dic.Add(data.Id, data);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Two ShoppingStreetConf has same id !");
                    }
                }
            }
            return dic;
        }
    }

    public float CountDownTime
    {
        get
        {
            var time = UnityEngine.Time.realtimeSinceStartup;
            // Remaining time is the set value minus elapsed real time, floored at 0. Example: set
            // to 120 at realtime 10, a read at 40 gives 90 and a read at 200 gives 0.
            float leftTime = m_CountDownTime - (time - m_StartTime);
            if (leftTime <= 0)
            {
                leftTime = 0;
            }
            return leftTime;
        }
        set
        {
            // Setting the value restarts the clock, so each ReFresh begins a new countdown.
            m_CountDownTime = value;
            m_StartTime = UnityEngine.Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="ntf"></param>
    public void ReFresh(Protocols.PlayerActivityShoppingStreetStateNtf ntf)
    {
        ActivityId  = ntf.activityId;
        TargetId    = ntf.targetId;
        ClaimStatus = ntf.claimStatus;
        TotalShoppingTimeMs = ntf.totalShoppingTimeMs;
        // The countdown aims at the next id: the config value for targetId + 1, times 60, minus
        // the accumulated time in seconds. Example: TotalShoppingTime 30 gives 1800, and 600000 ms
        // gives 600, so the countdown is 1200. With no next target the value is negative, and the
        // getter reports 0.
        CountDownTime = GetTotalShoppingTime(ntf.targetId + 1) - (float)(TotalShoppingTimeMs/1000d);
    }

    public List<Protocols.GameItemBase> GetItemList(int targetId,Protocols.ESex sex)
    {
        if (ShoppingStreetDic.ContainsKey(targetId))
        {
            // The male and female columns are passed together, and GetRewardItems picks the one
            // matching sex.
            List<Protocols.GameItemBase> list = Protocols.RewardItem.CreateAndFill
                                                    (
                                                        ShoppingStreetDic[targetId].MaleRewardItem,
                                                        ShoppingStreetDic[targetId].FemaleRewardItem
                                                        ).GetRewardItems(sex);
            if (ShoppingStreetDic[targetId].RewardResource != null)
            {
                // The resource column is passed as both arguments, so it adds the same items for
                // either sex.
                list.AddRange(Protocols.RewardItem.CreateAndFill(ShoppingStreetDic[targetId].RewardResource, ShoppingStreetDic[targetId].RewardResource).GetRewardItems(sex));
            }
            return list;
        }
        else
        {
            UnityEngine.Debug.LogError("there is not this id");
            // An unknown target id logs an error and returns null, so callers must check the
            // result.
            return null;
        }
    }

    public int GetTotalShoppingTime(int targetId)
    {
        if (ShoppingStreetDic.ContainsKey(targetId))
        {
            // The config value is multiplied by 60; an unknown id gives 0.
            return ShoppingStreetDic[targetId].TotalShoppingTime*60;
        }
        return 0;
    }

    public int GetStayTime(int targetId)
    {
        if (ShoppingStreetDic.ContainsKey(targetId))
        {
            return ShoppingStreetDic[targetId].StayTime*60;
        }
        return 0;
    }

    public int GetTargetCount()
    {
        return ShoppingStreetDic.Count;
    }

    public int GetTargetIndex(int TargetId)
    {
        List<int> keysList = new List<int>(ShoppingStreetDic.Keys);
        // Gives the id's position in the rebuilt dictionary's key enumeration, or -1 when the id
        // is absent.
        return keysList.IndexOf(TargetId);
    }
}
