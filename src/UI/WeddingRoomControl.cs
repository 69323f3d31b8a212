/*
 * Runs the wedding room window. PrepareToShow attaches the shared CommonUI panels to this window,
 * then fills the room number, countdown, guest list, lock icon and role-dependent buttons from
 * WeddingRoomLogic; AlreadyHide detaches those panels and clears the pending proposal. Server
 * replies arrive through EventManager listeners that are added and removed in matching pairs, and
 * they either refresh guests, the lock icon and the star dance bar or show an error tip. The
 * proposal flow has two sides: the proposer sends an oath, and the receiver's handler fills a
 * read-only oath panel whose answer is sent with the stored applicant id. Update drives the
 * countdown text, the ceremony timer and the auto-fade of the show-UI button.
 */
using System;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;

public class WeddingRoomControl : UIWindow
{
    [SerializeField]
    private Text m_TxtCoolDownTime;
    [SerializeField]
    private GuestControl m_GuestControl;
    [SerializeField]
    private GuestStatusControl m_GuestStatusControl;
    [SerializeField]
    private GameObject m_ScreenShotPrefab;
    [SerializeField]
    private GameObject m_BtnStartWedding;
    [SerializeField]
    private GameObject m_MarriageOath;
    [SerializeField]
    private InputField m_InputOath;
    [SerializeField]
    private GameObject m_SendOath;
    [SerializeField]
    private GameObject m_AnswerOath;
    [SerializeField]
    private Button m_BtnShowPW;
    [SerializeField]
    private GameObject m_PasswordControl;
    [SerializeField]
    private InputField m_InputPassword;
    [SerializeField]
    private Transform m_MenuBarAttachPoint;
    [SerializeField]
    private Transform m_ChatAttachPoint;
    [SerializeField]
    private Transform m_MsgBoxAttachPoint;
    [SerializeField]
    private Transform m_StarDanceAttachPoint;
    [SerializeField]
    private GameObject m_StarDanceBarPreb;
    [SerializeField]
    private Button m_InviteBtn;
    [SerializeField]
    private GameObject m_BtnShowUI;
    [SerializeField]
    private GameObject[] m_GameObjectList;
    [SerializeField]
    private GameObject m_InvitationViewPreb;
    [SerializeField]
    private Sprite[] m_NumSprs;
    [SerializeField]
    private Image[] m_NumImgs;
    [SerializeField]
    private GameObject m_LockGo;
    /// <summary>
    /// Created on first use by the InvitationView property, then reused for the window's lifetime.
    /// </summary>
    private InvitationView m_InvitationView;
    /// <summary>
    /// Created once in PrepareToShow and kept across later shows of the window.
    /// </summary>
    private CaptureScreenShotElem m_CaptureScreenShotToShareElem;
    /// <summary>
    /// Remaining countdown in seconds. It is seeded from WeddingRoomLogic on show and written back
    /// there as it runs, so reopening the window resumes the count.
    /// </summary>
    private float m_CoolDownTime;
    /// <summary>
    /// Frame counter that throttles the countdown label. Starting at 30, it reaches -1 after 31
    /// frames, so the text and the logic copy are refreshed once every 31 frames.
    /// </summary>
    private int m_Count = 30;
    /// <summary>
    /// Id of the player whose proposal is waiting for an answer. Zero means none; it is cleared in
    /// AlreadyHide.
    /// </summary>
    private ulong m_ApplyId;
    /// <summary>
    /// Seconds left while the scene state is InCeremony. Once it drops below zero, Update switches
    /// the room and shows the UI.
    /// </summary>
    private float m_qiuhunTime = 10f;
    /// <summary>
    /// Set when the scene UI is hidden or the background is clicked. While set, Update counts
    /// m_HideBtnDelay down and then fades m_BtnShowUI.
    /// </summary>
    private bool m_ShouldHideBtn;
    private float m_HideBtnDelay = 2f;
    /// <summary>
    /// The fade currently running on m_BtnShowUI, or null. ShowBtn stops it before forcing full
    /// alpha.
    /// </summary>
    private TweenAlpha m_TweenAlpha;
    private StarDanceBar m_StarDanceBar;

