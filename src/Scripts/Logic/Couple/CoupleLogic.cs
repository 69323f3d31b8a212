/*
 * Client side of couples and marriage. RegistLogicMsg binds each server response and notice id to
 * a handler. The Send methods build requests and send them through ClientNet. Handlers check the
 * error code, update the single MyCoupleData held here and broadcast an L2U event for the UI. The
 * update and married notices only call RefreshMyCoupleInfo, which asks for the main player's own
 * couple info; the reply lands in OnHandleGetCoupleInfoRsp, which stores it only when the main
 * player is one of the pair. Code that needs the player's own id reads GamePlayer.MainPlayer, so
 * the main player must exist when it runs.
 */
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

public class CoupleLogic : LogicModule
{
    /// <summary>
    /// Created on first access to Instance.
    /// </summary>
    private static CoupleLogic s_CoupleLogic = null;

    /// <summary>
    /// Never reassigned, only cleared by ClearLogicData, so a reference taken from MyCoupleData
    /// stays the live one.
    /// </summary>
    private MyCoupleData m_MyCoupleData = new MyCoupleData();

    public static CoupleLogic Instance
    {
        get
        {
            if (s_CoupleLogic == null)
            {
                s_CoupleLogic = new CoupleLogic();
            }
            return s_CoupleLogic;
        }
    }

    public MyCoupleData MyCoupleData
    {
        get { return m_MyCoupleData; }
    }

