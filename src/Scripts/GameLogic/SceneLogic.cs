/*
 * Handles the client side of scenes, plus song collection replies that share the same module.
 * Incoming messages arrive two ways: through string-keyed logic events and through protocol-id
 * message handlers, both attached in the two registration methods. Each handler casts the protocol
 * body to its expected type. It then reads GlobalDefine.s_CurPlayerLocation to decide whether to
 * forward the data to WaitRoomLogic, to WeddingRoomLogic, or to neither, and usually finishes by
 * broadcasting a UI event or showing a tip. The public request methods build a request object and
 * send it through ClientNet, and many then start NetWaitControl on the reply ids that can answer
 * that request.
 */
using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using UnityEngine;

/// <summary>
/// Singleton logic module reached through Instance; the base LogicModule supplies the attach
/// methods used during registration.
/// </summary>
public class SceneLogic : LogicModule
{
    #region states&const

    /// <summary>
    /// Holds the single instance, created on first read of Instance.
    /// </summary>
    private static SceneLogic s_Instance;

    /// <summary>
    /// Private so that the Instance getter is the only place an instance is constructed.
    /// </summary>
    private SceneLogic()
    {
    }

    /// <summary>
    /// Lock object taken while the instance is constructed.
    /// </summary>
    private static readonly object LockObj = new object();

    public static SceneLogic Instance
    {
        get
        {
            // The first access finds null and builds the instance; every later access returns the
            // stored object without locking.
            if (null == s_Instance)
            {
                lock (LockObj)
                {
                    s_Instance = new SceneLogic();
                }
            }
            return s_Instance;
        }
    }

    #endregion

    /// <summary>
    /// Binds each server-to-logic event name to its handler below; a handler runs only for the
    /// exact name string it is attached under here.
    /// </summary>
    public override void RegisterLogicEvent()
    {
        AttachLogicEventProcesser("N2L_PlayerJoinSceneRsp", OnHandlePlayerJoinSceneRsp);                        //玩家进入场景响应
        AttachLogicEventProcesser("N2L_PlayerJoinSceneNtf", OnHandleJoinSceneNTFRsp);                           //玩家进入场景NTF
        AttachLogicEventProcesser("N2L_PlayerLeaveSceneNtf", OnHandlePlayerLeaveNTF);                           //玩家离开场景NTF

        AttachLogicEventProcesser("N2L_PlayerChangeStatusNtf", OnHandleChangeStatusNTF);                        //玩家更改自身状态ntf
        AttachLogicEventProcesser("N2L_ScenePlayerMoveNtf", OnHandlePlayerMoveNTF);                             //玩家移动ntf
        AttachLogicEventProcesser("N2L_PlayerChangeStateInSceneNtf", OnHandleChangeStateInSceneNtf);            //玩家改变状态ntf

        AttachLogicEventProcesser("N2L_PlayerCreateSceneRsp", OnHandleCreateSceneRsp);                          //创建场景rsp
        AttachLogicEventProcesser("N2L_SceneBriefInfoListRsp", OnHandleSceneBriefInfoListRsp);                  //场景简要信息rsp
        AttachLogicEventProcesser("N2L_RequirePwdNtf", OnHandleRequirePwdNtf);                                  //需要密码NTF
        AttachLogicEventProcesser("N2L_PlayerChangeStatusFailRsp", OnHandlePlayerChangeStatusFailRsp);          //改变状态失败rsp
        AttachLogicEventProcesser("N2L_PlayerChangeSceneBriefInfoFailRsp", OnHandleChangeSceneBriefInfoFailRsp);//改变场景信息失败rsp
        AttachLogicEventProcesser("N2L_PlayerSwitchLineRsp", OnHandlePlayerSwitchLineRsp);                      //换线响应

        AttachLogicEventProcesser("N2L_PlayerStartFailRsp", OnHandlePlayerStartFailRsp);                        //开始失败
        AttachLogicEventProcesser("N2L_PlayerChangeStateInSceneFailRsp", OnHandlePlayerChangeStateInSceneFailRsp);//状态转换失败
        AttachLogicEventProcesser("N2L_PlayerJoinSceneReqFailRsp", OnHandlePlayerJoinSceneReqFailRsp);          //进入场景前检测失败
    }