    /// <summary>
    /// Lazily instantiates the invitation prefab under this window's canvas, with zero position,
    /// unit scale and zero size delta, and caches its InvitationView component.
    /// </summary>
    private InvitationView InvitationView
    {
        get
        {
            if (m_InvitationView == null)
            {
                GameObject preb = UnityEngine.Object.Instantiate(m_InvitationViewPreb) as GameObject;
                preb.name = "InvitationView";
                preb.transform.SetParent(this.UICanvas.transform);
                preb.transform.localPosition = Vector3.zero;
                preb.transform.localScale = Vector3.one;
                RectTransform rt = preb.GetComponent<RectTransform>();
                rt.anchoredPosition3D = Vector3.zero;
                rt.sizeDelta = Vector2.zero;
                m_InvitationView = preb.GetComponent<InvitationView>();
            }
           
            return m_InvitationView;
        }
    }

    /// <summary>
    /// Lazily instantiates the star dance bar under m_StarDanceAttachPoint. Any access creates it,
    /// including the calls that only hide it.
    /// </summary>
    private StarDanceBar StarDanceBar
    {
        get
        {
            if (m_StarDanceBar == null)
            {
                GameObject preb = UnityEngine.Object.Instantiate(m_StarDanceBarPreb) as GameObject;
                preb.name = "StarDanceBar";
                preb.transform.SetParent(m_StarDanceAttachPoint);
                preb.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                preb.transform.localScale = Vector3.one;
                m_StarDanceBar = preb.GetComponent<StarDanceBar>();
            }

            return m_StarDanceBar;
        }
    }

    protected override void PrepareToShow(object uiData)
    {
        // Registers or attaches each shared CommonUI panel to this window. AlreadyHide undoes each
        // one with UnRegisterAttach or Free, so a panel added here needs its matching release
        // there.
        CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.MenuBar.AttachTo(m_MenuBarAttachPoint, false);
        CommonUI.Instance.MiniChatControl.AttachTo(m_ChatAttachPoint, false);
        CommonUI.Instance.HalfChatControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.EmotionPopupControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.MsgBoxBtn.AttachTo(m_MsgBoxAttachPoint, false);
        CommonUI.Instance.MsgBox.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.CommonRecord.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.RoleBrifeInfoUI.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);

