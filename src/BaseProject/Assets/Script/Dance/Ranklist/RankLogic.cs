/*
 * Turns server rank-list responses into sorted ranking groups, cached in a grid indexed by period
 * and rank type. HandleGetRankRSP passes only responses with a zero error code to AddRankInfo.
 * AddRankInfo builds entries of the right subclass, sorts them with CompareTo, numbers them from 1
 * and finds the local player's or couple's own entry. GetRankList and GetRankInfo read the cache,
 * and ClearLogicData empties every slot.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;


public class RankInfoGroup
{
    public List<RankBaseInfo> m_RankList { get; set; }

    /// <summary>
    /// 0 means the local player or couple is not in the list.
    /// </summary>
    public int m_SelfRankId { get; set; }

    /// <summary>
    /// Starts as the response's value and is replaced by the matching entry's KeyValue when the
    /// player is found in the list.
    /// </summary>
    public long m_SelfValue { get; set; }
    /// <summary>
    /// Copied unchanged from the response's myTrend.
    /// </summary>
    public int m_MyTrend { get; set; }
}

//基础排行信息
public class RankBaseInfo : IComparable<RankBaseInfo>
{
    /// <summary>
    /// Filled in only after sorting in AddRankInfo: 1 for the first entry, 2 for the next, and so
    /// on.
    /// </summary>
    public int RankID { get; set; }  //排名
    public Protocols.RANK_TYPE RankType { get; set; }
    public Protocols.RANK_PERIOD_TYPE RankPeriodType { get; set; }
    public bool HasSelected { get; set; }

    public UInt64 PlayerID { get; set; }
    public string PlayerName { get; set; }
    public ESex Sex { get; set; }
    public int Level { get; set; }
    public int VIPLevel { get; set; }
    public bool IsVIP { get; set; }
    public string HeadURL { get; set; }
    public DateTime ReachTimePoint { get; set; } //达到的时间
    public long KeyValue { get; set; } //排序关键字  数值越大排名越靠前
    /// <summary>
    /// Copies one player's fields from the server element; any nonzero isVip counts as VIP.
    /// </summary>
    public virtual void SerializeData(Elem elem)
    {
        PlayerID = elem.id;
        PlayerName = elem.name;
        Sex = (ESex)elem.sex;
        Level = elem.level;
        VIPLevel = elem.vip;
        IsVIP = elem.isVip == 0 ? false : true;
        HeadURL = elem.icon;
        ReachTimePoint = elem.time;
        KeyValue = elem.value;
    }
    /// <summary>
    /// The base couple form fills the player fields from the male element only.
    /// </summary>
    public virtual void SerializeData(CoupleElem elem)
    {
        SerializeData(elem.elemMale);
    }

    /// <summary>
    /// Orders by descending KeyValue, then by earlier ReachTimePoint. For example, values 500 and
    /// 300 give -1, so 500 sorts first. For two entries of 400 reached at 10:00 and 10:05, the
    /// 10:00 entry comes first.
    /// </summary>
    public int CompareTo(RankBaseInfo y)
    {
        int sum = 0;
        if (KeyValue != y.KeyValue)
        {
            sum = KeyValue - y.KeyValue > 0 ? -1 : 1;
        }
        else
        {
            sum = DateTime.Compare(this.ReachTimePoint, y.ReachTimePoint);
        }

        return sum;
    }
}

public class RankContributeInfo : RankBaseInfo
{
    /// <summary>
    /// Group name taken from the element for contribution rankings.
    /// </summary>
    public string DanceGrounName { get; set; }

    public override void SerializeData(Elem elem)
    {
        base.SerializeData(elem);
        DanceGrounName = elem.GroupName;
    }
}

public class RankCoupleInfo : RankBaseInfo
{
    public ulong CoupleId { get; set; }
    public ulong FemalePlayerID { get; set; }
    public string FemalePlayerName { get; set; }
    public int FemaleLevel { get; set; }
    public int FemaleVIPLevel { get; set; }
    public bool FemaleIsVIP { get; set; }
    public string FemaleHeadURL { get; set; }

    /// <summary>
    /// The base call fills the male side, including the male element's time and value. The female
    /// fields are then copied, and the couple-level id, time and value overwrite those, so sorting
    /// uses the couple's figures.
    /// </summary>
    public override void SerializeData(CoupleElem elem)
    {
        base.SerializeData(elem);

        FemalePlayerID = elem.elemFemale.id;
        FemalePlayerName = elem.elemFemale.name;
        FemaleLevel = elem.elemFemale.level;
        FemaleVIPLevel = elem.elemFemale.vip;
        FemaleIsVIP = elem.elemFemale.isVip == 0 ? false : true;
        FemaleHeadURL = elem.elemFemale.icon;

        CoupleId = elem.id;
        ReachTimePoint = elem.time;
        KeyValue = elem.value;
    }
}

public class RankLogic : LogicModule
{
    private static RankLogic s_RankLogic = null;
    public static RankLogic Instance
    {
        get
        {
            if (s_RankLogic == null)
                s_RankLogic = new RankLogic();
            return s_RankLogic;
        }
    }
    /// <summary>
    /// One slot per period and type, indexed by casting the enums to int: 4 periods by 8 types. A
    /// slot stays null until a response for that pair arrives.
    /// </summary>
    private RankInfoGroup[,] m_CurRankData = new RankInfoGroup[4, 8];

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_GET_RANK_RSP, HandleGetRankRSP);
    }

    /// <summary>
    /// Returns null when no response for that pair has been cached.
    /// </summary>
    public RankInfoGroup GetRankList(RANK_PERIOD_TYPE periodType, RANK_TYPE type)
    {
        return m_CurRankData[(int)periodType, (int)type];
    }

    /// <summary>
    /// Scans the whole list; if RankIDs repeat, the last match wins. Logs an error and returns null
    /// when there is no group or no match.
    /// </summary>
    public RankBaseInfo GetRankInfo(RANK_PERIOD_TYPE periodType, RANK_TYPE type, int rankId)
    {
        RankBaseInfo rankInfo = null;
        RankInfoGroup rankGroup = GetRankList(periodType, type);

        if (rankGroup != null)
        {
            for (int i = 0; i < rankGroup.m_RankList.Count; i++)
            {
                if (rankId == rankGroup.m_RankList[i].RankID)
                {
                    rankInfo = rankGroup.m_RankList[i];
                }
            }
        }

        if (rankInfo == null)
        {
            Debug.LogError("have not the rankinfo:" + periodType + "  " + type + "  " + rankId);
        }

        return rankInfo;
    }

    /// <summary>
    /// The new group replaces the slot before it is filled, so an old list for the same period and
    /// type is dropped. A null list in the response leaves an empty group.
    /// </summary>
    public void AddRankInfo(GetRankListRsp rsp)
    {
        RankInfoGroup rankGroup = new RankInfoGroup();
        rankGroup.m_RankList = new List<RankBaseInfo>();

        RANK_PERIOD_TYPE timeType = (RANK_PERIOD_TYPE)rsp.req.period;
        RANK_TYPE tagType = (RANK_TYPE)rsp.req.type;

        m_CurRankData[(int)timeType, (int)tagType] = rankGroup;

        // Couple rankings read coupleList into RankCoupleInfo entries. Other types read list,
        // using RankContributeInfo for CONTRIBUTE.
        if (tagType == RANK_TYPE.COUPLE)
        {
            RankCoupleInfo info;
            if (rsp.coupleList != null)
            {
                for (int i = 0; i < rsp.coupleList.Count; i++)
                {
                    info = new RankCoupleInfo();
                    info.SerializeData(rsp.coupleList[i]);
                    info.RankType = tagType;
                    info.RankPeriodType = timeType;
                    rankGroup.m_RankList.Add(info);
                }
            }
        }
        else
        {
            RankBaseInfo info;
            if (rsp.list != null)
            {
                for (int i = 0; i < rsp.list.Count; i++)
                {
                    if (tagType == RANK_TYPE.CONTRIBUTE)//历史贡献值
                    {
                        info = new RankContributeInfo();
                    }
                    else
                    {
                        info = new RankBaseInfo();
                    }

                    info.SerializeData(rsp.list[i]);
                    info.RankType = tagType;
                    info.RankPeriodType = timeType;
                    rankGroup.m_RankList.Add(info);
                }
            }
        }


        // Sorting has to come before numbering so that RankID matches display order.
        rankGroup.m_RankList.Sort();
        rankGroup.m_SelfRankId = 0;
        rankGroup.m_SelfValue = rsp.value;
        rankGroup.m_MyTrend = rsp.myTrend;


        for (int i = 0; i < rankGroup.m_RankList.Count; i++)
        {
            RankBaseInfo itemInfo = rankGroup.m_RankList[i];
            itemInfo.RankID = i + 1;

            if (tagType != RANK_TYPE.COUPLE)
            {
                // Player rankings match the main player's RoleId. Couple rankings match the own
                // CoupleId and are skipped when there is no couple data.
                if (itemInfo.PlayerID == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    rankGroup.m_SelfRankId = rankGroup.m_RankList[i].RankID;
                    rankGroup.m_SelfValue = rankGroup.m_RankList[i].KeyValue;
                }
            }
            else
            {
                if (CoupleLogic.Instance.MyCoupleData != null
                    && CoupleLogic.Instance.MyCoupleData.GetCoupleData() != null
                    && (itemInfo as RankCoupleInfo).CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
                {
                    rankGroup.m_SelfRankId = rankGroup.m_RankList[i].RankID;
                    rankGroup.m_SelfValue = rankGroup.m_RankList[i].KeyValue;
                }
            }


        }


    }

    /// <summary>
    /// A response that is null or has a nonzero error code is ignored, and the previously cached
    /// group stays.
    /// </summary>
    void HandleGetRankRSP(Protocol netMsg)
    {
        GetRankListRsp resMsg = netMsg.GetBody() as GetRankListRsp;
        if (resMsg == null)
            return;

        if (resMsg.errorCode == 0)
        {
            AddRankInfo(resMsg);
        }
    }


    /// <summary>
    /// Sets all 4 by 8 slots back to null, so GetRankList returns null until new responses arrive.
    /// </summary>
    public override void ClearLogicData()
    {
        for (int i = 0; i < m_CurRankData.GetLength(0); i++)
        {
            for (int j = 0; j < m_CurRankData.GetLength(1); j++)
            {
                m_CurRankData[i, j] = null;
            }
        }
    }
}