    /// <summary>
    /// Binds protocol ids, cast to ushort, to handlers; these handlers receive the raw Protocol and
    /// cast its body themselves.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_INVITE_PLAYER_JOINSCENE_REQ_NTF, OnHandleBeInvitedJoinSceneNtf); //收到邀请进入场景
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_AGREE_INVITED_JOINSCENE_FAIL_RSP, OnHandleAgreeInvitedJoinSceneFailRsp); //同意邀请进入场景失败
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP, OnHandleSceneKickPlyayerInsceneFailRSP); //踢人失败响应
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_TRY_JOIN_SCENE_RSP, OnHandlePlayerTryJoinSceneRsp); //快速进入场景响应
        // This notification doubles as the success reply for PlayerChangeSceneBriefInfoReq, which
        // waits on it alongside the matching fail id.
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_NTF, OnHandleChangeSceneInfoRSP);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_PLAYER_ISKICKED_INSCENE_NTF, OnHandleIsKickedInSceneNTF);    //被踢出场景ntf
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_SCENE_ATTR_CHANGE_NTF, OnHandleSceneAttrChangeNTF); //场景属性变化广播
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_MUSIC_GET_COLLECTED_SONG_LIST_RSP, OnHandleGetCollectedSongListRsp); //获取收藏歌曲列表
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_MUSIC_COLLECT_SONG_RSP, OnHandleCollectSongRsp); //收藏歌曲
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_MUSIC_UN_COLLECT_SONG_RSP, OnHandleUnCollectSongRsp); //取消收藏歌曲
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_SCENE_REFUSE_INVITED_JOINSCENE_REQ_RSP, OnHandleRefuseInvitedJoinSceneReqRsp);
    }

    /// <summary>
    /// Scene attribute changes are routed by location: dance scene and dance wait room both go to
    /// WaitRoomLogic, the wedding room goes to WeddingRoomLogic, and any other location drops the
    /// message.
    /// </summary>
    private void OnHandleSceneAttrChangeNTF(Protocol protocol)
    {
        SceneAttrChangeNtf attrChangeNtf = protocol.GetBody() as SceneAttrChangeNtf;

        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE ||
            GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
        {
            WaitRoomLogic.waitRoomlogic.OnHandleSceneAttrChangeNTF(attrChangeNtf);
        }
        else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM)
        {
            WeddingRoomLogic.Instance.OnHandleSceneAttrChangeNTF(attrChangeNtf);
        }
    }

    /// <summary>
    /// Replaces the whole local collected-song list with the server's list, then raises the same
    /// refresh event that the collect and uncollect replies use, so one UI listener covers all
    /// three.
    /// </summary>
    private void OnHandleGetCollectedSongListRsp(Protocol protocol)
    {
        GetCollectedSongListRsp rsp = protocol.GetBody() as GetCollectedSongListRsp;
        MusicData.RefreshMusicCollectInfo(rsp.listSong);
        EventManager.BroadcastL2UEvent("L2U_Music_RefreshCollectedSongList");
    }

    private void OnHandleCollectSongRsp(Protocol protocol)
    {
        CollectSongRsp rsp = protocol.GetBody() as CollectSongRsp;
        // On success the local set is patched from the song id echoed back in rsp.req instead of
        // refetching the list; any other error is shown by its enum name as a tip key.
        if (rsp.error == ErrorID.Success)
        {
            MusicData.AddMusicCollectInfo(rsp.req.songId);
            EventManager.BroadcastL2UEvent("L2U_Music_RefreshCollectedSongList");
        }
        else
        {
            //错误弹窗
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty, null));
        }
    }

    /// <summary>
    /// Mirror of the collect reply: success removes the echoed song id and refreshes; failure shows
    /// the error tip.
    /// </summary>
    private void OnHandleUnCollectSongRsp(Protocol protocol)
    {
        UnCollectSongRsp rsp = protocol.GetBody() as UnCollectSongRsp;
        if (rsp.error == ErrorID.Success)
        {
            MusicData.RemoveMusicCollectInfo(rsp.req.songId);
            EventManager.BroadcastL2UEvent("L2U_Music_RefreshCollectedSongList");
        }
        else
        {
            //错误弹窗
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty, null));
        }
    }

    /// <summary>
    /// Shows the refused-invitation tip everywhere except the dance scene, where no popup appears.
    /// </summary>
    private void OnHandleRefuseInvitedJoinSceneReqRsp(Protocol protocol)
    {
        if (GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCESCENE)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent("RefuseJoinScene"), string.Empty, null));
        }
    }

    /// <summary>
    /// A tip bubble is pushed only when the reply carries a real error; a Success code produces
    /// nothing.
    /// </summary>
    private void OnHandleSceneKickPlyayerInsceneFailRSP(Protocol protocol)
    {
        PlayerKickPlayerInSceneFailRsp rsp = protocol.GetBody() as PlayerKickPlayerInSceneFailRsp;
        if (rsp.errorCode != ErrorID.Success)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errorCode.ToString()), false);
        }
    }

    /// <summary>
    /// The join reply is handed to both wedding and wait-room logic with no location check, and
    /// then every pending invitation popup is hidden, since the player has now joined a scene.
    /// </summary>
    private void OnHandlePlayerJoinSceneRsp(Protocol protocol)
    {
        PlayerJoinSceneRsp rsp = protocol.GetBody() as PlayerJoinSceneRsp;
        if (rsp != null)
        {
            WeddingRoomLogic.Instance.OnHandlePlayerJoinSceneRsp(rsp);
            WaitRoomLogic.waitRoomlogic.OnHandleJoinSceneRsp(rsp);
            CommonUI.Instance.BeInvitedSceneView.HideAll();
        }
    }

    /// <summary>
    /// Wedding logic always receives the join notice, while wait-room logic gets it only in the
    /// dance scene or dance wait room. The UI broadcast uses DONT_REQUIRE_LISTENER, so it is fine
    /// if no screen is listening.
    /// </summary>
    private void OnHandleJoinSceneNTFRsp(Protocol protocol)
    {
        PlayerJoinSceneNtf rsp = protocol.GetBody() as PlayerJoinSceneNtf;
        if (rsp != null)
        {
            WeddingRoomLogic.Instance.OnHandleJoinSceneNTFRsp(rsp.sceneId, rsp.playerInfo);

            if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM || GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
            {
                WaitRoomLogic.waitRoomlogic.OnHandleJoinSceneNTFRsp(rsp.playerInfo);
            }

            Messenger<ScenePlayerDetailInfo>.Broadcast("L2U_Scene_PlayerJoinSceneNtf", rsp.playerInfo,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The leave type chooses one of three paths. GBReady enters the guild battle scene.
    /// ChangeScene is skipped here because line switching has its own flow. Every other type gets
    /// the full room handling. The UI leave broadcast at the end runs for all three.
    /// </summary>
    private void OnHandlePlayerLeaveNTF(Protocol protocol)
    {
        PlayerLeaveSceneNtf rsp = protocol.GetBody() as PlayerLeaveSceneNtf;
        if (rsp != null)
        {
            if (rsp.leaveSceneType == (int) ESceneLeaveType.GBReady)
            {
                GuildBattleLogic.Instance.EnterGBScene(null);
            }
            // 换线走切换线路流程
            else if (rsp.leaveSceneType != (int) ESceneLeaveType.ChangeScene)
            {
                WeddingRoomLogic.Instance.OnHandlePlayerLeaveNTF(rsp.sceneId, rsp.leavePlayerId);

                // Buffs are turned back on only when the player who left is the main player and
                // the cloth special effects setting is enabled.
                if (PlayerSettingsLogic.Instance.GetPlayerSettingsData()
                        .GetPlayerSettingsByType(EPlayerSettingType.ClothSpecialEffects)
                    && rsp.leavePlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    GamePlayer.MainPlayer.EnableBuffs();
                }

                // These location branches are evaluated at the moment the notice arrives; a
                // location already changed to WORLD by PlayerLeaveSceneReq matches neither branch.
                if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
                {
                    EventManager.BroadcastU2UEvent("U2U_DanceScene_PlayerLeave", rsp.leavePlayerId,
                        MessengerMode.DONT_REQUIRE_LISTENER);
                    // A kicked main player who holds Dancer status goes through the kicked path;
                    // everyone else, including a kicked non-dancer, takes the ordinary leave path.
                    // For example, KickRole with the main player's role id as a Dancer leads to
                    // OnHandlePlayerIsKickedInSceneNtf.
                    if(rsp.leaveSceneType == (int)ESceneLeaveType.KickRole 
                        && GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE 
                        && rsp.leavePlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId
                        && WaitRoomLogic.waitRoomlogic.MyInfo.IsStatus(EDanceScenePlayerStatus.Dancer))
                    {
                        WaitRoomLogic.waitRoomlogic.OnHandlePlayerIsKickedInSceneNtf(rsp.leavePlayerId);
                    }
                    else
                    {
                        WaitRoomLogic.waitRoomlogic.OnHandleLeaveScene(rsp.leavePlayerId);
                    }
                }
                else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
                {
                    WaitRoomLogic.waitRoomlogic.OnHandleLeaveScene(rsp.leavePlayerId);
                }
            }

            Messenger<ulong>.Broadcast("L2U_Scene_PlayerLeaveSceneNtf", rsp.leavePlayerId
                , MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Acts only when the kicked id equals the main player's role id, and shows the popup only in
    /// the wedding scene or the dance wait room; kicks of other players are ignored here.
    /// </summary>
    private void OnHandleIsKickedInSceneNTF(Protocol protocol)
    {
        PlayerIsKickedInSceneNtf rsp = protocol.GetBody() as PlayerIsKickedInSceneNtf;
        if (rsp.kickedPlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGSCENE ||
                GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(
                    SystemTips.GetTipsContent("HasBeenOutOfRoom"), string.Empty, null));
            }
        }
    }

    /// <summary>
    /// preStatus stays 0 unless wedding or wait-room logic returns the player's earlier status, and
    /// the UI broadcast carries both the player id and that earlier status.
    /// </summary>
    private void OnHandleChangeStatusNTF(Protocol protocol)
    {
        PlayerChangeStatusNtf rsp = protocol.GetBody() as PlayerChangeStatusNtf;
        if (rsp != null)
        {
            int preStatus = 0;
            if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM)
            {
                preStatus = WeddingRoomLogic.Instance.OnHandleChangeStatusNTF(rsp);
            }
            else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE ||
                     GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
            {
                preStatus = WaitRoomLogic.waitRoomlogic.OnHandleChangePlayerStatusNtf(rsp);
            }

            Messenger<ulong, int>.Broadcast("L2U_Scene_PlayerChangeStatusNtf", rsp.playerId, preStatus,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Applies a scene name or password change that was confirmed by the server to whichever room
    /// the player is in, then sends the new name and password to the UI in every case.
    /// </summary>
    private void OnHandleChangeSceneInfoRSP(Protocol protocol)
    {
        PlayerChangeSceneBriefInfoNtf rsp = protocol.GetBody() as PlayerChangeSceneBriefInfoNtf;
        if (rsp != null)
        {
            if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
            {
                // The bubble appears only when the name really differs from the stored one, so a
                // change to the password alone stays silent.
                if (WaitRoomLogic.waitRoomlogic.BriefInfo.sceneName != rsp.req.sceneName)
                {
                    CommonUI.Instance.BubbleTips.Push(
                        SystemTips.GetTipsContent("SceneNameChanged", new string[1] {rsp.req.sceneName}));
                }

                WaitRoomLogic.waitRoomlogic.BriefInfo.sceneName = rsp.req.sceneName;
                WaitRoomLogic.waitRoomlogic.PassWord = rsp.req.newPwd;

                // hasPassword follows the new password's emptiness: null or "" gives false, and
                // "1234" gives true.
                if (string.IsNullOrEmpty(rsp.req.newPwd))
                {
                    WaitRoomLogic.waitRoomlogic.BriefInfo.hasPassword = false;
                }
                else
                {
                    WaitRoomLogic.waitRoomlogic.BriefInfo.hasPassword = true;
                }
            }
            else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM)
            {
                if (WeddingRoomLogic.Instance.m_WeddingRoomName != rsp.req.sceneName)
                {
                    CommonUI.Instance.BubbleTips.Push(
                        SystemTips.GetTipsContent("SceneNameChanged", new string[1] {rsp.req.sceneName}));
                }

                // The wedding room stores the password and derives its flag the same way as the
                // wait room; its stored name is compared above but not reassigned here.
                WeddingRoomLogic.Instance.m_WeddingRoomPassword = rsp.req.newPwd;
                WeddingRoomLogic.Instance.m_HasPassword = !string.IsNullOrEmpty(rsp.req.newPwd);
            }

            Messenger<string, string>.Broadcast("L2U_Scene_PlayerChangeBriefInfoNtf", rsp.req.sceneName, rsp.req.newPwd,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }


    /// <summary>
    /// Move notices are forwarded only to wedding room logic, with the move request and the id of
    /// the player who moved.
    /// </summary>
    private void OnHandlePlayerMoveNTF(Protocol protocol)
    {
        ScenePlayerMoveNtf rsp = protocol.GetBody() as ScenePlayerMoveNtf;
        if (rsp != null)
        {
            WeddingRoomLogic.Instance.OnHandlePlayerMoveNTF(rsp.req, rsp.movePlayerId);
        }
    }

    /// <summary>
    /// The state change goes to wait-room logic only in dance locations; the UI hears about it by
    /// player id in every location.
    /// </summary>
    private void OnHandleChangeStateInSceneNtf(Protocol protocol)
    {
        PlayerChangeStateInSceneNtf rsp = protocol.GetBody() as PlayerChangeStateInSceneNtf;
        if (rsp != null)
        {
            if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE ||
                GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
            {
                WaitRoomLogic.waitRoomlogic.OnHandleChangePlayerStateNtf(rsp);
            }

            Messenger<ulong>.Broadcast("L2U_Scene_PlayerChangeStateInSceneNtf", rsp.playerId,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Only the error code reaches the UI; PlayerCreateSceneRsp is what answers the wait started in
    /// PlayerCreateSceneReq.
    /// </summary>
    private void OnHandleCreateSceneRsp(Protocol protocol)
    {
        PlayerCreateSceneRsp rsp = protocol.GetBody() as PlayerCreateSceneRsp;
        if (rsp != null)
        {
            Messenger<ErrorID>.Broadcast("L2U_Scene_PlayerCreateRsp", rsp.errorCode,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Passes the whole list reply to the UI unchanged; page and filters were set by
    /// SceneBriefInfoListReq.
    /// </summary>
    private void OnHandleSceneBriefInfoListRsp(Protocol protocol)
    {
        SceneBriefInfoListRsp rsp = protocol.GetBody() as SceneBriefInfoListRsp;
        if (rsp != null)
        {
            Messenger<SceneBriefInfoListRsp>.Broadcast("L2U_Scene_BriefInfoListRsp", rsp,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The UI always gets the error code, success included; the popup below is extra and appears
    /// only for failures.
    /// </summary>
    private void OnHandlePlayerTryJoinSceneRsp(Protocol protocol)
    {
        PlayerTryJoinSceneRsp rsp = protocol.GetBody() as PlayerTryJoinSceneRsp;
        if (rsp != null)
        {
            Messenger<ErrorID>.Broadcast("L2U_Scene_PlayerTryJoinSceneRsp", rsp.error,
                MessengerMode.DONT_REQUIRE_LISTENER);

            // 相亲大厅的界面已经关闭并且在进入场景，此时收到的服务器的返回无弹窗显示
            if (GlobalDefine.s_CurPlayerLocation != EPlayerLocation.WEDDINGHALL && rsp.error != ErrorID.Success)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(
                    new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty, null));
            }
        }
    }

    /// <summary>
    /// Tells the UI which scene id needs a password so it can prompt; this notice is one of the
    /// replies PlayerTryJoinSceneReq waits on.
    /// </summary>
    private void OnHandleRequirePwdNtf(Protocol protocol)
    {
        RequirePwdNtf rsp = protocol.GetBody() as RequirePwdNtf;
        if (rsp != null)
        {
            Messenger<int>.Broadcast("L2U_Scene_RequirePwdNtf", rsp.sceneId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Errors are matched by enum name. StateIsNotValid is logged and ends the handler.
    /// SceneIsNotValid logs its tip text. Any other failure is broadcast to the UI with the full
    /// reply.
    /// </summary>
    private void OnHandlePlayerChangeStatusFailRsp(Protocol protocol)
    {
        PlayerChangeStatusFailRsp rsp = protocol.GetBody() as PlayerChangeStatusFailRsp;
        if (rsp != null && rsp.error != ErrorID.Success)
        {
            if (rsp.error.ToString() == "StateIsNotValid")
            {
                Debug.LogError("StateIsNotValid=状态不合法，不能转换");
                return;
            }

            if (rsp.error.ToString() == "SceneIsNotValid")
            {
                Debug.LogError(SystemTips.GetTipsContent(rsp.error.ToString()));
            }
            else
            {
                Messenger<PlayerChangeStatusFailRsp>.Broadcast("L2U_Scene_PlayerChangeStatusFailRsp", rsp,
                    MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    private void OnHandleChangeSceneBriefInfoFailRsp(Protocol protocol)
    {
        PlayerChangeSceneBriefInfoFailRsp rsp = protocol.GetBody() as PlayerChangeSceneBriefInfoFailRsp;
        if (rsp != null)
        {
            Messenger<ErrorID>.Broadcast("L2U_Scene_PlayerChangeBriefInfoFailRsp", rsp.error,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// A failed switch shows the error tip; a successful one pushes a bubble built with the
    /// requested line id formatted into it.
    /// </summary>
    private void OnHandlePlayerSwitchLineRsp(Protocol protocol)
    {
        PlayerSwitchLineRsp rsp = protocol.GetBody() as PlayerSwitchLineRsp;
        if (rsp != null)
        {
            if (rsp.error != ErrorID.Success)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(
                    new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty, null));
            }
            else
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(SystemTips.GetTipsContent("Line_Changed", new string[]
                {
                    rsp.req.lineId.ToString()
                })));
            }
        }
    }

    /// <summary>
    /// NotAllReady is split by the current dancer count. At least one dancer shows the
    /// not-all-ready tip, while zero dancers shows the no-dancer tip. Other errors show the tip
    /// named by the error.
    /// </summary>
    private void OnHandlePlayerStartFailRsp(Protocol protocol)
    {
        PlayerStartFailRsp rsp = protocol.GetBody() as PlayerStartFailRsp;
        if (rsp != null && rsp.error != ErrorID.Success)
        {
            if (rsp.error == ErrorID.NotAllReady)
            {
                // Reads the dancer list from wait-room logic at the time the reply arrives, not
                // from the reply itself.
                List<WaitRoomPlayerInfo> dancerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
                if (dancerList.Count > 0)
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(
                        new TipsBoxContent(SystemTips.GetTipsContent("NotAllReady"), string.Empty, null));
                }
                else
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(
                        new TipsBoxContent(SystemTips.GetTipsContent("NotHaveDancer"), string.Empty, null));
                }
                
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(
                    new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty, null));
            }
        }
    }

    /// <summary>
    /// Same error filtering as the status-change failure, except that remaining errors open a tip
    /// box instead of going to the UI.
    /// </summary>
    private void OnHandlePlayerChangeStateInSceneFailRsp(Protocol protocol)
    {
        PlayerChangeStateInSceneFailRsp rsp = protocol.GetBody() as PlayerChangeStateInSceneFailRsp;
        if (rsp != null && rsp.error != ErrorID.Success)
        {
            if (rsp.error.ToString() == "StateIsNotValid")
            {
                Debug.LogError("StateIsNotValid=状态不合法，不能转换");
                return;
            }

            if (rsp.error.ToString() == "SceneIsNotValid")
            {
                Debug.LogError(SystemTips.GetTipsContent(rsp.error.ToString()));
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(
                    new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty, null));
            }
        }
    }

    /// <summary>
    /// Passes the whole pre-join check failure to the UI so the screen can read its fields.
    /// </summary>
    private void OnHandlePlayerJoinSceneReqFailRsp(Protocol protocol)
    {
        PlayerJoinSceneReqFailRsp rsp = protocol.GetBody() as PlayerJoinSceneReqFailRsp;
        if (rsp != null)
        {
            Messenger<PlayerJoinSceneReqFailRsp>.Broadcast("L2U_Scene_JoinSceneFailRsp", rsp,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Queues an invitation popup. The countdown length comes from server scene settings, not from
    /// the message, and the scene type is cast from its int field to ESceneTypeDef.
    /// </summary>
    private void OnHandleBeInvitedJoinSceneNtf(Protocol protocol)
    {
        var response = protocol.GetBody() as PlayerInvitePlayerJoinSceneReqNtf;
        if (response == null) return;

        CommonUI.Instance.BeInvitedSceneView.Push(new BeInvitedViewModel
        {
            InvitorInfo = response.inviterInfo,
            SceneId = response.targetSceneId,
            SceneName = response.targetSceneName,
            SceneNo = response.targetSceneIndex,
            SecondsLeft = ServerSetting.SceneSetting.inviteCountDownSeconds,
            SceneType = (ESceneTypeDef)response.targetSceneType,
            DanceMode = response.targetSceneMode
        });
    }

    /// <summary>
    /// On failure, shows the error tip and also tells the UI which inviter's invitation failed, so
    /// that entry can be updated.
    /// </summary>
    private void OnHandleAgreeInvitedJoinSceneFailRsp(Protocol protocol)
    {
        var response = protocol.GetBody() as PlayerAgreeInvitedJoinSceneFailRsp;
        if (response == null) return;

        if (response.errorCode != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(response.errorCode.ToString()), string.Empty, null));

            EventManager.BroadcastL2UEvent("L2U_Scene_PlayerAgreeInvitedJoinSceneFailRsp", response.inviterPlayerId,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }


    /// <summary>
    /// Sends the scene type as an int together with the name and password, then blocks on the
    /// create reply id.
    /// </summary>
    public void PlayerCreateSceneReq(ESceneTypeDef sceneType, string sceneName, string password, int abstractType = 0)
    {
        PlayerCreateSceneReq req = new PlayerCreateSceneReq();
        req.sceneType = (int) sceneType;
        req.sceneName = sceneName;
        req.password = password;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_SCENE_CREATESCENE_RSP);
    }


    /// <summary>
    /// Joins a specific scene by id; unlike the lobby and try-join requests, no wait is started
    /// here.
    /// </summary>
    public void PlayerJoinSceneReq(int sceneId, string password, int playerStatus = 0)
    {
        PlayerJoinSceneReq req = new PlayerJoinSceneReq();
        req.sceneId = sceneId;
        req.password = password;
        req.os = PCommonLogic.CurDeviceOS;
        req.status = playerStatus;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// Joins by scene type only, leaving sceneId unset. When bNeedWait is true, either the join
    /// reply or the pre-join failure reply can end the wait.
    /// </summary>
    public void JoinLobbyReq(ESceneTypeDef sceneType, bool bNeedWait = false)
    {
        PlayerJoinSceneReq req = new PlayerJoinSceneReq();
        req.sceneType = (int) sceneType;
        req.os = PCommonLogic.CurDeviceOS;
        ClientNet.SendMessage(req);
        if (bNeedWait)
        {
            NetWaitControl.StartWaiting(new ProtoID[] {ProtoID.CMD_SCENE_PLAYER_JOIN_SCENE_RSP, ProtoID.CMD_SCENE_JOINSCENE_REQ_FAIL_RSP}, false);
        }
    }


    /// <summary>
    /// Any of four replies can end this wait: the try-join reply, a direct join, a password demand,
    /// or a pre-join failure.
    /// </summary>
    public void PlayerTryJoinSceneReq(int sceneIndex)
    {
        PlayerTryJoinSceneReq req = new PlayerTryJoinSceneReq();
        req.sceneIndex = sceneIndex;
        req.os = PCommonLogic.CurDeviceOS;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(new ProtoID[] {ProtoID.CMD_SCENE_TRY_JOIN_SCENE_RSP, ProtoID.CMD_SCENE_PLAYER_JOIN_SCENE_RSP,
            ProtoID.CMD_SCENE_REQUIRE_PWD_NTF, ProtoID.CMD_SCENE_JOINSCENE_REQ_FAIL_RSP}, false);
    }

    /// <summary>
    /// Sends only the device OS; the server picks the scene and no wait is started.
    /// </summary>
    public void PlayerQuickJoinSceneReq()
    {
        PlayerQuickJoinSceneReq req = new PlayerQuickJoinSceneReq();
        req.os = PCommonLogic.CurDeviceOS;
        ClientNet.SendMessage(req);
    }


    /// <summary>
    /// A null condition list sends the page with no filters; the conditions are appended to the
    /// request's existing listConds.
    /// </summary>
    public void SceneBriefInfoListReq(int curPage, List<SceneListFilterCond> conditionlist)
    {
        SceneBriefInfoListReq briefReq = new SceneBriefInfoListReq();
        briefReq.page = curPage;
        if (conditionlist != null)
        {
            briefReq.listConds.AddRange(conditionlist);
        }

        ClientNet.SendMessage(briefReq);
    }

    /// <summary>
    /// Leaving the lobby sets the location to WORLD right away, without waiting for a reply.
    /// Otherwise the client waits for the leave notice, which OnHandlePlayerLeaveNTF processes.
    /// </summary>
    public void PlayerLeaveSceneReq(bool leaveLobby)
    {
        PlayerLeaveSceneReq req = new PlayerLeaveSceneReq();
        ClientNet.SendMessage(req);
        if (leaveLobby)
        {
            GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WORLD;
        }
        else
        {
            NetWaitControl.StartWaiting(ProtoID.CMD_SCENE_PLAYER_LEAVESCENE_NTF);
        }
    }

    /// <summary>
    /// Either the change notice or the change failure reply ends the wait, matching the two
    /// handlers above.
    /// </summary>
    public void PlayerChangeSceneBriefInfoReq(string sceneName, string newPwd)
    {
        PlayerChangeSceneBriefInfoReq req = new PlayerChangeSceneBriefInfoReq();
        req.newPwd = newPwd;
        req.sceneName = sceneName;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(new ProtoID[] {ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_NTF,
            ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_FAIL_RSP}, false);
    }


    /// <summary>
    /// needWait defaults to true, which makes the client wait for either the status change notice
    /// or its failure reply.
    /// </summary>
    public void PlayerChangeStatusReq(ulong roleId, int playerStatus, bool needWait = true)
    {
        PlayerChangeStatusReq req = new PlayerChangeStatusReq();
        req.targetPlayerId = roleId;
        req.status = playerStatus;
        ClientNet.SendMessage(req);
        if (needWait)
        {
            NetWaitControl.StartWaiting(new ProtoID[] {ProtoID.CMD_SCENE_PLAYER_CHANGE_STATUS_FAIL_RSP,
                ProtoID.CMD_SCENE_CHANGE_STATUS_NTF}, false);
        }
    }

    /// <summary>
    /// Sends the state as an int with no wait; the outcome arrives later as a state change notice
    /// or a state change failure reply.
    /// </summary>
    public void PlayerChangeStateInSceneReq(EDanceScenePlayerState playerState)
    {
        PlayerChangeStateInSceneReq req = new PlayerChangeStateInSceneReq();
        req.state = (int) playerState;
        ClientNet.SendMessage(req);
    }
}