        // The screenshot element is stretched to fill this window by zero offsets. Its visibility
        // follows the server share switch on every show, not only on creation.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = (UnityEngine.Object.Instantiate(m_ScreenShotPrefab) as GameObject).GetComponent<CaptureScreenShotElem>();
            RectTransform rt = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            rt.SetParent(this.transform);
            rt.localScale = Vector3.one;
            rt.anchoredPosition3D = Vector3.zero;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
        }
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.WeddingScene);

        // The guest panels start hidden on each show. RefreshGuestInfo only redraws the guest list
        // while it is showing.
        m_GuestControl.gameObject.SetActive(false);
        m_GuestStatusControl.gameObject.SetActive(false);

        m_PasswordControl.SetActive(false);
        // Only the groom gets the start button. Both groom and bride may change the password or
        // invite, and the invite button below uses the same rule.
        m_BtnStartWedding.SetActive(WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Groom);
        m_BtnShowPW.interactable = WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Groom || WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Bride;

        SetRoomNum(WeddingRoomLogic.Instance.m_WeddingRoomIndex);
        // The cast to int drops fractional seconds, so 125.8 seconds is stored as 125.
        m_CoolDownTime = (int)WeddingRoomLogic.Instance.m_CountDownTime;
        m_TxtCoolDownTime.text = CalCountDown((int)m_CoolDownTime);
        RefreshGuestInfo();

        RefreshStarDanceBarStatus();
        m_LockGo.SetActive(WeddingRoomLogic.Instance.m_HasPassword);
        m_InviteBtn.interactable = WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Groom || WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Bride;
    }

    protected override void ReadyToShow(object uiData)
    {
        // The shared panels are shown here rather than in PrepareToShow, after they have been
        // attached to this window's anchors.
        CommonUI.Instance.MenuBar.ShowUI(null, null,false);
        CommonUI.Instance.MiniChatControl.ShowUI(null, null, false);
        CommonUI.Instance.MsgBoxBtn.ShowUI(null, null, false);
        CommonUI.Instance.RoleBrifeInfoUI.ShowUI(null, null, false);

        HideSceneUI();

        // Runs last so a stored proposal pops up over the freshly shown window.
        CheckMarryOath();
    }

    protected override void AlreadyHide()
    {
        
        CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.MenuBar.Free();
        CommonUI.Instance.MiniChatControl.Free();
        CommonUI.Instance.HalfChatControl.Free();
        CommonUI.Instance.EmotionPopupControl.Free();
        CommonUI.Instance.MsgBoxBtn.Free();
        CommonUI.Instance.MsgBox.Free();
        CommonUI.Instance.CommonRecord.Free();
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.RoleBrifeInfoUI.Free();
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.ChangeRemarkName.Free();

        SetMarriageOathVisible(false);
        m_ApplyId = 0;
    }

    void Update()
    {
        // The countdown stops at zero or below. The label keeps whatever it last showed until the
        // next refresh, which happens every 31 frames.
        if (m_CoolDownTime > 0)
        {
            m_CoolDownTime -= Time.deltaTime;

            m_Count--;
            if (m_Count < 0)
            {
                m_Count = 30;

                m_TxtCoolDownTime.text = CalCountDown((int)m_CoolDownTime);
                WeddingRoomLogic.Instance.m_CountDownTime = m_CoolDownTime;
            }
        }

        // m_qiuhunTime is only decremented while the logic reports InCeremony, so time spent in
        // other states does not count toward the 10 seconds.
        if (WeddingRoomLogic.Instance.m_WeddingSceneState == EWeddingSceneState.InCeremony)
        {
            m_qiuhunTime -= Time.deltaTime;
            if (m_qiuhunTime < 0)
            {
                GameMain.maingame.StartCoroutine(WeddingRoomLogic.Instance.OnSwitchWeddingInRoom());
                OnShowUI();
            }
        }

        if (m_ShouldHideBtn)
        {
            m_HideBtnDelay -= Time.deltaTime;
            if (m_HideBtnDelay <= 0)
            {
                m_HideBtnDelay = 2;
                m_TweenAlpha = TweenAlpha.Tween(m_BtnShowUI, 0, EaseType.Linear, LoopType.None, 1f, OnTweenAlphaFinish);
                m_ShouldHideBtn = false;
            }
        }
    }

    private void OnTweenAlphaFinish()
    {
        // Clears the reference when the fade ends on its own, so ShowBtn does not try to
        // deactivate a finished tween.
        m_TweenAlpha = null;
    }

    protected override void OnDoDestroy()
    {
        GamePlayer.MainPlayer.DestroyUIFaceCamera();
    }

    /// <summary>
    /// 添加事件监听请放到这里
    /// </summary>
    protected override void OnDoEnable()
    {
        // Each listener added here is removed in OnDoDisable under the same event name, handler
        // and type arguments. A mismatch in any of them would leave a stale handler registered.
        EventManager.AddL2UEventListener<PlayerChangeStatusFailRsp>("L2U_Scene_PlayerChangeStatusFailRsp", OnHandleChangeStatusFailRsp);
        EventManager.AddL2UEventListener<ulong, int>("L2U_Scene_PlayerChangeStatusNtf", OnHandleChangeStatusNTF);
        EventManager.AddL2UEventListener<ScenePlayerDetailInfo>("L2U_Scene_PlayerJoinSceneNtf", OnHandleJoinSceneNTFRsp);
        EventManager.AddL2UEventListener<ulong>("L2U_Scene_PlayerLeaveSceneNtf", OnHandlePlayerLeaveNTF);
        EventManager.AddL2UEventListener<Protocols.Error.ErrorID>("L2U_Scene_PlayerChangeBriefInfoFailRsp", OnHandleChangeSceneInfoFailRSP);
        EventManager.AddL2UEventListener<string, string>("L2U_Scene_PlayerChangeBriefInfoNtf", OnHandleChangeSceneInfoRSP);
        EventManager.AddL2UEventListener<ulong, string>("L2U_Wedding_PlayerApplyForMarryNtf", OnHandleAcceptMarryReqNTF);
        EventManager.AddL2UEventListener<Protocols.Error.ErrorID>("L2U_Wedding_PlayerApplyForMarryRsp", OnHandleMarryRSP);
        EventManager.AddL2UEventListener<Protocols.Error.ErrorID>("L2U_Wedding_PlayerAnswerApplyForMarryRsp", OnHandleAgreeMarryRSP);

        EventManager.AddU2UEventListener("U2U_WeddingScene_HideSceneUI", HideSceneUI);
        EventManager.AddU2UEventListener("U2U_Move_ShowHideBtnUI", OnBgClick);

        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleGetActivityStateNtf);
    }

    /// <summary>
    /// 移除事件监听请放到这里
    /// </summary>
    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<PlayerChangeStatusFailRsp>("L2U_Scene_PlayerChangeStatusFailRsp", OnHandleChangeStatusFailRsp);
        EventManager.RemoveL2UEventListener<ulong, int>("L2U_Scene_PlayerChangeStatusNtf", OnHandleChangeStatusNTF);
        EventManager.RemoveL2UEventListener<ScenePlayerDetailInfo>("L2U_Scene_PlayerJoinSceneNtf", OnHandleJoinSceneNTFRsp);
        EventManager.RemoveL2UEventListener<ulong>("L2U_Scene_PlayerLeaveSceneNtf", OnHandlePlayerLeaveNTF);
        EventManager.RemoveL2UEventListener<Protocols.Error.ErrorID>("L2U_Scene_PlayerChangeBriefInfoFailRsp", OnHandleChangeSceneInfoFailRSP);
        EventManager.RemoveL2UEventListener<string, string>("L2U_Scene_PlayerChangeBriefInfoNtf", OnHandleChangeSceneInfoRSP);

        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandleGetActivityStateNtf);
        EventManager.RemoveL2UEventListener<ulong, string>("L2U_Wedding_PlayerApplyForMarryNtf", OnHandleAcceptMarryReqNTF);
        EventManager.RemoveL2UEventListener<Protocols.Error.ErrorID>("L2U_Wedding_PlayerApplyForMarryRsp", OnHandleMarryRSP);
        EventManager.RemoveL2UEventListener<Protocols.Error.ErrorID>("L2U_Wedding_PlayerAnswerApplyForMarryRsp", OnHandleAgreeMarryRSP);
        EventManager.RemoveU2UEventListener("U2U_WeddingScene_HideSceneUI", HideSceneUI);
        EventManager.RemoveU2UEventListener("U2U_Move_ShowHideBtnUI", OnBgClick);
    }

    private void OnHandleAgreeMarryRSP(Protocols.Error.ErrorID error)
    {
        // Success replies are ignored. Any other error id is turned into a tip by using its enum
        // name as the key.
        if (error != ErrorID.Success)
        {
            string tips = SystemTips.GetTipsContent(error.ToString());
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tips, string.Empty, null), null, false);
        }
    }

    private void OnHandleMarryRSP(Protocols.Error.ErrorID error)
    {
        if (error != ErrorID.Success)
        {
            string tips = SystemTips.GetTipsContent(error.ToString());
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tips, string.Empty, null), null, false);
        }
    }

    private void OnHandleAcceptMarryReqNTF(ulong applyPlayerId, string oath)
    {
        // Also reached from CheckMarryOath. It switches the oath panel to answer mode with the
        // proposer's text read-only, and stores the oath in the logic so AnswerMarryApply can send
        // it back.
        m_ApplyId = applyPlayerId;
        m_InputOath.text = oath;
        m_InputOath.interactable = false;
        WeddingRoomLogic.Instance.m_StrOath = oath;
        m_SendOath.SetActive(false);
        m_AnswerOath.SetActive(true);
        SetMarriageOathVisible(true);
    }

    private void SetMarriageOathVisible(bool flag)
    {
        m_MarriageOath.SetActive(flag);
        // The guide is disabled while the oath panel is open and enabled again when it closes. A
        // broadcast with no listener is allowed.
        EventManager.BroadcastU2UEvent<bool>("U2U_GuideEnabled", !flag,MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void SetRoomNum(int roomIndex)
    {
        // Example: 1234 gives thousand 1, hundreds 2, tens 3, units 4. The thousands image is then
        // hidden, so the room shows as 234. Indices above 9999 log an error and keep one digit, so
        // 12345 gives 2.
        int thousand = roomIndex / 1000;
        if (thousand > 9)
        {
            Debug.LogError("roomindex is too large:" + roomIndex);
            thousand %= 10;
        }

        // m_NumSprs is indexed by digit value and must hold at least 10 sprites. m_NumImgs needs
        // at least 4 entries, with index 0 for units and 3 for thousands.
        m_NumImgs[3].sprite = m_NumSprs[thousand];
        m_NumImgs[3].gameObject.SetActive(false);

        int hudreds = (roomIndex / 100) % 10;
        m_NumImgs[2].sprite = m_NumSprs[hudreds];

        int tens = (roomIndex /10) % 10;
        m_NumImgs[1].sprite = m_NumSprs[tens];

        int units = roomIndex % 10;
        m_NumImgs[0].sprite = m_NumSprs[units];
    }

    private void OnHandleChangeSceneInfoRSP(string sceneName, string newPwd)
    {
        m_PasswordControl.gameObject.SetActive(false);
        // An empty new password means the room is now unlocked, so the lock icon is hidden.
        m_LockGo.SetActive(!string.IsNullOrEmpty(newPwd));
    }

    private void OnHandleChangeSceneInfoFailRSP(Protocols.Error.ErrorID error)
    {
        // The panel closes on any reply, including success, so the user is not left in the editor.
        m_PasswordControl.gameObject.SetActive(false);
        if (error != ErrorID.Success)
        {
            string errorTipsContent = SystemTips.GetTipsContent(error.ToString());
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(errorTipsContent, string.Empty, null), null, false);
        }
    }

    private void OnHandlePlayerLeaveNTF(ulong leavePlayerId)
    {
        RefreshGuestInfo();
    }

    private void OnHandleJoinSceneNTFRsp(ScenePlayerDetailInfo playerInfo)
    {
        RefreshGuestInfo();
    }

    private void OnHandleChangeStatusNTF(ulong playerId, int oriStatus)
    {
        RefreshGuestInfo();
    }

    private void OnHandleChangeStatusFailRsp(PlayerChangeStatusFailRsp rsp)
    {
        if (rsp.error != ErrorID.Success)
        {
            string tips = string.Empty;
            // Both sides are compared as enum names. For this one error, the tip for the requested
            // status (keyed Wedding_ plus its name) is passed into the error's own Wedding_ tip.
            if (rsp.error.ToString() == ErrorID.OverMaxStatusCount.ToString())
            {
                EWeddingScenePlayerStatus status = (EWeddingScenePlayerStatus)rsp.req.status;
                tips = SystemTips.GetTipsContent("Wedding_" + rsp.error.ToString(), SystemTips.GetTipsContent("Wedding_" + status.ToString()));
            }
            else
            {
                tips = SystemTips.GetTipsContent(rsp.error.ToString());
            }
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tips, string.Empty, null), null, false);
        }
    }

    private void OnHandleGetActivityStateNtf()
    {
        RefreshStarDanceBarStatus();
    }

    private void RefreshStarDanceBarStatus()
    {
        // The bar is shown only for OPENING or CLOSED. Any other state, or no status record at
        // all, hides it.
        PlayerActivityStatus status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(StaticData.ACTIVITY_TYPE.StarDance);
        if (status != null)
        {
            if (status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING
                || status.activityStatus == ACTIVITY_STATUS_TYPE.CLOSED)
            {
                StarDanceBar.ShowView(UICanvas.transform);
            }
            else
            {
                StarDanceBar.HideView();
            }
        }
        else
        {
            StarDanceBar.HideView();
        }
    }

    private void RefreshGuestInfo()
    {
        if (m_GuestControl.IsShow)
        {
            m_GuestControl.ShowGuests();
        }
    }

    /// <summary>
    /// Builds hours and minutes, then adds a seconds-suffix tip. Example: 5400 gives hour 1 and
    /// minute 30, so "1" + hour tip + "30" + minute tip + suffix. 3600 gives "1" + hour tip +
    /// suffix. 45 rounds up to "1" + minute tip. 0 gives just the suffix.
    /// </summary>
    private string CalCountDown(int time)
    {
        string tips = string.Empty;

        int hour = 0;
        int min = 0;

        hour = time / 3600;
        min = (time % 3600) / 60;

        // Any positive time under a minute is shown as one minute instead of being dropped.
        if (hour == 0 && min == 0 && time > 0)
        {
            tips = 1 + SystemTips.GetTipsContent("All_Minute");
        }
        else
        {
            if (hour > 0)
            {
                tips = hour + SystemTips.GetTipsContent("All_Hour");
            }

            if (min > 0)
            {
                if (string.IsNullOrEmpty(tips))
                {
                    tips = min + SystemTips.GetTipsContent("All_Minute");
                }
                else
                {
                    tips = tips + min + SystemTips.GetTipsContent("All_Minute");
                }
            }
        }

        tips += SystemTips.GetTipsContent("Wedding_CountDownSeconds");
        return tips;
    }

    public void OnQuitToWeddingHall()
    {
        // The coroutine runs on GameMain.maingame rather than on this window. The lobby join
        // request is sent right after it starts, not after it finishes.
        GameMain.maingame.StartCoroutine(WeddingRoomLogic.Instance.BackToWorld(EWndID.UI_WeddingHall));

        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGHALL;
        SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.WeddingLobby, false);
    }

    public void OnInvitePlayer()
    {
        InvitationView.ShowView();
    }

    /// <summary>
    /// Reverses OnHideUI: it hides the first listed object and cancels any pending fade. ShowBtn
    /// then puts the show-UI button back to full alpha.
    /// </summary>
    public void OnShowUI()
    {
        EventManager.BroadcastU2UEvent("U2U_Scene_ShowUIHideSceneUI",MessengerMode.DONT_REQUIRE_LISTENER);
        if (m_GameObjectList != null && m_GameObjectList.Length > 0)
        {
            GameObject go = m_GameObjectList[0];
            go.SetActive(false);

            m_ShouldHideBtn = false;
            ShowBtn();
        }

        CommonUI.Instance.AnnounceTips.ResetRenderMode();
    }

    public void OnHideUI()
    {
        EventManager.BroadcastU2UEvent("U2U_Scene_HideUIShowSceneUI", MessengerMode.DONT_REQUIRE_LISTENER);
        // Shows the first listed object and arms the auto-fade timer in Update. The timer keeps
        // whatever delay is left, unlike OnBgClick, which resets it to 2.
        if (m_GameObjectList != null && m_GameObjectList.Length > 0)
        {
            GameObject go = m_GameObjectList[0];
            go.SetActive(true);

            m_ShouldHideBtn = true;
        }
        CommonUI.Instance.AnnounceTips.ChangeRenderModeToOverlay();
    }

    public void OnShowGuestList()
    {
        m_GuestControl.ShowGuests();
    }

    public void OnShowPasswordControl()
    {
        // Pre-fills the field with the current password when the room has one, so saving without
        // edits sends it unchanged.
        if (WeddingRoomLogic.Instance.m_HasPassword)
        {
            m_InputPassword.text = WeddingRoomLogic.Instance.m_WeddingRoomPassword;
        }
        else
        {
            m_InputPassword.text = string.Empty;
        }
        
        m_PasswordControl.gameObject.SetActive(true);
    }

    public void OnClosePasswordControl()
    {
        m_PasswordControl.gameObject.SetActive(false);
    }

    public void OnReqModeifyPassword()
    {
        // Non-empty input must be all digits and at most 6 characters, or a tip is shown and
        // nothing is sent. Empty input is sent as-is, which clears the password.
        if (m_InputPassword.text.Length > 0)
        {
            if (GlobalFunc.IsNumStr(m_InputPassword.text))
            {
                if (m_InputPassword.text.Length <= 6)
                {
                    PlayerChangeSceneBriefInfoReq reqMsg = new PlayerChangeSceneBriefInfoReq();
                    reqMsg.sceneName = WeddingRoomLogic.Instance.m_WeddingRoomName;
                    reqMsg.newPwd = m_InputPassword.text;
                    ClientNet.SendMessage(reqMsg);

                    // Waits on either reply id. The fail response and the change notification both
                    // close the password panel in their handlers.
                    NetWaitControl.StartWaiting(new ProtoID[] { 
                    ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_FAIL_RSP, ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_NTF });

                }
                else
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdIsTooLong"), string.Empty, null), null, false);
                }
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdInvalid"), string.Empty, null), null, false);
            }
        }
        else
        {
            PlayerChangeSceneBriefInfoReq reqMsg = new PlayerChangeSceneBriefInfoReq();
            reqMsg.sceneName = WeddingRoomLogic.Instance.m_WeddingRoomName;
            reqMsg.newPwd = m_InputPassword.text;
            ClientNet.SendMessage(reqMsg);

            NetWaitControl.StartWaiting(new ProtoID[] { 
                    ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_FAIL_RSP, ProtoID.CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_NTF });
        }
    }

    public void OnShowOathUI()
    {
        m_SendOath.SetActive(true);
        m_AnswerOath.SetActive(false);

        // Restores the draft saved by OnCanelOath, falling back to the default oath tip text when
        // none is saved.
        if (WeddingRoomLogic.Instance.m_StrOath == string.Empty)
        {
            m_InputOath.text = SystemTips.GetTipsContent("Wedding_DefaultOath");
        }
        else
        {
            m_InputOath.text = WeddingRoomLogic.Instance.m_StrOath;
        }
        m_InputOath.interactable = true;

        SetMarriageOathVisible(true);
    }

    public void OnSendOath()
    {
        // Text longer than 60 characters is not sent, and the panel stays open with no tip shown.
        if (m_InputOath.text.Length <= 60)
        {
            PlayerApplyForMarryReq reqMsg = new PlayerApplyForMarryReq();
            // An empty oath is replaced with the default tip text before sending. The sent text is
            // not stored back into m_StrOath.
            if (m_InputOath.text == string.Empty)
            {
                reqMsg.oath = SystemTips.GetTipsContent("Wedding_DefaultOath");
            }
            else
            {
                reqMsg.oath = m_InputOath.text;
            }

            ClientNet.SendMessage(reqMsg);
            SetMarriageOathVisible(false);
        }
    }

    public void OnCanelOath()
    {
        // Keeps the unsent text as a draft so the next OnShowOathUI reopens with it.
        WeddingRoomLogic.Instance.m_StrOath = m_InputOath.text;
        SetMarriageOathVisible(false);
    }

    public void OnAgreeMarry()
    {
        AnswerMarryApply(true);
    }

    public void OnDisagreeMarry()
    {
        AnswerMarryApply(false);
    }

    /// <summary>
    /// Answers the proposal stored in m_ApplyId and echoes back the oath text held in
    /// WeddingRoomLogic.
    /// </summary>
    private void AnswerMarryApply(bool agree)
    {
        PlayerAnswerApplyForMarryReq reqMsg = new PlayerAnswerApplyForMarryReq();
        reqMsg.sceneId = WeddingRoomLogic.Instance.m_WeddingRoomID;
        PlayerAnswerApplyForCoupleReq req = new PlayerAnswerApplyForCoupleReq();
        reqMsg.req = req;
        if (agree)
        {
            req.answerType = EAnswerType.Agree;
        }
        else
        {
            req.answerType = EAnswerType.Refuse;
        }
        // With no stored applicant, only an error is logged. The request is still sent with
        // applyPlayerId left unset.
        if (m_ApplyId > 0)
        {
            req.applyPlayerId = m_ApplyId;
        }
        else
        {
            Debug.LogError("no apply player");
        }
        req.oath = WeddingRoomLogic.Instance.m_StrOath;

        ClientNet.SendMessage(reqMsg);
        SetMarriageOathVisible(false);
    }

    public void OnShowMall()
    {
        UIManager.ShowUISync(EWndID.UI_MomoMall);
    }

    private void HideSceneUI()
    {
        // Only the first element of m_GameObjectList is toggled by the show/hide methods. Any
        // further entries are untouched here.
        if (m_GameObjectList != null && m_GameObjectList.Length > 0)
        {
            GameObject go = m_GameObjectList[0];
            go.SetActive(false);
        }
    }

    public void OnBgClick()
    {
        // Makes the button fully visible and restarts the 2-second countdown before it fades
        // again.
        ShowBtn();
        m_HideBtnDelay = 2;
        m_ShouldHideBtn = true;
    }

    private void ShowBtn()
    {
        // Deactivates a running fade first, since it would otherwise keep driving the alpha back
        // toward 0.
        if (m_TweenAlpha != null)
        {
            TweenAlpha.Deactive(m_TweenAlpha.gameObject);
            m_TweenAlpha = null;
        }
        Color color = m_BtnShowUI.transform.GetComponent<Image>().color;
        color.a = 1;
        m_BtnShowUI.transform.GetComponent<Image>().color = color;
    }

    private void CheckMarryOath()
    {
        //检查自己是否有缔结申请过的婚约确认信息，优先弹框
        MarryOath oath = WeddingRoomLogic.Instance.m_MarryOath;
        // A proposal stored in WeddingRoomLogic is replayed through the normal notification
        // handler. It is then cleared so it is shown only once.
        if (oath != null)
        {
            OnHandleAcceptMarryReqNTF(oath.applyPlayerId, oath.oath);
            WeddingRoomLogic.Instance.m_MarryOath = null;
        }
    }
}
