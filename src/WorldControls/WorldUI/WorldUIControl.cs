/*
 * Controls the main world-scene screen. When shown, it moves shared CommonUI widgets into its own
 * canvas and anchor points and subscribes to events. When hidden, it frees those widgets and
 * unsubscribes. Listeners added in PrepareToShow are removed in AlreadyHide, and those added in
 * OnDoEnable are removed in OnDoDisable, so each pair must stay matched. Server notifications
 * refresh badges (compensation count, activity-center reward icon, daily chest, seven-day record)
 * from cached ActivityLogic data. Buttons open other windows through UIManager or send a request
 * and wait for the reply. Guide steps are triggered on show, and a coroutine draws the shared
 * guide over one of several target rects.
 */
using UnityEngine;
using System.Collections;
using Protocols;
using System.Collections.Generic;
using UnityEngine.UI;

public class WorldUIControl : UIWindow
{
	/// <summary>
	/// 电台管理
	/// </summary>
	[SerializeField]
	MedioPlayManger m_MedioPlayManager;
	/// <summary>
	/// 线路管理
	/// </summary>
	[SerializeField]
	LinesCtrl m_LineCtrl;
	/// <summary>
	/// 七日嘉年华管理
	/// </summary>
	[SerializeField]
	SevenDayCarnivalActivityControl m_SevemDayCarnivalCtrl;
	/// <summary>
	/// 道具使用的UI消息盒子挂接点
	/// </summary>
	[SerializeField]
	Transform m_MsgboxAttachPoint;
	/// <summary>
	/// 底部菜单挂接点
	/// </summary>
	[SerializeField]
	Transform m_MenuBarAttachPoint;
	/// <summary>
	/// 聊天按钮
	/// </summary>
	[SerializeField]
	Transform m_ChatAttachPoint;
	/// <summary>
	/// 指引界面挂节点
	/// </summary>
	[SerializeField]
	Transform m_GuideAttachPoint;
	/// <summary>
	/// 快速购买挂接点
	/// </summary>
	[SerializeField]
	Transform m_QuickBuyAttachPoint;
	/// <summary>
	/// 左上UI控件
	/// </summary>
	[SerializeField]
	GameObject m_TopLeftUI;
	/// <summary>
	/// 音乐播放UI面板组
	/// </summary>
	[SerializeField]
	GameObject m_MusicUIGroup;
	/// <summary>
	/// 顶部右方UI
	/// </summary>
	[SerializeField]
	RightTopUI m_TopRightUI;
	/// <summary>
	/// 舞厅指示点
	/// </summary>
	[SerializeField]
	RectTransform m_GameHallGuidePoint;
    /// <summary>
    /// 主题活动指示点
    /// </summary>
    [SerializeField]
    RectTransform m_ACGuidePoint;
    /// <summary>
    /// 商城指示点
    /// </summary>
    [SerializeField]
    RectTransform m_MallGuidePoint;

    /// <summary>
    /// 补偿按钮
    /// </summary>
    [SerializeField]
    GameObject m_BtnCompensate;
    /// <summary>
    /// 补偿提示
    /// </summary>
    [SerializeField]
    Text m_TxtCompensateNum;
    /// <summary>
    /// 补偿界面挂接点
    /// </summary>
    [SerializeField]
    RectTransform m_CompensateUIAttachPoint;
    /// <summary>
    /// 补偿界面预制
    /// </summary>
    [SerializeField]
    CompensateRewardControl m_PreCompensateUI;
    /// <summary>
    /// 补偿界面脚本
    /// </summary>
    CompensateRewardControl m_CompenstateRewardControl;
    /// <summary>
    /// 登录派发节点
    /// </summary>
    [SerializeField]
    RectTransform m_SignInBtn;
    /// <summary>
    /// 商城开启盒子
    /// </summary>
    [SerializeField]
    ShoppingStreetBox m_ShoppingStreetBox;
	/// <summary>
	/// 活动中心领取奖励图标
	/// </summary>
	[SerializeField]
	GameObject m_ActivityCenterRewardIcon;
    /// <summary>
    /// This badge follows the seven-day carnival control's m_HasRecord flag, which
    /// HandleActivityGetInfoListRsp copies after each crazy-info reply.
    /// </summary>
    [SerializeField]
    GameObject m_HasRecord;
    /// <summary>
    /// OnHandlePlayerActivityDailyActivityStateNtf switches this on when any daily chest is
    /// claimable.
    /// </summary>
    [SerializeField]
    GameObject m_HasDailyActivityReward;  //有没日常活动可领取？

