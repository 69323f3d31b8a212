/*
 * Holds the client-side model of a dance wait room and runs the scene changes between the lobby,
 * the wait room and the dance stage. A single lazily created instance registers protocol handlers,
 * and public entry points take decoded messages for join, leave, attribute, status and state
 * changes. InitializeWaitRoom clears all state and builds four dancer position slots in
 * danceTeamDic and one id list per TeamId in m_TeamDic. It then files each player into the judge,
 * audience or dancer collections by status, and later notifications move players between them
 * while keeping the brief info's per-position state in step. Scene changes run as coroutines on
 * GameMain.maingame, and m_IsCreatingRoom makes LoadScene and EnterLobby wait until
 * EnterWaitingRoom has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StaticData;
using Protocols;
using Protocols.Error;

public class WaitRoomLogic : LogicModule
{
    /// <summary>
    /// Backing field for the single instance; in this class it is only assigned inside the
    /// waitRoomlogic getter and is never reset.
    /// </summary>
    private static WaitRoomLogic s_WaitRoom;
    /// <summary>
    /// Creates the instance on the first read, and every later read returns that same object, so
    /// all handlers and coroutines share one set of room collections.
    /// </summary>
    public static WaitRoomLogic waitRoomlogic
    {
        get
        {
            if (s_WaitRoom == null)
            {
                s_WaitRoom = new WaitRoomLogic();
            }

            return s_WaitRoom;
        }
    }

    /// <summary>
    /// Dancer slots keyed by dance position, 0 to DancerMaxCount - 1; each WaitRoomTeamInfo holds
    /// the dancers filed at that position. The slots exist only after InitializeWaitRoom has run.
    /// </summary>
    private Dictionary<int, WaitRoomTeamInfo> danceTeamDic = new Dictionary<int, WaitRoomTeamInfo>();
    /// <summary>
    /// Judges keyed by player id. AddPlayer, ChangePlayerStatus and RemovePlayer keep a player in
    /// only one of the judge, audience and dancer collections by removing the player from all of
    /// them before filing again.
    /// </summary>
    private Dictionary<ulong, WaitRoomPlayerInfo> judgePlayerDic = new Dictionary<ulong, WaitRoomPlayerInfo>();
    /// <summary>
    /// Audience keyed by player id. Unlike dancers and judges, these entries are never touched by
    /// title refresh, effect clearing or collider removal.
    /// </summary>
    private Dictionary<ulong, WaitRoomPlayerInfo> audiancePlayerDic = new Dictionary<ulong, WaitRoomPlayerInfo>();
    /// <summary>
    /// Team membership as sent by the server: one id list per TeamId except Count. A TeamStateNtf
    /// replaces a whole list, and GetTeamIdById falls back to TeamId.None for ids that are in no
    /// list.
    /// </summary>
    private Dictionary<TeamId, List<ulong>> m_TeamDic = new Dictionary<TeamId, List<ulong>>();
    /// <summary>
    /// Per-role coroutines registered through AddCoroutine. RemovePlayer and ClearLogicData stop
    /// them, and RebulidPlayer waits until this map is empty.
    /// </summary>
    private Dictionary<ulong, Coroutine> m_DicCoroutine = new Dictionary<ulong, Coroutine>();
    /// <summary>
    /// Own ranks as mode, then song id, then rank. OnHandleMySongScoreRankListRsp replaces the
    /// whole map, and GetSelfRank reads from it.
    /// </summary>
    private Dictionary<EDanceMode, Dictionary<int, int>> m_DictRankList = new Dictionary<EDanceMode, Dictionary<int, int>>();

    /// <summary>
    /// Entry of the local player, set by InitializeWaitRoom when a listed id matches the main
    /// player's role id. It is null again after ClearLogicData, so the handlers that read MyInfo
    /// expect a wait room to be initialized.
    /// </summary>
    private WaitRoomPlayerInfo m_MyInfo;
    /// <summary>
    /// Set to true when this client is kicked and set back to false by EnterLobby(). While it is
    /// true, a lobby join response does not start the EnterLobby coroutine from
    /// OnHandleJoinSceneRsp.
    /// </summary>
    private bool m_IsStandalone;
    private DanceSceneBriefInfoNtf m_WaitRoomBriefInfo;
    /// <summary>
    /// Tokens of rebuilds now running. RebulidPlayer adds its token and removes it when done, and
    /// every other rebuild waits until the list is empty, so rebuilds run one at a time.
    /// </summary>
    private List<int> m_coroutineList = new List<int>();
    /// <summary>
    /// Counter used to make each rebuild token distinct. ClearLogicData resets it to 0 together
    /// with the token list.
    /// </summary>
    private int m_coroutnieSign;
    public WaitRoomPlayerInfo MyInfo
    {
        get { return m_MyInfo; }
    }
    public bool IsStandalone
    {
        get { return m_IsStandalone; }
    }
    /// <summary>
    /// True unless Team1 or Team2 holds at least one id. It is also true when neither key exists,
    /// as after ClearLogicData empties m_TeamDic. LoadScene uses this value to choose between team
    /// entry and player entry on the stage.
    /// </summary>
    public bool IsFreedom
    {
        get
        {
            if (m_TeamDic != null)
            {
                if ((m_TeamDic.ContainsKey(TeamId.Team1) && m_TeamDic[TeamId.Team1].Count != 0) || (m_TeamDic.ContainsKey(TeamId.Team2) && m_TeamDic[TeamId.Team2].Count != 0))
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// True when nobody waits in the None list and both teams have the same size. For example None
    /// 0, Team1 2, Team2 2 gives true, while Team1 2 and Team2 1 gives false; all lists empty also
    /// gives true. The keys are indexed directly, so m_TeamDic must already be filled by
    /// InitializeWaitRoom.
    /// </summary>
    public bool IsTeamReady
    {
        get
        {
            if (m_TeamDic[TeamId.None].Count == 0 && m_TeamDic[TeamId.Team1].Count == m_TeamDic[TeamId.Team2].Count)
            {
                return true;
            }
            return false;
        }
    }
    public string PassWord { get; set; }
    public int MusicID { get; set; }
    /// <summary>
    /// Number of dancer position slots. InitializeWaitRoom sets it to 4 before it creates
    /// danceTeamDic entries 0 to 3.
    /// </summary>
    public int DancerMaxCount { get; set; }
    public DanceSceneBriefInfoNtf BriefInfo { get { return m_WaitRoomBriefInfo; } }
    public Dictionary<TeamId, List<ulong>> TeamDic { get { return m_TeamDic; } }
    /// <summary>
    /// Set to true at the start of EnterWaitingRoom and back to false at its end. LoadScene and
    /// EnterLobby poll this flag, so they never tear the scene down while the wait room is still
    /// being built.
    /// </summary>
    public bool m_IsCreatingRoom = false;
    /// <summary>
    /// Binds protocol ids to handlers for messages that arrive as raw Protocol objects. Join,
    /// leave, attribute, status and state changes are not registered here; their public handlers
    /// take bodies that are already decoded.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_PREPARE_START_NTF, OnHandlePrepareStartNtf);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESTAGE_START_STAGE_NTF, OnHandleStartStageNtf);

        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_CHANGE_MUSIC_NTF, OnHandleChangeMusic);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SCENE_GET_INVITEE_LIST_RSP, OnHandleGetInviteeListOfRandomRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_FRIEND_GET_INVITEE_LIST_RSP, OnHandleGetInviteeListOfFriendsRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCEGROUP_GET_INVITEE_LIST_OF_DGMEMBERS_RSP, OnHandleGetInviteeListOfDGRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SCENE_PLAYER_QUICK_JOIN_SCENE_FAIL_RSP, OnHandelQuickJoinSceneFailRsp);

        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_OPEN_DANCE_POSITION_RSP, OnHandleOpenDancePositionRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_CLOSE_DANCE_POSITION_RSP, OnHandleCloseDancePositionRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_OPEN_DANCE_POSITION_NTF, OnHandleOpenDancePositionNtf);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_CLOSE_DANCE_POSITION_NTF, OnHandleCloseDancePositionNtf);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_GET_MY_SONGSCORE_RANK_LIST_RSP, OnHandleMySongScoreRankListRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_HASTEN_TO_READY_NTF, OnHandleDanceRoomHasten);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_GET_SONGSCORE_RANK_LIST_RSP, OnHandleGetSongListRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_REPORT_ROUND_INFO_FAIL_RSP, OnHandleReportRoundInfoFailRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_TeamOperationRsp, OnHandleTeamOperationRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_TeamStateNtf, OnHandleTeamStateNtf);

        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_DANCESCENE_CHANGE_POSITION_NTF, OnHandleChangePositionNtf);
    }
    /// <summary>
    /// 根据玩家刷新头顶状态
    /// </summary>
    /// <param name="playerId"></param>
    public void RefreshPlayerTitleByPlayerId(ulong playerId)
    {
        // Does nothing when the id is unknown or the player has no title object. Otherwise the
        // title shows the team that GetTeamIdById finds in the current m_TeamDic.
        WaitRoomPlayerInfo playerInfo = this.GetPlayerById(playerId);
        if (playerInfo!=null&&playerInfo.PlayerBody.RoleTitle!=null)
        {
            playerInfo.PlayerBody.RoleTitle.SetTeamStatusTitle(GetTeamIdById(playerId));
        }
    }
    private void RefreshPlayerTitleByTeam()
    {
        // Refreshes the titles of dancers in every slot and then of judges. Audience titles are
        // left unchanged.
        foreach (WaitRoomTeamInfo team in this.danceTeamDic.Values)
        {
            List<WaitRoomPlayerInfo> players = team.GetWholePlayers();
            for (int i = 0; i < players.Count; i++)
            {
                PlayerTitle title = players[i].PlayerBody.RoleTitle;
                if (title!=null)
                {
                    title.SetTeamStatusTitle(GetTeamIdById(players[i].PlayerInfo.playerId));
                }
            }
        }
        foreach (KeyValuePair<ulong, WaitRoomPlayerInfo> kvp in judgePlayerDic)
        {
            PlayerTitle title = kvp.Value.PlayerBody.RoleTitle; 
            if (title != null)
            {
                title.SetTeamStatusTitle(GetTeamIdById(kvp.Key));
            }
        }
    }
    private void OnHandleChangePositionNtf(Protocol netMsg)
    {
        ChangeDancePositionNtf msg = netMsg.GetBody() as ChangeDancePositionNtf;
        if (msg!=null)
        {
            // Only dancers react to this notice. The position field is written before
            // PlayerInWaitRoomMatchPosition runs, so the scene moves the model to the new spot,
            // and then the UI is told to redraw the positions.
            WaitRoomPlayerInfo playerInfo = GetPlayerById(msg.roleId);

            if (playerInfo != null && playerInfo.IsStatus(EDanceScenePlayerStatus.Dancer))
            {
                playerInfo.PlayerInfo.position = msg.newPos;
                MSceneBehaviour.Current.PlayerInWaitRoomMatchPosition(playerInfo);
                EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
                EventManager.BroadcastL2UEvent("L2U_WaitingRoom_ChangeDancePositionNtf", msg);   
            } 
        }

    }
    private void OnHandleTeamOperationRsp(Protocol netMsg)
    {
        TeamOperationRsp msg = netMsg.GetBody() as TeamOperationRsp;
        // A non-zero error code is shown as a bubble tip, with the tip text looked up by the error
        // enum's name; success shows nothing.
        if (msg != null && (int)msg.errCode != 0)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(msg.errCode.ToString()));
        }
    }
    private void OnHandleTeamStateNtf(Protocol netMsg)
    {
        TeamStateNtf msg = netMsg.GetBody() as TeamStateNtf;
        // The server's list replaces the stored list for that team. Team ids that were not created
        // in InitializeWaitRoom are ignored, but titles and team UI are refreshed either way.
        if (msg != null && m_TeamDic.ContainsKey(msg.teamId))
        {
            m_TeamDic[msg.teamId] = msg.roleIds;
        }
        this.RefreshPlayerTitleByTeam();
        EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
        EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshTeamBtnStatus");
    }
    private void OnHandleReportRoundInfoFailRsp(Protocol netMsg)
    {
        // Reads song, difficulty and mode from the stored brief info for the error log, so
        // m_WaitRoomBriefInfo must be set when this response arrives.
        DanceSceneMutableInfo danceSceneMutableInfo = waitRoomlogic.m_WaitRoomBriefInfo.info;
        Debug.LogError(string.Format("SongName：{0},Difficulty：{1},Mode:{2}, server and client score error！！！！！", MusicData.GetMusicNameByID(danceSceneMutableInfo.musicId), danceSceneMutableInfo.difficulty.ToString(), danceSceneMutableInfo.mode.ToString()));
    }
    private void OnHandleGetSongListRsp(Protocol netMsg)
    {
        EventManager.BroadcastL2UEvent("L2U_WaitingRoom_GetSongScoreRankListRsp", netMsg.GetBody() as GetSongScoreRankListRsp);
    }
    private void OnHandleMySongScoreRankListRsp(Protocol netMsg)
    {
        // The map from the response replaces the stored one. GetSelfRank then answers from the new
        // data, and the UI is told the list has arrived.
        GetMySongScoreRankListRsp rsp = netMsg.GetBody() as GetMySongScoreRankListRsp;
        if (m_DictRankList != null)
        {
            m_DictRankList.Clear();
        }
        m_DictRankList = rsp.dictRankList;
        EventManager.BroadcastL2UEvent("L2U_WaitingRoom_GetMySongScoreRankListRsp");
    }
    private void OnHandelQuickJoinSceneFailRsp(Protocol netMsg)
    {
        PlayerQuickJoinSceneFailRsp quickJoinSceneFailRsp = netMsg.GetBody() as PlayerQuickJoinSceneFailRsp;
        // Only failures are passed on to the UI; a Success code is dropped.
        if (quickJoinSceneFailRsp.error != ErrorID.Success)
        {
            EventManager.BroadcastL2UEvent("L2U_Scene_PlayerQuickJoinSceneFailRsp", quickJoinSceneFailRsp.error);
        }
    }

    private void OnHandleDanceRoomHasten(Protocol netMsg)
    {
        // Only guests react to the host's hurry-up: a guest who is still equipping or is busy sees
        // an urge tip that fits the state. A host, or a guest in any other state, sees nothing.
        if (MyInfo.PlayerInfo.bHost == false)
        {
            if (MyInfo.PlayerInfo.state == (int)EDanceScenePlayerState.Equip)
            {
                CommonUI.Instance.UrgedTipsBox.Push(EAnnounceType.WaitRoomHasten, SystemTips.GetTipsContent("WaitRoom_Equip"));
            }
            else if (MyInfo.PlayerInfo.state == (int)EDanceScenePlayerState.Busy)
            {
                CommonUI.Instance.UrgedTipsBox.Push(EAnnounceType.WaitRoomHasten, SystemTips.GetTipsContent("WaitRoom_Busy"));
            }
        }
    }
    private void OnHandleChangeMusic(Protocol netMsg)
    {
        // The body is cast twice to PlayerChangeMusicNtf, once for the music info and once for the
        // champion.
        DanceSceneMutableInfo newDanceInfo = (netMsg.GetBody() as Protocols.PlayerChangeMusicNtf).info;
        // Music restarts only when the id really changes and the player is in the wait room or
        // dance scene. For example, with MusicID 5 a notice for song 5 keeps the music playing,
        // while a notice for song 7 sets MusicID to 7 and plays it. MusicID is not updated outside
        // those two locations.
        if (newDanceInfo.musicId != this.MusicID)
        {
            if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM ||
                GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
            {
                this.MusicID = newDanceInfo.musicId;
                BgMusicManager.Instance.PlayBgMusic(EBgMusicType.Match, newDanceInfo.musicId);                
            }
        }
        SongScoreRankInfo danceChampion = (netMsg.GetBody()as Protocols.PlayerChangeMusicNtf).championInfo;
        // The brief info and the UI broadcast are updated on every notice, even when the song id
        // is the same.
        this.BriefInfo.info = newDanceInfo;
        Messenger<DanceSceneMutableInfo, SongScoreRankInfo>.Broadcast("L2U_Scene_PlayerChangeMusicNtf", newDanceInfo,danceChampion);
    }
    public void OnHandleJoinSceneRsp(PlayerJoinSceneRsp msg)
    {
        // The outcome depends on where the player is now. Coming from lobby, none or wedding hall,
        // a wait room response builds the room. Coming from the dance scene or wait room, a lobby
        // response leaves the room. In the GB scene, a group war dance response only initializes
        // the data.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCELOBBY ||
            GlobalDefine.s_CurPlayerLocation == EPlayerLocation.NONE ||
            GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGHALL)
        {//生成WaitingRoom
            if (msg.sceneType == (int)ESceneType.DanceWaitRoom)
            {
                if (msg.sceneInfo != null)
                {
                    // The data is built before the coroutine starts. The coroutine is given the
                    // previous location as its argument, because the global location is switched
                    // to DANCEWAITROOM right after StartCoroutine returns.
                    this.InitializeWaitRoom(msg);
                    GameMain.maingame.StartCoroutine(this.EnterWaitingRoom(GlobalDefine.s_CurPlayerLocation));
                    GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCEWAITROOM;
                }
                else
                {
                    Debug.LogError("OnHandleJoinSceneRsp waitroom scene info is null");
                }
            }
        }
        else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE ||
            GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
        {
            if (msg.sceneType == (int)ESceneType.DanceLobby)
            {
                // When this client was kicked, OnHandlePlayerIsKickedInSceneNtf sets
                // m_IsStandalone, so here the lobby coroutine is not started and the location is
                // not changed.
                if (m_IsStandalone == false)
                {
                    GameMain.maingame.StartCoroutine(this.EnterLobby(GlobalDefine.s_CurPlayerLocation));
                    GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCELOBBY;
                }
            }
            else
            {
                // Any scene type other than the lobby is only logged while the player is in the
                // dance scene or the wait room.
                Debug.LogError("Enter lobby but msg.sceneType: " + msg.sceneType);
            }
        }
        else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.GBSCENE && msg.sceneType == (int)ESceneTypeDef.GroupWarDance)//赶步调场景
        {
            // In this branch the room data is filled, but no scene is loaded and the location
            // stays GBSCENE.
            if (msg.sceneInfo != null)
            {
                this.InitializeWaitRoom(msg);
            }
        }
    }
    //麻痹被踢
    public void EnterLobby()
    {
        // Clears the kicked flag first, then runs the lobby coroutine with the current location
        // and marks the player as in the lobby.
        m_IsStandalone = false;
        GameMain.maingame.StartCoroutine(this.EnterLobby(GlobalDefine.s_CurPlayerLocation));
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCELOBBY;
    }
    IEnumerator RebulidPlayer(WaitRoomPlayerInfo playerData, EItemType itemType, ItemStaticData itemInfo)
    {
        // Waits, one frame per check, until no per-role coroutine is registered and no other
        // rebuild holds a token.
        while (GetAllCoroutine().Values.Count > 0)
        {
            yield return null;
        }
        while (m_coroutineList.Count > 0)
        {
            yield return null;
        }
        // Takes a new token, for example 3 after two earlier rebuilds, so this rebuild blocks
        // others until it removes the same value.
        m_coroutnieSign++;
        m_coroutineList.Add(m_coroutnieSign);
        playerData.PlayerBody.RoleFitting.InitClothInfo();
        // Steps the nested physics-creation iterator one frame per step instead of starting it as
        // a separate coroutine, so the token stays held until the model is fully rebuilt.
        IEnumerator itor = playerData.PlayerBody.CreatePlayerPhysic(EGameLayer.Player, true);
        while (itor.MoveNext()) yield return null;

        m_coroutineList.Remove(m_coroutnieSign);
    }
    public void OnHandleSceneAttrChangeNTF(SceneAttrChangeNtf netMsg)
    {
        // Unknown player ids are ignored. The single key/value pair is merged into both the scene
        // info attrs and the model's attribute data, so the two copies agree.
        WaitRoomPlayerInfo player = GetPlayerById(netMsg.playerId);
        if (player != null)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add(netMsg.strAttr, netMsg.value);
            player.PlayerInfo.attrs.Merge(dict);
            player.PlayerBody.PlayerAttr.AttrData.Merge(dict);
            // Enum.IsDefined with a string checks for an exact, case-sensitive name of an
            // EItemType member. Only a dancer or judge whose body already exists is rebuilt,
            // because the rebuild works on the existing model.
            if (System.Enum.IsDefined(typeof(EItemType), netMsg.strAttr))
            {
                if ((player.IsStatus(EDanceScenePlayerStatus.Dancer) || player.IsStatus(EDanceScenePlayerStatus.Judge)) && player.PlayerBody.BodyCreated == true)
                {
                    EItemType itemType = (EItemType)System.Enum.Parse(typeof(EItemType), netMsg.strAttr);
                    // The value is parsed as an integer item id; int.Parse throws on text that is
                    // not a number.
                    ItemStaticData itemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(int.Parse(netMsg.value));
                    GameMain.maingame.StartCoroutine(RebulidPlayer(player, itemType, itemInfo));
                } 
            }
            else if (netMsg.strAttr == "Name")
            {
                // For a Name change, the name is stored before the title is redrawn, so
                // SetPlayerTitle shows the new name.
                player.PlayerInfo.playerName = netMsg.value;
                if (player.PlayerBody.RoleTitle != null)
                {
                    player.PlayerBody.RoleTitle.SetPlayerTitle();
                }
                
            }
            else if (netMsg.strAttr == "VIPLevel")
            {
                if (player.PlayerBody.RoleTitle != null)
                {
                    player.PlayerBody.RoleTitle.SetPlayerTitle();
                }
            }
            else if (netMsg.strAttr == "Level")
            {
                if (player.PlayerBody.RoleTitle != null)
                {
                    player.PlayerBody.RoleTitle.SetPlayerTitle();
                }
            }
            else if (netMsg.strAttr == "Birthday")
            {
            }
            else if (netMsg.strAttr == "HeadIcon")
            {
            }
            else if (netMsg.strAttr == "IsVip")
            {
                if (player.PlayerBody.RoleTitle != null)
                {
                    player.PlayerBody.RoleTitle.SetPlayerTitle();
                }
            }
            else if (netMsg.strAttr == "DanceGroupName" || netMsg.strAttr == "DanceGroupBadgeIndex") //舞团名字 和 舞团标示
            {
                if (player.PlayerBody.RoleTitle != null)
                {
                    player.PlayerBody.RoleTitle.SetPlayerTitle();
                }
            }
            else
            {
                // Birthday and HeadIcon are accepted without any action, while keys that are not
                // listed here are logged.
                Debug.LogError("SceneAttrChangeNtf:" + netMsg.strAttr);
            }
        }
    }
    //return 原来的状态
    public int OnHandleChangePlayerStatusNtf(PlayerChangeStatusNtf msg)
    {
        // ChangePlayerStatus returns the old status and has already written the new one. Comparing
        // the two detects a real change into Judge: a dancer who becomes a judge gets the tip,
        // while a repeated judge notice shows nothing. For an unknown player the result is 0.
        int oriStatus = ChangePlayerStatus(msg);
        WaitRoomPlayerInfo player = GetPlayerById(msg.playerId);
        if (player != null)
        {
            if (oriStatus != player.PlayerInfo.status && player.IsStatus(EDanceScenePlayerStatus.Judge))
            {
                CommonUI.Instance.BubbleTips.Push(player.PlayerInfo.playerName + " become a referee.");
            }
        }
        return oriStatus;
    }
    public void OnHandleChangePlayerStateNtf(PlayerChangeStateInSceneNtf rsp)
    {
        WaitRoomPlayerInfo player = GetPlayerById(rsp.playerId);
        if (player != null)
        {
            // The state is stored for any known player. For the local player, reaching Ready also
            // removes the pending hurry-up tips shown by OnHandleDanceRoomHasten.
            player.PlayerInfo.state = rsp.state;
            if (player.PlayerInfo.playerId == this.MyInfo.PlayerInfo.playerId && player.PlayerInfo.state == (int)EDanceScenePlayerState.Ready)
            {
                CommonUI.Instance.AnnounceTips.ClearTips(EAnnounceType.WaitRoomHasten);
            }
        }
        else
        {
            Debug.LogError("ChangePlayerState roleId is not exist " + rsp.playerId);
        }
    }
    public void OnHandleJoinSceneNTFRsp(ScenePlayerDetailInfo playerInfo)
    {
        // The detail info is filed first, and then a model is built from its decoded attrs, the
        // same way InitializeWaitRoom does for other players.
        WaitRoomPlayerInfo player = AddPlayer(playerInfo as DanceScenePlayerDetailInfo);
        PlayerAttrData attrData = new PlayerAttrData();
        attrData.Merge(player.PlayerInfo.attrs.AttrsDict);
        attrData.SetRoleId(player.PlayerInfo.playerId);
        GamePlayer gamePlayer = GamePlayer.CreatePlayerLogic(attrData);
        // DontDestroyOnLoad keeps the model alive through the LoadStageScene calls, so the same
        // player objects move from the wait room to the stage.
        UnityEngine.Object.DontDestroyOnLoad(gamePlayer.gameObject);
        gamePlayer.PlayerAttr.AttrData.Name = player.PlayerInfo.playerName;
        gamePlayer.PlayerAttr.AttrData.Sex = (ESex)player.PlayerInfo.sex;
        player.PlayerBody = gamePlayer;
        gamePlayer.CreateEmoji();

        // Only a new dancer changes the position display, so only then is the position UI
        // refreshed.
        if (player.PlayerInfo.status == (int)EDanceScenePlayerStatus.Dancer)
        {
            EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
        }
    }

    public void OnHandleLeaveScene(ulong leavePlayerId)
    {
        // When the local player leaves, the client asks to join the lobby and empties the team
        // lists. Any other player is removed from the room.
        if (leavePlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.DanceLobby);
            //麻痹被踢的时候转队数据没有重置
            m_TeamDic.Clear();
        }
        else
        {
            // The status is read before RemovePlayer runs. After removal, GetPlayerById can no
            // longer find the player.
            EDanceScenePlayerStatus status = (EDanceScenePlayerStatus)this.GetPlayerById(leavePlayerId).PlayerInfo.status;
            RemovePlayer(leavePlayerId);
            if (status == EDanceScenePlayerStatus.Dancer)
            {
                EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
            }
        }

        // When no dancers remain during a dance, the client goes back to the wait room if a host
        // with a non-zero id is still present. Otherwise it asks to join the lobby.
        if (this.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer).Count <= 0 && GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
        {
            if (this.GetHostPlayer() != null && this.GetHostPlayer().PlayerInfo.playerId > 0)
            {
                GameMain.maingame.StartCoroutine(this.EnterWaitingRoom(GlobalDefine.s_CurPlayerLocation));
                GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCEWAITROOM;
            }
            else
            {

                SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.DanceLobby);
            }
        }
    }
    public void OnHandlePlayerIsKickedInSceneNtf(ulong playerId)
    {
        // The kicked flag stops OnHandleJoinSceneRsp from starting the normal lobby coroutine when
        // the lobby response arrives.
        m_IsStandalone = true;
        // Slots that do not hold the kicked player are cleared completely. The slot that holds the
        // player keeps that player and clears everyone else.
        foreach (var item in danceTeamDic)
        {
            if (item.Value.GetPlayerById(playerId) == null)
            {
                item.Value.ClearData();
            }
            else
            {
                item.Value.ClearOtherData(playerId);
            }
        }
        SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.DanceLobby);
    }

    void OnHandlePrepareStartNtf(Protocol protocol)
    {
        PrepareStartNtf prepareStartNtf = protocol.GetBody() as PrepareStartNtf;
        // When the song is known, the match music info is set and the UI is told before any other
        // step. The brief info then gets the background and mode, which LoadScene and
        // ShowDanceSceneUi read later.
        RoomMusicInfo musicItem = MusicData.GetMusicInfoByID(prepareStartNtf.musicId);
        if (musicItem != null)
        {
            MatchLogic.matchlogic.MatchMusicInfo = musicItem;
            Messenger<PrepareStartNtf>.Broadcast("L2U_WaitingRoom_PrepareStartNtf", prepareStartNtf);
        }

        MusicData.RelaseMusicIcon();
        MatchLogic.matchlogic.MatchStageData = prepareStartNtf.stage;
        waitRoomlogic.BriefInfo.info.backgroundId = prepareStartNtf.bgId;
        waitRoomlogic.BriefInfo.info.mode = prepareStartNtf.mode;
        // When the cloth special effects setting is off, buffs are turned off on every dancer
        // before the stage loads. EnterWaitingRoom turns them back on when the setting is on.
        if (PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.ClothSpecialEffects) == false)
        {
            List<WaitRoomPlayerInfo> waitRoomDancerList = waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
            for (int i = 0; i < waitRoomDancerList.Count; i++)
            {
                if (waitRoomDancerList[i] != null)
                {
                    waitRoomDancerList[i].PlayerBody.EnableBuffs(false);
                }
            }
        }

        MatchLogic.matchlogic.MatchMusicInfo = MusicData.GetMusicInfoByID(prepareStartNtf.musicId);
        // The scene load, the location switch to DANCESCENE and the animation preparation happen
        // only for a song found in the music data; an unknown id is only logged.
        if (MatchLogic.matchlogic.MatchMusicInfo != null)
        {
            GameMain.maingame.StartCoroutine(LoadScene());
            GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCESCENE;
            PlayerAni.PrepareDanceRoomAni(MatchLogic.matchlogic.MatchMusicInfo.SongResName);
        }
        else
        {
            UnityEngine.Debug.LogError("music.bytes have not the musicID:" + prepareStartNtf.musicId);
        }
    }
    void OnHandleGetInviteeListOfRandomRsp(Protocol protocol)
    {
        // All three invitee handlers build the same InitvitationNetModel shape for the UI and
        // differ only in GroupType. The current page is taken from the request that the server
        // echoes back.
        if (null != protocol.GetBody())
        {
            GetInviteeListOfRandomRsp rsp = protocol.GetBody() as GetInviteeListOfRandomRsp;
            if (rsp != null)
            {
                EventManager.BroadcastL2UEvent("L2U_WaitingRoom_GetInviteeListRsp", new InvitationNetModel
                {
                    CurrentPage = rsp.req.pageIndex,
                    TotalPage = rsp.totalPageCount,
                    GroupType = EInvitationGroupType.Random,
                    PlayerInfoList = rsp.listInvitee
                });
            }
        }
    }
    void OnHandleGetInviteeListOfFriendsRsp(Protocol protocol)
    {
        if (null != protocol.GetBody())
        {
            GetInviteeListOfFriendsRsp rsp = protocol.GetBody() as GetInviteeListOfFriendsRsp;
            if (rsp != null)
            {
                EventManager.BroadcastL2UEvent("L2U_WaitingRoom_GetInviteeListRsp", new InvitationNetModel
                {
                    CurrentPage = rsp.req.pageIndex,
                    TotalPage = rsp.totalPageCount,
                    GroupType = EInvitationGroupType.Friend,
                    PlayerInfoList = rsp.listInvitee
                });
            }
        }
    }
    void OnHandleGetInviteeListOfDGRsp(Protocol protocol)
    {
        if (null != protocol.GetBody())
        {
            GetInviteeListOfDGMembersRsp rsp = protocol.GetBody() as GetInviteeListOfDGMembersRsp;
            if (rsp != null)
            {
                EventManager.BroadcastL2UEvent("L2U_WaitingRoom_GetInviteeListRsp", new InvitationNetModel
                {
                    CurrentPage = rsp.req.pageIndex,
                    TotalPage = rsp.totalPageCount,
                    GroupType = EInvitationGroupType.Wutuan,
                    PlayerInfoList = rsp.listInvitee
                });
            }
        }
    }
    void OnHandleOpenDancePositionRsp(Protocol protocol)
    {
        OpenDancePositionRsp rsp = protocol.GetBody() as OpenDancePositionRsp;
        // A failed open request is shown in an OK tips box whose text is looked up by the error
        // name; success shows nothing here, because the state change arrives as a notice.
        if (rsp.error != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()),
                string.Empty, null));
        }
    }
    void OnHandleCloseDancePositionRsp(Protocol protocol)
    {
        CloseDancePositionRsp rsp = protocol.GetBody() as CloseDancePositionRsp;
        // A failed close request is reported the same way as a failed open request.
        if (rsp.error != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()),
               string.Empty, null));
        }
    }

    void OnHandleOpenDancePositionNtf(Protocol protocol)
    {
        OpenDancePositionNtf ntf = protocol.GetBody() as OpenDancePositionNtf;
        // Opening a position marks it as None, which means free. ChangeDancePositionState only
        // logs positions that are not in the brief info.
        int openPos = ntf.pos;
        ChangeDancePositionState(openPos, EPositionState.None);
        EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
    }
    void OnHandleCloseDancePositionNtf(Protocol protocol)
    {
        CloseDancePositionNtf ntf = protocol.GetBody() as CloseDancePositionNtf;
        // Closing a position marks it Closed, and the position UI is redrawn.
        int closePos = ntf.pos;
        ChangeDancePositionState(closePos, EPositionState.Closed);
        EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
    }
    void OnHandleStartStageNtf(Protocol protocol)
    {
        // The stage UI is shown only when the server says the stage starts, after LoadScene has
        // already built the scene.
        GameMain.maingame.StartCoroutine(ShowDanceSceneUi());
    }
    void ClearStateEffect()
    {
        // The list comes from GetPlayerByStatus as a new list, so adding the judges to it does not
        // change the room collections.
        List<WaitRoomPlayerInfo> list = waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        list.AddRange(waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Judge));
        for (int i = 0; i < list.Count; i++)
        {
            // The reference on the player is cleared before the object is destroyed, so the player
            // never points at a destroyed effect.
            GameObject effect = list[i].PlayerBody.WaitRoomEffect;
            list[i].PlayerBody.WaitRoomEffect = null;
            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }
    }
    void DestroyAllColliders()
    {
        // Removes colliders from dancers and judges only; audience models keep their colliders.
        List<WaitRoomPlayerInfo> list = waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        list.AddRange(waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Judge));
        for (int i = 0; i < list.Count; i++)
        {
            list[i].PlayerBody.DestroyCollider();
        }//end for
    }
    IEnumerator ShowDanceSceneUi()
    {
        IEnumerator itor = null;
        // Picks the stage window by dance mode. For a mode not listed, itor stays null, the loop
        // is skipped and loading is hidden at once.
        switch (waitRoomlogic.BriefInfo.info.mode)
        {
            case EDanceMode.Audition:
                itor = UIManager.ShowUIAsync(EWndID.UI_AuditionMode);
                break;
            case EDanceMode.Karaoke:
                itor = UIManager.ShowUIAsync(EWndID.UI_KTVMode);
                break;
            case EDanceMode.Bubble:
                itor = UIManager.ShowUIAsync(EWndID.UI_BubbleMode);
                break;
            case EDanceMode.Beatup:
                itor = UIManager.ShowUIAsync(EWndID.UI_BeatupMode);
                break;
        }
        while (itor != null && itor.MoveNext())
        {
            yield return null;
        }

        // Hides the loading screen that LoadScene showed, so it stays up from the prepare notice
        // until this UI is ready.
        SceneLoadingControl.ShowLoading(false);
    }

    IEnumerator LoadScene()
    {
        // Waits for any wait room build still running, then waits two more frames before tearing
        // down UI, wait room effects, the face camera, the player parent and the wait room
        // animations.
        SceneLoadingControl.ShowLoading(true);
        while (waitRoomlogic.m_IsCreatingRoom)
        {
            yield return null;
        }
        yield return null;
        yield return null;
        UIManager.DestroyAllUI();

        //场景已经释放，这些东东就直接释放了。
        ClearStateEffect();
        GamePlayer.MainPlayer.DestroyUIFaceCamera();
        GamePlayer.MainPlayer.transform.SetParent(null);
        AnimationLoader.ReleaseWaitRoomAni();

        IEnumerator itor = null;
        // Maps background ids 1 to 4 onto stage scene names. itor is only assigned for those four
        // ids.
        if (waitRoomlogic.BriefInfo.info.backgroundId == 1)
        {
            itor = SceneLoader.LoadStageScene("Circus");
        }
        else if (waitRoomlogic.BriefInfo.info.backgroundId == 2)
        {
            itor = SceneLoader.LoadStageScene("Teddy");
        }
        else if (waitRoomlogic.BriefInfo.info.backgroundId == 3)
        {
            itor = SceneLoader.LoadStageScene("Basketball");
        }
        else if (waitRoomlogic.BriefInfo.info.backgroundId == 4)
        {
            itor = SceneLoader.LoadStageScene("ditie");
        }
        while (itor.MoveNext())
            yield return null;

        // Match music is prepared after the stage scene has loaded, and all UI is cleared again
        // before the camera is set up.
        itor = MatchLogic.matchlogic.PrepareMatchMusic();
        while (itor.MoveNext())
            yield return null;

        UIManager.DestroyAllUI();
        if (MSceneBehaviour.Current != null)
        {
            Camera ca = MSceneBehaviour.Current.CurSceneCamera;
            // Switches the stage camera's culling layers: 1 << 12 (4096) and 1 << 14 (16384) are
            // added, and 1 << 13 (8192) and 1 << 5 (32) are removed. EnterWaitingRoom uses the
            // same mask changes.
            ca.cullingMask |= 1 << 12;
            ca.cullingMask |= 1 << 14;
            ca.cullingMask &= ~(1 << 13);
            ca.cullingMask &= ~(1 << 5);
            //舞台什么的
            if (!IsFreedom)
            {
                // Team entry is used when either team has members; otherwise each player enters on
                // their own.
                itor = MSceneBehaviour.Current.TeamEnterDanceRoomScene();
            }
            else
            {
                itor = MSceneBehaviour.Current.PlayerEnterDanceRoomScene();
            }
            while (itor.MoveNext())
                yield return null;
        }

        // A local player who is not dancing is moved to a fixed point far from the stage, and then
        // the client reports the ToStart state. Judges are moved the same way, and colliders are
        // removed last, once everyone is placed.
        if (waitRoomlogic.MyInfo != null && !waitRoomlogic.MyInfo.IsStatus(EDanceScenePlayerStatus.Dancer))
        {
            GamePlayer.MainPlayer.transform.position = new Vector3(-1000, -1000, -1000);
        }
        SceneLogic.Instance.PlayerChangeStateInSceneReq(EDanceScenePlayerState.ToStart);

        List<WaitRoomPlayerInfo> judgePlayers = waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Judge);
        for (int i = 0; i < judgePlayers.Count; i++)
        {
            judgePlayers[i].PlayerBody.transform.position = new Vector3(-1000, -1000, -1000);
        }
        DestroyAllColliders();
    }

    public IEnumerator EnterLobby(EPlayerLocation oriPlayerLocation)
    {
        // Shows loading and waits until no wait room is being built. When leaving the dance scene,
        // it also stops the main animation and removes dance animations and trails from dancers
        // before the room data is cleared.
        SceneLoadingControl.ShowLoading(true);
        while (waitRoomlogic.m_IsCreatingRoom)
        {
            yield return null;
        }
        yield return null;
        if (oriPlayerLocation == EPlayerLocation.DANCESCENE)
        {
            GamePlayer.MainPlayer.RoleBody.BodyNode.animation.Stop();
            List<WaitRoomPlayerInfo> playerList = GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].PlayerBody.RoleAni.RemoveDanceRoomAni();
                playerList[i].PlayerBody.RmvTrailEffect();
            }
        }
        PlayerAni.ReleaseDanceRoomAni();
        AnimationLoader.ReleaseWaitRoomAni();
        // ClearLogicData runs before the world map loads, so MyInfo and BriefInfo are null from
        // this point. The dancer cleanup above has to happen before it, while the dancer list
        // still exists.
        ClearLogicData();
        GamePlayer.MainPlayer.DestroyUIFaceCamera();
        GamePlayer.MainPlayer.RoleAni.PlayerJustStand();
        GamePlayer.MainPlayer.transform.SetParent(null);

        MusicData.RelaseMusicIcon();
        UIManager.DestroyAllUI();
        IEnumerator itor = SceneLoader.LoadStageScene("NewWorldMap");
        while (itor.MoveNext()) yield return null;

        // The loaded scene may have no WorldScene component; building status is refreshed only
        // when one is present.
        WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if (worldScene != null)
        {
            worldScene.ReFreshBuildingStaus();
        }

        itor = UIManager.ShowUIAsync(EWndID.UI_DanceLobby);
        while (itor.MoveNext()) yield return null;
        // Lobby UI is shown first, then world music plays, and the loading screen is hidden last.
        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.World, 0);
        SceneLoadingControl.ShowLoading(false);
    }
    public IEnumerator EnterWaitingRoom(EPlayerLocation oriPlayerLocation)
    {
        SceneLoadingControl.ShowLoading(true);
        // The flag is raised before anything else. It is lowered only at the very end, after the
        // UI is shown and the music has started.
        this.m_IsCreatingRoom = true;
        // Coming back from the dance scene removes dance animations and trails. It also re-enables
        // buffs when the cloth effects setting is on, undoing what OnHandlePrepareStartNtf turned
        // off.
        if (oriPlayerLocation == EPlayerLocation.DANCESCENE)
        {
            bool showClothEffect = PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.ClothSpecialEffects);
            List<WaitRoomPlayerInfo> playerList = GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].PlayerBody.RoleAni.RemoveDanceRoomAni();
                playerList[i].PlayerBody.RmvTrailEffect();
                if (showClothEffect == true)
                {
                    playerList[i].PlayerBody.EnableBuffs(true);
                }

            }
            PlayerAni.ReleaseDanceRoomAni();
        }

        GamePlayer.MainPlayer.DestroyUIRoleCamera();
        GamePlayer.MainPlayer.transform.SetParent(null);

        UIManager.DestroyAllUI();
        // Wait room animations load before the New_house scene. Each nested iterator is stepped
        // one frame per step inside this coroutine.
        IEnumerator itor = AnimationLoader.LoadWaitRoomAni();
        while (itor.MoveNext()) yield return null;


        itor = SceneLoader.LoadStageScene("New_house");
        while (itor.MoveNext()) yield return null;

        if (MSceneBehaviour.Current != null)
        {
            Camera ca = MSceneBehaviour.Current.CurSceneCamera;
            ca.cullingMask |= 1 << 12;
            ca.cullingMask |= 1 << 14;
            ca.cullingMask &= ~(1 << 13);
            ca.cullingMask &= ~(1 << 5);
        }

        //加载图标
        itor = MusicData.LoadMusicIcons();
        while (itor.MoveNext()) yield return null;

        itor = UIManager.ShowUIAsync(EWndID.UI_WaitRoom, true);
        while (itor.MoveNext()) yield return null;
        // The music id is read from BriefInfo, so m_WaitRoomBriefInfo must already be set,
        // normally by InitializeWaitRoom.
        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.Match, this.BriefInfo.info.musicId);
        this.m_IsCreatingRoom = false;
        SceneLoadingControl.ShowLoading(false);
    }
    public override void ClearLogicData()
    {
        // Resets rebuild tokens, then stops and forgets every registered per-role coroutine before
        // any player data is dropped.
        m_coroutineList.Clear();
        m_coroutnieSign = 0;
        foreach (var item in m_DicCoroutine)
        {
            if (item.Value != null)
            {
                GameMain.maingame.StopCoroutine(item.Value);
            }
        }
        m_DicCoroutine.Clear();
        MusicID = 0;
        // The password is emptied here. InitializeWaitRoom saves it beforehand and restores it
        // afterwards.
        PassWord = string.Empty;
        m_WaitRoomBriefInfo = null;
        m_MyInfo = null;
        // Judges and audience release their data through ClearAssertData, and dancer slots through
        // ClearData, before each map is emptied.
        foreach (var item in judgePlayerDic)
        {
            item.Value.ClearAssertData();
        }
        judgePlayerDic.Clear();
        foreach (var item in audiancePlayerDic)
        {
            item.Value.ClearAssertData();
        }
        audiancePlayerDic.Clear();
        foreach (var i in danceTeamDic)
        {
            i.Value.ClearData();
        }
        danceTeamDic.Clear();
        // With m_TeamDic empty, IsFreedom returns true and GetTeamIdById returns None until
        // InitializeWaitRoom creates the team lists again.
        m_TeamDic.Clear();
    }
    public void InitializeWaitRoom(PlayerJoinSceneRsp msg)
    {
        // The current password is kept across ClearLogicData, which sets it to empty. For example,
        // a password "abc" set before joining survives the reset.
        string passWord = PassWord;
        ClearLogicData();       
        PassWord = passWord;
        m_WaitRoomBriefInfo = msg.sceneInfo.briefInfo as DanceSceneBriefInfoNtf;
        MusicID = m_WaitRoomBriefInfo.info.musicId;
        List<ScenePlayerDetailInfo> infoArray = msg.sceneInfo.listPlayerInfo;

        // Four dancer positions, so slots 0, 1, 2 and 3 are created. AddPlayer and
        // ChangePlayerStatus reject positions outside these keys.
        DancerMaxCount = 4;

        for (int i = 0; i < DancerMaxCount; i++)
        {
            danceTeamDic.Add(i, new WaitRoomTeamInfo());
        }
        // Every TeamId value except Count gets an empty id list, so IsTeamReady can index None,
        // Team1 and Team2 directly.
        foreach (TeamId teamId in Enum.GetValues(typeof(TeamId)))
        {
            if (teamId != TeamId.Count)
            {
                m_TeamDic.Add(teamId, new List<ulong>());
            }
        }
        foreach (var playerInfo in infoArray)
        {
            // The player is filed first and then fetched back. For a dancer at a position with no
            // slot, AddPlayer files nothing and this lookup returns null.
            AddPlayer(playerInfo as DanceScenePlayerDetailInfo);
            WaitRoomPlayerInfo player = GetPlayerById(playerInfo.playerId);
            GamePlayer gamePlayer = null;
            // The local player reuses the existing main model and becomes MyInfo. Every other
            // player with attrs gets a new model that survives scene loads; without attrs,
            // PlayerBody stays null.
            if (playerInfo.playerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
            {
                gamePlayer = GamePlayer.MainPlayer;
                m_MyInfo = player;
            }
            else
            {
                if (playerInfo.attrs != null)
                {
                    PlayerAttrData attrData = new PlayerAttrData();
                    attrData.Merge(playerInfo.attrs.AttrsDict);
                    attrData.RoleId = playerInfo.playerId;
                    attrData.Name = playerInfo.playerName;
                    attrData.Sex = (ESex)playerInfo.sex;
                    gamePlayer = GamePlayer.CreatePlayerLogic(attrData);
                    UnityEngine.Object.DontDestroyOnLoad(gamePlayer.gameObject);
                    gamePlayer.CreateEmoji();
                }
                else
                {
                    UnityEngine.Debug.LogError("attrData is null");
                }

            }
            player.PlayerBody = gamePlayer;
        }
    }
    
    public WaitRoomPlayerInfo AddPlayer(DanceScenePlayerDetailInfo playerInfo)
    {
        // A duplicate id is logged, and the entry that already exists is returned unchanged.
        WaitRoomPlayerInfo waitRoomPlayerInfo = GetPlayerById(playerInfo.playerId);
        if (waitRoomPlayerInfo != null)
        {
            UnityEngine.Debug.LogError("waitroomlogic already AddPlayer " + playerInfo.playerId);
            return waitRoomPlayerInfo;
        }

        waitRoomPlayerInfo = new WaitRoomPlayerInfo();
        waitRoomPlayerInfo.PlayerInfo = playerInfo;
        // The attrs are decoded once here, before the status switch, so later code can read
        // AttrsDict.
        if (playerInfo.attrs != null) playerInfo.attrs.Decode();

        switch ((EDanceScenePlayerStatus)waitRoomPlayerInfo.PlayerInfo.status)
        {
            case EDanceScenePlayerStatus.Audiance:
                audiancePlayerDic.Add(playerInfo.playerId, waitRoomPlayerInfo);
                break;
            case EDanceScenePlayerStatus.Judge:
                judgePlayerDic.Add(playerInfo.playerId, waitRoomPlayerInfo);
                break;
            case EDanceScenePlayerStatus.Dancer:
                // A dancer marks its position by sex: Male or Female, and None for any other
                // value. Then it joins the slot at that position. For example, a female dancer at
                // position 2 sets position state 2 to Female and is added to danceTeamDic[2].
                EPositionState posState = EPositionState.None;
                if (waitRoomPlayerInfo.PlayerInfo.sex == (int)ESex.Male)
                {
                    posState = EPositionState.Male;
                }
                else if (waitRoomPlayerInfo.PlayerInfo.sex == (int)ESex.Female)
                {
                    posState = EPositionState.Female;
                }
                ChangeDancePositionState(waitRoomPlayerInfo.PlayerInfo.position, posState);
                WaitRoomTeamInfo teamInfo = null;
                danceTeamDic.TryGetValue(waitRoomPlayerInfo.PlayerInfo.position, out teamInfo);
                if (teamInfo != null)
                {
                    teamInfo.AddPlayer(waitRoomPlayerInfo);
                }
                else
                {
                    // A position without a slot is only logged. The returned entry then sits in no
                    // collection, so GetPlayerById will not find it.
                    UnityEngine.Debug.LogError("error position:" + waitRoomPlayerInfo.PlayerInfo.position);
                }
                break;
            default:
                UnityEngine.Debug.LogError("error status in waitroom:" + (EDanceScenePlayerStatus)waitRoomPlayerInfo.PlayerInfo.status);
                break;
        }

        return waitRoomPlayerInfo;       
    }
    public void RemovePlayer(ulong playerId)
    {
        // The player's registered coroutine is stopped first, so no coroutine keeps working on a
        // player that has been removed.
        RemoveCoroutine(playerId);
        WaitRoomPlayerInfo info = GetPlayerById(playerId);
        if (info != null)
        {
            // A departing dancer frees the position. Removing a key that is not present does
            // nothing, so the player is simply dropped from every collection.
            if (info.IsStatus(EDanceScenePlayerStatus.Dancer))
            {
                ChangeDancePositionState(info.PlayerInfo.position, EPositionState.None); 
            }
            judgePlayerDic.Remove(playerId);
            audiancePlayerDic.Remove(playerId);
            foreach (var team in danceTeamDic.Values)
            {
                team.RemovePlayer(playerId);
            }
            info.ClearAssertData();
        }
        else
        {
            UnityEngine.Debug.LogError("waitroomlogic RemovePlayerID :  " + playerId + "is null");
        }
    }

    public WaitRoomPlayerInfo GetHostPlayer()
    {
        WaitRoomPlayerInfo host = null;
        // Searches audience first, then judges, then dancer slots in dictionary order. The first
        // entry with bHost set wins, and null is returned when nobody is host.
        foreach (WaitRoomPlayerInfo item in audiancePlayerDic.Values)
        {
            if (item.PlayerInfo.bHost)
            {
                host = item;
                break;
            }
        }
        if (host == null)
        {
            foreach (WaitRoomPlayerInfo item in judgePlayerDic.Values)
            {
                if (item.PlayerInfo.bHost)
                {
                    host = item;
                    break;
                }
            }
        }

        if (host == null)
        {
            foreach (WaitRoomTeamInfo team in danceTeamDic.Values)
            {
                List<WaitRoomPlayerInfo> players = team.GetWholePlayers();
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].PlayerInfo.bHost)
                    {
                        host = players[i];
                        break;
                    }
                }
                if (host != null) break;
            }
        }
        return host;
    }

    public TeamId GetTeamIdById(ulong playerId)
    {
        // Returns the first team list that holds the id, which can be the None list itself, and
        // returns TeamId.None when no list holds it.
        foreach (KeyValuePair<TeamId, List<ulong>> kvp in m_TeamDic)
        {
            if (kvp.Value.Contains(playerId))
            {
                return kvp.Key;
            }
        }
        return TeamId.None;
    }
    /// <summary>
    /// 通过ID查找人
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public WaitRoomPlayerInfo GetPlayerById(ulong playerId)
    {
        // Looks in judges, then audience, then each dancer slot, and returns null when the id is
        // in none of them.
        WaitRoomPlayerInfo player = null;
        judgePlayerDic.TryGetValue(playerId, out player);
        if (player == null)
        {
            audiancePlayerDic.TryGetValue(playerId, out player);
        }
        if (player == null)
        {
            foreach (WaitRoomTeamInfo team in danceTeamDic.Values)
            {
                player = team.GetPlayerById(playerId);
                if (player != null)
                {
                    break;
                }
            }
        }
        return player;
    }
    public WaitRoomPlayerInfo GetPlayerByPosition(EDanceScenePlayerStatus status, int PositionId)
    {
        // Dancers are found through their slots and judges by their position field. Any other
        // status, audience included, always gives null.
        WaitRoomPlayerInfo player = null;
        if (status == EDanceScenePlayerStatus.Dancer)
        {
            foreach (WaitRoomTeamInfo team in danceTeamDic.Values)
            {
                player = team.GetPlayerByPosition(PositionId);
                if (player != null)
                {
                    break;
                }
            }
        }
        else if (status == EDanceScenePlayerStatus.Judge)
        {
            foreach (var item in judgePlayerDic.Values)
            {
                if (item.PlayerInfo.position == PositionId)
                {
                    player = item;
                    break;
                }
            }
        }

        return player;
    }
    public List<WaitRoomPlayerInfo> GetPlayerByStatus(EDanceScenePlayerStatus status)
    {
        // A new list is built on each call, so callers may add to it, and any other status returns
        // an empty list.
        List<WaitRoomPlayerInfo> list = new List<WaitRoomPlayerInfo>();
        if (status == EDanceScenePlayerStatus.Audiance)
        {
            list.AddRange(audiancePlayerDic.Values);
        }
        else if (status == EDanceScenePlayerStatus.Judge)
        {
            list.AddRange(judgePlayerDic.Values);
        }
        else if (status == EDanceScenePlayerStatus.Dancer)
        {
            foreach (WaitRoomTeamInfo item in danceTeamDic.Values)
            {
                list.AddRange(item.GetWholePlayers());
            }
        }
        return list;
    }
    /// <summary>
    /// 转换player状态，返回之前的状态
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public int ChangePlayerStatus(PlayerChangeStatusNtf msg)
    {
        // Works in two phases: it first updates the shown state of positions, then moves the
        // player between collections. An unknown id is logged and returns 0.
        int oriStatus = 0;
        WaitRoomPlayerInfo player = GetPlayerById(msg.playerId);
        if (player != null)
        {
            // Here any sex other than Male counts as Female, unlike AddPlayer, which uses None for
            // values that are neither Male nor Female.
            EPositionState state = EPositionState.None;
            if (player.PlayerInfo.sex == (int)ESex.Male)
            {
                state = EPositionState.Male;
            }
            else
            {
                state = EPositionState.Female;
            }
            #region 修改显示状态
            //原来的是舞者
            if (player.IsStatus(EDanceScenePlayerStatus.Dancer) && msg.status != (int)EDanceScenePlayerStatus.Dancer)
            {
                ChangeDancePositionState(player.PlayerInfo.position, EPositionState.None);
            }
            //原来的不是舞者，变成舞者
            else if (player.PlayerInfo.status != (int)EDanceScenePlayerStatus.Dancer && msg.status == (int)EDanceScenePlayerStatus.Dancer)
            {
                ChangeDancePositionState(msg.position, state);
            }//原来的是舞者，还原
            else if (player.IsStatus(EDanceScenePlayerStatus.Dancer) && msg.status == (int)EDanceScenePlayerStatus.Dancer && player.PlayerInfo.position != msg.position)
            {
                ChangeDancePositionState(player.PlayerInfo.position, EPositionState.None);
                ChangeDancePositionState(msg.position, state);
            }
            #endregion
            #region 修改逻辑状态
            oriStatus = player.PlayerInfo.status;
            // Collections are rebuilt only when the status value changes. The player is removed
            // from all of them first, then added to the one that matches the new status.
            if (oriStatus != msg.status)
            {
                audiancePlayerDic.Remove(player.PlayerInfo.playerId);
                judgePlayerDic.Remove(player.PlayerInfo.playerId);
                foreach (var team in danceTeamDic.Values)
                {
                    team.RemovePlayer(player.PlayerInfo.playerId);
                }
                if (msg.status == (int)EDanceScenePlayerStatus.Dancer)
                {
                    // A new dancer joins the slot at the position in the notice; a position with
                    // no slot is only logged.
                    if (danceTeamDic.ContainsKey(msg.position))
                    {
                        var team = danceTeamDic[msg.position];
                        team.AddPlayer(player);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("available postion for danceplayer:" + player.PlayerInfo.position);
                    }
                }
                else if (msg.status == (int)EDanceScenePlayerStatus.Audiance)
                {
                    audiancePlayerDic.Add(player.PlayerInfo.playerId, player);
                }
                else if (msg.status == (int)EDanceScenePlayerStatus.Judge)
                {
                    judgePlayerDic.Add(player.PlayerInfo.playerId, player);
                }
                else
                {
                    UnityEngine.Debug.LogError("status error:" + msg.status);
                }
            }
            // Status, host flag and position are always overwritten with the notice's values,
            // whether or not the status changed.
            player.PlayerInfo.status = msg.status;
            #endregion

            player.PlayerInfo.bHost = msg.bHost;

            player.PlayerInfo.position = msg.position;
            EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus");
        }
        else
        {
            UnityEngine.Debug.LogError("ChangePlayerStatus roleId is not exist " + msg.playerId);
        }
        return oriStatus;
    }
    public string GetDanceModeText(EDanceMode danceMode)
    {
        // Returns the shown mode name, and any mode not listed here gets "Random Mode".
        string str = null;
        if (danceMode == EDanceMode.Audition)
        {
            str = "Dancer";
        }
        else if (danceMode == EDanceMode.Bubble)
        {
            str = "Bubble";
        }
        else if (danceMode == EDanceMode.Karaoke)
        {
            str = "Super Idol";
        }
        else if (danceMode == EDanceMode.Beatup)
        {
            str = "Hot Dancer";
        }
        else
        {
            str = "Random Mode";
        }
        return str;
    }
    public void AddCoroutine(ulong roleId, Coroutine coroutine)
    {
        // Only the first coroutine registered for a role is kept. Later ones are logged and
        // ignored, but they are not stopped.
        if (m_DicCoroutine.ContainsKey(roleId))
        {
            UnityEngine.Debug.Log("error: have the same coroutine:" + roleId);
        }
        else
        {
            m_DicCoroutine.Add(roleId, coroutine);
        }
    }
    public void RemoveCoroutine(ulong roleId)
    {
        // Stops the stored coroutine if it is not null and then forgets it; an unknown role id
        // does nothing.
        Coroutine coroutine = null;
        if (m_DicCoroutine.ContainsKey(roleId))
        {
            coroutine = m_DicCoroutine[roleId];
            if (coroutine != null)
            {
                GameMain.maingame.StopCoroutine(coroutine);
            }
            m_DicCoroutine.Remove(roleId);
        }
    }
    public Dictionary<ulong, Coroutine> GetAllCoroutine()
    {
        // Returns the live map, which RebulidPlayer polls until it is empty.
        return m_DicCoroutine;
    }

    public Dictionary<int, EPositionState> GetPositionData()
    {
        // Returns the live position state map from the brief info, so changes made through
        // ChangeDancePositionState show up there.
        return m_WaitRoomBriefInfo.dictPositionState;
    }
    public EPositionState GetPosStateByPosIndex(int index)
    {
        EPositionState posState = EPositionState.None;
        // A position that is not in the map is logged and read as None.
        if (m_WaitRoomBriefInfo.dictPositionState.ContainsKey(index))
        {
            posState = m_WaitRoomBriefInfo.dictPositionState[index];
        }
        else
        {
            UnityEngine.Debug.LogError("the hole index is not available");
        }
        return posState;
    }
    public void ChangeDancePositionState(int dancePlayerPos, EPositionState posState)
    {
        // Only existing keys are updated and no new key is ever added, so the valid positions are
        // exactly those the server put into the brief info.
        if (m_WaitRoomBriefInfo.dictPositionState.ContainsKey(dancePlayerPos))
        {
            m_WaitRoomBriefInfo.dictPositionState[dancePlayerPos] = posState;
        }
        else
        {
            UnityEngine.Debug.LogError("the dancePlayerPos is error:" + dancePlayerPos);
        }
    }
    public int GetSelfRank(int songId, EDanceMode mode)
    {
        // Returns -1 when no rank data exists for the mode or the song, for example before the
        // rank list response has arrived.
        int rank = -1;
        if (m_DictRankList != null && m_DictRankList.ContainsKey(mode) && m_DictRankList[mode].ContainsKey(songId))
            rank = m_DictRankList[mode][songId];
        return rank;
    }
}
