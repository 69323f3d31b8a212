/*
 * Keeps the buttons of a right-top menu bar in step with the client's activity data. On enable it
 * subscribes to logic-to-UI events, sets each button from the current state in ActivityLogic and
 * related singletons, and starts one-second polls for the star dance, couple date and guild battle
 * buttons. Each event handler reruns the refresh methods that the event affects, and OnDisable
 * removes the listeners that OnEnable added. Most refreshes look up an activity status by type and
 * show their button only while that status is OPENING. They hide the button when the activity has
 * no status entry.
 */
using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using StaticData;
using UnityEngine;

public class RightTopUI : MonoBehaviour
{
    /// <summary>
    /// Root object toggled by SetViewVisible.
    /// </summary>
    [SerializeField]
    private GameObject m_Mask;

    #region 子物件

    [SerializeField]
    private GameObject m_BtnSignInTilak;

    [SerializeField]
    private GameObject m_ExpDoubleIcon;

    [SerializeField]
    private GameObject m_SettingIcon;

    [SerializeField]
    private GameObject m_SevenDayCarnival;

    [SerializeField]
    private GameObject m_CompendateBtn;

    /// <summary>
    /// Written by OnEnable, ResetFirstRechargeBtnStatus and
    /// OnHandlePlayerActivityFirstChargeStateNtf, so the last of these to run decides whether the
    /// button is visible.
    /// </summary>
    [SerializeField]
    private GameObject m_FirstRechargeBtn;

    [SerializeField]
    private GameObject m_RechargeBtn;

    [SerializeField]
    private GameObject m_RouletteBtn;

    /// <summary>
    /// Its State is written every second by ResetStarDanceIconStatus and read by
    /// OnClickStarDanceBtn.
    /// </summary>
    [SerializeField]
    private StarDanceMenuButton m_StarDanceBtn;

    [SerializeField]
    private RightTopOnlineGiftBtn m_RightTopOnlineGiftBtn;

    [SerializeField]
    private ShoppingStreetTopIcon m_ShoppingStreetTopIcon;

    [SerializeField]
    private GameObject m_DailyActivityBtn;

    [SerializeField]
    private GameObject m_ExgBtn;

    [SerializeField]
    private GameObject m_PuzzleBtn;

    [SerializeField]
    GameObject m_SecretZoneBtn;

    /// <summary>
    /// Its State is driven by ResetCoupleDateIconStatus and read by OnClickCoupleDateBtn.
    /// </summary>
    [SerializeField]
    CoupleDateMenuBtn m_CoupleDateBtn;

    /// <summary>
    /// Its GuildBattleState mirrors GuildBattleLogic.Instance.State through the one-second poll.
    /// </summary>
    [SerializeField]
    GuildBattleMenuButton m_GuildBattleBtn;

    [SerializeField]
    GameObject m_BtnMMVIP;

    #endregion

    /// <summary>
    /// Only the mask object's active flag changes; this component stays enabled, so its listeners
    /// and polls keep running.
    /// </summary>
    public void SetViewVisible(bool flag)
    {
        m_Mask.gameObject.SetActive(flag);
    }

