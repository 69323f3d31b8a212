/*
 * Holds the first-charge activity state from the server notification and builds its reward list on
 * demand. InitData copies the fields and discards any cached rewards. RewardList then expands
 * m_RewardItem, plus the resource rewards if present, for the main player's sex, and caches the
 * result until the next InitData.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class ActivityFirstChargeData
{
    private List<GameItemBase> m_RewardList;

    public bool m_IsInitedData { get; set; }

    public bool m_IsInitedList { get; set; }

    public bool canFirstCharge { get; set; }

    /// <summary>
    /// 标语
    /// </summary>
    public string Slogan { get; set; }
    public string ActivityIcon { get; set; }
    public int ActivityId { get; set; }
    public DateTime BeginTime { get; set; }
    public DateTime EndTime { get; set; }
    public RewardItem m_RewardItem { get; set; }

    public string m_GameResourceItem { get; set; }
    public List<GameItemBase> RewardList
    {
        get
        {
            // InitData must run first, because the list is built from m_RewardItem; once built,
            // the list is reused on every read.
            if (m_RewardList == null)
            {
                this.m_RewardList = this.m_RewardItem.GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
                if (m_GameResourceItem != null)
                {
                    this.m_RewardList.AddRange(RewardItem.CreateAndFill(m_GameResourceItem, this.m_GameResourceItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));
                }
                
            }
            return this.m_RewardList;
        }
    }

    public void InitData(PlayerActivityFirstChargeStateNtf data)
    {
        // Clears the cache so that the next RewardList read uses the new reward data.
        m_RewardList = null;

        m_RewardItem = data.reward.OnInit();
        this.canFirstCharge = data.canFirstCharge;
        m_GameResourceItem = data.reward.RewardResource;
        this.Slogan = data.reward.slogan;
        this.ActivityIcon = data.reward.Icon;
        this.ActivityId = data.reward.ActivityId;
        this.BeginTime = data.reward.BeginTime;
        this.EndTime = data.reward.EndTime;
        m_IsInitedData = true;
    }
}