	/// <summary>
	/// 设置按钮节点
	/// </summary>
	[SerializeField]
	RectTransform m_SetBtn;

    /// <summary>
    /// Prefab for the GBBox view; it is instantiated only the first time the GBBox property is
    /// read.
    /// </summary>
    [SerializeField]
    GameObject m_GBBoxPreb;
    GBBox _gbBox;
    /// <summary>
    /// The box is created on first read. The instance is parented to this window, given offsets,
    /// passed to GlobalFunc.InitialRectTransform and cached, so later reads reuse the same object.
    /// </summary>
    GBBox GBBox
    {
        get
        {
            if (_gbBox == null)
            {
                GameObject gBbox = Instantiate(m_GBBoxPreb) as GameObject;
                gBbox.transform.SetParent(transform);
                RectTransform temp = gBbox.GetComponent<RectTransform>();
                temp.offsetMin = new Vector2(0, 0);
                temp.offsetMax = new Vector2(1, 1);
                GlobalFunc.InitialRectTransform(temp);

                _gbBox = gBbox.GetComponent<GBBox>();
            }

            return _gbBox;
        }
    }

    /// <summary>
    /// Holds the platform-specific bind and invite buttons. It is refreshed in PrepareToShow and
    /// again each time the bind-success event fires.
    /// </summary>
    [SerializeField]
    WorldUIControl_Zalmevia m_UIControl_Zalmevia;



