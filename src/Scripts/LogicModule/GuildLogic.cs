/*
 * Routes dance group server responses and notifications into the shared MyDanceGroupData store and
 * on to the UI, through a singleton created on first use. RegistLogicMsg binds each protocol id to
 * one handler. Most handlers cast the body, do nothing when the cast yields null, write to the
 * store only when CheckError returns true, and then broadcast a named UI event that needs no
 * listener. A few handlers open windows or push tips instead. The dismissal countdown is stored as
 * a seconds value together with the real time at which it was set. InviteJoinDanceGroup is the
 * only method here that sends a request.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;
using Protocols.Error;

public class GuildLogic : LogicModule
{
    private static GuildLogic s_GuildLogic = null;

    public static GuildLogic Instance
    {
        get
        {
            if (s_GuildLogic == null)
            {
                s_GuildLogic = new GuildLogic();
            }
            return s_GuildLogic;
        }
    }

    /// <summary>
    /// None of the handlers below is called anywhere else in this class, so a new handler runs only
    /// once it is bound here.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETGROUPLISTPAGINGINFO_RSP, OnHandleGetGroupListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETDANCEGROUPINFOAPPLIEDLIST_RSP, OnHandleGetAppliedListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_APPLYJOINDANCEGROUP_RSP, OnHandleApplyJoinRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CANCELAPPLYJOINDANCEGROUP_RSP, OnHandleCancelApplyJoinRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CREATEDANCEGROUP_RSP, OnHandleCreateRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_ENTERROLEDANCEGROUP_RSP, OnHandleEnterRoleDanceGroupRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETROLEDANCEGROUPINFO_RSP, OnHandleGetRoleDanceGroupInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_RSP, OnHandleGetMemberPagingRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_CHANGE_DG_MEMBER_JOB_RSP, OnHandleChangeMemberJobRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_RSP, OnHandleKickMemberRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_RENAME_DG_JOB_NAME_RSP, OnHandleRenameJobNameRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_CHANGE_DG_BADGE_RSP, OnHandleChangeBadgeRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_GET_DG_RECORD_LIST_RSP, OnHandleGetRecordListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETJOINDANCEGROUPAPPLICANTLIST_RSP, OnHandleGetApplicantListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_APPROVEJOINDANCEGROUPAPPLY_RSP, OnHandleApproveJoinApplyRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_RSP, OnHandleRejectJoinApplyRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_DONATE_DG_RES_RSP, OnHandleDonateRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_LEAVE_DG_RSP, OnHandleLeaveRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DISMISSDANCEGROUP_RSP, OnHandleDismissRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DISMISSDANCEGROUPCOUNTDOWN_NTF, OnHandleDismissCountDownNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CANCELDISMISSDANCEGROUP_RSP, OnHandleCancelDismissRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CANCELDISMISSDANCEGROUPCOUNTDOWN_NTF, OnHandleCancelDismissCountDownNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DANCEGROUPDISMISSED_NTF, OnHandleDismissedNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_UPDATEDANCEGROUPINFO_NTF, OnHandleUpdateDanceGroupInfoNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_EDITSUMMARY_RSP, OnHandleEditSummaryRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_EDITANNOUNCEMENT_RSP, OnHandleEditAnnouncementRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETACTIVITYINFO_RSP, OnHandleGetActivityInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETACTIVITYSIGNININFO_RSP, OnHandleGetSignInInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_SIGNINACTIVITYSIGNIN_RSP, OnHandleSignInRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETACTIVITYBOOMINFO_RSP, OnHandleGetBoomInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DRAWACTIVITYBOOMREWARD_RSP, OnHandleDrawBoomRewardRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_ACTIVITYCONFIG_NTF, OnHandleActivityConfigNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETACTIVITYMISSIONINFO_RSP, OnHandleGetMissionInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DRAWACTIVITYMISSIONREWARD_RSP, OnHandleDrawMissionRewardRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_INVITEFRIENDJOIN_RSP, OnHandleInviteFriendJoinRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CONFIRMFRIENDJOIN_RSP, OnHandleConfirmFriendJoinRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CONFIRMFRIENDJOIN_NTF, OnHandleConfirmFriendJoinNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_NTF, OnHandleKickMemberNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETACTIVITYDOODLEINFO_RSP, OnHandleGetDoodleInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DOODLEACTIVITYDOODLE_RSP, OnHandleDoodleRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_DRAWACTIVITYDOODLEFINISHREWARD_RSP, OnHandleDrawDoodleRewardRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_GETSTOREINFO_RSP, OnHandleGetStoreInfoRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_SUBMITSTOREPURCHASE_RSP, OnHandleSubmitStorePurchaseRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_ROLEMEMBERCHANGE_NTF, OnHandleRoleMemberChangedNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_MEMBERAUTHORITYCHANGED_NTF, OnHandleMemberAuthorityChangedNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_NTF, OnHandleRejectJoinApplyNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_COMMONCONFIG_NTF, OnHandleCommonConfigNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_RedEnvelopeListNtf, OnHandleRedEnvelopeListNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_OpenRedEnvelopeRsp, OnHandleOpenRedEnvelopeRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_CreateRedEnvelopeRsp, OnHandleCreateRedEnvelopeRsp);
    }

    public override void ClearLogicData()
    {
        // Clears the same static store that the Data property returns, so every later handler
        // starts from empty group data.
        MyDanceGroupData.s_MyDanceGroupData.ClearData();
    }

    public void InviteJoinDanceGroup(ulong playerId)
    {
        InviteFriendJoinDanceGroupReq req = new InviteFriendJoinDanceGroupReq();
        // The group id comes from the main player's own attributes, not from a parameter, so the
        // invite is always for the sender's current group.
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        req.InviteeId = playerId;
        ClientNet.SendMessage(req);
    }

    private MyDanceGroupData Data
    {
        // Every handler reads and writes through this one static instance, so ClearData calls made
        // by the leave, dismissed and kick handlers wipe what all the other handlers stored.
        get { return MyDanceGroupData.s_MyDanceGroupData; }
    }

    /// <summary>
    /// Records a countdown as received. For example, a leftTime of 3600 arriving at realtime 100.0
    /// stores DismissCount 3600 and DismissTimeOffset 100.0. Passing 0 is how the cancel paths
    /// record that no countdown is running.
    /// </summary>
    private void SetDismissLeftTime(int leftTime)
    {
        Data.DismissCount = leftTime;
        Data.DismissTimeOffset = Time.realtimeSinceStartup;
    }

    private void OnHandleGetGroupListRsp(Protocol protocol)
    {
        GetDanceGroupListPagingInfoRsp rsp = protocol.GetBody() as GetDanceGroupListPagingInfoRsp;
        GuildLobbyView view = UIManager.FindView<GuildLobbyView>();
        if (rsp != null)
        {
            // The page is stored whenever the body parses, even if the lobby view is closed. The
            // view refresh needs both the body and an open view.
            DanceGroupLobbyData.dancegGroupLobbyData.SetDanceGroupPagination(rsp);
        }
        if (rsp != null && view != null)
        {
            view.RefreshView(rsp);
        }
    }

    private void OnHandleGetAppliedListRsp(Protocol protocol)
    {
        PlayerGetDanceGroupInfoAppliedListRsp rsp = protocol.GetBody() as PlayerGetDanceGroupInfoAppliedListRsp;
        GuildLobbyView lobby = UIManager.FindView<GuildLobbyView>();
        // The true argument also finds the applied view when it is inactive under the lobby. The
        // handler does nothing when the lobby is not open.
        AppliedGuildView view = lobby != null ? lobby.GetComponentInChildren<AppliedGuildView>(true) : null;
        if (rsp != null && view != null)
        {
            // A null applied list is shown as empty. Nothing is kept in the store.
            view.ShowView(rsp.AppliedList ?? new List<DanceGroupInfoApplied>(), rsp.AppliedCount, rsp.AvailableCount);
        }
    }

    private void OnHandleApplyJoinRsp(Protocol protocol)
    {
        PlayerApplyJoinDanceGroupRsp rsp = protocol.GetBody() as PlayerApplyJoinDanceGroupRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // Only a success is broadcast, and it carries the group id from the response.
            EventManager.BroadcastL2UEvent<uint>("L2U_DanceGroup_ApplyJoinRsp", rsp.GroupId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCancelApplyJoinRsp(Protocol protocol)
    {
        PlayerCancelApplyJoinDanceGroupRsp rsp = protocol.GetBody() as PlayerCancelApplyJoinDanceGroupRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            EventManager.BroadcastL2UEvent<uint>("L2U_DanceGroup_CancelApplyJoinRsp", rsp.GroupId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCreateRsp(Protocol protocol)
    {
        PlayerCreateDanceGroupRsp rsp = protocol.GetBody() as PlayerCreateDanceGroupRsp;
        if (rsp != null)
        {
            // Unlike its neighbours, this handler does not call CheckError and broadcasts the
            // error code on success and on failure alike, so listeners must inspect it themselves.
            EventManager.BroadcastL2UEvent<ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", rsp.Error, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleEnterRoleDanceGroupRsp(Protocol protocol)
    {
        EnterRoleDanceGroupRsp rsp = protocol.GetBody() as EnterRoleDanceGroupRsp;
        // Only failure is handled: the waiting indicator is stopped and the error is reported. A
        // success takes no action here and leaves the waiting state as it was.
        if (rsp != null && rsp.Error != ErrorID.Success)
        {
            NetWaitControl.StopWaiting();
            CheckError(rsp.Error);
        }
    }

    private void OnHandleGetRoleDanceGroupInfoRsp(Protocol protocol)
    {
        GetRoleDanceGroupInfoRsp rsp = protocol.GetBody() as GetRoleDanceGroupInfoRsp;
        if (rsp == null)
            return;
        // A missing group info means the player has no group, so the lobby opens instead of the
        // player's group window.
        if (rsp.GroupInfo == null)
        {
            // No group: the lobby, which asks for its first page, as the world's dance group building opens it.
            UIManager.ShowUISync(EWndID.UI_GuildLobby, 1, GlobalFunc.GetCurSceneWndID());
            return;
        }
        // The group info is stored before the branch below, so m_IsInDanceGroup is read after
        // SetMyDanceGroup has run.
        Data.SetMyDanceGroup(rsp);
        if (rsp.MemberInfo != null)
        {
            Data.SetMyDGMemberInfo(rsp.MemberInfo);
        }
        // The dismissal countdown is reset each time full group info arrives. A value of 0 matches
        // what the cancel handlers store.
        SetDismissLeftTime(rsp.DismissLeftTime);
        // When the flag is false the group window is opened. Otherwise the already open UI is only
        // told to refresh.
        if (!Data.m_IsInDanceGroup)
        {
            UIManager.ShowUISync(EWndID.UI_MyGuild, null, GlobalFunc.GetCurSceneWndID());
        }
        else
        {
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_UpdateDanceGroupInfoNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetMemberPagingRsp(Protocol protocol)
    {
        GetRoleDanceGroupMemberPagingInfoRsp rsp = protocol.GetBody() as GetRoleDanceGroupMemberPagingInfoRsp;
        if (rsp == null || !CheckError(rsp.Error))
            return;
        // A null member list becomes empty, so the page is stored and broadcast even when it has
        // no members.
        List<DGMemberInfo> members = rsp.MemberList ?? new List<DGMemberInfo>();
        Data.SetCurMemberInfoList(members);
        ulong myId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        for (int i = 0; i < members.Count; i++)
        {
            // Own member info is refreshed only when the player appears on this page. On other
            // pages it keeps its earlier value. The loop does not break, so if an id appears twice
            // the last match wins.
            if (members[i].id == myId)
            {
                Data.SetMyDGMemberInfo(members[i]);
            }
        }
        // The event passes the total page count and then the current page number, in that order.
        EventManager.BroadcastL2UEvent<List<DGMemberInfo>, int, int>("L2U_DanceGroup_GetRoleMemberPagingInfoRsp", members, rsp.TotalPage, rsp.page, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleChangeMemberJobRsp(Protocol protocol)
    {
        PlayerChangeMemberJobRsp rsp = protocol.GetBody() as PlayerChangeMemberJobRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The local member list is patched by id from the response, so the UI sees the change
            // without asking for the page again.
            Data.ModifyMemberJob(rsp.id, rsp.job);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_PlayerChangeMemberJobRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleKickMemberRsp(Protocol protocol)
    {
        PlayerKickDanceGroupMemberRsp rsp = protocol.GetBody() as PlayerKickDanceGroupMemberRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The kicked member is dropped from the local list by the id the server returns.
            Data.ReMoveMember(rsp.id);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_PlayerKickMemberRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleRenameJobNameRsp(Protocol protocol)
    {
        PlayerRenameDGJobNameRsp rsp = protocol.GetBody() as PlayerRenameDGJobNameRsp;
        if (rsp == null)
            return;
        // The job names are replaced only on success with a non-null dictionary. The event below
        // carries the error code either way, and CheckError is not called, so listeners handle
        // failures themselves.
        if (rsp.Error == ErrorID.Success && rsp.dictJobName != null)
        {
            Data.UpdateJobName(rsp.dictJobName);
        }
        EventManager.BroadcastL2UEvent<ErrorID>("L2U_DanceGroup_PlayerRenameJobNameRsp", rsp.Error, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleChangeBadgeRsp(Protocol protocol)
    {
        PlayerChangeDGBadgeRsp rsp = protocol.GetBody() as PlayerChangeDGBadgeRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The locally stored badge is replaced with the server's new value before the UI is
            // told.
            Data.UpdateBadge(rsp.newBadge);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_PlayerChangeDGBadgeRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetRecordListRsp(Protocol protocol)
    {
        PlayerGetDanceGroupRecordListRsp rsp = protocol.GetBody() as PlayerGetDanceGroupRecordListRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The record list is replaced whole, with a null list becoming empty. The event passes
            // that same list object to the UI.
            Data.m_DGNoteList = rsp.RecordList ?? new List<DanceGroupRecordBody>();
            EventManager.BroadcastL2UEvent<List<DanceGroupRecordBody>>("L2U_DanceGroup_PlayerGetRecordListRsp", Data.m_DGNoteList, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetApplicantListRsp(Protocol protocol)
    {
        GetJoinDanceGroupApplicantListRsp rsp = protocol.GetBody() as GetJoinDanceGroupApplicantListRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The applicant list is replaced whole, with a null list becoming empty. The event
            // also passes the total page count.
            Data.m_ListBeApplyInfo = rsp.ApplicantList ?? new List<JoinDanceGroupApplicantBody>();
            EventManager.BroadcastL2UEvent<List<JoinDanceGroupApplicantBody>, int>("L2U_DanceGroup_GetJoinApplicantListRsp", Data.m_ListBeApplyInfo, rsp.TotalPage, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleApproveJoinApplyRsp(Protocol protocol)
    {
        ApproveJoinDanceGroupApplyRsp rsp = protocol.GetBody() as ApproveJoinDanceGroupApplyRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // On success the role id returned by the server is passed to AddBeAppliedList before
            // the broadcast.
            Data.AddBeAppliedList(rsp.RoleId);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_ApproveJoinApplyRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleRejectJoinApplyRsp(Protocol protocol)
    {
        RejectJoinDanceGroupApplyRsp rsp = protocol.GetBody() as RejectJoinDanceGroupApplyRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // On success the rejected role id is removed from the stored applicant data.
            Data.RemoveBeApplied(rsp.RoleId);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_RejectJoinDanceGroup", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDonateRsp(Protocol protocol)
    {
        PlayerDonateDGResourceRsp rsp = protocol.GetBody() as PlayerDonateDGResourceRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The donated resources dictionary is forwarded as received, possibly null, and the
            // store is not touched.
            EventManager.BroadcastL2UEvent<Dictionary<GameResourceTypes, int>>("L2U_DanceGroup_PlayerDonateDGResourceRsp", rsp.dictResource, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleLeaveRsp(Protocol protocol)
    {
        PlayerLeaveDanceGroupRsp rsp = protocol.GetBody() as PlayerLeaveDanceGroupRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // On a successful leave all local group data is cleared before the UI is told.
            Data.ClearData();
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_PlayerLeaveRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDismissRsp(Protocol protocol)
    {
        PlayerDismissDanceGroupRsp rsp = protocol.GetBody() as PlayerDismissDanceGroupRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The countdown starts from the server's LeftTime, and the same value is broadcast.
            SetDismissLeftTime(rsp.LeftTime);
            EventManager.BroadcastL2UEvent<int>("L2U_DanceGroup_PlayerDismissDanceGroupRsp", rsp.LeftTime, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDismissCountDownNtf(Protocol protocol)
    {
        DismissDanceGroupCountDownNtf ntf = protocol.GetBody() as DismissDanceGroupCountDownNtf;
        if (ntf != null)
        {
            // Countdown notifications restart the stored countdown from the server's value each
            // time one arrives.
            SetDismissLeftTime(ntf.LeftTime);
            EventManager.BroadcastL2UEvent<int>("L2U_DanceGroup_DismissDanceGroupCountDownNtf", ntf.LeftTime, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCancelDismissRsp(Protocol protocol)
    {
        PlayerCancelDismissDanceGroupRsp rsp = protocol.GetBody() as PlayerCancelDismissDanceGroupRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // On success the stored countdown is set to 0, meaning none is running.
            SetDismissLeftTime(0);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_PlayerCancelDismissDanceGroupRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCancelDismissCountDownNtf(Protocol protocol)
    {
        // The body is not read, so any payload resets the countdown. The event name below uses a
        // lowercase u after L2, and subscribers must match that spelling exactly.
        SetDismissLeftTime(0);
        EventManager.BroadcastL2UEvent("L2u_DanceGroup_CancelDismissDanceGroupNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleDismissedNtf(Protocol protocol)
    {
        // Clears all local group data without reading the body.
        Data.ClearData();
        EventManager.BroadcastL2UEvent("L2U_DanceGroup_DanceGroupDismissedNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleUpdateDanceGroupInfoNtf(Protocol protocol)
    {
        UpdateDanceGroupInfoNtf ntf = protocol.GetBody() as UpdateDanceGroupInfoNtf;
        // The update is applied only when the notification carries group info, and the UI refresh
        // event is the same one the full info response uses.
        if (ntf != null && ntf.GroupInfo != null)
        {
            Data.UpdateDanceGroupInfo(ntf.GroupInfo);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_UpdateDanceGroupInfoNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleEditSummaryRsp(Protocol protocol)
    {
        EditDanceGroupSummaryRsp rsp = protocol.GetBody() as EditDanceGroupSummaryRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The stored group info is patched in place with the server's text, only when its
            // inner info object exists. The event carries the new text either way.
            BasicDanceGroup info = Data.GetMyDGInfo();
            if (info.DanceGroupInfo != null)
                info.DanceGroupInfo.summary = rsp.NewContents;
            EventManager.BroadcastL2UEvent<string>("L2U_DanceGroup_EditSummaryRsp", rsp.NewContents, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleEditAnnouncementRsp(Protocol protocol)
    {
        EditDanceGroupAnnouncementRsp rsp = protocol.GetBody() as EditDanceGroupAnnouncementRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // Works like the summary edit, but patches the announcement field instead.
            BasicDanceGroup info = Data.GetMyDGInfo();
            if (info.DanceGroupInfo != null)
                info.DanceGroupInfo.announcement = rsp.NewContents;
            EventManager.BroadcastL2UEvent<string>("L2U_DanceGroup_EditAnnouncementRsp", rsp.NewContents, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetActivityInfoRsp(Protocol protocol)
    {
        GetDanceGroupActivityInfoRsp rsp = protocol.GetBody() as GetDanceGroupActivityInfoRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The activity list and the daily exploit value are both stored before a single
            // refresh event.
            Data.SetActivityListInfo(rsp.ActivityList);
            Data.DailyExploit = rsp.DailyExploit;
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_GetActivityInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetSignInInfoRsp(Protocol protocol)
    {
        GetDGActivitySignInInfoRsp rsp = protocol.GetBody() as GetDGActivitySignInInfoRsp;
        // CheckError is not called here. The handler acts only when the signed-in member set is
        // present.
        if (rsp != null && rsp.SignInMemberSet != null)
        {
            Data.SetDGSignInInfo(rsp);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_GetActivitySignInInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleSignInRsp(Protocol protocol)
    {
        SignInDGActivityRsp rsp = protocol.GetBody() as SignInDGActivityRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The local sign-in state is updated first. Then any rewards are copied from the
            // dictionary into a list of pairs, in the dictionary's enumeration order.
            Data.UpdateDGSignInBody();
            if (rsp.RewardDict != null)
            {
                Data.SetSignInRewardList(new List<KeyValuePair<GameResourceTypes, int>>(rsp.RewardDict));
            }
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_SignInActivityRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetBoomInfoRsp(Protocol protocol)
    {
        GetDGActivityBoomInfoRsp rsp = protocol.GetBody() as GetDGActivityBoomInfoRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The reward set is only forwarded to the UI and not stored, with null becoming an
            // empty list.
            EventManager.BroadcastL2UEvent<List<DGActivityBoomStageRewardItemBody>>("L2U_DanceGroup_GetActivityBoomInfoRsp", rsp.RewardSet ?? new List<DGActivityBoomStageRewardItemBody>(), MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDrawBoomRewardRsp(Protocol protocol)
    {
        DrawDGActivityBoomRewardRsp rsp = protocol.GetBody() as DrawDGActivityBoomRewardRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // Nothing is stored. Success only triggers the event.
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_DrawActivityBoomRewardRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleActivityConfigNtf(Protocol protocol)
    {
        DanceGroupActivityConfigNtf ntf = protocol.GetBody() as DanceGroupActivityConfigNtf;
        if (ntf != null)
        {
            // The config list is stored without a broadcast, so the UI sees it only the next time
            // it reads the store.
            Data.SetDGActivityConfig(ntf.ConfigList);
        }
    }

    private void OnHandleGetMissionInfoRsp(Protocol protocol)
    {
        GetDGActivityMissionInfoRsp rsp = protocol.GetBody() as GetDGActivityMissionInfoRsp;
        // CheckError is not called here. The whole response is stored and also passed to
        // listeners.
        if (rsp != null)
        {
            Data.SetDGMissoin(rsp);
            EventManager.BroadcastL2UEvent<GetDGActivityMissionInfoRsp>("L2U_DanceGroup_GetActivityMissionInfoRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDrawMissionRewardRsp(Protocol protocol)
    {
        DrawDGActivityMissionRewardRsp rsp = protocol.GetBody() as DrawDGActivityMissionRewardRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_DrawActivityMissionRewardRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleInviteFriendJoinRsp(Protocol protocol)
    {
        InviteFriendJoinDanceGroupRsp rsp = protocol.GetBody() as InviteFriendJoinDanceGroupRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The only effect is a bubble tip, and the store is not changed.
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("DG_InviteSuccess"));
        }
    }

    private void OnHandleConfirmFriendJoinRsp(Protocol protocol)
    {
        ConfirmFriendJoinDanceGroupInvitingRsp rsp = protocol.GetBody() as ConfirmFriendJoinDanceGroupInvitingRsp;
        if (rsp != null)
        {
            // Only the error is reported, and no event follows.
            CheckError(rsp.Error);
        }
    }

    private void OnHandleConfirmFriendJoinNtf(Protocol protocol)
    {
        ConfirmFriendJoinDanceGroupInvitingNtf ntf = protocol.GetBody() as ConfirmFriendJoinDanceGroupInvitingNtf;
        if (ntf == null)
            return;
        // The invitation fields are copied into an InviteInfor for the common invite prompt queue.
        // The group level is turned into a string.
        InviteInfor info = new InviteInfor();
        info.FromRoleName = ntf.InviterName;
        info.InviterId = ntf.InviterId;
        info.JoinDGId = ntf.GroupId;
        info.JoinDGName = ntf.GroupName;
        info.BradgeIndex = ntf.BadgeIndex;
        info.DGLevel = ntf.GroupLevel.ToString();
        CommonUI.Instance.DGInviteControl.Push(info);
    }

    private void OnHandleKickMemberNtf(Protocol protocol)
    {
        // Clears all local group data without reading the body.
        Data.ClearData();
        EventManager.BroadcastL2UEvent("L2U_DanceGroup_PlayerKickMemberNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleGetDoodleInfoRsp(Protocol protocol)
    {
        GetDGActivityDoodlenInfoRsp rsp = protocol.GetBody() as GetDGActivityDoodlenInfoRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The doodle info from the response replaces the stored doodle state.
            Data.SetDoodleInfoBody(rsp.DoodleInfo);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_GetActivityDoodleInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDoodleRsp(Protocol protocol)
    {
        DoodleDGActivityDoodleRsp rsp = protocol.GetBody() as DoodleDGActivityDoodleRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The stored doodle state is replaced only when the response includes it. The event
            // carries the brush type either way.
            if (rsp.DoodleInfo != null)
            {
                Data.SetDoodleInfoBody(rsp.DoodleInfo);
            }
            EventManager.BroadcastL2UEvent<EDGActivityDoodleBrushTypes>("L2U_DanceGroup_DoodleActivityDoodleRsp", rsp.BrushType, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleDrawDoodleRewardRsp(Protocol protocol)
    {
        DrawDGActivityDoodleFinishRewardRsp rsp = protocol.GetBody() as DrawDGActivityDoodleFinishRewardRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // This event name has no L2U_ prefix, unlike the others here, so subscribers must use
            // it exactly as written.
            EventManager.BroadcastL2UEvent("DrawDGActivityDoodleFinishRewardRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleGetStoreInfoRsp(Protocol protocol)
    {
        GetDanceGroupStoreInfoRsp rsp = protocol.GetBody() as GetDanceGroupStoreInfoRsp;
        if (rsp != null && CheckError(rsp.Error))
        {
            // The store data is refreshed from the whole response before the UI is told.
            Data.ReFreshDgMallData(rsp);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_GetStoreInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleSubmitStorePurchaseRsp(Protocol protocol)
    {
        SubmitDanceGroupStorePurchaseRsp rsp = protocol.GetBody() as SubmitDanceGroupStorePurchaseRsp;
        if (rsp != null)
        {
            // CheckError runs, but the event below is sent whatever its result, carrying the error
            // code and the item template id for listeners to act on.
            CheckError(rsp.Error);
            EventManager.BroadcastL2UEvent<ErrorID, int>("L2U_DanceGroup_SubmitStorePurchaseRsp", rsp.Error, rsp.GameItemTemplateId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleRoleMemberChangedNtf(Protocol protocol)
    {
        RoleMemberChangedNtf ntf = protocol.GetBody() as RoleMemberChangedNtf;
        // The change is ignored until the player's own member info has been stored, for example by
        // a member page or a full group info response.
        if (ntf != null && ntf.MemberInfo != null && Data.GetMyDGMemberInfo() != null)
        {
            Data.UpdateMemberInfoSelf(ntf);
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_RoleMemberChangeNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleMemberAuthorityChangedNtf(Protocol protocol)
    {
        MemberAuthorityChangedNtf ntf = protocol.GetBody() as MemberAuthorityChangedNtf;
        if (ntf != null)
        {
            // The authority list is replaced whole, with null becoming an empty list.
            Data.DictJobAuthority = ntf.AuthorityList ?? new List<EDGJobAuthority>();
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_MemberAuthorityChangedNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleRejectJoinApplyNtf(Protocol protocol)
    {
        RejectJoinDanceGroupApplyNtf ntf = protocol.GetBody() as RejectJoinDanceGroupApplyNtf;
        if (ntf != null)
        {
            // Only forwarded to the UI with the group id, and the store is not changed.
            EventManager.BroadcastL2UEvent<uint>("L2U_DanceGroup_RejectJoinDanceGroupApplyNtf", ntf.GroupId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCommonConfigNtf(Protocol protocol)
    {
        DanceGroupCommonConfigInfoNtf ntf = protocol.GetBody() as DanceGroupCommonConfigInfoNtf;
        if (ntf != null)
        {
            // The whole notification is kept, and its required item id is also copied into its own
            // field.
            Data.CommonConfig = ntf;
            Data.RequiredItemId = ntf.RequiredItemId;
        }
    }

    private void OnHandleRedEnvelopeListNtf(Protocol protocol)
    {
        DanceGroupRedEnvelopListNtf ntf = protocol.GetBody() as DanceGroupRedEnvelopListNtf;
        if (ntf == null)
            return;
        GuildFortuneEnvelopeData envelopeData = Data.EnvelopeData;
        // Init loads the envelope list and the advanced, normal and small info, then sets
        // IsInitMbAndCount. Set and Del pass the list to the matching method. Any other opType
        // changes nothing, but the event below still fires with that opType.
        switch (ntf.opType)
        {
            case EnvelopeOpType.Init:
                envelopeData.Init(ntf.envelopeList);
                envelopeData.InitAdvanced(ntf.advancedInfo);
                envelopeData.InitNormal(ntf.normalInfo);
                envelopeData.InitSmall(ntf.smallInfo);
                envelopeData.IsInitMbAndCount = true;
                break;
            case EnvelopeOpType.Set:
                envelopeData.SetEnvelope(ntf.envelopeList);
                break;
            case EnvelopeOpType.Del:
                envelopeData.DeleteEnvelope(ntf.envelopeList);
                break;
        }
        EventManager.BroadcastL2UEvent<EnvelopeOpType>("L2U_DanceGroup_DanceGroupRedEnvelopListNtf", ntf.opType, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleOpenRedEnvelopeRsp(Protocol protocol)
    {
        DanceGroupOpenRedEnvelopeRsp rsp = protocol.GetBody() as DanceGroupOpenRedEnvelopeRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            if (rsp.envelopeInfo != null)
            {
                // The single opened envelope is wrapped in a one-element list so that it goes
                // through the same SetEnvelope path as the list notifications.
                Data.EnvelopeData.SetEnvelope(new List<RedEnvelopeInfo>() { rsp.envelopeInfo });
            }
            // The event carries the envelope id from the response, even when no envelope info came
            // back.
            EventManager.BroadcastL2UEvent<int>("L2U_DanceGroup_DanceGroupOpenRedEnvelopeRsp", rsp.redEnvelopeId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleCreateRedEnvelopeRsp(Protocol protocol)
    {
        DanceGroupCreateRedEnvelopeRsp rsp = protocol.GetBody() as DanceGroupCreateRedEnvelopeRsp;
        if (rsp != null && CheckError(rsp.errorCode))
        {
            // Nothing is stored. Success only triggers the event.
            EventManager.BroadcastL2UEvent("L2U_DanceGroup_DanceGroupCreateRedEnvelopeRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