    /// <summary>
    /// Binds 18 message ids; most responses are checked through CheckError, while the notices are
    /// handled without it.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_RSP, OnHandleApplyRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_NTF, OnHandleApplyNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_ANSWER_APPLYFOR_COUPLE_RSP, OnHandleAnswerApplyRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_BREAKUP_COUPLE_RSP, OnHandleBreakUpRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_BREAKUP_COUPLE_NTF, OnHandleBreakUpNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_GET_COUPLE_INFO_RSP, OnHandleGetCoupleInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_SEND_COUPLE_MESSAGEINFO_RSP, OnHandleSendMessageRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_UPDATE_COUPLE_INFO_NTF, OnHandleUpdateCoupleInfoNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_GET_COUPLE_MESSAGEINFO_RSP, OnHandleGetMessageInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_WEDDING_PLAYER_BREAKUP_MARRY_RSP, OnHandleDivorceRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_WEDDING_PLAYER_BREAKUP_MARRY_NTF, OnHandleDivorceNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_RSP, OnHandleCancelDivorceRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_NTF, OnHandleCancelDivorceNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_WEDDING_PLAYER_BLESS_FOR_COUPLE_RSP, OnHandleBlessRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_WEDDING_PLAYER_CHANGE_OATH_RSP, OnHandleChangeOathRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_MARRIED_TO_COUPLE_NTF, OnHandleMarriedNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_BREAKUPMARRYFAILNOW_RSP, OnHandleBreakUpMarryNowFailRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_COUPLE_PLAYER_BREAKINGUPMARRY_NTF, OnHandleBreakingUpMarryNtf);
    }

    public override void ClearLogicData()
    {
        m_MyCoupleData.ClearData();
    }

    /// <summary>
    /// True only when a couple is stored with a non-zero id, the asked id is non-zero, and it
    /// equals the main player's partner per GetLoverId; with no couple stored or CoupleId 0 it
    /// returns false without reading MainPlayer.
    /// </summary>
    public bool IsMyLover(ulong playerId)
    {
        CoupleData data = m_MyCoupleData.GetCoupleData();
        return data != null && data.CoupleId != 0 && playerId != 0
            && data.GetLoverId(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId) == playerId;
    }

    public void SendApplyReq(ulong targetPlayerId, string applyMsg)
    {
        PlayerApplyForCoupleReq req = new PlayerApplyForCoupleReq();
        req.targetPlayerId = targetPlayerId;
        req.applyMsg = applyMsg;
        ClientNet.SendMessage(req);
    }

    public void SendAnswerApplyReq(EAnswerType answerType, ulong applyPlayerId, string applyMsg)
    {
        PlayerAnswerApplyForCoupleReq req = new PlayerAnswerApplyForCoupleReq();
        req.answerType = answerType;
        req.applyPlayerId = applyPlayerId;
        req.applyMsg = applyMsg;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// Ignoring is sent as an answer of type Ignore with an empty message.
    /// </summary>
    public void IgnoreExpressing(ulong applyPlayerId)
    {
        SendAnswerApplyReq(EAnswerType.Ignore, applyPlayerId, string.Empty);
    }

    public void SendBreakUpReq()
    {
        ClientNet.SendMessage(new PlayerBreakUpCoupleReq());
    }

    public void SendDivorceReq()
    {
        ClientNet.SendMessage(new PlayerBreakUpMarryReq());
    }

    public void SendCancelDivorceReq()
    {
        ClientNet.SendMessage(new PlayerGoBackBreakUpMarryReq());
    }

    /// <summary>
    /// With waitForRsp set, NetWaitControl is told to wait for the info response after the request
    /// has gone out.
    /// </summary>
    public void SendGetCoupleInfoReq(ulong targetPlayerId, bool waitForRsp)
    {
        PlayerGetCoupleInfoReq req = new PlayerGetCoupleInfoReq();
        req.targetPlayerId = targetPlayerId;
        ClientNet.SendMessage(req);
        if (waitForRsp)
        {
            NetWaitControl.StartWaiting(ProtoID.CMD_COUPLE_PLAYER_GET_COUPLE_INFO_RSP);
        }
    }

    public void SendGetMessageInfoReq(int pageIndex, ulong targetPlayerId)
    {
        PlayerGetCoupleMessageInfoReq req = new PlayerGetCoupleMessageInfoReq();
        req.pageIndex = pageIndex;
        req.targetPlayerId = targetPlayerId;
        ClientNet.SendMessage(req);
    }

    public void SendPlayerChangeOathReq(string oath)
    {
        PlayerChangeOathReq req = new PlayerChangeOathReq();
        req.oath = oath;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// Asks for the main player's own couple info without waiting; the reply goes through
    /// OnHandleGetCoupleInfoRsp like any other lookup.
    /// </summary>
    public void RefreshMyCoupleInfo()
    {
        SendGetCoupleInfoReq(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, false);
    }

    /// <summary>
    /// Only runs CheckError; its result is not used and nothing is stored.
    /// </summary>
    private void OnHandleApplyRsp(Protocol protocol)
    {
        PlayerApplyForCoupleRsp rsp = protocol.GetBody() as PlayerApplyForCoupleRsp;
        if (rsp != null)
            CheckError(rsp.errorCode);
    }

    private void OnHandleApplyNtf(Protocol protocol)
    {
        PlayerApplyForCoupleNtf ntf = protocol.GetBody() as PlayerApplyForCoupleNtf;
        if (ntf == null)
            return;
        // Builds the incoming proposal with the main player as recipient and pushes it to the
        // express-love control.
        ExpressLoveModel model = new ExpressLoveModel();
        model.FromId = ntf.applyPlayerId;
        model.FromName = ntf.applyPlayerName;
        model.ToId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        model.ToName = GamePlayer.MainPlayer.PlayerAttr.AttrData.Name;
        model.ApplyMsg = ntf.applyMsg;
        model.IsReceive = true;
        CommonUI.Instance.ExpressLoveControl.Push(model);
    }

    private void OnHandleAnswerApplyRsp(Protocol protocol)
    {
        PlayerAnswerApplyForCoupleRsp rsp = protocol.GetBody() as PlayerAnswerApplyForCoupleRsp;
        // Only an accepted answer leads to a refetch of the player's own couple info.
        if (rsp != null && CheckError(rsp.errorCode) && rsp.answerType == EAnswerType.Agree)
        {
            RefreshMyCoupleInfo();
        }
    }

    private void OnHandleBreakUpRsp(Protocol protocol)
    {
        PlayerBreakUpCoupleRsp rsp = protocol.GetBody() as PlayerBreakUpCoupleRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            // Response and notice both break up with the server's message item and fire the same
            // event, so the asking side and the other side end in the same state.
            m_MyCoupleData.BreakUp(new CoupleMsgItem(rsp.msgItem));
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_PlayerBreakUpCouple, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleBreakUpNtf(Protocol protocol)
    {
        PlayerBreakUpCoupleNtf ntf = protocol.GetBody() as PlayerBreakUpCoupleNtf;
        if (ntf != null)
        {
            m_MyCoupleData.BreakUp(new CoupleMsgItem(ntf.msgItem));
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_PlayerBreakUpCouple, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetCoupleInfoRsp(Protocol protocol)
    {
        PlayerGetCoupleInfoRsp rsp = protocol.GetBody() as PlayerGetCoupleInfoRsp;
        if (rsp == null || !CheckError(rsp.errorCode))
            return;
        // The event is broadcast for every successful lookup, but only a couple that includes the
        // main player replaces the stored one; looking up another player's couple leaves
        // MyCoupleData untouched.
        CoupleData data = new CoupleData(rsp);
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        if (rsp.maleId == myId || rsp.femaleId == myId)
        {
            m_MyCoupleData.UpdateCoupleData(data);
        }
        EventManager.BroadcastL2UEvent<CoupleData>(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, data, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleSendMessageRsp(Protocol protocol)
    {
        PlayerSendCoupleMessageInfoRsp rsp = protocol.GetBody() as PlayerSendCoupleMessageInfoRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            CoupleData data = m_MyCoupleData.GetCoupleData();
            // The new message and remaining count apply only when the reply is for the stored
            // couple; the event fires on any success.
            if (rsp.msgItem != null && data != null && data.CoupleId == rsp.coupleId)
            {
                m_MyCoupleData.AddMessage(new CoupleMsgItem(rsp.msgItem));
                data.MsgNumRemaining = rsp.msgNumRemaining;
            }
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_PlayerSendCoupleMessageInfoRsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleUpdateCoupleInfoNtf(Protocol protocol)
    {
        RefreshMyCoupleInfo();
    }

    private void OnHandleGetMessageInfoRsp(Protocol protocol)
    {
        PlayerGetCoupleMessageInfoRsp rsp = protocol.GetBody() as PlayerGetCoupleMessageInfoRsp;
        if (rsp == null || !CheckError(rsp.errorCode))
            return;
        // Converts the page into CoupleMsgItem values, and a null list becomes an empty page;
        // nothing is stored, and the page goes out only in the event with its index and total.
        List<CoupleMsgItem> items = new List<CoupleMsgItem>();
        if (rsp.coupleMessage != null)
        {
            for (int i = 0; i < rsp.coupleMessage.Count; i++)
            {
                items.Add(new CoupleMsgItem(rsp.coupleMessage[i]));
            }
        }
        EventManager.BroadcastL2UEvent<int, int, List<CoupleMsgItem>>(Constants.L2U_EVENT_Couple_GetCoupleMessageInfoRsp, rsp.pageIndex, rsp.totalPage, items, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleDivorceRsp(Protocol protocol)
    {
        PlayerBreakUpMarryRsp rsp = protocol.GetBody() as PlayerBreakUpMarryRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            // The response passes the main player's own id, the notice passes the partner's id,
            // and the breaking-up notice passes no id.
            m_MyCoupleData.Divorcing(rsp.breakUpMarryCountDown, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_DivorceRsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDivorceNtf(Protocol protocol)
    {
        PlayerBreakUpMarryNtf ntf = protocol.GetBody() as PlayerBreakUpMarryNtf;
        if (ntf != null)
        {
            CoupleData data = m_MyCoupleData.GetCoupleData();
            // Falls back to 0 when no couple is stored.
            m_MyCoupleData.Divorcing(ntf.breakUpMarryCountDown, data != null ? data.GetLoverId(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId) : 0);
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_DivorceNtf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCancelDivorceRsp(Protocol protocol)
    {
        PlayerGoBackBreakUpMarryRsp rsp = protocol.GetBody() as PlayerGoBackBreakUpMarryRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            m_MyCoupleData.CancelDivorce();
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_CancelDivorce, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Needs no body: it clears the divorce and fires the same event as the response.
    /// </summary>
    private void OnHandleCancelDivorceNtf(Protocol protocol)
    {
        m_MyCoupleData.CancelDivorce();
        EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_CancelDivorce, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleBlessRsp(Protocol protocol)
    {
        PlayerBlessForCoupleRsp rsp = protocol.GetBody() as PlayerBlessForCoupleRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            CoupleData data = m_MyCoupleData.GetCoupleData();
            // The blessing value is stored only when the blessed couple is the stored one; the
            // event fires for any couple.
            if (data != null && data.CoupleId == rsp.coupleId)
            {
                data.BlessingValue = rsp.blessingValue;
            }
            EventManager.BroadcastL2UEvent<ulong, uint>(Constants.L2U_EVENT_Couple_PlayerBlessForCoupleRsp, rsp.coupleId, rsp.blessingValue, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleChangeOathRsp(Protocol protocol)
    {
        PlayerChangeOathRsp rsp = protocol.GetBody() as PlayerChangeOathRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            m_MyCoupleData.UpdateOath(rsp.oath);
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_PlayerChangeOath, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleMarriedNtf(Protocol protocol)
    {
        RefreshMyCoupleInfo();
    }

    /// <summary>
    /// Only runs CheckError; no state changes on this response.
    /// </summary>
    private void OnHandleBreakUpMarryNowFailRsp(Protocol protocol)
    {
        PlayerBreakUpMarryNowFailRsp rsp = protocol.GetBody() as PlayerBreakUpMarryNowFailRsp;
        if (rsp != null)
            CheckError(rsp.errorCode);
    }

    private void OnHandleBreakingUpMarryNtf(Protocol protocol)
    {
        PlayerBreakingUpMarryNtf ntf = protocol.GetBody() as PlayerBreakingUpMarryNtf;
        if (ntf != null)
        {
            // Calls Divorcing with the countdown only.
            m_MyCoupleData.Divorcing(ntf.breakUpMarryCountDown);
            EventManager.BroadcastL2UEvent(Constants.L2U_EVENT_Couple_PlayerBreakingUpMarryNtf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