    /// <summary>
    /// Runs before ReadyToShow. It attaches the shared widgets, keeps the line list and
    /// compensation button hidden until data calls for them, and adds the four listeners that
    /// AlreadyHide removes.
    /// </summary>
    protected override void PrepareToShow(object uiData)
	{
		CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);

        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);

        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);

        CommonUI.Instance.MsgBoxBtn.AttachTo(m_MsgboxAttachPoint, false);

        CommonUI.Instance.MsgBox.AttachTo(this.transform, true);

        CommonUI.Instance.MenuBar.AttachTo(m_MenuBarAttachPoint, false);

        CommonUI.Instance.MiniChatControl.AttachTo(m_ChatAttachPoint, false);

        CommonUI.Instance.HalfChatControl.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.EmotionPopupControl.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.CommonRecord.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.VipEntry.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.BuffTips.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.QuickBuyControl.AttachTo(UICanvas.transform, true);

        CommonUI.Instance.RoleBrifeInfoUI.AttachTo(transform, false);

        CommonUI.Instance.VipControl.AttachTo(UICanvas.transform, false);

		CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);

		CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);

        // The line list stays hidden until OnShowAllLines or the line-list reply brings it up.
        m_LineCtrl.gameObject.SetActive(false);

        m_BtnCompensate.SetActive(false);

        EventManager.AddU2UEventListener<bool>("U2U_PersonalBoard_OpenClose", HideWorldUI);

		EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerKickMemberNtf", HandleKickDGMemberNtf);

        // AlreadyHide repeats this event key character for character, including its trailing
        // space, so that removal matches the add.
        EventManager.AddL2UEventListener("L2U_Activity_RefreshCompensateTips ", RefreshCompensateTips);

        EventManager.AddL2UEventListener<int>("L2U_PlayerActivityCompensateOpenUIRsp", OnHandleShowCompensateUI);

        // HideWorldUI only acts while the location is WORLD, so this is set before any listener
        // can fire.
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WORLD;
        m_UIControl_Zalmevia.InitData();
        // When a bind succeeds, InitData runs again so the bind button follows the new bind state.
        GameMain.OnZalmeviaBindSuccess += OnEfunfuBindOk;
	}

	/// <summary>
	/// Shows the attached widgets. It then refreshes each badge straight from cached ActivityLogic
	/// data instead of waiting for the next notification.
	/// </summary>
	protected override void ReadyToShow(object uiData)
	{
		CommonUI.Instance.MsgBoxBtn.ShowUI(null, null, false);

		CommonUI.Instance.MenuBar.ShowUI(null, null, false);

		CommonUI.Instance.MiniChatControl.ShowUI(null, null, false);

        CommonUI.Instance.VipEntry.ShowUI(null, null, false);

        // The first sibling is drawn first, so VipEntry renders beneath the other children of its
        // parent.
        CommonUI.Instance.VipEntry.gameObject.transform.SetAsFirstSibling();

        // OnShowAllLines is passed as the callback, which is how the line list is opened from the
        // role brief info UI.
        CommonUI.Instance.RoleBrifeInfoUI.ShowUI(transform, OnShowAllLines, false);

        // The activity center opens with IsFirstOpen=1 only while the global flag is set. Clearing
        // the flag keeps later shows from opening it again.
        if (GlobalDefine.FirstTimeEnterWorld)
	    {
            OnClickActivityCenter(true);

            GlobalDefine.FirstTimeEnterWorld = false;
        }

        RefreshCompensateTips();

        // These are the same steps OnDoEnable registers with ShowGuide, so whichever one GuideData
        // treats as current can be drawn from this window.
        GuideData.Instance.Trigger(EGuideStep.SignIn_ClickSignInIcon);
        GuideData.Instance.Trigger(EGuideStep.SevenDayTarget_ClickAC);
        GuideData.Instance.Trigger(EGuideStep.Mall_ClickMall);
        GuideData.Instance.Trigger(EGuideStep.DanceLobby_ClickLobby);
        GuideData.Instance.Trigger(EGuideStep.MatchTeach_ClickSetIcon);

        RefreshActivityCenterRewardIcon();

        // Called directly, with no incoming event, so the chest badge reflects the data already
        // held.
        OnHandlePlayerActivityDailyActivityStateNtf();
    }

	/// <summary>
	/// Reverses PrepareToShow: it frees or unregisters every widget attached there, removes the
	/// same four listeners, and finally frees the guide if it sits under this window.
	/// </summary>
	protected override void AlreadyHide()
	{
		CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);

        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);

		CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);

		CommonUI.Instance.MiniChatControl.Free();

        CommonUI.Instance.HalfChatControl.Free();

        CommonUI.Instance.EmotionPopupControl.Free();

        CommonUI.Instance.CommonRecord.Free();

        CommonUI.Instance.ItemDetailView.Free();

        CommonUI.Instance.QuickBuyControl.Free();

        CommonUI.Instance.VipEntry.Free();

        CommonUI.Instance.BuffTips.Free();

        CommonUI.Instance.RoleBrifeInfoUI.Free();

        CommonUI.Instance.VipControl.Free();

        CommonUI.Instance.MsgBoxBtn.Free();

        CommonUI.Instance.MsgBox.Free();

        CommonUI.Instance.MenuBar.Free();

		CommonUI.Instance.ClothView.Free();

		CommonUI.Instance.ChangeRemarkName.Free();

        GamePlayer.MainPlayer.DestroyUIFaceCamera();

        EventManager.RemoveU2UEventListener<bool>("U2U_PersonalBoard_OpenClose", HideWorldUI);

		EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerKickMemberNtf", HandleKickDGMemberNtf);

        EventManager.RemoveL2UEventListener("L2U_Activity_RefreshCompensateTips ", RefreshCompensateTips);

        EventManager.RemoveL2UEventListener<int>("L2U_PlayerActivityCompensateOpenUIRsp", OnHandleShowCompensateUI);

        HideGuide();
	}

	/// <summary>
	/// These listeners follow the component's enable state rather than show and hide; OnDoDisable
	/// removes each one with the same key.
	/// </summary>
	protected override void OnDoEnable()
	{
		GuideData.Instance.RegisterResponse(EGuideStep.SignIn_ClickSignInIcon, ShowGuide);

        GuideData.Instance.RegisterResponse(EGuideStep.SevenDayTarget_ClickAC, ShowGuide);

        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ClickMall, ShowGuide);

        GuideData.Instance.RegisterResponse(EGuideStep.DanceLobby_ClickLobby, ShowGuide);

        GuideData.Instance.RegisterResponse(EGuideStep.MatchTeach_ClickSetIcon, ShowGuide);

        EventManager.AddL2UEventListener("L2U_World_PlayerGetLineListRsp", OnHandleGetLineListRSP);

        EventManager.AddU2UEventListener<bool>("U2U_GuideEnabled", HandleGuideEnabled);

        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandlePlayerActivityListStateNtf);

        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityAvailableRewardsNtf", OnHandlePlayerActivityAvailableRewardsNtf);

        EventManager.AddL2UEventListener("L2U_Activity_PlayerCrazyInfoRsp", HandleActivityGetInfoListRsp);

        EventManager.AddU2UEventListener("U2U_DailyActivity_GoShoppingStreet", OnHandleGoShoppingStreet);

        EventManager.AddL2UEventListener("L2U_PlayerActivityDailyActivityStateNtf", OnHandlePlayerActivityDailyActivityStateNtf);//日常活动领取流

        EventManager.AddU2UEventListener("U2U_World_OnShowPhotoStudio", OnHandleShowPhotoStudio);

        EventManager.AddU2UEventListener("U2U_World_OnShowExhibitionHall", OnHandleShowExhibitionHall);

        EventManager.AddU2UEventListener("U2U_World_OnShowPlayField", OnHandleShowPlayField);

        // This is added as an L2U listener under this key, and OnDoDisable removes it through the
        // same channel with the same key.
        EventManager.AddL2UEventListener("U2U_GuildBattle_OpenGBUI", OnHandleOpenGBUI);
    }

	protected override void OnDoDisable()
	{
        EventManager.RemoveL2UEventListener("L2U_World_PlayerGetLineListRsp", OnHandleGetLineListRSP);

        EventManager.RemoveU2UEventListener<bool>("U2U_GuideEnabled", HandleGuideEnabled);

        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandlePlayerActivityListStateNtf);

        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityAvailableRewardsNtf", OnHandlePlayerActivityAvailableRewardsNtf);

        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerCrazyInfoRsp", HandleActivityGetInfoListRsp);

        EventManager.RemoveU2UEventListener("U2U_DailyActivity_GoShoppingStreet", OnHandleGoShoppingStreet);

        EventManager.RemoveL2UEventListener("L2U_PlayerActivityDailyActivityStateNtf", OnHandlePlayerActivityDailyActivityStateNtf);

        EventManager.RemoveU2UEventListener("U2U_World_OnShowPhotoStudio", OnHandleShowPhotoStudio);

        EventManager.RemoveU2UEventListener("U2U_World_OnShowExhibitionHall", OnHandleShowExhibitionHall);

        EventManager.RemoveU2UEventListener("U2U_World_OnShowPlayField", OnHandleShowPlayField);

        EventManager.RemoveL2UEventListener("U2U_GuildBattle_OpenGBUI", OnHandleOpenGBUI);
    }

    /// <summary>
    /// 签到奖励图标
    /// </summary>
    private void HandleActivityGetInfoListRsp()
    {
        // Pushes the cached crazy-info days and records into the carnival control, then copies
        // that control's m_HasRecord flag onto the world badge.
        PlayerActivityCrazyInfoRsp rsp = ActivityLogic.Instance.GetActivityData().CrazyInfo;

        m_SevemDayCarnivalCtrl.UpdateRewardStatus(rsp.days, rsp.records);

        if (m_SevemDayCarnivalCtrl.m_HasRecord)
        {
            m_HasRecord.SetActive(true);
        }
        else
        {
            m_HasRecord.SetActive(false);
        }
    }

	/// <summary>
	/// 商城打开
	/// </summary>
	private void OnHandleGoShoppingStreet()
	{
		m_ShoppingStreetBox.SetViewVisble(true);
	}

    /// <summary>
    /// 是否显示方向指示
    /// </summary>
    /// <param name="flag"></param>
    void HandleGuideEnabled(bool flag)
    {
        if (flag)
        {
            ShowGuide();
        }
        else
        {
            HideGuide();
        }
    }

    /// <summary>
    /// 选中状态的变化
    /// </summary>
    /// <param name="flag"></param>
    void HideWorldUI(bool flag)
    {
        // Ignored unless the player is in the world, so personal-board events fired elsewhere
        // leave this UI untouched.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WORLD)
        {
            // True means the personal board opened, so the world UI is hidden through
            // SetWorldUI(!flag) and the bottom widgets are hidden. False shows them again.
            if (flag)
            {
                SetWorldUI(!flag);
                CommonUI.Instance.MsgBox.HideUI();
                CommonUI.Instance.MenuBar.HideUI();
                CommonUI.Instance.MiniChatControl.HideUI();
            }
            else
            {
                SetWorldUI(!flag);
                CommonUI.Instance.MsgBoxBtn.ShowUI(null, null, false);
                CommonUI.Instance.MenuBar.ShowUI(null, null, false);
                CommonUI.Instance.MiniChatControl.ShowUI(null, null, false);
            }
        }
    }

    /// <summary>
    /// 设置世界UI的显示
    /// </summary>
    /// <param name="flag"></param>
    void SetWorldUI(bool flag)
    {
        // Broadcasts without requiring a listener, so nothing fails when no brief-info UI is
        // subscribed.
        EventManager.BroadcastU2UEvent<bool>("U2U_Role_BriefInfoUI", flag, MessengerMode.DONT_REQUIRE_LISTENER);

        m_TopRightUI.SetViewVisible(flag);
    }

    #region 舞团回调

	/// <summary>
	/// 踢出舞团成员回调
	/// </summary>
	void HandleKickDGMemberNtf()
	{
		CommonUI.Instance.MenuBar.RefreshDGIconStatus();
	}

    #endregion

    #region 按钮事件

    /// <summary>
    /// 点击签到
    /// </summary>
    public void OnClickSignInBtn()
    {
        UIManager.ShowUISync(EWndID.UI_SignIn, null, EWndID.UI_World);
    }

    /// <summary>
    /// 点击设置
    /// </summary>
    public void OnClickSettingBtn()
    {
        UIManager.ShowUISync(EWndID.UI_GameSetting, null);
    }

    /// <summary>
    /// 点击经验双倍活动
    /// </summary>
    public void OnClickShowExpDouble()
    {
        Dictionary<string, int> uiData = new Dictionary<string, int>();
        // The activity center reads SelectedActivity to choose which activity to show; here it is
        // the fixed id 2.
        uiData.Add("SelectedActivity", 2);
        UIManager.ShowUISync(EWndID.UI_ActivityCenter, uiData);
    }

    /// <summary>
    /// 点击在线礼品
    /// </summary>
    public void OnClickOnLineGiftBtn()
    {
        Dictionary<string, int> uiData = new Dictionary<string, int>();
        // Opens the center on the online-gift activity by passing that data's ActivityId.
        int selectedActive = ActivityLogic.Instance.GetActivityData().TotalOnlineGiftData.ActivityId;
        uiData.Add("SelectedActivity", selectedActive);
        UIManager.ShowUISync(EWndID.UI_ActivityCenter, uiData);
    }

    /// <summary>
    /// 点击商城大街
    /// </summary>
    public void OnClickShoppingStreet()
    {
        m_ShoppingStreetBox.SetViewVisble(true);
    }

    /// <summary>
    /// 点击充值
    /// </summary>
    public void OnClickRechargeBtn()
    {
        Debug.Log("=====OnClickRechargeBtn=" + PCommonLogic.PlatformID);
        // On the North America platform, payment goes through the platform message instead of the
        // in-game recharge window.
        if (PCommonLogic.PlatformID == EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge, null);
        }
    }

    /// <summary>
    /// 签到送首充
    /// </summary>
    public void OnShowFirstRechargePanel()
    {
        UIManager.ShowUISync(EWndID.UI_ActivityFirstRecharge, null);
    }

    /// <summary>
    /// 点击LuckyWheel
    /// </summary>
    public void OnClickRouletteBtn()
    {
        UIManager.ShowUISync(EWndID.UI_Roulette, null, EWndID.UI_World);
    }

    public void OnClickSecretZoneBtn()
    {
        UIManager.ShowUISync(EWndID.UI_SecretZone, null, EWndID.UI_World);
    }

    /// <summary>
    /// 点击日常活动
    /// </summary>
    public void OnClickDailyActivityBtn()
    {
        UIManager.ShowUISync(EWndID.UI_DailyActivity, null, EWndID.UI_World);
    }

    /// <summary>
    /// 拼图活动
    /// </summary>
    public void OnClickPuzzleBtn()
    {
        UIManager.ShowUISync(EWndID.UI_Puzzle, null, EWndID.UI_World);
    }

    /// <summary>
    /// 全部活动开启
    /// </summary>
    /// <param name="firstOpen"></param>
    private void OnClickActivityCenter(bool firstOpen)
    {
        // uiData holds ints, so the bool is passed as 1 or 0.
        Dictionary<string, int> uiData = new Dictionary<string, int>()
        {
            { "IsFirstOpen", firstOpen ? 1 : 0 },
        };
        UIManager.ShowUISync(EWndID.UI_ActivityCenter, uiData);
    }

    /// <summary>
    /// 获取线路列表
    /// </summary>
    private void OnHandleGetLineListRSP()
    {
        // Reply handler: once the line data has arrived, it builds the list and moves it to the
        // last sibling so it is drawn above its siblings.
        m_LineCtrl.PrepareShowLineList();
        m_LineCtrl.transform.SetAsLastSibling();
    }

	/// <summary>
	/// 活动列表消息
	/// </summary>
	private void OnHandlePlayerActivityListStateNtf()
	{
		RefreshActivityCenterRewardIcon();
	}
	/// <summary>
	/// 活动中领取奖励消息
	/// </summary>
	private void OnHandlePlayerActivityAvailableRewardsNtf()
	{
		RefreshActivityCenterRewardIcon();
	}
    /// <summary>
    /// 显示线路
    /// </summary>
    private void OnShowAllLines()
    {
        // If WorldLogic reports that the list is not loaded, it requests it and waits on the reply
        // id, and the reply handler OnHandleGetLineListRSP then shows it. Otherwise it shows the
        // list right away.
        if (WorldLogic.worldLogic.HasGetLineList == false)
        {
            PlayerGetLineListReq req = new PlayerGetLineListReq();
            ClientNet.SendMessage(req);

            NetWaitControl.StartWaiting(ProtoID.CMD_SCENE_PLAYER_GET_LINE_LIST_RSP);
        }
        else
        {
            m_LineCtrl.PrepareShowLineList();
            m_LineCtrl.transform.SetAsLastSibling();
        }
    }
    /// <summary>
    /// 打开七日嘉年华界面
    /// </summary>
    public void OnClickCanvinalActivityBtn()
    {
        // Prepares the carnival view and moves it to the last sibling so it draws over the rest of
        // the world UI.
        m_SevemDayCarnivalCtrl.PrepareShowView();
        m_SevemDayCarnivalCtrl.transform.SetAsLastSibling();
    }

    #endregion

    #region 接引导

    void ShowGuide()
    {
        // A coroutine cannot start on an inactive object, so the guide is only drawn while this
        // component is active and enabled.
        if (this.isActiveAndEnabled)
        {
            StartCoroutine(DrawGuide());
        }
    }

    void HideGuide()
    {
        // Frees the shared guide only when it is visible and parented under this window's guide
        // point, so a guide shown by another window is left alone.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == m_GuideAttachPoint)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    IEnumerator DrawGuide()
    {
        // Waits one frame before reading the step and the target rects' positions.
        yield return null;

        // Each supported step maps to one target rect; any other current step draws nothing.
        if (GuideData.Instance.CurrentStep == EGuideStep.DanceLobby_ClickLobby)
        {
            CommonUI.Instance.CommonGuide.ShowUI(m_GuideAttachPoint, new GuidePosData[] { new GuidePosData(m_GameHallGuidePoint.position, m_GameHallGuidePoint.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SignIn_ClickSignInIcon)
        {
            CommonUI.Instance.CommonGuide.ShowUI(m_GuideAttachPoint, new GuidePosData[] { new GuidePosData(m_SignInBtn.position, m_SignInBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SevenDayTarget_ClickAC)
        {
            CommonUI.Instance.CommonGuide.ShowUI(m_GuideAttachPoint, new GuidePosData[] { new GuidePosData(m_ACGuidePoint.position, m_ACGuidePoint.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickMall)
        {
            CommonUI.Instance.CommonGuide.ShowUI(m_GuideAttachPoint, new GuidePosData[] { new GuidePosData(m_MallGuidePoint.position, m_MallGuidePoint.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.MatchTeach_ClickSetIcon)
        {
            CommonUI.Instance.CommonGuide.ShowUI(m_GuideAttachPoint, new GuidePosData[] { new GuidePosData(m_SetBtn.position, m_SetBtn.rect) }, true);
        }
    }

    #endregion

    /// <summary>
    /// 点击兑换按钮
    /// </summary>
    public void OnExchangeBtn()
    {
        UIManager.ShowUISync(EWndID.UI_Exchange, null);
    }

    /// <summary>
    /// 点击充值按钮
    /// </summary>
    public void OnMMVIPViewBtn()
    {
        // Works only on the MOMO platform; elsewhere the click does nothing. Reward data is
        // requested if it is not yet loaded, and the window opens at once either way.
        if (PCommonLogic.PlatformID == EPID.MOMO)
        {
            if (!VipLogic.Instance.IsInitedMMVIPReward)
            {
                LoginLogic.loginLogic.RequestMMVipReward();
            }
            UIManager.ShowUISync(EWndID.UI_MMVIP, null);
        }
    }

    /// <summary>
    /// 刷新补偿提示
    /// </summary>
    void RefreshCompensateTips()
    {
        List<int> list = ActivityLogic.Instance.GetActivityData().CompensateData.GetCompensateList();
        // A null or empty list hides the button and destroys any compensation UI that was created.
        // Otherwise the button shows the count; for example, 3 entries show "X3".
        if (null == list || list.Count == 0)
        {
            m_BtnCompensate.SetActive(false);
            if (m_CompenstateRewardControl != null)
            {
                GameObject obj = m_CompenstateRewardControl.gameObject;
                Destroy(obj);
                m_CompenstateRewardControl = null;
            }
        }
        else
        {
            m_BtnCompensate.SetActive(true);
            m_TxtCompensateNum.text = "X" + list.Count;
        }
    }

    /// <summary>
    /// 点击领取补偿
    /// </summary>
    public void OnClickCompensate()
    {
        List<int> list = ActivityLogic.Instance.GetActivityData().CompensateData.GetCompensateList();
        if (null != list && list.Count > 0)
        {
            // Always handles the first pending entry. If its data is cached, the UI opens at once.
            // Otherwise a request is sent, and the L2U_PlayerActivityCompensateOpenUIRsp listener
            // added in PrepareToShow calls OnHandleShowCompensateUI with the reply.
            int activityId = list[0];
            if (ActivityLogic.Instance.GetActivityData().CompensateData.HasTheCompensate(activityId))
            {
                OnHandleShowCompensateUI(activityId);
            }
            else
            {
                PlayerActivityCompensateOpenUIReq req = new PlayerActivityCompensateOpenUIReq();
                req.activityId = list[0];
                ClientNet.SendMessage(req);
                NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_Compensate_OpenUI_RSP);
            }
        }
    }

    /// <summary>
    /// 打开补偿UI
    /// </summary>
    public void OnHandleShowCompensateUI(int activityId)
    {
        // The compensation UI is created once under its attach point and then reused;
        // RefreshCompensateTips destroys it when no entries remain.
        if (m_CompenstateRewardControl == null)
        {
            m_CompenstateRewardControl = Instantiate(m_PreCompensateUI);
            m_CompenstateRewardControl.transform.SetParent(m_CompensateUIAttachPoint);
            GlobalFunc.InitialTransform(m_CompenstateRewardControl.transform);
        }

        if (m_CompenstateRewardControl != null)
        {
            m_CompenstateRewardControl.InitUI(activityId);
        }
        else
        {
            Debug.LogError("m_CompenstateRewardControl is null");
        }
    }

	/// <summary>
	/// 更换右下角活动中心领取图标的位置
	/// </summary>
    private void RefreshActivityCenterRewardIcon()
    {
		// The icon shows only when the center has rewards and a WorldItem named "ActivityCenter_6"
		// is found in the scene. It is placed at that item's canvas position offset by (-65, 35)
		// and ping-pongs 10 units upward with a 0.8 duration.
		if (ActivityLogic.Instance.GetActivityData().HasAvailableRewardsInCenter())
		{
			WorldItem[] items = FindObjectsOfType<WorldItem>();
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].name.Equals("ActivityCenter_6"))
				{
					m_ActivityCenterRewardIcon.GetComponent<RectTransform>().anchoredPosition = GlobalFunc.WorldToCanvasPos(Camera.main, UICanvas, items[i].transform.position) + new Vector2(-65, 35);
					TweenPosition.Tween(m_ActivityCenterRewardIcon, m_ActivityCenterRewardIcon.GetComponent<RectTransform>().anchoredPosition3D + new Vector3(0, 10, 0), true, EaseType.Linear, LoopType.Pingpong, 0.8f, null);
					m_ActivityCenterRewardIcon.SetActive(true);
					// Returning here skips the hide call at the end.
					return;
				}
			}
		}
		// Reached when there are no rewards or no matching item, so the icon is hidden in both
		// cases.
		m_ActivityCenterRewardIcon.SetActive(false);
    }

    /// <summary>
    /// 日常活动领取
    /// </summary>
    private void OnHandlePlayerActivityDailyActivityStateNtf()
    {
        DailyActivityData data = ActivityLogic.Instance.GetActivityData().DailyActivityData;
        List<DailyActivityChest> list = data.Chests;
        bool reward = false;
        // A null chest list leaves reward false, which hides the badge.
        if (null != list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].status == 1)    //表示可领取状态
                {
                    reward = true;
                    break;
                }
            }
        }
        //reward是提醒状态
        m_HasDailyActivityReward.gameObject.SetActive(reward);
    }

    private void OnHandleShowPhotoStudio()
    {
        // Each of the three building handlers shows an OK tips box with the under-construction
        // text, filled in with that building's name.
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("World_Building_UnderConstruction", new string[] { SystemTips.GetTipsContent("World_Building_PhotoStudio") }), string.Empty, null), null, false);
    }

    private void OnHandleShowExhibitionHall()
    {
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("World_Building_UnderConstruction", new string[] { SystemTips.GetTipsContent("World_Building_ExhibitionHall") }), string.Empty, null), null, false);
    }

    private void OnHandleShowPlayField()
    {
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("World_Building_UnderConstruction", new string[] { SystemTips.GetTipsContent("World_Building_PlayField") }), string.Empty, null), null, false);
    }

    private void OnHandleOpenGBUI()
    {
        // The first read of GBBox creates the box from its prefab.
        GBBox.ShowView();
    }

    private void OnEfunfuBindOk()
    {
        m_UIControl_Zalmevia.InitData();
    }
}
