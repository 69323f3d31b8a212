/*
 * Runs the dance waiting-room screen. It listens for scene and room notifications through
 * EventManager and keeps the 3D room and the 2D panels in step with WaitRoomLogic.waitRoomlogic.
 * The 3D side covers player bodies, per-player state effects and the host marker; the 2D side
 * covers room number, song, difficulty and host-only buttons. The player's own state changes and
 * leave requests go back through SceneLogic. Listeners added in OnDoAwake are removed in
 * OnDoDestroy, and those added in PrepareToShow are removed in AlreadyHide, so each pair must be
 * edited together. When uiData is true, ReadyToShow starts ShowAllPlayers, which holds the UI in
 * Loading until every ShowDancePlayer coroutine has removed itself from the room logic's coroutine
 * registry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine.UI;

public class WaitRoomControl : UIWindow
{
    //准备阶段相关

    [SerializeField] private StateBtnManager m_StateBtnManger;   

    [SerializeField] private PlayerCardManager m_PlayerInfoManger;//候选列表动画逻辑管理器

    //候选位置编辑相关

    [SerializeField] private ModifyRoomInfoWnd m_ModifyRoomInfoWnd;//设置房间属性界面

    [SerializeField] private WaitRoomSeatWnd m_WaitRoomSeatWnd;//设置候选位置

    /// <summary>
    /// Opened by OnHandleKickPlayerAndCloseHole with the seat position id to act on.
    /// </summary>
    [SerializeField] private KickPlayerWnd m_KickPlayerWnd;

    [SerializeField] private MusicListWnd m_MusicListWnd;

    /// <summary>
    /// Set up in PrepareToShow and released in OnDoDestroy; while the window is shown, its
    /// SetChampionInfo is itself the listener for the rank-list response.
    /// </summary>
    [SerializeField] private SongRankWnd m_SongRankWnd;

    [SerializeField]
    private GameObject m_ScreenShotPrefab;
    [SerializeField]
    private GameObject m_ReadyPrefab;
    [SerializeField]
    private GameObject m_EquipEffectPrefab;
    [SerializeField]
    private GameObject m_ScanEffectPrefab;
    /// <summary>
    /// Instantiated once in OnDoAwake into m_HostGameObject, the single host marker that
    /// SetHostWaitTable moves between tables.
    /// </summary>
    [SerializeField]
    private GameObject m_HosePrefab;

    /// <summary>
    /// Instantiated on first use by the InvitationView property, not in OnDoAwake.
    /// </summary>
    [SerializeField]
    private GameObject m_InvitationViewPreb;

    //3D特效对象池
    private List<GameObject> m_ReadyGameObjectsPool = new List<GameObject>();
    /// <summary>
    /// The Equip and Busy pools start empty and only grow when RemoveWaitRoomEffect hands an effect
    /// back. The ready pool above is pre-filled with four instances in OnDoAwake, and all three
    /// pools are refilled when effects are removed.
    /// </summary>
    private List<GameObject> m_EquipEffectsPool = new List<GameObject>();
    private List<GameObject> m_ScanEffectsPool = new List<GameObject>();

    [SerializeField]
    private Transform m_ChatAttachPoint;

    //2D相关

    [SerializeField]
    private Transform m_MsgBoxAttachPoint;
    [SerializeField]
    private Transform m_MenuBarAttachPoint;

    /// <summary>
    /// Parent for the StarDanceBar created lazily by the StarDanceBar property.
    /// </summary>
    [SerializeField]
    private Transform m_StarDanceAttachPoint;
    [SerializeField]
    private GameObject m_StarDanceBarPreb;

    [SerializeField]
    private Button m_InvitationBtn;

    //新手引导
    [SerializeField]
    private RectTransform m_StartBtn;
    [SerializeField]
    private RectTransform m_MusicInfoClickArea;
    [SerializeField]
    private RectTransform m_RoomInfoClickArea;

    [SerializeField]
    private Button m_BtnSeat;   //设置椅子

    [SerializeField]
    private Text m_RoomName;

    [SerializeField]
    private Sprite[] m_NumSprs;
    /// <summary>
    /// Digit images for the room number: index 0 is the ones digit and index 3 the thousands digit.
    /// SetRoomNum indexes m_NumSprs by digit value 0 to 9.
    /// </summary>
    [SerializeField]
    private Image[] m_NumImgs;

    [SerializeField]
    private Image m_LockImg;          //是否加锁

    [SerializeField]
    private Text m_ModeName;          //舞蹈模式

    [SerializeField]
    private Text m_SongName;          //歌曲名称

    /// <summary>
    /// RefreshRoomMusicInfo shows images from index 0 up to the difficulty value and hides the
    /// rest.
    /// </summary>
    [SerializeField]
    private Image[] m_StarList;       //难度星级显示

    [SerializeField]
    private WaitRoomPlayerInfoView m_PlayerInfoView;

    [SerializeField]
    private TeamBtnsView m_TeamBtnsView;

    [SerializeField]
    private TeamBtn m_TeamBtn;

    /// <summary>
    /// One marker for the whole room; it follows whichever host player SetHostWaitTable last
    /// processed.
    /// </summary>
    private GameObject m_HostGameObject;

    private InvitationView m_InvitationView;
    /// <summary>
    /// Creates the invitation view from its prefab on first access and caches it. The view is
    /// parented to the canvas, centred, and given a zero sizeDelta so it matches its anchor
    /// rectangle.
    /// </summary>
    private InvitationView InvitationView
    {
        get
        {
            if (m_InvitationView == null)
            {
                GameObject goInvitationView = (GameObject)GameObject.Instantiate(m_InvitationViewPreb);
                goInvitationView.name = "InvitationView";
                goInvitationView.transform.SetParent(UICanvas.transform);
                goInvitationView.transform.localPosition = Vector3.zero;
                goInvitationView.transform.localScale = Vector3.one;
                RectTransform rtInvitationView = goInvitationView.GetComponent<RectTransform>();
                rtInvitationView.anchoredPosition3D = Vector3.zero;
                rtInvitationView.sizeDelta = Vector2.zero;
                this.m_InvitationView = goInvitationView.GetComponent<InvitationView>();
            }
            return m_InvitationView;
        }
    }

    private CaptureScreenShotElem m_CaptureScreenShotToShareElem;

    /// <summary>
    /// Last own state that was neither Busy nor Equip. When the windows that force those states
    /// close, OnHandelUIWindowChanged uses it to return to Ready instead of always falling back to
    /// Wait.
    /// </summary>
    private EDanceScenePlayerState m_MyPreState = EDanceScenePlayerState.Wait;

    /// <summary>
    /// Runs once for the window's lifetime. It registers the listeners that OnDoDestroy removes,
    /// then builds the objects that persist across show/hide cycles: the host marker, the
    /// share-screenshot element and the initial ready-effect pool.
    /// </summary>
    protected override void OnDoAwake()
    {
        //订阅事件
        EventManager.AddL2UEventListener<ulong, int>("L2U_Scene_PlayerChangeStatusNtf", OnHandleChangePlayerStatusNtf);
        EventManager.AddL2UEventListener<ulong>("L2U_Scene_PlayerChangeStateInSceneNtf", OnHandleChangePlayerStateNtf);
        EventManager.AddL2UEventListener<ScenePlayerDetailInfo>("L2U_Scene_PlayerJoinSceneNtf", OnHandleJoinSceneNTFRsp);
        EventManager.AddL2UEventListener<ulong>("L2U_Scene_PlayerLeaveSceneNtf", OnHandleLeaveScene);
        EventManager.AddL2UEventListener<EWndID, bool>("U2U_UIWindowChanged", OnHandelUIWindowChanged);
        EventManager.AddL2UEventListener<Protocols.Error.ErrorID>("L2U_Scene_PlayerChangeBriefInfoFailRsp", OnHandleChangeSceneInfoFailRSP);
        EventManager.AddL2UEventListener<ChangeDancePositionNtf>("L2U_WaitingRoom_ChangeDancePositionNtf", OnHandelChangeDancePositionNtf);

        // The host marker stays hidden until SetHostWaitTable places it at a host's table.
        m_HostGameObject = GameObject.Instantiate(this.m_HosePrefab)as GameObject;
        m_HostGameObject.SetActive(false);

        // The share element is created only once and stretched over this window by zeroing its
        // offsets. Its visibility follows the server's share switch.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = (GameObject.Instantiate(m_ScreenShotPrefab) as GameObject).GetComponent<CaptureScreenShotElem>();
            RectTransform elemTransform = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            elemTransform.SetParent(this.transform);
            elemTransform.localScale = Vector3.one;
            elemTransform.anchoredPosition3D = Vector3.zero;
            elemTransform.offsetMin = Vector2.zero;
            elemTransform.offsetMax = Vector2.zero;
        }
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.WaitRoom);

        //准备准备状态的特效集合
        for (int i = 0; i < 4; i++)
        {
            // Pre-fills the ready pool with four hidden instances. These are left with their
            // instantiated name, so RemoveWaitRoomEffect's fallback branch returns them to the
            // ready pool.
            GameObject go = GameObject.Instantiate(m_ReadyPrefab) as GameObject;
            go.transform.localScale = Vector3.one;
            m_ReadyGameObjectsPool.Add(go);
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Runs on each show, before ReadyToShow. It resets own-state tracking, adds the listeners that
    /// AlreadyHide removes, borrows the shared CommonUI panels, requests the song rank list and
    /// refreshes the room from WaitRoomLogic.
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        //订阅事件
        m_MyPreState = EDanceScenePlayerState.Wait;
        // Marks the player's location as the dance waiting room for code that reads GlobalDefine.
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCEWAITROOM;
        EventManager.AddL2UEventListener<PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnPlayerJoinSceneReqFailRsp);
        EventManager.AddL2UEventListener<PlayerChangeStatusFailRsp>("L2U_Scene_PlayerChangeStatusFailRsp", OnHandleChangePlayerStatusFail);
        EventManager.AddL2UEventListener<string, string>("L2U_Scene_PlayerChangeBriefInfoNtf", OnHandleChangeRoomPassward);
        EventManager.AddL2UEventListener<DanceSceneMutableInfo, SongScoreRankInfo>("L2U_Scene_PlayerChangeMusicNtf", OnHandleChangeMusicInfo);
        EventManager.AddU2UEventListener("U2U_GuideStepChange", ShowGuide);
        EventManager.AddU2UEventListener<bool>("U2U_GuideEnabled", HandleGuideEnabled);
        EventManager.AddL2UEventListener("L2U_Music_RefreshCollectedSongList", OnHandleRefreshCollectedSongList);
        // This listener is added before the request sent below, so the rank-list response reaches
        // m_SongRankWnd even if it arrives quickly.
        EventManager.AddL2UEventListener<GetSongScoreRankListRsp>("L2U_WaitingRoom_GetSongScoreRankListRsp", m_SongRankWnd.SetChampionInfo);
        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleGetActivityStateNtf);
        EventManager.AddL2UEventListener("L2U_WaitingRoom_GetMySongScoreRankListRsp", HandleGetMySongScoreRankListRsp);
        EventManager.AddL2UEventListener("L2U_PlayerActivityStarDanceNtf", HandleRefreshStarDanceStatus);
        EventManager.AddL2UEventListener("L2U_WaitingRoom_RefreshTeamBtnStatus", HandleRefreshTeamBtnStatus);

        //初始化与注册信息
        CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);

        // Shared CommonUI panels are moved onto this window's attach points or canvas. AlreadyHide
        // frees every one of them again.
        CommonUI.Instance.MiniChatControl.AttachTo(m_ChatAttachPoint, false);
        CommonUI.Instance.HalfChatControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.EmotionPopupControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.MsgBoxBtn.AttachTo(m_MsgBoxAttachPoint, false);
        CommonUI.Instance.MsgBox.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.MenuBar.AttachTo(m_MenuBarAttachPoint, false);
        CommonUI.Instance.CommonRecord.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.BuffTips.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.RoleBrifeInfoUI.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);

        // Host-only sub-windows always start closed when the room is shown.
        m_ModifyRoomInfoWnd.gameObject.SetActive(false);
        m_KickPlayerWnd.gameObject.SetActive(false);
        m_MusicListWnd.gameObject.SetActive(false);
        m_WaitRoomSeatWnd.gameObject.SetActive(false);

        m_SongRankWnd.InitSongRankWnd();
        // Asks the server for the score ranking of the room's current mode and song.
        // OnHandleChangeMusicInfo sends the same request whenever the song changes.
        GetSongScoreRankListReq msg = new GetSongScoreRankListReq();
        msg.mode = WaitRoomLogic.waitRoomlogic.BriefInfo.info.mode;
        msg.songId = WaitRoomLogic.waitRoomlogic.BriefInfo.info.musicId;
        ClientNet.SendMessage(msg);

        RefreshStarDanceBarStatus();

        // Without the local player's room info, none of the room panels are refreshed.
        if (WaitRoomLogic.waitRoomlogic.MyInfo != null)
        {
            m_PlayerInfoManger.InitUI();

            m_StateBtnManger.RefreshButton();

            RefreshHostAuthority();

            RefreshTopRoomInfo();

            RefreshRoomMusicInfo();

            MSceneBehaviour.Current.ScreenChangeFuc();

            // An audience member's own body is parked at (-100, -100, -100), away from the visible
            // room.
            if (WaitRoomLogic.waitRoomlogic.MyInfo.IsStatus(EDanceScenePlayerStatus.Audiance))
            {
                WaitRoomLogic.waitRoomlogic.MyInfo.PlayerBody.transform.position = new Vector3(-100, -100, -100);
            }

            if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
            {
                m_BtnSeat.gameObject.SetActive(true);
            }
            else
            {
                m_BtnSeat.gameObject.SetActive(false);
            }

            // Broadcast with DONT_REQUIRE_LISTENER, so no error arises if nothing is subscribed.
            EventManager.BroadcastL2UEvent("L2U_WaitingRoom_RefreshDancePositionStatus", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Puts the UI into Loading, shows the shared panels and starts the guide steps. The switch to
    /// Ready only happens in ShowAllPlayers, which runs only when uiData is a boxed true.
    /// </summary>
    protected override void ReadyToShow(object uiData)
    {
        ChangeUIState(EUIState.Loading);

        CommonUI.Instance.MiniChatControl.ShowUI();
        CommonUI.Instance.MsgBoxBtn.ShowUI();
        CommonUI.Instance.MenuBar.ShowUI();
        CommonUI.Instance.RoleBrifeInfoUI.ShowUI();

        if (uiData != null && (bool)uiData)
        {
            GameMain.maingame.StartCoroutine(ShowAllPlayers());
        }

        // Both steps are triggered here; ShowGuide only displays the one that is the guide's
        // current step.
        GuideData.Instance.Trigger(EGuideStep.SetWaitRoom_ClickSelect);
        GuideData.Instance.Trigger(EGuideStep.SetWaitRoom_ClickStart);

        HandleRefreshTeamBtnStatus();
    }

    /// <summary>
    /// Hooks the four waiting-room guide steps to ShowGuide each time the object is enabled.
    /// </summary>
    protected override void OnDoEnable()
    {
        GuideData.Instance.RegisterResponse(EGuideStep.SetWaitRoom_ClickSelect, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SetWaitRoom_SelectDesc, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SetWaitRoom_ConfirmSelect, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SetWaitRoom_ClickStart, ShowGuide);
    }

    /// <summary>
    /// Counterpart of OnDoAwake: removes the same seven listeners with matching generic signatures,
    /// which removal needs, then releases the rank window's resources.
    /// </summary>
    protected override void OnDoDestroy()
    {
        EventManager.RemoveL2UEventListener<Protocols.ScenePlayerDetailInfo>("L2U_Scene_PlayerJoinSceneNtf", OnHandleJoinSceneNTFRsp);
        EventManager.RemoveL2UEventListener<ulong>("L2U_Scene_PlayerLeaveSceneNtf", OnHandleLeaveScene);
        EventManager.RemoveL2UEventListener<ulong, int>("L2U_Scene_PlayerChangeStatusNtf", OnHandleChangePlayerStatusNtf);
        EventManager.RemoveL2UEventListener<ulong>("L2U_Scene_PlayerChangeStateInSceneNtf", OnHandleChangePlayerStateNtf);
        EventManager.RemoveL2UEventListener<EWndID, bool>("U2U_UIWindowChanged", OnHandelUIWindowChanged);
        EventManager.RemoveL2UEventListener<Protocols.Error.ErrorID>("L2U_Scene_PlayerChangeBriefInfoFailRsp", OnHandleChangeSceneInfoFailRSP);
        EventManager.RemoveL2UEventListener<Protocols.ChangeDancePositionNtf>("L2U_WaitingRoom_ChangeDancePositionNtf", OnHandelChangeDancePositionNtf);

        m_SongRankWnd.ReleaseRes();
    }

    /// <summary>
    /// Counterpart of PrepareToShow: removes its listeners, gives the shared panels back and hides
    /// any guide this canvas owns.
    /// </summary>
    protected override void AlreadyHide()
    {
        //释放资源
        EventManager.RemoveL2UEventListener<PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnPlayerJoinSceneReqFailRsp);
        EventManager.RemoveL2UEventListener<Protocols.PlayerChangeStatusFailRsp>("L2U_Scene_PlayerChangeStatusFailRsp", OnHandleChangePlayerStatusFail);
        EventManager.RemoveL2UEventListener<string, string>("L2U_Scene_PlayerChangeBriefInfoNtf", OnHandleChangeRoomPassward);
        EventManager.RemoveL2UEventListener<DanceSceneMutableInfo, SongScoreRankInfo>("L2U_Scene_PlayerChangeMusicNtf", OnHandleChangeMusicInfo);
        EventManager.RemoveU2UEventListener("U2U_GuideStepChange", ShowGuide);
        EventManager.RemoveU2UEventListener<bool>("U2U_GuideEnabled", HandleGuideEnabled);
        EventManager.RemoveL2UEventListener("L2U_Music_RefreshCollectedSongList", OnHandleRefreshCollectedSongList);
        EventManager.RemoveL2UEventListener<GetSongScoreRankListRsp>("L2U_WaitingRoom_GetSongScoreRankListRsp", m_SongRankWnd.SetChampionInfo);
        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleGetActivityStateNtf);
        EventManager.RemoveL2UEventListener("L2U_WaitingRoom_GetMySongScoreRankListRsp", HandleGetMySongScoreRankListRsp);
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityStarDanceNtf", HandleRefreshStarDanceStatus);
        EventManager.RemoveL2UEventListener("L2U_WaitingRoom_RefreshTeamBtnStatus", HandleRefreshTeamBtnStatus);

        //释放界面
        CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);

        CommonUI.Instance.MiniChatControl.Free();
        CommonUI.Instance.HalfChatControl.Free();
        CommonUI.Instance.EmotionPopupControl.Free();
        CommonUI.Instance.MsgBoxBtn.Free();
        CommonUI.Instance.MsgBox.Free();
        CommonUI.Instance.MenuBar.Free();
        CommonUI.Instance.CommonRecord.Free();
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.BuffTips.Free();
        CommonUI.Instance.RoleBrifeInfoUI.Free();
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.ChangeRemarkName.Free();

        HideGuide();
    }

    /// <summary>
    /// A non-host player in Ready state is blocked with a tip box. The host, or a player in any
    /// other state, sends the leave request and then removes the click colliders of all dancers and
    /// judges.
    /// </summary>
    public void OnLeaveWaitRoom()
    {
        if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.state == (int)EDanceScenePlayerState.Ready && !WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
        {
            TipsBoxContent content = new TipsBoxContent(
                "You cannot leave the room when prepared, please consider canceling preparation.", string.Empty);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(content);
        }
        else
        {
            SceneLogic.Instance.PlayerLeaveSceneReq(false);
            DestroyAllColliders();
        }
    }

    public void OnClickTeamBtn()
    {
        m_TeamBtnsView.gameObject.SetActive(true);
    }

    /// <summary>
    /// The property creates the invitation view on first use, so the first click also pays for
    /// instantiation.
    /// </summary>
    public void OnClickInvitationBtn()
    {
        this.InvitationView.ShowView();
    }

    public void OnShowMall()
    {
        GameMain.maingame.StartCoroutine(UIManager.ShowUIAsync(EWndID.UI_MomoMall, null, GlobalFunc.GetCurSceneWndID()));
    }

    /// <summary>
    /// Only the host can open the song list; everyone else gets a limited-authority bubble tip.
    /// Opening it moves the guide to the description step while quest template 151 is not
    /// completed.
    /// </summary>
    public void OnShowMusicList()
    {
        if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
        {
            m_MusicListWnd.PrepareShowMusicWnd();
            if (QuestLogic.Instance.GetStatusByTemplateId(151) != AcceptedQuestStatus.Completed)
            {
                GuideData.Instance.Trigger(EGuideStep.SetWaitRoom_SelectDesc);
            }
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("WaitRoom_LimitedAuthority"));
        }
    }

    public void OnShowModifyRoomWnd()
    {
        if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
        {
            m_ModifyRoomInfoWnd.OnShow();
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("WaitRoom_LimitedAuthority"));
        }
    }

    /// <summary>
    /// Does nothing for non-hosts and gives them no tip, unlike OnShowMusicList and
    /// OnShowModifyRoomWnd.
    /// </summary>
    public void OnShowDancerSeatWnd()
    {
        if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
        {
            m_WaitRoomSeatWnd.ShowView();
        }
    }

    public void OnHandleKickPlayerAndCloseHole(int kickedPostionId)
    {
        m_KickPlayerWnd.Show(kickedPostionId);
    }

    /// <summary>
    /// Only a non-Success error code is shown, in a modal OK box. The tip text is looked up by the
    /// enum member's name.
    /// </summary>
    private void OnHandleChangeSceneInfoFailRSP(Protocols.Error.ErrorID error)
    {
        if (error != Protocols.Error.ErrorID.Success)
        {
            string content = SystemTips.GetTipsContent(error.ToString());

            TipsBoxContent tips = new TipsBoxContent(content, string.Empty);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(tips);
        }
    }

    /// <summary>
    /// The failure's error code name is used as the SystemTips key for the message shown.
    /// </summary>
    private void OnPlayerJoinSceneReqFailRsp(PlayerJoinSceneReqFailRsp msg)
    {
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(msg.errorCode.ToString()), string.Empty));
    }

    /// <summary>
    /// Refreshes the team button from the team WaitRoomLogic reports for the local role id.
    /// </summary>
    private void HandleRefreshTeamBtnStatus()
    {
        Protocols.TeamId teamId = WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        m_TeamBtn.RefreshUI(teamId);
    }

    /// <summary>
    /// When a seat changes, the moved player's host marker is placed again; SetHostWaitTable
    /// ignores non-hosts and a null player.
    /// </summary>
    private void OnHandelChangeDancePositionNtf(ChangeDancePositionNtf ntf)
    {
        WaitRoomPlayerInfo playerInfo = WaitRoomLogic.waitRoomlogic.GetPlayerById(ntf.roleId);
        SetHostWaitTable(playerInfo);
    }

    /// <summary>
    /// The personal rank is only redrawn while the song list window is open. Otherwise the data
    /// waits until the window next shows.
    /// </summary>
    private void HandleGetMySongScoreRankListRsp()
    {
        if (m_MusicListWnd.gameObject.activeSelf)
        {
            m_MusicListWnd.RefreshMyRankInfo();
        }
    }

    #region player

    /// <summary>
    /// A joining dancer or judge gets a ShowDancePlayer coroutine, which is registered under their
    /// id so it can be cancelled or awaited. The status buttons are refreshed even when the player
    /// is not found.
    /// </summary>
    private void OnHandleJoinSceneNTFRsp(ScenePlayerDetailInfo playerInfo)
    {
        WaitRoomPlayerInfo playerData = WaitRoomLogic.waitRoomlogic.GetPlayerById(playerInfo.playerId);
        if (playerData != null)
        {
            if (playerData.IsStatus(EDanceScenePlayerStatus.Dancer)
                || playerData.IsStatus(EDanceScenePlayerStatus.Judge))
            {
                // Started on GameMain's runner rather than this component, so the coroutine keeps
                // running even if this window's object is deactivated.
                Coroutine itor = GameMain.maingame.StartCoroutine(ShowDancePlayer(playerData));
                WaitRoomLogic.waitRoomlogic.AddCoroutine(playerInfo.playerId, itor);
                if (m_PlayerInfoManger.IsOpen)
                    m_PlayerInfoManger.RefreshPlayerList();
            }
        }
        m_StateBtnManger.RefreshButton();
    }
    #endregion

    /// <summary>
    /// When the song changes, the header and screen are redrawn, the stale rank window is hidden
    /// and fresh rank data is requested for the new mode and song.
    /// </summary>
    private void OnHandleChangeMusicInfo(DanceSceneMutableInfo info, SongScoreRankInfo championInfo)
    {
        RefreshRoomMusicInfo();
        MSceneBehaviour.Current.ScreenChangeFuc();
        m_SongRankWnd.EnableSelf(false);

        GetSongScoreRankListReq msg = new GetSongScoreRankListReq();
        msg.mode = WaitRoomLogic.waitRoomlogic.BriefInfo.info.mode;
        msg.songId = WaitRoomLogic.waitRoomlogic.BriefInfo.info.musicId;
        ClientNet.SendMessage(msg);

        // While quest template 151 is not completed, the guide is rewound to the start-button step
        // and shown again.
        if (QuestLogic.Instance.GetStatusByTemplateId(151) != AcceptedQuestStatus.Completed)
        {
            GuideData.Instance.ResetNextStep(EGuideStep.SetWaitRoom_ClickStart);
            GuideData.Instance.Trigger(EGuideStep.SetWaitRoom_ClickStart);
        }
    }

    /// <summary>
    /// The notification's scene name and password overwrite the cached room brief before the header
    /// is redrawn, so the lock icon and name reflect the new values.
    /// </summary>
    private void OnHandleChangeRoomPassward(string sceneName, string newPwd)
    {
        WaitRoomLogic.waitRoomlogic.PassWord = newPwd;
        WaitRoomLogic.waitRoomlogic.BriefInfo.sceneName = sceneName;
        RefreshTopRoomInfo();
    }

    /// <summary>
    /// The "AlreadyHasStatus" error is shown as a short bubble tip; every other non-Success error
    /// is shown in a modal OK box.
    /// </summary>
    private void OnHandleChangePlayerStatusFail(Protocols.PlayerChangeStatusFailRsp rsp)
    {
        if (rsp.error != Protocols.Error.ErrorID.Success)
        {
            if (rsp.error.ToString() == "AlreadyHasStatus")
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.error.ToString()));
            else
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty));
        }
    }

    /// <summary>
    /// If the operate panel is showing the player who left, it is closed. The player list is
    /// refreshed for others leaving, or cleared entirely when the local player leaves.
    /// </summary>
    private void OnHandleLeaveScene(ulong leavePlayerId)
    {
        if (CommonUI.Instance.OperatePanel.CurPlayerId == leavePlayerId)
        {
            CommonUI.Instance.OperatePanel.SetViewVisible(false);
        }

        if (leavePlayerId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            if (m_PlayerInfoManger.IsOpen)
                m_PlayerInfoManger.RefreshPlayerList();
        }
        else
        {
            m_PlayerInfoManger.ClearPlayerList();
        }
        m_StateBtnManger.RefreshButton();
    }

    /// <summary>
    /// Handles a player's in-room state change, such as Ready, Equip or Busy, by refreshing the
    /// buttons and the player's state effect.
    /// </summary>
    private void OnHandleChangePlayerStateNtf(ulong playerId)
    {
        WaitRoomPlayerInfo playerData = WaitRoomLogic.waitRoomlogic.GetPlayerById(playerId);
        m_StateBtnManger.RefreshButton();
        SetPlayerStateEffect(playerData);

        if (playerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            // Busy and Equip are set automatically by open windows, so they are not recorded as
            // the player's chosen state; see OnHandelUIWindowChanged.
            if (playerData.PlayerInfo.state != (int)EDanceScenePlayerState.Busy && playerData.PlayerInfo.state != (int)EDanceScenePlayerState.Equip)
            {
                m_MyPreState = (EDanceScenePlayerState)playerData.PlayerInfo.state;
            }
        }
        
    }

    private void HandleRefreshStarDanceStatus()
    {
        RefreshStarDanceBarStatus();
    }

    /// <summary>
    /// Handles a change of a player's role status. oriStatus is the previous status and is compared
    /// against the updated one. Nothing happens while the room logic is creating a room or when
    /// there is no current scene.
    /// </summary>
    private void OnHandleChangePlayerStatusNtf(ulong playerId, int oriStatus)
    {
        WaitRoomPlayerInfo playerData = WaitRoomLogic.waitRoomlogic.GetPlayerById(playerId);
        if (playerData != null)
        {
            if (!WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom)
            {
                if (MSceneBehaviour.Current != null)
                {
                    //处理状态切换后的角色动画情况
                    if (oriStatus != playerData.PlayerInfo.status)
                    {
                        // Becoming a dancer or judge starts the show coroutine. Any other status
                        // cancels a pending one, then parks the body if it is the local role, or
                        // replaces it otherwise.
                        if (playerData.IsStatus(EDanceScenePlayerStatus.Judge) || playerData.IsStatus(EDanceScenePlayerStatus.Dancer))
                        {
                            Coroutine itor = GameMain.maingame.StartCoroutine(ShowDancePlayer(playerData));
                            WaitRoomLogic.waitRoomlogic.AddCoroutine(playerId, itor);
                        }
                        else
                        {
                            WaitRoomLogic.waitRoomlogic.RemoveCoroutine(playerData.PlayerInfo.playerId);
                            if (playerData.PlayerBody.IsMainRole)
                            {
                                // The local role's body is only moved far away (10000 on each
                                // axis), never destroyed.
                                playerData.PlayerBody.transform.localPosition = Vector3.one * 10000f;
                            }
                            else
                            {
                                // Another player's body is destroyed and replaced by one built
                                // with CreatePlayerLogic from the stored attributes, id, name and
                                // sex. DontDestroyOnLoad keeps the new object alive across scene
                                // loads.
                                GamePlayer.DestoryGamePlayer(playerData.PlayerBody);
                                playerData.PlayerBody = null;
                                PlayerAttrData attrData = new PlayerAttrData();
                                attrData.Merge(playerData.PlayerInfo.attrs.AttrsDict);
                                attrData.RoleId = playerData.PlayerInfo.playerId;
                                attrData.Name = playerData.PlayerInfo.playerName;
                                attrData.Sex = (Protocols.ESex)playerData.PlayerInfo.sex;
                                playerData.PlayerBody = GamePlayer.CreatePlayerLogic(attrData);
                                DontDestroyOnLoad(playerData.PlayerBody.gameObject);
                            }
                        }
                    }
                    // For the local player, host rights are refreshed only while this window is
                    // active. While quest template 151 is in progress, the guide follows the host
                    // flag. The player's current state is then sent to the server again, which
                    // OnHandleOwnStateChange skips for the host.
                    if (playerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                    {
                        if (this.isActiveAndEnabled)
                        {
                            RefreshHostAuthority();
                            if (QuestLogic.Instance.GetStatusByTemplateId(151) == AcceptedQuestStatus.InProgress)
                            {
                                if (playerData.PlayerInfo.bHost)
                                    ShowGuide();
                                else
                                    HideGuide();
                            }
                        }
                        OnHandleOwnStateChange((EDanceScenePlayerState)playerData.PlayerInfo.state);
                    }
                    if (m_PlayerInfoManger.IsOpen)
                    {
                        m_PlayerInfoManger.RefreshPlayerList();
                    }
                    // Runs for every processed player, so a newly appointed host's marker moves to
                    // their table.
                    SetHostWaitTable(playerData);
                    m_StateBtnManger.RefreshButton();
                }
            }
        }
    }

    private void OnHandleGetActivityStateNtf()
    {
        RefreshStarDanceBarStatus();
    }

    /// <summary>
    /// Shows the StarDance bar when that activity's status is OPENING or CLOSED. It is hidden when
    /// there is no status or the status is anything else. Reaching HideView through the property
    /// creates the bar if it did not exist yet.
    /// </summary>
    private void RefreshStarDanceBarStatus()
    {
        PlayerActivityStatus status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(StaticData.ACTIVITY_TYPE.StarDance);
        if (status != null)
        {
            if (status.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.OPENING || status.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.CLOSED)
            {
                StarDanceBar.ShowView(UICanvas.transform);
                return;
            }
        }
        StarDanceBar.HideView();
    }

    private StarDanceBar m_StarDanceBar;
    /// <summary>
    /// Builds the StarDance bar from its prefab under m_StarDanceAttachPoint on first access and
    /// caches the component.
    /// </summary>
    private StarDanceBar StarDanceBar
    {
        get
        {
            if (m_StarDanceBar == null)
            {
                GameObject starDanceGO = (GameObject)GameObject.Instantiate(m_StarDanceBarPreb);
                starDanceGO.name = "StarDanceBar";
                starDanceGO.transform.SetParent(m_StarDanceAttachPoint);
                starDanceGO.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                starDanceGO.transform.localScale = Vector3.one;
                m_StarDanceBar = starDanceGO.GetComponent<StarDanceBar>();
            }
            return m_StarDanceBar;
        }
    }

    #region top title
    private void RefreshRoomMusicInfo()
    {
        //设置歌曲名字
        string musicName = MusicData.GetMusicNameByID(WaitRoomLogic.waitRoomlogic.MusicID);
        // Any earlier MoveText on the song label's parent is deactivated before a new one is
        // added. This keeps only the fresh one scrolling the new song name.
        var moveText = m_SongName.transform.parent.gameObject.GetComponent<MoveText>();
        if (moveText != null)
            moveText.Deactive();
        m_SongName.transform.parent.gameObject.AddComponent<MoveText>().InitRollInfo(musicName, m_SongName);
        //舞蹈模式
        m_ModeName.text = WaitRoomLogic.waitRoomlogic.GetDanceModeText(WaitRoomLogic.waitRoomlogic.BriefInfo.info.mode);
        //星级
        EDifficulty starNum = WaitRoomLogic.waitRoomlogic.BriefInfo.info.difficulty;
        // The difficulty enum value is used as the star count. For example, a value of 3 with five
        // star images shows indices 0 to 2 and hides 3 and 4.
        for (int i = 0; i < m_StarList.Length; i++)
        {
            if (i < (int)starNum)
            {
                m_StarList[i].gameObject.SetActive(true);
            }
            else
            {
                m_StarList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws the header from the cached brief: four-digit room number, room name, and the lock
    /// icon shown only when a password is set.
    /// </summary>
    private void RefreshTopRoomInfo()
    {
        // 设置新的房间号
        SetRoomNum(WaitRoomLogic.waitRoomlogic.BriefInfo.sceneIndex); //房间号设置

        //刷新房间名字
        m_RoomName.text = WaitRoomLogic.waitRoomlogic.BriefInfo.sceneName;

        //加锁状态
        m_LockImg.gameObject.SetActive(WaitRoomLogic.waitRoomlogic.BriefInfo.hasPassword);
    }

    /// <summary>
    /// Splits the room index into four digits and sets each digit image. For example, 2047 gives
    /// thousands 2, hundreds 0, tens 4 and ones 7.
    /// </summary>
    private void SetRoomNum(int roomIndex)
    {
        int thousandIndex = roomIndex / 1000;
        // Above 9999 the thousands value has more than one digit, so the error is logged and only
        // its last digit is kept. For example, 12345 gives 12, which shows as 2, so 2345 is
        // displayed.
        if(thousandIndex > 9)
        {
            Debug.LogError("roomindex is too large:"+roomIndex);
            thousandIndex = thousandIndex % 10;
        }
        m_NumImgs[3].sprite = m_NumSprs[thousandIndex];//千位
        int hunIndex = (roomIndex / 100) % 10;
        m_NumImgs[2].sprite = m_NumSprs[hunIndex];//百位
        int tensIndex = (roomIndex / 10)%10;
        m_NumImgs[1].sprite = m_NumSprs[tensIndex];//十位
        int baseIndex = roomIndex % 10;
        m_NumImgs[0].sprite = m_NumSprs[baseIndex];//个位
    }
    #endregion

    #region player show
    /// <summary>
    /// Waits one frame, then brings a dancer or judge into the room. For other players it builds
    /// physics, then title, animation, click collider, state effect, host marker and position.
    /// Removing its own registry entry at the end is what ShowAllPlayers waits for.
    /// </summary>
    IEnumerator ShowDancePlayer(WaitRoomPlayerInfo playerData)
    {
        yield return null;
        //状态切换进来，需要隐藏数据未创建的角色
        if (playerData.PlayerInfo.playerId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            //加载模型机器物理碰撞体
            playerData.PlayerBody.transform.position = Vector3.one * 500;
            // While the physics are built, another player's body is held at 500 on each axis. The
            // nested enumerator is advanced by hand, one step per frame, until it finishes.
            IEnumerator createPhysic = playerData.PlayerBody.CreatePlayerPhysic(EGameLayer.Player,true);
            while (createPhysic.MoveNext())
            {
                yield return null;
            }
        }

        WaitRoomLogic.waitRoomlogic.RefreshPlayerTitleByPlayerId(playerData.PlayerInfo.playerId);

        playerData.PlayerBody.RoleAni.PrepareWaitRoomAni();
        // The click callback opens the business card for any player except the local role, and
        // only when the info view is not already visible.
        playerData.PlayerBody.CreateCollider(
            (PlayerAttrData playerAttrData) =>
            {
                if (playerAttrData.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    if (!m_PlayerInfoView.IsViewVisible())
                    {
                        BusinessCardInfo info = new BusinessCardInfo();
                        info.RoleId = playerAttrData.RoleId;
                        info.RoleName = playerAttrData.Name;
                        info.Level = playerAttrData.Level;
                        info.Sex = playerAttrData.Sex;
                        info.VIPLevel = playerAttrData.VipLevel;
                        info.IsVIP = playerAttrData.IsVip;
                        m_PlayerInfoView.ShowView(info);
                    }
                }
            }
        );

        RefreshPlayerAni(playerData);
        SetPlayerStateEffect(playerData);
        SetHostWaitTable(playerData);
        MSceneBehaviour.Current.PlayerInWaitRoomMatchPosition(playerData);
        // Must stay last: ShowAllPlayers treats an empty coroutine registry as "all players
        // shown".
        WaitRoomLogic.waitRoomlogic.RemoveCoroutine(playerData.PlayerInfo.playerId);
    }

    

    /// <summary>
    /// Starts a ShowDancePlayer coroutine for every dancer and judge. Audience bodies are handled
    /// inline. The coroutine then polls each frame until the room's coroutine registry is empty
    /// before switching the UI to Ready.
    /// </summary>
    IEnumerator ShowAllPlayers()
    {
        List<WaitRoomPlayerInfo> bodyList = new List<WaitRoomPlayerInfo>();
        bodyList.AddRange(WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer));
        bodyList.AddRange(WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Judge));
        for (int i = 0; i < bodyList.Count; i++)
        {
            Coroutine itor = GameMain.maingame.StartCoroutine(ShowDancePlayer(bodyList[i]));
            WaitRoomLogic.waitRoomlogic.AddCoroutine(bodyList[i].PlayerInfo.playerId, itor);
        }

        // Each audience member has any pending coroutine cancelled. The local role is parked far
        // away, and everyone else's body is replaced the same way as in
        // OnHandleChangePlayerStatusNtf.
        var audianceList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Audiance);
        if (audianceList != null && audianceList.Count > 0)
        {
            for (int i = 0; i < audianceList.Count; i++)
            {
                WaitRoomLogic.waitRoomlogic.RemoveCoroutine(audianceList[i].PlayerInfo.playerId);
                if (audianceList[i].PlayerBody.IsMainRole)
                {
                    audianceList[i].PlayerBody.transform.localPosition = Vector3.one * 10000f;
                }
                else
                {
                    GamePlayer.DestoryGamePlayer(audianceList[i].PlayerBody);
                    audianceList[i].PlayerBody = null;
                    PlayerAttrData attrData = new PlayerAttrData();
                    attrData.Merge(audianceList[i].PlayerInfo.attrs.AttrsDict);
                    attrData.RoleId = audianceList[i].PlayerInfo.playerId;
                    attrData.Name = audianceList[i].PlayerInfo.playerName;
                    attrData.Sex = (Protocols.ESex)audianceList[i].PlayerInfo.sex;
                    audianceList[i].PlayerBody = GamePlayer.CreatePlayerLogic(attrData);
                    DontDestroyOnLoad(audianceList[i].PlayerBody.gameObject);
                }
            }
        }

        // Also waits for coroutines started elsewhere, such as by join or status notifications,
        // because the whole registry is checked.
        while (WaitRoomLogic.waitRoomlogic.GetAllCoroutine().Count > 0)
        {
            yield return null;
        }

        ChangeUIState(EUIState.Ready);
    }

    /// <summary>
    /// Host rights control the invitation button's interactivity, its scale effect and the seat
    /// button's visibility together.
    /// </summary>
    private void RefreshHostAuthority()
    {
        bool isHost = WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost;
        m_InvitationBtn.interactable = isHost;
        m_InvitationBtn.GetComponent<ButtonScale>().enabled = isHost;
        m_BtnSeat.gameObject.SetActive(isHost);
    }

    /// <summary>
    /// Only acts for a host. It takes any state effect off the host's body, then places the shared
    /// host marker at the table MSceneBehaviour returns for that player.
    /// </summary>
    private void SetHostWaitTable(WaitRoomPlayerInfo playerData)
    {
        if (playerData != null)
        {
            if (playerData.PlayerInfo.bHost)
            {
                RemoveWaitRoomEffect(playerData.PlayerBody);
                m_HostGameObject.transform.SetParent(MSceneBehaviour.Current.GetWaitTableTrans(playerData.PlayerInfo));
                m_HostGameObject.transform.InitialTransform();
                m_HostGameObject.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Removes the player's current effect, then gives a non-host dancer one effect for their
    /// state: Ready, Equip or Busy. Other states, judges and the host end up with no effect.
    /// </summary>
    private void SetPlayerStateEffect(WaitRoomPlayerInfo playerData)
    {
        if (playerData != null)
        {
            RemoveWaitRoomEffect(playerData.PlayerBody);

            if (!playerData.PlayerInfo.bHost && playerData.IsStatus(EDanceScenePlayerStatus.Dancer))
            {
                GameObject go = null;
                if (playerData.PlayerInfo.state == (int)EDanceScenePlayerState.Ready)
                {
                    if (m_ReadyGameObjectsPool.Count > 0)
                    {
                        // Reuses the first pooled instance when one exists; otherwise a hidden one
                        // is instantiated.
                        go = m_ReadyGameObjectsPool[0];
                        m_ReadyGameObjectsPool.Remove(go);
                    }
                    else
                    {
                        go = GameObject.Instantiate(m_ReadyPrefab) as GameObject;
                        // The name is what RemoveWaitRoomEffect reads to send the object back to
                        // the matching pool.
                        go.name = "m_ReadyPrefab";
                        go.transform.localScale = Vector3.one;
                        go.SetActive(false);
                    }
                }
                else if (playerData.PlayerInfo.state == (int)EDanceScenePlayerState.Equip)
                {
                    if (m_EquipEffectsPool.Count > 0)
                    {
                        go = m_EquipEffectsPool[0];
                        m_EquipEffectsPool.Remove(go);
                    }
                    else
                    {
                        go = GameObject.Instantiate(m_EquipEffectPrefab) as GameObject;
                        go.name = "m_EquipEffectPrefab";
                        go.transform.localScale = Vector3.one;
                        go.SetActive(false);
                    }
                }
                else if (playerData.PlayerInfo.state == (int)EDanceScenePlayerState.Busy)
                {
                    if (m_ScanEffectsPool.Count > 0)
                    {
                        go = m_ScanEffectsPool[0];
                        m_ScanEffectsPool.Remove(go);
                    }
                    else
                    {
                        go = GameObject.Instantiate(m_ScanEffectPrefab) as GameObject;
                        go.name = "m_ScanEffectPrefab";
                        go.transform.localScale = Vector3.one;
                        go.SetActive(false);
                    }
                }

                // The effect is stored on the body, so the next SetPlayerStateEffect or
                // SetHostWaitTable can return it to a pool. It is attached under the body's
                // PlayerToZ pivot, slightly offset on z.
                if (go != null)
                {
                    playerData.PlayerBody.WaitRoomEffect = go;
                    go.transform.SetParent(playerData.PlayerBody.RolePivot.PlayerToZ);
                    go.transform.InitialTransform();
                    go.transform.localPosition = new Vector3(0, 0, 0.1f);
                    go.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Takes the body's current effect off, detaches and hides it, and returns it to a pool chosen
    /// by the object's name.
    /// </summary>
    private void RemoveWaitRoomEffect(GamePlayer player)
    {
        if (player.WaitRoomEffect != null)
        {
            GameObject go = player.WaitRoomEffect;
            if (go != null)
            {
                player.WaitRoomEffect = null;
                go.transform.SetParent(null);
                go.SetActive(false);
                if (go.name == "m_EquipEffectPrefab")
                {
                    m_EquipEffectsPool.Add(go);
                }
                else if (go.name == "m_ScanEffectPrefab")
                {
                    m_ScanEffectsPool.Add(go);
                }
                else
                {
                    // Every name other than the equip and scan names goes to the ready pool. This
                    // includes the unrenamed instances pre-filled in OnDoAwake.
                    m_ReadyGameObjectsPool.Add(go);
                }
            }
        }
    }

    /// <summary>
    /// Dancers stand and judges sit, each with a matching click-collider centre. Bodies that are
    /// null or not yet created are left alone.
    /// </summary>
    private void RefreshPlayerAni(WaitRoomPlayerInfo playerData)
    {
        if (playerData != null)
        {
            if (playerData.IsStatus(EDanceScenePlayerStatus.Dancer))
            {
                GamePlayer gamePlayer = playerData.PlayerBody;
                if ((gamePlayer != null) && gamePlayer.BodyCreated)
                {
                    gamePlayer.RoleAni.PlayerStandUp();
                    CapsuleCollider cc = gamePlayer.GetComponent<CapsuleCollider>();
                    if (cc != null)
                    {
                        cc.center = new Vector3(0, 1, 0);
                    }
                }
            }
            else if (playerData.IsStatus(EDanceScenePlayerStatus.Judge))
            {
                GamePlayer gamePlayer = playerData.PlayerBody;
                if ((gamePlayer != null) && gamePlayer.BodyCreated)
                {
                    gamePlayer.RoleAni.PlayerSitDown();
                    CapsuleCollider cc = gamePlayer.GetComponent<CapsuleCollider>();
                    if (cc != null)
                    {
                        cc.center = new Vector3(-0.1f, 1f, -0.5f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes click colliders from all dancers and judges when the local player leaves the room.
    /// </summary>
    private void DestroyAllColliders()
    {
        var players = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        players.AddRange(WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Judge));

        for (int i = 0; i < players.Count; i++)
        {
            players[i].PlayerBody.DestroyCollider();
        }
    }
    #endregion

    private void OnHandleRefreshCollectedSongList()
    {
        m_MusicListWnd.RefreshMusicCollectionInfo();
    }

    /// <summary>
    /// Works out the local player's automatic state from the windows currently open. Quest or
    /// Friend gives Busy. Otherwise ItemBag or Mall gives Equip. Otherwise the player returns to
    /// Ready if that was the last recorded choice, else Wait.
    /// </summary>
    private void OnHandelUIWindowChanged(EWndID wndId, bool isOpen)
    {
        EDanceScenePlayerState state = EDanceScenePlayerState.None;

        if (UIManager.uimanager.IsUIShowing(EWndID.UI_Quest) || UIManager.uimanager.IsUIShowing(EWndID.UI_Friend))
            state = EDanceScenePlayerState.Busy;
        else if (UIManager.uimanager.IsUIShowing(EWndID.UI_ItemBag) || UIManager.uimanager.IsUIShowing(EWndID.UI_MomoMall))
            state = EDanceScenePlayerState.Equip;
        else
        {
            // For example, a player who was Ready opens the bag (Equip) and closes it;
            // m_MyPreState is still Ready, so Ready is sent again.
            state = m_MyPreState == EDanceScenePlayerState.Ready ?
                EDanceScenePlayerState.Ready : EDanceScenePlayerState.Wait;
        }

        OnHandleOwnStateChange(state);
    }

    /// <summary>
    /// Only non-host players send their state to the server; the host's state is never changed this
    /// way.
    /// </summary>
    private void OnHandleOwnStateChange(EDanceScenePlayerState curState)
    {
        if (!WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
        {
            //房主不可自动设定准备状态
            SceneLogic.Instance.PlayerChangeStateInSceneReq(curState);
        }
    }

    /// <summary>
    /// Follows the guide system's global on/off switch.
    /// </summary>
    private void HandleGuideEnabled(bool flag)
    {
        if (flag)
            ShowGuide();
        else
            HideGuide();
    }

    /// <summary>
    /// Highlights the target of the current waiting-room guide step: the music area, the song
    /// descriptions, the confirm button or the start button. This is shown to the host only; other
    /// players see nothing.
    /// </summary>
    private void ShowGuide()
    {
        if (GuideData.Instance.CurrentStep == EGuideStep.SetWaitRoom_ClickSelect)
        {
            if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
                CommonUI.Instance.CommonGuide.ShowUI(UICanvas.transform, new GuidePosData[] { new GuidePosData(m_MusicInfoClickArea.position, m_MusicInfoClickArea.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SetWaitRoom_SelectDesc)
        {
            if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
                CommonUI.Instance.CommonGuide.ShowUI(UICanvas.transform, m_MusicListWnd.GetSelectDescRectTransforms(), true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SetWaitRoom_ConfirmSelect)
        {
            if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
                CommonUI.Instance.CommonGuide.ShowUI(UICanvas.transform, new GuidePosData[] { new GuidePosData(m_MusicListWnd.ConfirmBtnArea.position, m_MusicListWnd.ConfirmBtnArea.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SetWaitRoom_ClickStart)
        {
            if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost)
                CommonUI.Instance.CommonGuide.ShowUI(UICanvas.transform, new GuidePosData[] { new GuidePosData(m_StartBtn.position, m_StartBtn.rect) }, true);
        }
    }

    private void HideGuide()
    {
        // The shared guide is freed only when it is active and parented to this canvas, so a guide
        // shown by another window is left alone.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && (CommonUI.Instance.CommonGuide.transform.parent == this.UICanvas.transform))
            CommonUI.Instance.CommonGuide.Free();
    }
}