    /// <summary>
    /// OpenSoon is set by ResetStarDanceIconStatus during the ten minutes before the start time,
    /// and a click in that state only shows a tip. Every other state, including None and Closed,
    /// opens the star dance window with UI_World as the third argument.
    /// </summary>
    public void OnClickStarDanceBtn()
    {
        if (m_StarDanceBtn.State == EStarDanceMenuButtonState.OpenSoon)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("StarDance_OpeningSoon"));
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_StarDance, null, EWndID.UI_World);
        }
    }

    /// <summary>
    /// There are three outcomes. In OpenSoon it shows the same tip key as star dance. With couple
    /// data and a nonzero CoupleId it opens the couple date window. Otherwise it shows an OK box
    /// listing one of item 5800006.
    /// </summary>
    public void OnClickCoupleDateBtn()
    {
        if (m_CoupleDateBtn.State == ECoupleDateMenuBtnState.OpenSoon)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("StarDance_OpeningSoon"));
        }
        else if(CoupleLogic.Instance.MyCoupleData.GetCoupleData() != null && CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId != 0)
        {
            UIManager.ShowUISync(EWndID.UI_CoupleDate, null, EWndID.UI_World);
        }
        else
        {
            var items = new List<CommonItemInfo>();
            items.Add(new CommonItemInfo {ItemId = 5800006, Count = 1});
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("You don't have a lover. Try to express your feeling to your Mr./Miss Right with this Love Letter from the mall.", string.Empty, items));
        }
    }
    /// <summary>
    /// The resets run after the listeners are registered. The repeating invokes take method names
    /// as strings, so renaming those three methods stops their polls without a compile error.
    /// </summary>
    void OnEnable()
    {

        var firstChargeData = ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData;
        // ResetFirstRechargeBtnStatus below applies the same canFirstCharge rule and also checks
        // the activity status, so this early hide never conflicts with it.
        if (!firstChargeData.canFirstCharge)
        {
            m_FirstRechargeBtn.SetActive(false);
        }

        RegisterEvents();

        ResetSignBtnStatus();
        ResetExpDoubleIconStatus();
        ResetSevenCarvinalActivityIconStatus();
        ResetCompensateIconStatus();
        ResetShoppingStreetIconStatus();
        ResetRouletteBtnStatus();
        ResetFirstRechargeBtnStatus();
        ResetDailyActivityBtnStatus();
        ResetPuzzleActivityBtnStatus();
        ResetSecretZoneBtnStatus();
        m_RightTopOnlineGiftBtn.ResetOnlineGiftBtnStatus();

        // Zero delay and a one-second period, so the countdown text on the timed buttons changes
        // in whole seconds.
        InvokeRepeating("ResetStarDanceIconStatus", 0f, 1f);
        InvokeRepeating("ResetCoupleDateIconStatus", 0f, 1f);
        InvokeRepeating("ResetGuildBattleIconStatus", 0f, 1f);

        // A missing SwitchSetting hides the gift-code button.
        m_ExgBtn.SetActive(ServerSetting.SwitchSetting != null && ServerSetting.SwitchSetting.giftCodeSetting);
        // Only the MOMO platform can show the VIP button, and it also needs the VIP switch and a
        // pending reward. Every other platform hides it.
        if (PCommonLogic.PlatformID == EPID.MOMO)
        {
            m_BtnMMVIP.SetActive(ServerSetting.SwitchSetting != null && ServerSetting.SwitchSetting.VIPSetting && VipLogic.Instance.HasMMVIPReward());
        }
        else
        {
            m_BtnMMVIP.SetActive(false);
        }
    }

    void OnDisable()
    {
        UnRegisterEvents();
    }

    /// <summary>
    /// Every listener added here has a matching removal in UnRegisterEvents with the same event
    /// name, delegate and generic arguments. A listener added without its removal would stay
    /// subscribed after the panel is disabled.
    /// </summary>
    void RegisterEvents()
    {
        EventManager.AddL2UEventListener("L2U_SignIn_GetSignInStateRsp", OnHandleGetSignInStateRsp);
        EventManager.AddL2UEventListener<ErrorID>("L2U_SignIn_SignInRsp", OnHandleSignInRsp);
        EventManager.AddL2UEventListener<ACTIVITY_ICON_TYPE,bool>("L2U_Activity_PlayerActivityIconShowNtf", OnHandlePlayerActivityIconShowNtf);
        EventManager.AddL2UEventListener("L2U_PlayerActivityTotalOnlineGiftStateNtf", OnHandleOnlineGiftStateNtf);
        EventManager.AddL2UEventListener("L2U_PlayerActivityShoppingStreetStateNtf", ResetShoppingStreetIconStatus);
        EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandlePlayerActivityListStateNtf);
        EventManager.AddL2UEventListener("L2U_PlayerActivityFirstChargeStateNtf", OnHandlePlayerActivityFirstChargeStateNtf);
        EventManager.AddL2UEventListener("L2U_CoupleDateActivityStatusNtf", OnHandleCoupleDateStatusNtf);
    }

    /// <summary>
    /// Called from OnDisable; it mirrors RegisterEvents entry for entry.
    /// </summary>
    void UnRegisterEvents()
    {
        EventManager.RemoveL2UEventListener("L2U_SignIn_GetSignInStateRsp", OnHandleGetSignInStateRsp);
        EventManager.RemoveL2UEventListener<ErrorID>("L2U_SignIn_SignInRsp", OnHandleSignInRsp);
        EventManager.RemoveL2UEventListener<ACTIVITY_ICON_TYPE,bool>("L2U_Activity_PlayerActivityIconShowNtf", OnHandlePlayerActivityIconShowNtf);
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityTotalOnlineGiftStateNtf", OnHandleOnlineGiftStateNtf);
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityShoppingStreetStateNtf", ResetShoppingStreetIconStatus);
        EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", OnHandlePlayerActivityListStateNtf);
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityFirstChargeStateNtf", OnHandlePlayerActivityFirstChargeStateNtf);
        EventManager.RemoveL2UEventListener("L2U_CoupleDateActivityStatusNtf", OnHandleCoupleDateStatusNtf);
    }

    /// <summary>
    /// The sign-in marker is visible while AlreadySignIn is false and hidden once it becomes true.
    /// </summary>
    void ResetSignBtnStatus()
    {
        var alreaySign = SignInData.Instance.AlreadySignIn;
        m_BtnSignInTilak.gameObject.SetActive(!alreaySign);
    }

    /// <summary>
    /// When first charge is no longer available, the tip box appears only if the button is
    /// currently active in the hierarchy. It then hides the button, so a repeated notification or a
    /// hidden panel does not show the tip again. When first charge becomes available, the button is
    /// shown without checking the activity status, unlike ResetFirstRechargeBtnStatus.
    /// </summary>
    void OnHandlePlayerActivityFirstChargeStateNtf()
    {
        ActivityFirstChargeData firstChargeData = ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData;

        if (!firstChargeData.canFirstCharge)
        {
            if (m_FirstRechargeBtn.activeInHierarchy)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Activity_FirstRecharge_Tip")));
                m_FirstRechargeBtn.SetActive(false);
            }
        }
        else
        {
            m_FirstRechargeBtn.SetActive(true);
        }
    }

    /// <summary>
    /// The double-reward icon is shown only while its activity status exists and is OPENING; the
    /// roulette, daily, puzzle, secret zone, carnival and compensate refreshes below follow the
    /// same pattern.
    /// </summary>
    void ResetExpDoubleIconStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.DoubleReward);
        if (status != null)
        {
            m_ExpDoubleIcon.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_ExpDoubleIcon.SetActive(false);
        }
    }

    void ResetRouletteBtnStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.Roulette);
        if (status != null)
        {
            m_RouletteBtn.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_RouletteBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Both conditions must hold, a status entry and canFirstCharge, before OPENING is even
    /// checked; either one failing hides the button.
    /// </summary>
    void ResetFirstRechargeBtnStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.FirstChargeReward);
        var firstChargeData = ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData;

        if (status != null && firstChargeData.canFirstCharge)
        {
            m_FirstRechargeBtn.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_FirstRechargeBtn.SetActive(false);
        }
    }

    void ResetDailyActivityBtnStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.DailyActivity);
        if (status != null)
        {
            m_DailyActivityBtn.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_DailyActivityBtn.SetActive(false);
        }
    }

    void ResetPuzzleActivityBtnStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.ScrapeLottery);
        if (status != null)
        {
            m_PuzzleBtn.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_PuzzleBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Called only from OnEnable in this class, so the secret zone button changes only when the
    /// panel is re-enabled.
    /// </summary>
    void ResetSecretZoneBtnStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.SecretZone);
        if (status != null)
        {
            m_SecretZoneBtn.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_SecretZoneBtn.SetActive(false);
        }
    }

    void OnHandleGetSignInStateRsp()
    {
        ResetSignBtnStatus();
    }

    /// <summary>
    /// The error code is not inspected; the button is recomputed from SignInData whatever the
    /// result.
    /// </summary>
    void OnHandleSignInRsp(ErrorID errorId)
    {
        ResetSignBtnStatus();
    }

    /// <summary>
    /// Only double-weekend and seven-day-carnival types trigger a refresh, and the refresh rereads
    /// the activity data. Other icon types are ignored.
    /// </summary>
    void OnHandlePlayerActivityIconShowNtf(ACTIVITY_ICON_TYPE iconType, bool show)
    {
        if (iconType == ACTIVITY_ICON_TYPE.DOUBLE_WEEKEND)
            ResetExpDoubleIconStatus();
        else if (iconType == ACTIVITY_ICON_TYPE.SEVENDAY_CARNIVAL)
            ResetSevenCarvinalActivityIconStatus();
    }

    void ResetSevenCarvinalActivityIconStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.SevenDayCrazy);
        if (status != null)
        {
            m_SevenDayCarnival.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_SevenDayCarnival.SetActive(false);
        }
    }

    /// <summary>
    /// Shown only when a status exists, the reward is not yet Claimed and the activity is OPENING.
    /// Any of these failing calls Hide.
    /// </summary>
    void ResetShoppingStreetIconStatus()
    {
        
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.ShoppingStreet);
        var shoppingStreetData = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
        if (status != null && shoppingStreetData.ClaimStatus != ShoppingStreetStatus.Claimed && status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING)
        {
            m_ShoppingStreetTopIcon.Show();
        }
        else
        {
            m_ShoppingStreetTopIcon.Hide();
        }
    }

    void ResetCompensateIconStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.Compensate);
        if (status != null)
        {
            m_CompendateBtn.SetActive(status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING);
        }
        else
        {
            m_CompendateBtn.SetActive(false);
        }
    }

    /// <summary>
    /// This is a state mapping that the one-second poll reruns. For UNOPENED, the gap to BeginTime
    /// decides the state: a start 7.5 minutes away gives OpenSoon, 15 minutes away gives None, and
    /// a start already past, with a negative gap, also gives None. OPENING sets Opening on every
    /// tick and counts down to EndTime. CLOSED sets Closed without a countdown. DELETED and a
    /// missing status give None. The guards skip writing a state the button already holds.
    /// </summary>
    void ResetCoupleDateIconStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.CoupleDate);
        if (status != null)
        {
            if (status.activityStatus == ACTIVITY_STATUS_TYPE.UNOPENED)
            {
                

                TimeSpan diffTime = (ActivityLogic.Instance.GetActivityData().CoupleDateData.BeginTime.Subtract(ServerTime.Instance.CurServerTime));

                if (diffTime.TotalMinutes >= 0 && diffTime.TotalMinutes <= 10)
                {
                    if (m_CoupleDateBtn.State != ECoupleDateMenuBtnState.OpenSoon)
                    {
                        m_CoupleDateBtn.State = ECoupleDateMenuBtnState.OpenSoon;
                    }
                }
                else
                {
                    m_CoupleDateBtn.State = ECoupleDateMenuBtnState.None;
                }
            }
            else if (status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING)
            {
                m_CoupleDateBtn.State = ECoupleDateMenuBtnState.Opening;
                // The cast truncates and Max clamps, so 90.7 seconds left shows 90 and an end time
                // 5 seconds past shows 0.
                m_CoupleDateBtn.SetTimeText(Mathf.Max((int)ActivityLogic.Instance.GetActivityData().CoupleDateData.EndTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds, 0));
            }
            else if (status.activityStatus == ACTIVITY_STATUS_TYPE.CLOSED)
            {
                if (m_CoupleDateBtn.State != ECoupleDateMenuBtnState.Closed)
                {
                    m_CoupleDateBtn.State = ECoupleDateMenuBtnState.Closed;
                }
            }
            else if (status.activityStatus == ACTIVITY_STATUS_TYPE.DELETED && m_CoupleDateBtn.State != ECoupleDateMenuBtnState.None)
            {
                m_CoupleDateBtn.State = ECoupleDateMenuBtnState.None;
            }
        }
        else
        {
            m_CoupleDateBtn.State = ECoupleDateMenuBtnState.None;
        }
    }

    /// <summary>
    /// This follows the same mapping as the couple date button, except that Opening is also guarded
    /// and CLOSED shows a countdown to StarEmptyTime instead of leaving the text unchanged.
    /// </summary>
    void ResetStarDanceIconStatus()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.StarDance);
        if (status != null)
        {
            if (status.activityStatus == ACTIVITY_STATUS_TYPE.UNOPENED)
            {
                TimeSpan diffTime = (ActivityLogic.Instance.GetActivityData().StarDanceData.BeginTime.Subtract(ServerTime.Instance.CurServerTime));

                if (diffTime.TotalMinutes >= 0 && diffTime.TotalMinutes <= 10)
                {
                    if (m_StarDanceBtn.State != EStarDanceMenuButtonState.OpenSoon)
                    {
                        m_StarDanceBtn.State = EStarDanceMenuButtonState.OpenSoon;
                    }
                }
                else
                {
                    m_StarDanceBtn.State = EStarDanceMenuButtonState.None;
                }
            }
            else if (status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING)
            {
                if(m_StarDanceBtn.State != EStarDanceMenuButtonState.Opening)
                {
                    m_StarDanceBtn.State = EStarDanceMenuButtonState.Opening;
                }
                m_StarDanceBtn.SetTimeText(Mathf.Max((int)ActivityLogic.Instance.GetActivityData().StarDanceData.EndTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds, 0));
            }
            else if (status.activityStatus == ACTIVITY_STATUS_TYPE.CLOSED )
            {
                if (m_StarDanceBtn.State != EStarDanceMenuButtonState.Closed)
                {
                    m_StarDanceBtn.State = EStarDanceMenuButtonState.Closed;
                }
                // Clamped at 0, so the Closed countdown stays at zero once StarEmptyTime has
                // passed.
                m_StarDanceBtn.SetTimeText(Mathf.Max((int)ActivityLogic.Instance.GetActivityData().StarDanceData.StarEmptyTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds, 0));
            }
            else if (status.activityStatus == ACTIVITY_STATUS_TYPE.DELETED && m_StarDanceBtn.State != EStarDanceMenuButtonState.None)
            {
                m_StarDanceBtn.State = EStarDanceMenuButtonState.None;
            }
        }
        else
        {
            m_StarDanceBtn.State = EStarDanceMenuButtonState.None;
        }
    }

    /// <summary>
    /// The logic state is copied into the button whenever they differ. It is also rewritten on
    /// every tick while the button is in Prepare or Enroll, even when the two already match.
    /// </summary>
    void ResetGuildBattleIconStatus()
    {
        if(m_GuildBattleBtn.GuildBattleState == DanceGroupWarPhase.Prepare || m_GuildBattleBtn.GuildBattleState == DanceGroupWarPhase.Enroll || 
            m_GuildBattleBtn.GuildBattleState != GuildBattleLogic.Instance.State)
        {
            m_GuildBattleBtn.GuildBattleState = GuildBattleLogic.Instance.State;
        }

        // A countdown to StartEndTime is shown only in the Start phase, clamped at zero; other
        // phases leave the text unchanged.
        if(GuildBattleLogic.Instance.State == DanceGroupWarPhase.Start)
        {
            m_GuildBattleBtn.SetTimeText(Mathf.Max((int)GuildBattleLogic.Instance.StartEndTime.Subtract(ServerTime.Instance.CurServerTime).TotalSeconds, 0));
        }
    }

    /// <summary>
    /// Unlike OnEnable, which refreshes the gift button without checking the activity, this handler
    /// first activates or deactivates the button's object from the TotalOnlineGift status.
    /// </summary>
    void OnHandleOnlineGiftStateNtf()
    {
        var status = ActivityLogic.Instance.GetActivityData().GetActivityStatusByType(ACTIVITY_TYPE.TotalOnlineGift);
        if (status != null && status.activityStatus == ACTIVITY_STATUS_TYPE.OPENING)
        {
            m_RightTopOnlineGiftBtn.gameObject.SetActive(true);
            m_RightTopOnlineGiftBtn.ResetOnlineGiftBtnStatus();
        }
        else
        {
            m_RightTopOnlineGiftBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reruns eight refreshes. Sign-in, secret zone, online gift and the three polled buttons are
    /// not refreshed here.
    /// </summary>
    void OnHandlePlayerActivityListStateNtf()
    {
        ResetRouletteBtnStatus();
        ResetExpDoubleIconStatus();
        ResetShoppingStreetIconStatus();
        ResetSevenCarvinalActivityIconStatus();
        ResetCompensateIconStatus();
        ResetFirstRechargeBtnStatus();
        ResetDailyActivityBtnStatus();
        ResetPuzzleActivityBtnStatus();
    }

    /// <summary>
    /// Runs the couple date refresh at once instead of waiting up to a second for the next poll.
    /// </summary>
    void OnHandleCoupleDateStatusNtf()
    {
        ResetCoupleDateIconStatus();
    }
}
