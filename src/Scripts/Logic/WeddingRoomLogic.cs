/*
 * Holds the client-side state of a wedding party room and drives the scene changes around it.
 * Server replies and notifications arrive through the registered handlers and the public OnHandle
 * methods. These update the room fields and m_GuestList, where each guest wraps a GamePlayer whose
 * visible body is built or torn down according to its wedding status, as judged by HasBody. Scene
 * loads run as coroutines on GameMain.maingame: the outdoor party stage, the indoor church stage,
 * and the return to the world map. m_IsCreatingRoom marks the outdoor load, so that body rebuilds
 * triggered by network updates are left to CreateAllWeddingPlayer. Per-player body builds are
 * tracked in m_CoroutineDic so that leaving or a status change can stop them, and ClearALLData
 * resets all of this.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Protocols;
using StaticData;
using UnityEngine;

/// <summary>
/// Handlers read and write state through Instance rather than this, so a call on any object acts on
/// the current singleton.
/// </summary>
public class WeddingRoomLogic:LogicModule
{
    static WeddingRoomLogic s_WeddingRoomLogic = null;
    /// <summary>
    /// Creates the object on first access. ClearLogicData nulls the backing field, so the next
    /// access starts from a fresh object with every field back at its declared default.
    /// </summary>
    public static WeddingRoomLogic Instance
    {
        get
        {
            if (s_WeddingRoomLogic == null)
            {
                s_WeddingRoomLogic = new WeddingRoomLogic();
            }

            return s_WeddingRoomLogic;
        }
    }


    #region 婚宴逻辑数据
    //创建婚宴场景中，此时不会进行网络交互
    public bool m_IsCreatingRoom = false;
    /// <summary>
    /// 婚宴室内场景ID
    /// </summary>
    public int m_WeddingRoomID = 0;
    /// <summary>
    /// 玩家在婚宴场景的状态
    /// </summary>
    public Protocols.EWeddingScenePlayerStatus m_PlayerStatus = Protocols.EWeddingScenePlayerStatus.None;
    /// <summary>
    /// 婚誓
    /// </summary>
    public string m_StrOath = string.Empty;
    /// <summary>
    /// 场景名称
    /// </summary>
    public string m_WeddingRoomName = string.Empty;
    /// <summary>
    /// 房间序号
    /// </summary>
    public int m_WeddingRoomIndex = 0;
    /// <summary>
    /// 房间是否有密码
    /// </summary>
    public bool m_HasPassword = false;
    /// <summary>
    /// 房间密码
    /// </summary>
    public string m_WeddingRoomPassword = string.Empty;
    /// <summary>
    /// 客人人数
    /// </summary>
    public int m_GuestCount = 0;
    /// <summary>
    /// 最大客人数
    /// </summary>
    public int m_MaxGuestCount = 0;
    /// <summary>
    /// 场景状态
    /// </summary>
    public EWeddingSceneState m_WeddingSceneState = EWeddingSceneState.None;
    /// <summary>
    /// 婚礼种类
    /// </summary>
    public EWeddingSceneType m_WeddingSceneType = EWeddingSceneType.None;
    /// <summary>
    /// 新娘ID
    /// </summary>
    public UInt64 m_BrideId = 0;
    /// <summary>
    /// 新郎ID
    /// </summary>
    public UInt64 m_GroomId = 0;
    /// <summary>
    /// 观众人数
    /// </summary>
    public int m_AudianceCount = 0;
    /// <summary>
    /// 最大婚宴人数
    /// </summary>
    public int m_MaxAudianceCount = 0;
    /// <summary>
    /// 婚礼倒计时
    /// </summary>
    public double m_CountDownTime = 0;
    /// <summary>
    /// 新娘头像
    /// </summary>
    public string m_StrBrideHeadUrl = string.Empty;
    /// <summary>
    /// 新郎头像
    /// </summary>
    public string m_StrGroomHeadUrl = string.Empty;
    /// <summary>
    /// 婚宴玩家列表
    /// </summary>
    public List<WeddingRoomPlayer> m_GuestList = new List<WeddingRoomPlayer>();
    /// <summary>
    /// 玩家创建协程
    /// </summary>
    public Dictionary<ulong, Coroutine> m_CoroutineDic = new Dictionary<ulong, Coroutine>();
    /// <summary>
    /// 婚宴烟花队列
    /// </summary>
    public List<FireWorkInfo> m_FireWorkList = new List<FireWorkInfo>();
    /// <summary>
    /// 婚宴烟花客户端本地使用序号
    /// </summary>
    public int m_IndexCount = 0;
    #endregion

    /// <summary>
    /// Empties the rebuild queue, lets ClearALLData stop every tracked coroutine and dispose of
    /// every guest, then drops the singleton.
    /// </summary>
    public override void ClearLogicData()
    {
        m_coroutineList.Clear();
        m_coroutnieSign = 0;

        Instance.ClearALLData();

        s_WeddingRoomLogic = null;
    }

    #region 网络消息处理

    /// <summary>
    /// 注册逻辑消息
    /// </summary>
    public override void RegistLogicMsg()
    {
        // Only the ceremony-start notification is bound here as a raw network message; the
        // firework and marriage replies arrive as named logic events in RegisterLogicEvent.
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_WEDDINGSCENE_START_CEREMONY_NTF, new NetMsgProcesser(OnHandleStartWeddingNTF));
    }

    /// <summary>
    /// 开始婚礼
    /// </summary>
    /// <param name="netMsg"></param>
    void OnHandleStartWeddingNTF(Protocol netMsg)
    {
        // The state switches to InCeremony even when no outdoor scene is loaded. From then on,
        // join and leave notifications for this room are ignored, because those handlers act only
        // in Idle.
        Instance.m_WeddingSceneState = EWeddingSceneState.InCeremony;
        WeddingOutScene curScene = null;
        // WeddingOutScene exists only after CreateWeddingPlayerPhysics has attached it. On any
        // other scene curScene stays null, and location, voice and music are left unchanged.
        if (MSceneBehaviour.Current != null)
        {
            curScene = MSceneBehaviour.Current.gameObject.GetComponent<WeddingOutScene>();
        }

        if (curScene != null)
        {
            curScene.StartQiuhun();

            GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGSCENE;
            ChatLogic.Instance.StopVoice();
            BgMusicManager.Instance.ResumeCurMusic();
        }
    }

	/// <summary>
	/// Logic events are matched by string name, and each handler casts the protocol body, doing
	/// nothing when the body is of another type.
	/// </summary>
	public override void RegisterLogicEvent()
	{
        // 使用烟花失败答复
        AttachLogicEventProcesser("N2L_FireworksFailRsp", OnHandleFireworksFailRsp);
        // 消息通知
        AttachLogicEventProcesser("N2L_FireworksNtf", OnHandleFireworksNtf);
        // 申请结婚通知
        AttachLogicEventProcesser("N2L_PlayerApplyForMarryNtf", OnHandleApplyForMarryNtf);
        // 申请结婚答复
        AttachLogicEventProcesser("N2L_PlayerApplyForMarryRsp", OnHandleApplyForMarryRsp);
        // 回复求婚答复
        AttachLogicEventProcesser("N2L_PlayerAnswerApplyForMarryRsp", OnHandleAnswerApplyForMarryRsp);
	}

    /// <summary>
    /// 通知服务器修改场景信息
    /// 接收服务器的通知，通知玩家修改场景信息
    /// </summary>
    /// <param name="req"></param>
    public void OnHandleChangeSceneInfoRSP(PlayerChangeSceneBriefInfoReq req)
    {
        // Name and password changes are applied only while the player is inside the room; anywhere
        // else the request is ignored.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM)
        {
            Instance.ChnageSceneBriefInfo(req);
        }
        
    }

    /// <summary>
    /// Returns the status held before the update, or 0 when the player is not in m_GuestList.
    /// </summary>
    public int OnHandleChangeStatusNTF(PlayerChangeStatusNtf netMsg)
    {
        int oldstatus = Instance.UpdatePlayerStatus(netMsg);

        return oldstatus;

    }

    /// <summary>
    ///  处理玩家移动的数据包
    /// </summary>
    /// <param name="req"></param>
    /// <param name="movePlayerId"></param>
    public void OnHandlePlayerMoveNTF(ScenePlayerMoveReq req,UInt64 movePlayerId)
    {
        if (req != null)
        {
            // Move packets for any other scene ID are dropped.
            if (req.sceneID == Instance.m_WeddingRoomID)
            {
                WeddingRoomPlayer player = Instance.GetPlayerById(movePlayerId);
                if (player != null)
                {
                    // The WeddingRoomPlayer record is updated before the motor check, so it
                    // changes even when the GamePlayer has no motor yet.
                    player.UpdatePosition(req);
                    GamePlayer temp = player.m_GamePlayer;
                    if (temp != null && temp.MovementMotor != null)
                    {
                        // The object is snapped straight to the reported position, and the motor
                        // gets the horizontal direction with Y forced to 0.
                        temp.gameObject.transform.position = new Vector3(req.fPosX, req.fPosY, req.fPosZ);
                        temp.MovementMotor.movementDirection = new Vector3(req.fDirectionX, 0, req.fDirectionZ);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 处理玩家离开婚礼的消息
    /// </summary>
    /// <param name="sceneId"></param>
    /// <param name="leavePlayerId"></param>
    public void OnHandlePlayerLeaveNTF(int sceneId,ulong leavePlayerId)
    {
        if (sceneId == Instance.m_WeddingRoomID)
        {
            // Leave notifications are handled only while the room is Idle.
            if (Instance.m_WeddingSceneState == EWeddingSceneState.Idle)
            {
                // When the local player is the one leaving, BackToWorld tears down the whole room
                // and reopens the wedding hall window, and a wedding lobby join is requested.
                // Otherwise only that guest is removed.
                if (leavePlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    GameMain.maingame.StartCoroutine(BackToWorld(EWndID.UI_WeddingHall));
                    GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGHALL;
                    SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.WeddingLobby, false);
                }
                else
                {
                    Instance.RemovePlayer(leavePlayerId);
                }
            }
        }
    }

    public void OnHandleJoinSceneNTFRsp(int sceneId, ScenePlayerDetailInfo playerInfo)
    {
        if (sceneId == Instance.m_WeddingRoomID)
        {
            // As with leaving, joins are accepted only in Idle, and only detail info of the
            // wedding subtype is used; any other kind is dropped silently.
            if (Instance.m_WeddingSceneState == EWeddingSceneState.Idle)
            {
                WeddingScenePlayerDetailInfo info = playerInfo as WeddingScenePlayerDetailInfo;
                if (info != null)
                {
                    Instance.AddPlayer(info);
                }
            }
        }
    }
        
    /// <summary>
    /// 玩家进入婚宴场景后初始化
    /// </summary>
    /// <param name="netMsg"></param>
    public void OnHandlePlayerJoinSceneRsp(PlayerJoinSceneRsp netMsg)
    {
        // Joins to any other scene type are ignored. For a wedding scene, room data and guests are
        // filled in first, so that OnLoadWeddingOutRoom has a list to build bodies for.
        if (netMsg.sceneType == (int)ESceneTypeDef.WeddingScene)
        {
            Instance.InitRoomData(netMsg);
            GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGROOM;
            GameMain.maingame.StartCoroutine(OnLoadWeddingOutRoom());
        }
    }

    /// <summary>
    /// 依次重新构建玩家外观
    /// </summary>
    /// <param name="weddingPlayer"></param>
    /// <param name="itemType"></param>
    /// <param name="itemInfo"></param>
    /// <returns></returns>
    public IEnumerator RebulidPlayer(WeddingRoomPlayer weddingPlayer, StaticData.EItemType itemType, ItemStaticData itemInfo)
    {
        // Rebuilds run one at a time: each waits until m_coroutineList is empty, then registers
        // its own sign so later rebuilds wait in turn. For example, two clothing changes in one
        // frame start two coroutines; the second checks every frame until the first removes its
        // sign.
        while (m_coroutineList.Count > 0)
        {
            yield return null;
        }

        m_coroutnieSign++;
        m_coroutineList.Add(m_coroutnieSign);

        // Cloth info is re-initialised and the whole physical body recreated, rather than only the
        // changed slot.
        weddingPlayer.m_GamePlayer.RoleFitting.InitClothInfo();
        IEnumerator itor = weddingPlayer.m_GamePlayer.CreatePlayerPhysic(EGameLayer.Player, true);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Removing the sign lets the next waiting rebuild start.
        m_coroutineList.Remove(m_coroutnieSign);
    }

    /// <summary>
    /// 婚宴中玩家属性变化
    /// </summary>
    /// <param name="netMsg"></param>
    public void OnHandleSceneAttrChangeNTF(SceneAttrChangeNtf netMsg)
    {
        // The single changed attribute is wrapped in a one-entry dictionary and merged into both
        // the room record and the GamePlayer's attribute data, so the two stay in step.
        WeddingRoomPlayer player = Instance.GetPlayerById(netMsg.playerId);
        if (player != null)
        {
            Dictionary<string, object> attrDic = new Dictionary<string, object>();
            attrDic.Add(netMsg.strAttr, netMsg.value);
            player.m_AttrData.Merge(attrDic);
            player.m_GamePlayer.PlayerAttr.AttrData.Merge(attrDic);

            // Attribute names matching an EItemType member are clothing slots. The body is rebuilt
            // only outside a room load, for a non-audience player who already has a body; during a
            // load, CreateAllWeddingPlayer builds from the merged data instead.
            if (Enum.IsDefined(typeof(StaticData.EItemType), netMsg.strAttr) && !Instance.m_IsCreatingRoom)
            {
                if (player.m_PlayerStatus != EWeddingScenePlayerStatus.Audiance && player.m_GamePlayer.BodyCreated)
                {
                    StaticData.EItemType itemType = (StaticData.EItemType)Enum.Parse(typeof(StaticData.EItemType), netMsg.strAttr);
                    // The value carries the item ID as text, and int.Parse throws on non-numeric
                    // text.
                    ItemStaticData itemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(int.Parse(netMsg.value));
                    GameMain.maingame.StartCoroutine(RebulidPlayer(player, itemType, itemInfo));
                }
            }
            else if (netMsg.strAttr == "Name")
            {
                // Name and IsVip changes refresh both the general title and the wedding status
                // title. Level, VIP level and dance-group fields refresh only the general title,
                // Birthday is accepted with no action, and any other name is logged as an error.
                player.m_RoleName = netMsg.value;
                if (player.m_GamePlayer.RoleTitle != null)
                {
                    player.m_GamePlayer.RoleTitle.SetPlayerTitle();
                    player.m_GamePlayer.RoleTitle.SetWeddingStatusTitle(player.m_PlayerStatus);
                }
            }
            else if (netMsg.strAttr == "VIPLevel")
            {
                player.m_VipLevel = int.Parse(netMsg.value);
                if (player.m_GamePlayer.RoleTitle != null)
                {
                    player.m_GamePlayer.RoleTitle.SetPlayerTitle();
                }
            }
            else if (netMsg.strAttr == "Level")
            {
                player.m_Level = int.Parse(netMsg.value);
                if (player.m_GamePlayer.RoleTitle != null)
                {
                    player.m_GamePlayer.RoleTitle.SetPlayerTitle();
                }
            }
            else if (netMsg.strAttr == "Birthday")
            {
                // 生日变化不需要处理
            }
            else if (netMsg.strAttr == "HeadIcon")
            {
                player.m_HeadUrl = netMsg.value;
            }
            else if (netMsg.strAttr == "IsVip")
            {
                // bool.Parse accepts only true or false text, in any letter case, and throws
                // otherwise.
                player.m_IsVip = bool.Parse(netMsg.value);
                if (player.m_GamePlayer.RoleTitle != null)
                {
                    player.m_GamePlayer.RoleTitle.SetPlayerTitle();
                    player.m_GamePlayer.RoleTitle.SetWeddingStatusTitle(player.m_PlayerStatus);
                }
            }
            else if (netMsg.strAttr == "DanceGroupBadgeIndex" || netMsg.strAttr == "DanceGroupId" || netMsg.strAttr == "DanceGroupName")
            {
                if (player.m_GamePlayer.RoleTitle != null)
                {
                    player.m_GamePlayer.RoleTitle.SetPlayerTitle();
                }
            }
            else
            {
                UnityEngine.Debug.LogError("SceneAttrChangeNtf:" + netMsg.strAttr);
            }
        }
    }

    /// <summary>
    /// Loads the outdoor party stage in a fixed order: movement and outdoor animations, the
    /// MarryParty stage, the room and fireworks windows (only while Idle), then every guest's body.
    /// m_IsCreatingRoom stays raised for the whole sequence.
    /// </summary>
    IEnumerator OnLoadWeddingOutRoom()
    {
        SceneLoadingControl.ShowLoading(true);

        // The flag is raised before the first yield, so handlers that run between frames of this
        // load already see it.
        Instance.m_IsCreatingRoom = true;
        UIManager.DestroyAllUI();

        IEnumerator itor = null;
        itor = AnimationLoader.LoadPlayerMoveAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = AnimationLoader.LoadWeddingOutAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = SceneLoader.LoadStageScene("MarryParty");
        while (itor.MoveNext())
        {
            yield return null;
        }

        // When the ceremony has already started on joining, the room and fireworks windows are not
        // opened.
        if (Instance.m_WeddingSceneState == EWeddingSceneState.Idle)
        {
            itor = UIManager.ShowUIAsync(EWndID.UI_WeddingRoom, null);
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = UIManager.ShowUIAsync(EWndID.UI_FireWorks, true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // Bodies are built only after the stage has loaded, because CreateWeddingPlayerPhysics
        // attaches WeddingOutScene to the current scene object.
        itor = Instance.CreateAllWeddingPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }

        Instance.m_IsCreatingRoom = false;


        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.World, 0);
        SceneLoadingControl.ShowLoading(false);
    }
    #endregion

    #region 场景切换协同逻辑

    /// <summary>
    /// 切换场景至室内
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnSwitchWeddingInRoom()
    {
        // Waits for any outdoor load to finish, so the two loads never overlap.
        while (Instance.m_IsCreatingRoom)
        {
            yield return null;
        }
        SceneLoadingControl.ShowLoading(true);

        UIManager.DestroyAllUI();

        // Animations are stripped from existing bodies before the outdoor animation sets are
        // released; then the indoor set is loaded.
        Instance.ClearPlayerAni();
        AnimationLoader.ReleasePlayerMoveAni();
        AnimationLoader.ReleaseWeddingOutAni();

        IEnumerator itor = null;
        itor = AnimationLoader.LoadWeddingInAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = SceneLoader.LoadStageScene("Church");
        while (itor.MoveNext())
        {
            yield return null;
        }

        WeddingInScene curScene = null;
        if (MSceneBehaviour.Current != null)
        {
            curScene = MSceneBehaviour.Current.gameObject.AddComponent<WeddingInScene>();
            // Clears bits 13 and 5 of the church camera's culling mask, so objects on those two
            // layers are not rendered here.
            MSceneBehaviour.Current.CurSceneCamera.cullingMask &= ~(1 << 13);
			MSceneBehaviour.Current.CurSceneCamera.cullingMask &= ~(1 << 5);
        }

        // Only the first guest with Bride status gets the big dress swap; the loop stops after
        // her.
        List<WeddingRoomPlayer> roomPlayerList = Instance.m_GuestList;
        for (int i = 0; i < roomPlayerList.Count; i++)
        {
            if (roomPlayerList[i].m_PlayerStatus == EWeddingScenePlayerStatus.Bride)
            {
                itor = ChangeWeddingDress(true, roomPlayerList[i].m_GamePlayer);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                break;
            }
        }

        // curScene is null when no scene behaviour was current, and in that case PlayerEnterScene
        // is not called.
        if (curScene != null)
        {
            curScene.PlayerEnterScene();
        }

        itor = UIManager.ShowUIAsync(EWndID.UI_FireWorks, false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = UIManager.ShowUIAsync(EWndID.UI_WeddingStart, null);
        while (itor.MoveNext())
        {
            yield return null;
        }

        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.Wedding, 0);

        // Clears the flag and hides the loading screen once the windows and wedding music are in
        // place.
        Instance.m_IsCreatingRoom = false;
        SceneLoadingControl.ShowLoading(false);
    }

    /// <summary>
    /// 返回大世界
    /// </summary>
    /// <param name="lobbyFlag"></param>
    /// <returns></returns>
    public IEnumerator BackToWorld(EWndID lobbyFlag)
    {
        // The loading screen appears before the wait, so a pending outdoor load finishes behind
        // it.
        SceneLoadingControl.ShowLoading(true);
        while (Instance.m_IsCreatingRoom)
        {
            yield return null;
        }

        // Guests, tracked coroutines and room fields are cleared before the world map loads;
        // ClearALLData keeps the main player's object and rebuilds its physics.
        Instance.ClearALLData();

        UIManager.DestroyAllUI();

        AnimationLoader.ReleasePlayerMoveAni();
        AnimationLoader.ReleaseWeddingOutAni();
        AnimationLoader.ReleaseWeddingInAni();

        IEnumerator itor = null;
        itor = SceneLoader.LoadStageScene("NewWorldMap");
        while (itor.MoveNext())
        {
            yield return null;
        }

        {
            // After the map loads, the world scene's building status is refreshed.
            WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
            if (worldScene != null)
            {
                worldScene.ReFreshBuildingStaus();
            }
        }

        // Passing EWndID.None returns to the world without opening any window.
        if (lobbyFlag != EWndID.None)
        {
            itor = UIManager.ShowUIAsync(lobbyFlag, null);

            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.World, 0);

        // Runs last, so a main player wearing the big wedding hair or suit is switched back to the
        // small ones on the world map.
        itor = ChangeWeddingDress(false, GamePlayer.MainPlayer);
        while (itor.MoveNext())
        {
            yield return null;
        }

        SceneLoadingControl.ShowLoading(false);
    }

    /// <summary>
    /// 如果玩家是新娘且规则允许用全身时装，将会替换新娘身上的设定好的时装
    /// </summary>
    /// <param name="isBig">是否大换装</param>
    /// <returns></returns>
    public IEnumerator ChangeWeddingDress(bool isBig, GamePlayer player)
    {
        // Only female players are changed. With isBig true, hair or a suit whose ID equals the
        // small one configured in CoupleSetting is swapped for the big one; with isBig false, the
        // reverse. For example, on the way back to the world, hair with the big hair ID becomes
        // the small hair item, while any other hair is left alone.
        if (player.PlayerAttr.AttrData.Sex == ESex.Female)
        {
            int bigHairId = ServerSetting.CoupleSetting.bigHair;
            int bigSuitId = ServerSetting.CoupleSetting.bigSuit;

            int smallHairId = ServerSetting.CoupleSetting.smallHair;
            int smalSuitId = ServerSetting.CoupleSetting.smalSuit;



            ItemStaticData hairInfo = player.RoleFitting.GetCloth(StaticData.EItemType.Cloth_Hair);
            if (hairInfo != null)
            {
                if (hairInfo.Id == (isBig ? smallHairId : bigHairId))
                {
                    // When the target item has no static data, the swap is skipped and the current
                    // item stays on.
                    ItemStaticData changeInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(isBig ? bigHairId : smallHairId);
                    if (changeInfo != null)
                    {
                        IEnumerator itor = player.RoleFitting.TryOnCloth(changeInfo, EGameLayer.Player);
                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }
                }
            }

            ItemStaticData suitInfo = player.RoleFitting.GetCloth(StaticData.EItemType.Cloth_Suit);
            if (suitInfo != null)
            {
                if (suitInfo.Id == (isBig ? smalSuitId : bigSuitId))
                {
                    ItemStaticData changeInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(isBig ? bigSuitId : smalSuitId);
                    if (changeInfo != null)
                    {
                        IEnumerator itor = player.RoleFitting.TryOnCloth(changeInfo, EGameLayer.Player);
                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region 婚宴玩家管理函数

    /// <summary>
    /// 开始婚宴后初始化
    /// </summary>
    /// <param name="info"></param>
    public void InitRoomData(PlayerJoinSceneRsp info)
    {
        if (info != null)
        {
            // The local player's status comes from the join reply itself, separately from the
            // per-guest statuses read below.
            m_PlayerStatus = (EWeddingScenePlayerStatus)info.status;
            if (info.sceneInfo != null)
            {
                if (info.sceneInfo.briefInfo != null)
                {
                    // Brief info of another type leaves every room field at its previous value.
                    WeddingSceneInfoNtf brief = info.sceneInfo.briefInfo as WeddingSceneInfoNtf;
                    if (brief != null)
                    {
                        m_WeddingRoomID = brief.sceneId;
                        m_WeddingRoomName = brief.sceneName;
                        m_WeddingRoomIndex = brief.sceneIndex;
                        m_HasPassword = brief.hasPassword;
                        m_GuestCount = brief.guestCount;
                        m_MaxGuestCount = brief.maxGuestCount;
                        m_WeddingSceneState = (EWeddingSceneState)brief.state;
                        m_WeddingSceneType = (EWeddingSceneType)brief.weddingSceneType;
                        m_BrideId = brief.brideId;
                        m_GroomId = brief.groomId;
                        m_AudianceCount = brief.audianceCount;
                        m_MaxAudianceCount = brief.maxAudianceCount;
                        m_CountDownTime = brief.countDownSeconds;
                        m_StrBrideHeadUrl = brief.femaleAvatar;
                        m_StrGroomHeadUrl = brief.maleAvatar;
                    }
                }

                if (info.sceneInfo.listPlayerInfo != null)
                {
                    // Each guest gets a logic-only GamePlayer here; visible bodies are built later
                    // by CreateAllWeddingPlayer. Entries of another detail type are skipped, and
                    // guests without attributes are logged and not added.
                    for (int i = 0; i < info.sceneInfo.listPlayerInfo.Count; i++)
                    {
                        WeddingScenePlayerDetailInfo playerInfo = info.sceneInfo.listPlayerInfo[i] as WeddingScenePlayerDetailInfo;
                        if (playerInfo != null)
                        {
                            WeddingRoomPlayer player = new WeddingRoomPlayer();
                            player.DoDecode(playerInfo);

                            // 发设置者的时装信息
                            if (playerInfo.attrs != null)
                            {
                                playerInfo.attrs.Decode();
                                player.m_AttrData.Merge(playerInfo.attrs.AttrsDict);
                                CreateWeddingPlayerLogic(player);
                                m_GuestList.Add(player);
                            }
                            else
                            {
                                UnityEngine.Debug.LogError("attrData is null");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 玩家进入婚宴
    /// </summary>
    /// <param name="playerInfo"></param>
    public void AddPlayer(WeddingScenePlayerDetailInfo playerInfo)
    {
        // Adds a guest who joins after the room is loaded. A player ID already in the list is
        // logged and ignored, keeping the first entry.
        if (playerInfo != null)
        {
            WeddingRoomPlayer player = Instance.GetPlayerById(playerInfo.playerId);
            if (player == null)
            {
                player = new WeddingRoomPlayer();
                player.DoDecode(playerInfo);
                if (playerInfo.attrs != null)
                {
                    playerInfo.attrs.Decode();
                    player.m_AttrData.Merge(playerInfo.attrs.AttrsDict);
                    CreateWeddingPlayerLogic(player);
                    // The new logic object is placed at (500, 500, 500) before its body is built.
                    player.m_GamePlayer.gameObject.transform.position = Vector3.one * 500;
                    m_GuestList.Add(player);

                    // During a room load the body is left to CreateAllWeddingPlayer, which walks
                    // m_GuestList after this entry has been added.
                    if (!Instance.m_IsCreatingRoom)
                    {
                        // StartCoroutine runs the routine synchronously up to its first yield. If
                        // CreateWeddingPlayerPhysics ends without yielding (an audience member,
                        // for example), it has already tried to remove its dictionary entry before
                        // one exists. The finished flag set by RunAndMarkFinished keeps a
                        // completed build from being added and left in m_CoroutineDic.
                        bool[] finished = new bool[1];
                        Coroutine cor = GameMain.maingame.StartCoroutine(RunAndMarkFinished(CreateWeddingPlayerPhysics(player, true), finished));
                        if (!finished[0])
                        {
                            m_CoroutineDic.Add(player.m_RoleId, cor);
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("attrData is null");
                }
            }
            else
            {
                UnityEngine.Debug.LogError("have the same player:" + playerInfo.playerName);
            }
        }
    }

    /// <summary>
    /// 玩家离开婚宴中的逻辑处理
    /// </summary>
    /// <param name="playerid"></param>
    public void RemovePlayer(ulong playerid)
    {
        WeddingRoomPlayer playerInfo = Instance.GetPlayerById(playerid);
        if (playerInfo != null)
        {
            // A body build still running for the leaving player is stopped first, so it cannot
            // resume on a destroyed object.
            if (m_CoroutineDic.ContainsKey(playerid))
            {
                Coroutine cor = m_CoroutineDic[playerid];
                if (cor != null)
                {
                    GameMain.maingame.StopCoroutine(m_CoroutineDic[playerid]);
                }

                m_CoroutineDic.Remove(playerid);
            }

            // Only guests other than the main player that have a GamePlayer are destroyed and
            // removed from m_GuestList.
            if (playerInfo.m_GamePlayer != null && !playerInfo.m_IsMainPlayer)
            {
                GamePlayer.DestoryGamePlayer(playerInfo.m_GamePlayer);
                Instance.m_GuestList.Remove(playerInfo);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("have not the player:" + playerid);
        }
    }

    /// <summary>
    /// 改变玩家在婚宴中的状态
    /// </summary>
    /// <param name="info"></param>
    public int UpdatePlayerStatus(PlayerChangeStatusNtf info)
    {
        int oldStatus = 0;
        WeddingRoomPlayer netPlayer = GetPlayerById(info.playerId);

        if (netPlayer != null)
        {
            oldStatus = (int)netPlayer.m_PlayerStatus;
            // Whether the old status had a body is captured before the status is overwritten, so
            // the transition can be classified.
            bool hasBody = this.HasBody(netPlayer.m_PlayerStatus);
            netPlayer.m_PlayerStatus = (EWeddingScenePlayerStatus)info.status;

            // During a room load only the stored status changes; CreateAllWeddingPlayer later
            // builds bodies from it.
            if (oldStatus != info.status && !Instance.m_IsCreatingRoom)
            {
                // From no body to body, RebuildPlayerBody starts unless a build is already
                // tracked; from body to body, only the status title is refreshed. Toward no body,
                // any tracked build is stopped, then the main player is hidden on the Player_UI
                // layer without a title, while another guest's object is destroyed and replaced
                // with a fresh logic-only GamePlayer. For example, Guest to Audiance takes this
                // last path.
                if (this.HasBody(netPlayer.m_PlayerStatus))
                {
                    if (!hasBody)
                    {
                        if (!m_CoroutineDic.ContainsKey(netPlayer.m_RoleId))
                        {
                            Coroutine cor = GameMain.maingame.StartCoroutine(RebuildPlayerBody(netPlayer));
                            m_CoroutineDic.Add(netPlayer.m_RoleId, cor);
                        }
                    }
                    else
                    {
                        netPlayer.m_GamePlayer.RoleTitle.SetWeddingStatusTitle(netPlayer.m_PlayerStatus);
                    }
                }
                else
                {
                    if (m_CoroutineDic.ContainsKey(netPlayer.m_RoleId))
                    {
                        Coroutine cor = m_CoroutineDic[netPlayer.m_RoleId];
                        if (cor != null)
                        {
                            GameMain.maingame.StopCoroutine(cor);
                        }
                        m_CoroutineDic.Remove(netPlayer.m_RoleId);
                    }

                    if (netPlayer.m_GamePlayer != null)
                    {
                        if (netPlayer.m_IsMainPlayer)
                        {
                            netPlayer.m_GamePlayer.SetGamePlayerLayer(EGameLayer.Player_UI);
                            netPlayer.m_GamePlayer.DestroyPlayerTitle();
                        }
                        else
                        {
                            GamePlayer.DestoryGamePlayer(netPlayer.m_GamePlayer);
                            netPlayer.m_GamePlayer = null;

                            CreateWeddingPlayerLogic(netPlayer);
                        }
                    }
                }
            }
        }
        else
        {
            UnityEngine.Debug.LogError("have not the player:" + info.playerId);
        }

        return oldStatus;
    }

    /// <summary>
    /// 根据ID获取婚宴中的玩家
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public WeddingRoomPlayer GetPlayerById(UInt64 playerId)
    {
        // A linear scan with no early exit: with duplicate role IDs the last match is returned,
        // and null when none matches.
        WeddingRoomPlayer temp = null;
        for (int i = 0; i < Instance.m_GuestList.Count; i++)
        {
            if (Instance.m_GuestList[i].m_RoleId == playerId)
            {
                temp = Instance.m_GuestList[i];
            }
        }

        return temp;
    }

    /// <summary>
    /// Builds guests one after another, each finishing before the next starts.
    /// </summary>
    public IEnumerator CreateAllWeddingPlayer()
    {
        IEnumerator itor = null;

        for (int i = 0; i < m_GuestList.Count; i++)
        {
            WeddingRoomPlayer player = m_GuestList[i];
            itor = CreateWeddingPlayerPhysics(player, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    public IEnumerator CreateWeddingPlayerPhysics(WeddingRoomPlayer player, bool isNewEnterPlayer)
    {
        // For a status with a body and no tracked build, the main player returns to the Player
        // layer with a title, while other guests have their physics created frame by frame. A main
        // player whose status has no body is hidden on Player_UI instead.
        if (HasBody(player.m_PlayerStatus))
        {
            if (!m_CoroutineDic.ContainsKey(player.m_RoleId))
            {
                if (player.m_GamePlayer != null)
                {
                    if (player.m_IsMainPlayer)
                    {
                        player.m_GamePlayer.SetGamePlayerLayer(EGameLayer.Player);
                        player.m_GamePlayer.CreateTitle();
                    }
                    else
                    {
                        IEnumerator itor = player.m_GamePlayer.CreatePlayerPhysic(EGameLayer.Player, true);
                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }

                    player.m_GamePlayer.RoleTitle.SetWeddingStatusTitle(player.m_PlayerStatus);
                }
            }
        }
        else
        {
            if (player.m_IsMainPlayer)
            {
                player.m_GamePlayer.SetGamePlayerLayer(EGameLayer.Player_UI);
                player.m_GamePlayer.DestroyPlayerTitle();
            }
        }

        // Every player, with or without a body, is handed to WeddingOutScene, which is attached to
        // the current scene object on first use.
        if (MSceneBehaviour.Current != null)
        {
            WeddingOutScene curScene = MSceneBehaviour.Current.gameObject.GetComponent<WeddingOutScene>();

            if (curScene == null)
            {
                curScene = MSceneBehaviour.Current.gameObject.AddComponent<WeddingOutScene>();
            }

            curScene.PlayerEnter(player, isNewEnterPlayer);
        }

        // The stored facing direction is applied to the motor, with Y forced to 0.
        if (player.m_GamePlayer.MovementMotor != null)
        {
            player.m_GamePlayer.MovementMotor.movementDirection = new Vector3(player.fDirectionX, 0, player.fDirectionZ);
        }

        // The entry is removed on completion, so m_CoroutineDic holds only builds still in
        // progress.
        if (m_CoroutineDic.ContainsKey(player.m_RoleId))
        {
            m_CoroutineDic.Remove(player.m_RoleId);
        }
    }

    /// <summary>
    /// Passes on every value the wrapped routine yields and sets finished[0] only after it ends. A
    /// one-element array is used because iterator methods cannot take ref parameters.
    /// </summary>
    private IEnumerator RunAndMarkFinished(IEnumerator itor, bool[] finished)
    {
        while (itor.MoveNext())
        {
            yield return itor.Current;
        }
        finished[0] = true;
    }

    /// <summary>
    /// 重新构建玩家身体
    /// </summary>
    /// <returns></returns>
    public IEnumerator RebuildPlayerBody(WeddingRoomPlayer player)
    {
        // The main role keeps its existing body and is only moved back to the Player layer with a
        // new title; other players get their physics created.
        if (player.m_GamePlayer.IsMainRole)
        {
            player.m_GamePlayer.SetGamePlayerLayer(EGameLayer.Player);
            player.m_GamePlayer.CreateTitle();
        }
        else
        {
            IEnumerator itor = player.m_GamePlayer.CreatePlayerPhysic(EGameLayer.Player, true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        player.m_GamePlayer.RoleTitle.SetWeddingStatusTitle(player.m_PlayerStatus);

        // Removing the entry marks this build as no longer in progress for RemovePlayer and
        // UpdatePlayerStatus.
        if (m_CoroutineDic.ContainsKey(player.m_RoleId))
        {
            m_CoroutineDic.Remove(player.m_RoleId);
        }
    }

    /// <summary>
    /// 创建婚宴玩家逻辑模型
    /// </summary>
    /// <param name="player"></param>
    public void CreateWeddingPlayerLogic(WeddingRoomPlayer player)
    {
        // The main player reuses GamePlayer.MainPlayer, hidden at once if its status has no body.
        // Any other guest gets a new logic object built from its ID, name, sex and level, which
        // are first copied into m_AttrData.
        if (player.m_IsMainPlayer)
        {
            player.m_GamePlayer = GamePlayer.MainPlayer;
            if (!HasBody(player.m_PlayerStatus))
            {
                player.m_GamePlayer.SetGamePlayerLayer(EGameLayer.Player_UI);
                player.m_GamePlayer.DestroyPlayerTitle();
            }
        }
        else
        {
            player.m_AttrData.RoleId = player.m_RoleId;
            player.m_AttrData.Name = player.m_RoleName;
            player.m_AttrData.Sex = player.m_RoleSex;
            player.m_AttrData.Level = player.m_Level;

            player.m_GamePlayer = GamePlayer.CreatePlayerLogic(player.m_AttrData);
        }
    }

    /// <summary>
    /// 通过状态判断是否需要身体
    /// </summary>
    /// <param name="status"></param>
    /// <returns></returns>
    public bool HasBody(EWeddingScenePlayerStatus status)
    {
        // None and Host are treated as invalid and logged. Bride, groom, bridesmaid, groomsman and
        // guest get a body, while the audience and any unlisted value do not.
        bool hasBody = true;
        switch (status)
        {
            case EWeddingScenePlayerStatus.None:
                UnityEngine.Debug.LogError("player status is error");
                hasBody = false;
                break;
            case EWeddingScenePlayerStatus.Host:
                UnityEngine.Debug.LogError("player status is error");
                hasBody = false;
                break;
            case EWeddingScenePlayerStatus.Guest:
                hasBody = true;
                break;
            case EWeddingScenePlayerStatus.Bride:
                hasBody = true;
                break;
            case EWeddingScenePlayerStatus.Bridesmaid:
                hasBody = true;
                break;
            case EWeddingScenePlayerStatus.Groom:
                hasBody = true;
                break;
            case EWeddingScenePlayerStatus.Groomsman:
                hasBody = true;
                break;
            case EWeddingScenePlayerStatus.Audiance:
                hasBody = false;
                break;
            default:
                hasBody = false;
                break;
        }

        return hasBody;
    }

    /// <summary>
    /// 修改婚宴场景名称和密码
    /// </summary>
    /// <param name="info"></param>
    public void ChnageSceneBriefInfo(PlayerChangeSceneBriefInfoReq info)
    {
        m_WeddingRoomName = info.sceneName;
        m_WeddingRoomPassword = info.newPwd;
        // The password flag is derived from the new password, so a null or empty password turns it
        // off.
        m_HasPassword = !string.IsNullOrEmpty(m_WeddingRoomPassword);
    }

    #endregion 

    /// <summary>
    /// 婚礼场景玩家的子队列生成
    /// </summary>
    /// <returns></returns>
    public List<WeddingRoomPlayer> GetPlayerListWithoutAudiance()
    {
        // The result puts the groom first, the bride second, and other non-audience players after
        // them in list order. Worked example: [Guest A, Bride B, Groom C] gives [A], then [B, A],
        // then [C, B, A]. [Groom C, Bride B, Guest A] also gives [C, B, A], because once the groom
        // is in, B goes to index 1.
        List<WeddingRoomPlayer> playerlist = new List<WeddingRoomPlayer>();
        bool isGroomIN = false;
        for (int i = 0; i < m_GuestList.Count; i++)
        {
            WeddingRoomPlayer info = m_GuestList[i];
            if (info.m_PlayerStatus == EWeddingScenePlayerStatus.Groom)
            {
                playerlist.Insert(0, info);
                isGroomIN = true; 
            }
            else if (info.m_PlayerStatus == EWeddingScenePlayerStatus.Bride)
            {
                playerlist.Insert((!isGroomIN)?0:1, info);
            }
            else if (info.m_PlayerStatus != EWeddingScenePlayerStatus.Audiance)
            {
                playerlist.Add(info);
            }
        }
        
        return playerlist;
    }

    /// <summary>
    /// Same ordering as GetPlayerListWithoutAudiance, with the audience appended at the end in list
    /// order.
    /// </summary>
    public List<WeddingRoomPlayer> GetAllPlayer()
    {
        List<WeddingRoomPlayer> playerlist = GetPlayerListWithoutAudiance();

        for (int i = 0; i < m_GuestList.Count; i++)
        {
            if (m_GuestList[i].m_PlayerStatus == EWeddingScenePlayerStatus.Audiance)
            {
                playerlist.Add(m_GuestList[i]);
            }
        }

        return playerlist;
    }


    public void AddFireWork(FireWorkInfo firework)
    {
        // Contains relies on FireWorkInfo's own equality, so a duplicate is logged and not queued
        // twice.
        if (!m_FireWorkList.Contains(firework))
        {
            m_FireWorkList.Add(firework);
        }
        else
        {
            UnityEngine.Debug.LogError("have this fireworkinfo");
        }
    }

    public bool CanPlayFireWork(FireWorkInfo firework)
    {
        // The candidate joins the list only for this check and is removed before returning. With
        // five or fewer entries including it, it may play; above that, the list is sorted by
        // FireWorkInfo's own ordering, and play is refused when the candidate sorts first or the
        // first entry is not Normal level. For example, five queued plus the candidate makes six,
        // so the check applies. The sort leaves m_FireWorkList reordered.
        bool canPlay = true;
        FireWorkInfo temp = null;
        m_FireWorkList.Add(firework);
        if (m_FireWorkList.Count > 5)
        {
            m_FireWorkList.Sort();
            temp = m_FireWorkList[0];
            if (firework.Equals(temp))
            {
                canPlay = false;
            }
            else if (temp.level != (int)EFireWorkLevel.Normal)
            {
                canPlay = false;
            }
        }
        m_FireWorkList.Remove(firework);
        return canPlay;
    }

    public void RemoveFirework(FireWorkInfo firework)
    {
        if (m_FireWorkList.Contains(firework))
        {
            m_FireWorkList.Remove(firework);
        }
        else
        {
            UnityEngine.Debug.LogError("this firework have removed " + firework.plyayerid);
        }
    }

    public void ClearPlayerAni()
    {
        // Strips every animation from each guest whose GamePlayer tests true; the others are
        // skipped.
        for (int i = 0; i < m_GuestList.Count; i++)
        {
            WeddingRoomPlayer temp = m_GuestList[i];
            if (temp.m_GamePlayer)
            {
                temp.m_GamePlayer.RoleAni.RemoveAllAnimation();
            }
        }
    }

    public int GetSeed()
    {
        int seed = 0;

        // Sums the bride ID, groom ID, room ID and room index into one int, with each 64-bit ID
        // cut to its low 32 bits by the cast. For example, bride 3, groom 4, room 10 and index 2
        // give 19.
        seed += (int)m_BrideId;
        seed += (int)m_GroomId;
        seed += m_WeddingRoomID;
        seed += m_WeddingRoomIndex;

        return seed;
    }
    
    public void ClearALLData()
    {
        // Every tracked build is stopped before guests are disposed of, so none resumes on a
        // destroyed object.
        foreach (Coroutine cor in m_CoroutineDic.Values)
        {
            if (cor != null)
            {
                GameMain.maingame.StopCoroutine(cor);
            }
        }

        m_CoroutineDic.Clear();

        // Guests are taken from the front of the list until it is empty.
        while (Instance.m_GuestList.Count > 0)
        {
            WeddingRoomPlayer player = Instance.m_GuestList[0];
            Instance.m_GuestList.RemoveAt(0);
            if (player.m_GamePlayer != null)
            {
                player.m_GamePlayer.RoleAni.RemoveAllAnimation();
                player.m_GamePlayer.RoleAni.RemoveMoveingScript();
                // Other guests' objects are destroyed. The main player's object is kept: it is
                // detached from its parent, its body node is renamed, the record's link to it is
                // dropped, and its physics are rebuilt on the Player layer in a new coroutine.
                if (!player.m_IsMainPlayer)
                {
                    GamePlayer.DestoryGamePlayer(player.m_GamePlayer);
                }
                else
                {
                    player.m_GamePlayer.gameObject.transform.SetParent(null);
                    player.m_GamePlayer.RoleBody.BodyNode.name = "bone";
                    player.m_GamePlayer = null;
                    GameMain.maingame.StartCoroutine(GamePlayer.MainPlayer.CreatePlayerPhysic(EGameLayer.Player, true));
                }
            }
        }

        m_FireWorkList.Clear();
        m_IndexCount = 0;

        // The room fields then return to the same defaults as their declarations.
        m_IsCreatingRoom = false;
        m_WeddingRoomID = 0;
        m_PlayerStatus = EWeddingScenePlayerStatus.None;
        // 婚誓
        m_StrOath = string.Empty;
        // 场景名称
        m_WeddingRoomName = string.Empty;
        // 房间序号
        m_WeddingRoomIndex = 0;
        // 房间是否有密码
        m_HasPassword = false;
        // 房间密码
        m_WeddingRoomPassword = string.Empty;
        // 客人人数
        m_GuestCount = 0;
        // 最大客人数
        m_MaxGuestCount = 0;
        // 场景状态
        m_WeddingSceneState = EWeddingSceneState.None;
        // 婚礼种类
        m_WeddingSceneType = EWeddingSceneType.None;
        // 新娘ID
        m_BrideId = 0;
        // 新郎ID
        m_GroomId = 0;
        // 观众人数
        m_AudianceCount = 0;
        // 最大婚宴人数
        m_MaxAudianceCount = 0;
        // 婚礼倒计时
        m_CountDownTime = 0;

        m_StrBrideHeadUrl = string.Empty;

        m_StrGroomHeadUrl = string.Empty;
    }

    #region 婚誓

    /// <summary>
    /// Set by OnHandleApplyForMarryNtf when a proposal arrives during a room load, holding the
    /// applicant and oath in place of the broadcast.
    /// </summary>
    public MarryOath m_MarryOath = null;

    #endregion

    #region 烟花处理

    /// <summary>
    /// 使用烟花失败答复
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleFireworksFailRsp(Protocol protocol)
    {
        FireworksFailRsp rsp = protocol.GetBody() as FireworksFailRsp;
        if (null != rsp)
        {
            // Forwards the error and the level of the failed request to UI listeners;
            // DONT_REQUIRE_LISTENER lets the broadcast go out even with no subscriber.
            Messenger<Protocols.Error.ErrorID, EFireWorkLevel>.Broadcast("L2U_Wedding_FireworksFailRsp", rsp.error, rsp.req.level, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// 使用烟花通知
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleFireworksNtf(Protocol protocol)
    {
        FireworksNtf ntf = protocol.GetBody() as FireworksNtf;
        if (null != ntf)
        {
            // Forwards the whole notification unchanged to the UI.
            Messenger<FireworksNtf>.Broadcast("L2U_Wedding_FireworksNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    #endregion 

    #region 求婚处理

    /// <summary>
    /// 求婚通知
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleApplyForMarryNtf(Protocol protocol)
    {
        PlayerApplyForMarryNtf ntf = protocol.GetBody() as PlayerApplyForMarryNtf;

        if (null != ntf)
        {
            // While m_IsCreatingRoom is set, the room load has destroyed all UI, so the proposal
            // is kept in a new m_MarryOath, replacing any earlier one.
            if (Instance.m_IsCreatingRoom)
            {
                MarryOath mo = new MarryOath();
                m_MarryOath = mo;

                mo.applyPlayerId = ntf.ntf.applyPlayerId;
                mo.applyPlayerName = ntf.ntf.applyPlayerName;
                mo.oath = ntf.ntf.oath;
            }
            else
            {
                // This broadcast passes no MessengerMode, so it takes the Messenger default.
                Messenger<System.UInt64 /*applyPlayerId*/ , System.String /*oath*/>.Broadcast("L2U_Wedding_PlayerApplyForMarryNtf", ntf.ntf.applyPlayerId, ntf.ntf.oath);
            }
        }
    }

    /// <summary>
    /// 申请结婚答复
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleApplyForMarryRsp(Protocol protocol)
    {
        PlayerApplyForMarryRsp rsp = protocol.GetBody() as PlayerApplyForMarryRsp;
        if (null != rsp)
        {
            // Passes only the error code of the reply on to the UI.
            Messenger<Protocols.Error.ErrorID>.Broadcast("L2U_Wedding_PlayerApplyForMarryRsp", rsp.rsp.errorCode, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// 回复求婚答复
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleAnswerApplyForMarryRsp(Protocol protocol)
    {
        PlayerAnswerApplyForMarryRsp rsp = protocol.GetBody() as PlayerAnswerApplyForMarryRsp;
        if (null != rsp)
        {
            // Passes only the error code of the answer reply on to the UI.
            Messenger<Protocols.Error.ErrorID>.Broadcast("L2U_Wedding_PlayerAnswerApplyForMarryRsp", rsp.errorCode, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    #endregion

    #region 玩家重建协程处理

    /// <summary>
    /// 正在执行的重建协程
    /// </summary>
    private List<int> m_coroutineList = new List<int>();

    /// <summary>
    /// Increasing counter that gives each RebulidPlayer run its own sign in m_coroutineList;
    /// ClearLogicData resets it to 0.
    /// </summary>
    private int m_coroutnieSign = 0;

    #endregion 
}
