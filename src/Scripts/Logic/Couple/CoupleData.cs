/*
 * Client-side model of the player's couple relationship. CoupleData is built from a
 * PlayerGetCoupleInfoRsp network response and then changed in place by MyCoupleData as break-up,
 * divorce and message events arrive. The constructor copies the scalar fields, converts the
 * protocol's message entries into local CoupleMsgItem objects and builds one PlayerAttrData per
 * partner. Its name and id lookups answer only from those partner records. MyCoupleData holds one
 * CoupleData reference; each of its mutators does nothing until UpdateCoupleData has stored one,
 * and ClearData drops it again.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class CoupleData
{
    public CoupleData(PlayerGetCoupleInfoRsp response)
    {
        CoupleId = response.coupleId;
        TargetPlayerId = response.targetPlayerID;
        CoupleExp = response.coupleExp;
        CoupleLevel = response.coupleLevel;
        BecomeCoupleTime = response.becomeCoupleTime;
        OathMsg = response.oath;
        MsgNumRemaining = response.msgNumRemaining;
        BlessingValue = response.blessingValue;
        DivorceCountDown = response.breakUpMarryCountDown;
        BreakUpMarryOriginator = response.BreakUpMarryOriginator;
        CoupleState = (CoupleState)response.coupleState;
        // WeddingDate is copied only for Married or Divorcing. In any other state it keeps
        // default(DateTime), which is DateTime.MinValue, whatever the response carries.
        if (CoupleState == global::CoupleState.Married || CoupleState == global::CoupleState.Divorcing)
        {
            WeddingDate = response.weddingDate;
        }

        // A null wish list from the response becomes an empty list, so readers can iterate it
        // without a null check.
        WishOfItemIdList = response.wishOfItemIdList ?? new List<int>();

        // The list is created even when the response has no messages, because
        // MyCoupleData.AddMessage inserts into it without checking for null.
        CoupleMessageList = new List<CoupleMsgItem>();

        if (response.coupleMessage != null)
        {
            for (int i = 0; i < response.coupleMessage.Count; i++)
            {
                // Each protocol message is copied field by field into a local CoupleMsgItem,
                // keeping the response order, and MsgType is cast to CoupleMsgType.
                Protocols.CoupleMsgItem msgItem = response.coupleMessage[i];
                CoupleMsgItem item = new CoupleMsgItem()
                {
                    MsgId = msgItem.MsgId,
                    Msg = msgItem.Msg,
                    SendDate = msgItem.SendDate,
                    SenderId = msgItem.SenderId,
                    SenderName = msgItem.SenderName,
                    MsgType = (CoupleMsgType)msgItem.MsgType,
                    ReceivePlayerId = msgItem.ReceivePlayerId,
                    ReceivePlayerName = msgItem.ReceivePlayerName
                };
                CoupleMessageList.Add(item);
            }
        }

        // A partner record is built only when that partner's attribute block is present, so
        // MaleAttrData or FemaleAttrData can stay null and disable the lookups below.
        if (response.maleAttr != null)
        {
            // Decode runs before AttrsDict is read and merged. Role id and name come from separate
            // response fields and are applied after Merge.
            response.maleAttr.Decode();
            MaleAttrData = new PlayerAttrData();
            Dictionary<string, object> Data = response.maleAttr.AttrsDict;
            MaleAttrData.Merge(Data);
            MaleAttrData.SetRoleId(response.maleId);
            MaleAttrData.Name = response.maleName;
        }

        if (response.feMaleAttr != null)
        {
            response.feMaleAttr.Decode();
            FemaleAttrData = new PlayerAttrData();
            Dictionary<string, object> Data = response.feMaleAttr.AttrsDict;
            FemaleAttrData.Merge(Data);
            FemaleAttrData.SetRoleId(response.femaleId);
            FemaleAttrData.Name = response.femaleName;
        }
    }
   
    public ulong CoupleId
    {
        get;
        set;
    }

    public ulong TargetPlayerId
    {
        get;
        set;
    }

    public int CoupleExp
    {
        get;
        set;
    }

    public int CoupleLevel
    {
        get;
        set;
    }

    public List<CoupleMsgItem> CoupleMessageList
    {
        get;
        set;
    }

    public DateTime BecomeCoupleTime
    {
        get;
        set;
    }

    public DateTime WeddingDate
    {
        get;
        set;
    }

    public string OathMsg
    { 
        get;
        set;
    }

    public int MsgNumRemaining
    { 
        get;
        set;
    }

    public uint BlessingValue
    {
        get;
        set;
    }

    public uint DivorceCountDown
    {
        get;
        set;
    }

    public CoupleState CoupleState
    {
        get;
        set;
    }

    public PlayerAttrData MaleAttrData
    {
        get;
        set;
    }

    public PlayerAttrData FemaleAttrData
    {
        get;
        set;
    }

    public ulong BreakUpMarryOriginator
    {
        get;
        set;
    }

    public List<int> WishOfItemIdList
    {
        get;
        set;
    }

    /// <summary>
    /// Both partner records must exist. For example, with only MaleAttrData built, even the male's
    /// own id returns an empty string.
    /// </summary>
    public string GetPlayerNameById(ulong playerId)
    {
        if(MaleAttrData != null && FemaleAttrData != null)
        {
            if(MaleAttrData.RoleId == playerId)
            {
                return MaleAttrData.Name;
            }
            if(FemaleAttrData.RoleId == playerId)
            {
                return FemaleAttrData.Name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Mirrors by string equality: the male name returns the female name and vice versa. If both
    /// names are equal, the male branch wins. name must be non-null once both records exist,
    /// because Equals is called on it.
    /// </summary>
    public string GetLoverName(string name)
    {
        if (MaleAttrData != null && FemaleAttrData != null)
        {
            if (name.Equals(MaleAttrData.Name))
            {
                return FemaleAttrData.Name;
            }
            else if (name.Equals(FemaleAttrData.Name))
            {
                return MaleAttrData.Name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same mirroring as GetLoverName, keyed on RoleId. A return of 0 covers both no match and a
    /// missing partner record.
    /// </summary>
    public ulong GetLoverId(ulong playerId)
    {
        if (MaleAttrData != null && FemaleAttrData != null)
        {
            if (playerId == MaleAttrData.RoleId)
            {
                return FemaleAttrData.RoleId;
            }
            else if (playerId == FemaleAttrData.RoleId)
            {
                return MaleAttrData.RoleId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Needs only the requested partner's record. Any other ESex value, or a missing record, gives
    /// 0.
    /// </summary>
    public ulong GetPlayerIdBySex(ESex sex)
    {
        if(sex == ESex.Female && FemaleAttrData != null)
        {
            return FemaleAttrData.RoleId;
        }
        if(sex == ESex.Male && MaleAttrData != null)
        {
            return MaleAttrData.RoleId;
        }
        return 0;
    }
}

public class CoupleMsgItem
{
    public CoupleMsgItem()
    {

    }

    /// <summary>
    /// With a null argument, every property keeps its default value.
    /// </summary>
    public CoupleMsgItem(Protocols.CoupleMsgItem item)
    {
        if (item != null)
        {
            MsgId = item.MsgId;
            SenderId = item.SenderId;
            SenderName = item.SenderName;
            Msg = item.Msg;
            SendDate = item.SendDate;
            MsgType = (CoupleMsgType)item.MsgType;
            ReceivePlayerId = item.ReceivePlayerId;
            ReceivePlayerName = item.ReceivePlayerName;
        }
    }

    public ulong ReceivePlayerId
    {
        get;
        set;
    }

    public string ReceivePlayerName
    {
        get;
        set;
    }

    public ulong MsgId
    {
        get;
        set;
    }

    public ulong SenderId
    {
        get;
        set;
    }

    public string SenderName
    {
        get;
        set;
    }

    public string Msg
    {
        get;
        set;
    }

    public DateTime SendDate
    {
        get;
        set;
    }

    public CoupleMsgType MsgType
    {
        get;
        set;
    }
}

/// <summary>
/// The object passed to UpdateCoupleData is stored by reference, so the state changes made here are
/// seen by anyone else holding that CoupleData.
/// </summary>
public class MyCoupleData
{
    private CoupleData m_CoupleData;

    public MyCoupleData()
    {

    }

    public void UpdateCoupleData(CoupleData coupleData)
    {
        m_CoupleData = coupleData;
    }

    public CoupleData GetCoupleData()
    {
        return m_CoupleData;
    }

    /// <summary>
    /// Sets BrokeUp, zeroes CoupleId and puts msgItem at the front of the messages. When no data is
    /// stored, the message is dropped as well.
    /// </summary>
    public void BreakUp(CoupleMsgItem msgItem)
    {
        if (m_CoupleData != null)
        {
            m_CoupleData.CoupleState = CoupleState.BrokeUp;
            m_CoupleData.CoupleId = 0;
            AddMessage(msgItem);
        }
    }

    /// <summary>
    /// An originator of 0 keeps the previous BreakUpMarryOriginator. For example, Divorcing(3600)
    /// leaves it unchanged, while Divorcing(3600, 42) sets it to 42.
    /// </summary>
    public void Divorcing(uint divorceCountDown, ulong originator = 0)
    {
        if (m_CoupleData != null)
        {
            m_CoupleData.CoupleState = CoupleState.Divorcing;
            m_CoupleData.DivorceCountDown = divorceCountDown;
            m_CoupleData.BreakUpMarryOriginator = originator != 0 ? originator : m_CoupleData.BreakUpMarryOriginator;
        } 
    }

    /// <summary>
    /// Zeroes CoupleId like BreakUp, but DivorceCountDown and BreakUpMarryOriginator keep their
    /// values.
    /// </summary>
    public void Divorce()
    {
        if (m_CoupleData != null)
        {
            m_CoupleData.CoupleState = CoupleState.Divorced;
            m_CoupleData.CoupleId = 0;
        } 
    }

    /// <summary>
    /// Resets the countdown to 0, but BreakUpMarryOriginator is not cleared.
    /// </summary>
    public void CancelDivorce()
    {
        if (m_CoupleData != null)
        {
            m_CoupleData.CoupleState = CoupleState.Married;
            m_CoupleData.DivorceCountDown = 0;
        }
    }

    public void AddMessage(CoupleMsgItem msgItem)
    {
        if (m_CoupleData != null)
        {
            // New messages go to index 0, ahead of the entries copied from the response.
            m_CoupleData.CoupleMessageList.Insert(0, msgItem);
        }
    }

    public void UpdateOath(string oath)
    {
        if(m_CoupleData != null)
        {
            m_CoupleData.OathMsg = oath;
        }
    }

    /// <summary>
    /// Afterwards GetCoupleData returns null and every mutator is a no-op until UpdateCoupleData is
    /// called again.
    /// </summary>
    public void ClearData()
    {
        m_CoupleData = null;
    }
}
