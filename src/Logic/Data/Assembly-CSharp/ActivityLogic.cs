/*
 * Turns server-sent activity messages into client state and UI events. RegistLogicMsg binds each
 * activity protocol ID to one private handler. Each handler casts the message body to its expected
 * type, and most then write it into the single ActivityData held by the singleton. They then
 * broadcast a named L2U event so UI code can re-read that data or take the values passed in the
 * event. Errors are reported through a tips box or a bubble tip instead. Handlers run only after
 * RegistLogicMsg has attached them, and ClearLogicData empties the shared data.
 */
using System;
using Protocols;
using Protocols.Error;
#region

using Object = UnityEngine.Object;

#endregion

///<summary>
// 文化/节日活动业务逻辑
//</summary>
public class ActivityLogic : LogicModule
{
    #region 单件生成

    /// <summary>
    /// Lazily created lone instance; only the Instance getter assigns it.
    /// </summary>
    private static ActivityLogic s_Instance;
    /// <summary>
    /// Holds every activity's client-side state and is written by the handlers below. It is
    /// readonly and built once in the constructor, so ClearLogicData empties its contents instead
    /// of replacing it, and every GetActivityData call returns this same object.
    /// </summary>
    private readonly ActivityData m_ActivityData;

    /// <summary>
    /// Private, so the Instance getter is the only way to create the module and its ActivityData.
    /// </summary>
    private ActivityLogic()
    {
        m_ActivityData = new ActivityData();
    }


    /// <summary>
    /// Lock target used only by the Instance getter to serialise first-time creation.
    /// </summary>
    private static readonly object LockObj = new object();

    /// <summary>
    /// Double-checked lazy singleton: the instance and its ActivityData are built on first access,
    /// not at type load.
    /// </summary>
    public static ActivityLogic Instance
    {
        get
        {
            // The unlocked check lets every access after creation skip taking the lock.
            if (s_Instance == null)
            {
                lock (LockObj)
                {
                    // Re-checked under the lock because two threads can both see null above. The
                    // one that enters second finds the instance already set and does not build a
                    // second module with its own ActivityData.
                    if (s_Instance == null)
                    {
                        s_Instance = new ActivityLogic();
                    }
                }
            }
            return s_Instance;
        }
    }

    #endregion

    #region logic消息接收相关处理(ON开头的统一定义为事件响应函数，处理服务器发往客户端消息)

    /// <summary>
    /// Binds each protocol ID, cast to ushort for the attach call, to the handler that processes
    /// that server message. Every handler here takes the raw Protocol and must cast its body
    /// itself. Adding a new activity message means adding a line here as well as its handler, or
    /// the message is never processed by this module.
    /// </summary>
    public override void RegistLogicMsg()
    {
        //活动
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_LIST_STATE_NTF,
            OnHandlePlayerActivityStatusListNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_Available_Rewards_NTF,
            OnHandlePlayerActivityAvailableRewardsNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_ITEMEXCHANGE_RSP,
            OnHandlePlayerActivityGoodsExchangeRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_GET_ACTIVITY_ITEMEXCHANGE_RSP,
            OnHandlePlayerGetActivityGoodsExchangeRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_SevenDayTarget_STATE_NTF,
            HandleActivity7DaysTargetStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_TotalRecharge_STATE_NTF,
            OnHandelPlayerActivityTotalRechargeStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_TotalConsumption_STATE_NTF,
            OnHandelPlayerActivityTotalConsumptionStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_TotalOnline_STATE_NTF,
            OnHandelPlayerActivityTotalOnlineStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_CRAZY_INFO_RSP,
            OnHandlePlayerActivitySevenDayCarvinalInfoRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_CRAZY_REWARD_RSP,
            OnHandlePlayerActivitySevenDayCarvinalGetRewardRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_Compensate_OpenUI_RSP,
            OnHandelPLAYERACTIVITYCompensateOpenUIRSP);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_TotalOnlineGift_STATE_NTF,
            OnHandleOnlineGiftStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP,
            OnHandleClaimRewardRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_ShoppingStreet_STATE_NTF,
            OnHandleShoppingStreetStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_FIRST_CHARGE_STATE_NTF,
            OnHandlePlayerActivityFirstChargeStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_Roulette_Draw_Rsp,
            OnHandleRouletteDrawRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_Roulette_OpenExchangeUI_Rsp,
            OnHandleRouletteOpenExchangeRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_Roulette_State_Ntf, OnHandleRouletteStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_DAY_RECHARGE_STATE_NTF,
            OnHandelPlayerActivityDayRechargeStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_DISCOUNT_BUY_RSP,
            OnHandelPlayerActivityDiscountBuyRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_StarDance_List_Rsp, OnHandleGetStarDanceRankListRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_StarDance_State_Ntf, OnHandleGetStarDanceStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Rsp, OnHandleStarDanceOpenExgRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_StarDance_BuyBottle_Rsp, OnHandleStarDanceBuyBottleRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_StarDance_Exchange_Rsp, OnHandleStarDanceExgRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_StarDance_List_ClaimReward_Rsp, OnHandleStarDanceClaimRewardRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_DailyActivity_State_Ntf,OnHandlePlayerActivityDailyActivityStateNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_State_Ntf,OnHandleGetSecretZoneNtf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_State1_Ntf,OnHandleGetSecretZone1Ntf);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_Draw_Rsp,OnHandleGetSecretZoneDrawRsp);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_Reset_Rsp,OnHandleGetSecretZoneResetRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_SCRAPE_OPEN_UI_RSP, OnHandleScrapeOpenUIRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_SCRAPE_ACTION_RSP, OnHandleScrapeActionRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_STATUS_NTF, OnHandleCoupleDateStatusNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_SELECT_CLOTHES_RSP, OnHandleSelectClothes2DateRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_INVITE_RSP, OnHandlePlayerInviteDateRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_ACCEPT_INVITE_RSP, OnHandleAcceptInvitationRsp);
    }

    /// <summary>
    /// Replaces the discount-buy purchase counts with the map from the reply, then tells the UI to
    /// refresh. If the body is not this reply type, nothing is stored and no event is sent.
    /// </summary>
    private void OnHandelPlayerActivityDiscountBuyRsp(Protocol netMsg)
    {
        PlayerGetActivityDiscountBuyRsp rsp = (netMsg.GetBody() as PlayerGetActivityDiscountBuyRsp);
        if (rsp != null)
        {
            m_ActivityData.DiscountBuyData.SetBuyTimesList(rsp.discountBuyMap);
            EventManager.BroadcastL2UEvent("L2U_PlayerGetActivityDiscountBuyRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Keeps the whole carnival info reply as CrazyInfo. The event is broadcast even when the cast
    /// fails; in that case listeners re-read whatever CrazyInfo was stored before.
    /// </summary>
    private void OnHandlePlayerActivitySevenDayCarvinalInfoRsp(Protocol protocol)
    {
        PlayerActivityCrazyInfoRsp crazyInfoRsp = (protocol.GetBody() as PlayerActivityCrazyInfoRsp);
        if (crazyInfoRsp != null)
        {
            m_ActivityData.CrazyInfo = crazyInfoRsp;
        }
        EventManager.BroadcastL2UEvent("L2U_Activity_PlayerCrazyInfoRsp",MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// The error is matched by its enum name as text. When it is the "NotEnoughCurrencyM" case, a
    /// yes/no box offers recharge: yes runs OpenRechargeUI, and no has no action.
    /// </summary>
    private void OnHandlePlayerActivitySevenDayCarvinalGetRewardRsp(Protocol protocol)
    {
        PlayerActivityCrazyRewardRsp rewardRsp = (protocol.GetBody() as PlayerActivityCrazyRewardRsp);
        if (rewardRsp != null && rewardRsp.errorCode.ToString() == "NotEnoughCurrencyM")
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(rewardRsp.errorCode.ToString()), string.Empty),
                OpenRechargeUI, null);
        }
        // The error code travels with the event so listeners can update for success and for every
        // failure, not only the currency case handled above.
        EventManager.BroadcastL2UEvent("L2U_Activity_PlayerCrazyRewardRsp", rewardRsp.errorCode, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Chooses how recharge opens, based on the platform ID.
    /// </summary>
    private void OpenRechargeUI()
    {
        // On the NORTHAMERICA platform a payment message is sent instead of opening the local
        // recharge window; every other platform opens UI_Recharge synchronously.
        if (PCommonLogic.PlatformID == EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge);
        }
    }
    #endregion

    #region Logic public 相关

    #region 向服务器发送请求

    /// <summary>
    /// 客户端请求获取活动列表
    /// </summary>
    public void SendPlayerActivityGetListReq()
    {
        // A fresh request with no fields set is built and sent on each call.
        PlayerActivityGetListReq req = new PlayerActivityGetListReq();
        ClientNet.SendMessage(req);
    }
    
    
    #endregion

    // 删除所有逻辑模块的相关数据
    public override void ClearLogicData()
    {
        // Base data is cleared first, then the activity data; the ActivityData object itself stays
        // the same instance.
        base.ClearLogicData();
        m_ActivityData.ClearData();
    }

    /// <summary>
    /// Returns the shared data object itself, so callers see later updates made by the handlers.
    /// </summary>
    public ActivityData GetActivityData()
    {
        return m_ActivityData;
    }
    /// <summary>
    /// Loads the first-charge state through InitData and notifies the UI; this is skipped when the
    /// body is not a first-charge notification.
    /// </summary>
    private void OnHandlePlayerActivityFirstChargeStateNtf(Protocol netMsg)
    {
        PlayerActivityFirstChargeStateNtf player = (netMsg.GetBody() as PlayerActivityFirstChargeStateNtf);
        if (player != null)
        {
            GetActivityData().ActivityFirstChargeData.InitData(player);
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityFirstChargeStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Compensation window reply. An errCode of 0 means success, and the reply is added to
    /// CompensateData.
    /// </summary>
    private void OnHandelPLAYERACTIVITYCompensateOpenUIRSP(Protocol netMsg)
    {
        PlayerActivityCompensateOpenUIRsp activityCompensateOpenUIRsp =
            (netMsg.GetBody() as PlayerActivityCompensateOpenUIRsp);
        if (activityCompensateOpenUIRsp.errCode == 0)
        {
            // Instance is this same object, so this writes to the same data as m_ActivityData.
            Instance.GetActivityData().CompensateData.AddCompensateData(activityCompensateOpenUIRsp);
            // The activity ID is passed along so listeners can open or refresh the matching
            // compensation entry.
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityCompensateOpenUIRsp",activityCompensateOpenUIRsp.activityId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            // On failure the error code's text form is the key used to look up the tip shown in an
            // OK box.
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(activityCompensateOpenUIRsp.errCode.ToString()), string.Empty));
        }
    }

    // 处理活动状态更新
    private void OnHandlePlayerActivityStatusListNtf(Protocol protocol)
    {
        // Replaces the stored activity status list with the one from the notification.
        PlayerActivityListStateNtf netMsg = (protocol.GetBody() as PlayerActivityListStateNtf);
        if (netMsg != null)
        {
            m_ActivityData.SetActivityStatusList(netMsg.activityList);
            EventManager.BroadcastL2UEvent("L2U_Activity_PlayerActivityListStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    // 处理活动有奖励领取
    private void OnHandlePlayerActivityAvailableRewardsNtf(Protocol protocol)
    {
        PlayerActivityAvailableRewardsNtf netMsg = (protocol.GetBody() as PlayerActivityAvailableRewardsNtf);
        if (netMsg != null)
        {
            // Stores which activity IDs have rewards ready, then sends two events: one for the
            // reward markers and one to refresh compensation tips.
            m_ActivityData.SetActivityAvailableRewards(netMsg.AvailableRewardsActivityIds);
            EventManager.BroadcastL2UEvent("L2U_Activity_PlayerActivityAvailableRewardsNtf", MessengerMode.DONT_REQUIRE_LISTENER);
            // Listeners must register with this exact string, including its trailing space, or
            // they will not receive it.
            EventManager.BroadcastL2UEvent("L2U_Activity_RefreshCompensateTips ", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    // 处理物品兑换活动数据
    private void OnHandlePlayerActivityGoodsExchangeRsp(Protocol protocol)
    {
        PlayerActivityItemExchangeRsp netMsg = (protocol.GetBody() as PlayerActivityItemExchangeRsp);

        // The exchange table is updated only when the error code is Success and the nested reply
        // is present; any other result changes nothing and shows nothing.
        if (netMsg.errorCode == ErrorID.Success && null != netMsg.rsp)
        {
            // The per-goods exchange counts and the currency exchange count are both replaced, so
            // the UI reads a matching pair.
            m_ActivityData.ExchangeActivityData.SetExchangeTimesList(netMsg.rsp.goodsExchangeMap);
            m_ActivityData.ExchangeActivityData.CurrencyExchangeProps = netMsg.rsp.currencyExchangeCount;
            // This is the same event name the query handler below uses, so one listener refreshes
            // after both an exchange and a plain query.
            EventManager.BroadcastL2UEvent("L2U _Activity_PlayerGetActivityGoodsExchangeRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Query reply for the exchange table. Unlike the exchange reply, the fields sit on the body
    /// itself and no error code is checked.
    /// </summary>
    private void OnHandlePlayerGetActivityGoodsExchangeRsp(Protocol protocol)
    {
        PlayerGetActivityItemExchangeRsp netMsg = (protocol.GetBody() as PlayerGetActivityItemExchangeRsp);

        m_ActivityData.ExchangeActivityData.SetExchangeTimesList(netMsg.goodsExchangeMap);
        m_ActivityData.ExchangeActivityData.CurrencyExchangeProps = netMsg.currencyExchangeCount;
        EventManager.BroadcastL2UEvent("L2U _Activity_PlayerGetActivityGoodsExchangeRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void HandleActivity7DaysTargetStateNtf(Protocol protocol)
    {
        // The network waiting state ends as soon as the seven-day target notification arrives,
        // before the data is stored.
        NetWaitControl.StopWaiting();

        PlayerActivitySevenDayTargetStateNtf netMsg = (protocol.GetBody() as PlayerActivitySevenDayTargetStateNtf);
        // The whole notification is kept as TargetStateNtf, and listeners read from it after the
        // event.
        m_ActivityData.TargetStateNtf = netMsg;

        EventManager.BroadcastL2UEvent("L2U_ActivitySevenDayTargetStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Total-online state: RefreshData takes the whole notification and fills TotalOnlineData
    /// before the UI is told.
    /// </summary>
    private void OnHandelPlayerActivityTotalOnlineStateNtf(Protocol netMsg)
    {
	    PlayerActivityTotalOnlineStateNtf msg =
		    (netMsg.GetBody() as PlayerActivityTotalOnlineStateNtf);

	    m_ActivityData.TotalOnlineData.RefreshData(msg);
		// Listeners must use this exact name, including its trailing space.
		EventManager.BroadcastL2UEvent("L2U_PlayerActivityTotalOnlineStateNtf ", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Total-consumption state is handled in the same way: the notification goes to its own data
    /// object's RefreshData, then the event is sent.
    /// </summary>
    private void OnHandelPlayerActivityTotalConsumptionStateNtf(Protocol netMsg)
    {
	    PlayerActivityTotalConsumptionStateNtf msg =
		    (netMsg.GetBody() as PlayerActivityTotalConsumptionStateNtf);

	    m_ActivityData.TotalConsumptionData.RefreshData(msg);
		 
	    EventManager.BroadcastL2UEvent("L2U_PlayerActivityTotalConsumptionStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Total-recharge state: the notification refreshes TotalRechargeData, then the UI is notified.
    /// </summary>
    private void OnHandelPlayerActivityTotalRechargeStateNtf(Protocol netMsg)
    {
	    PlayerActivityTotalRechargeStateNtf msg =
		    (netMsg.GetBody() as PlayerActivityTotalRechargeStateNtf);

	    m_ActivityData.TotalRechargeData.RefreshData(msg);

	    EventManager.BroadcastL2UEvent("L2U_PlayerActivityTotalRechargeStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Daily-recharge state: the notification refreshes DayRechargeData, then the UI is notified.
    /// </summary>
    private void OnHandelPlayerActivityDayRechargeStateNtf(Protocol netMsg)
    {
	    PlayerActivityDayRechargeStateNtf msg =
		    (netMsg.GetBody() as PlayerActivityDayRechargeStateNtf);

	    m_ActivityData.DayRechargeData.RefreshData(msg);

	    EventManager.BroadcastL2UEvent("L2U_PlayerActivityDayRechargeStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }
    /// <summary>
    /// 每日在线礼状态通知
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleOnlineGiftStateNtf(Protocol protocol)
    {
        // Daily online gift state is loaded through InitData only when the cast succeeds.
        PlayerActivityTotalOnlineGiftStateNtf netMsg =
            (protocol.GetBody() as PlayerActivityTotalOnlineGiftStateNtf);

        if (netMsg != null)
        {
            m_ActivityData.TotalOnlineGiftData.InitData(netMsg);
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityTotalOnlineGiftStateNtf",MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Reward claim reply. Failure shows an OK box keyed by the error name, with no callback.
    /// Success broadcasts the claimed target ID so the UI can mark that entry.
    /// </summary>
    private void OnHandleClaimRewardRsp(Protocol protocol)
    {
        PlayerActivityClaimRewardRsp rsp =
            (protocol.GetBody() as PlayerActivityClaimRewardRsp);

        // Success and failure are exclusive here: either a tip is shown or the event is sent,
        // never both.
        if (rsp.errorId != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorId.ToString()), string.Empty), null, false);
        }
        else
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityClaimRewardRsp", rsp.targetId, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Shopping-street state is refreshed and broadcast only for a valid notification.
    /// </summary>
    private void OnHandleShoppingStreetStateNtf(Protocol protocol)
    {
        PlayerActivityShoppingStreetStateNtf ntf =
            (protocol.GetBody() as PlayerActivityShoppingStreetStateNtf);
        if (ntf != null)
        {
            m_ActivityData.ShoppingStreetData.ReFresh(ntf);
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityShoppingStreetStateNtf",
                MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    /// <summary>
    /// Roulette draw results are not stored here; the whole reply is handed to listeners.
    /// </summary>
    private void OnHandleRouletteDrawRsp(Protocol protocol)
    {
        PlayerActivityRouletteDrawRsp rsp = (protocol.GetBody() as PlayerActivityRouletteDrawRsp);
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityRouletteDrawRsp", rsp,MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    /// <summary>
    /// Points, item list and point list are passed as three separate event arguments, in this
    /// order. A listener's parameter order must match it.
    /// </summary>
    private void OnHandleRouletteOpenExchangeRsp(Protocol protocol)
    {
        PlayerActivityRouletteOpenExchangeUIRsp rsp =
            (protocol.GetBody() as PlayerActivityRouletteOpenExchangeUIRsp);
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityRouletteOpenExchangeUIRsp", rsp.roulettePoints, rsp.itemList, rsp.roulettePointList, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    /// <summary>
    /// Roulette state also bypasses ActivityData; listeners receive the notification object itself.
    /// </summary>
    private void OnHandleRouletteStateNtf(Protocol protocol)
    {
        PlayerActivityRouletteStateNtf ntf = (protocol.GetBody() as PlayerActivityRouletteStateNtf);
        if (ntf != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityRouletteStateNtf" , ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Forwards the star dance ranking list and the reward-available flag from the reply to the UI.
    /// </summary>
    private void OnHandleGetStarDanceRankListRsp(Protocol protocol)
    {
        PlayerActivityStarDanceListRsp rsp = (protocol.GetBody() as PlayerActivityStarDanceListRsp);
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityStarDanceListRsp", rsp.rankingList, rsp.rewardAvailable, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Copies each state field into the existing StarDanceData one by one, so the object stays the
    /// same and only its values change.
    /// </summary>
    private void OnHandleGetStarDanceStateNtf(Protocol protocol)
    {
        PlayerActivityStarDanceStateNtf ntf = (protocol.GetBody() as PlayerActivityStarDanceStateNtf);
        if (ntf != null)
        {
            m_ActivityData.StarDanceData.BeginTime = ntf.beginTime;
            m_ActivityData.StarDanceData.EndTime = ntf.endTime;
            m_ActivityData.StarDanceData.Bottles = ntf.bottles;
            m_ActivityData.StarDanceData.CurStarLight = ntf.curStarLight;
            m_ActivityData.StarDanceData.MaxStarLight = ntf.maxStarLight;
            m_ActivityData.StarDanceData.CurGravitation = ntf.curGravitation;
            // The notification's starLightEmptyTime field is stored under the StarEmptyTime
            // property.
            m_ActivityData.StarDanceData.StarEmptyTime = ntf.starLightEmptyTime;

            // The event carries no arguments; listeners read the updated StarDanceData.
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityStarDanceNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The exchange window reply goes to the UI whole, without being stored.
    /// </summary>
    private void OnHandleStarDanceOpenExgRsp(Protocol protocol)
    {
        PlayerActivityStarDanceOpenExchangeUIRsp rsp = (protocol.GetBody() as PlayerActivityStarDanceOpenExchangeUIRsp);
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityStarDanceOpenExgUIRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Bottle purchase gives only feedback, with no data update and no event. One OK box shows
    /// either the success text or the error text, chosen by the error code.
    /// </summary>
    private void OnHandleStarDanceBuyBottleRsp(Protocol protocol)
    {
        PlayerActivityStarDanceBuyBottleRsp rsp = (protocol.GetBody() as PlayerActivityStarDanceBuyBottleRsp);
        if (rsp != null)
        {
            // A successful purchase uses the fixed "Mall_BuySuccess" tip key, while a failure uses
            // the error code's name as the key.
            CommonUI.Instance.TipsBox.ShowOKTipsBox(rsp.errCode == ErrorID.Success ?
                new TipsBoxContent(SystemTips.GetTipsContent("Mall_BuySuccess"), string.Empty) 
                : new TipsBoxContent(SystemTips.GetTipsContent(rsp.errCode.ToString()), string.Empty), null, false);
        }
    }

    /// <summary>
    /// Only a failed exchange is reported here, with an OK box; a successful one produces nothing
    /// in this handler.
    /// </summary>
    private void OnHandleStarDanceExgRsp(Protocol protocol)
    {
        PlayerActivityStarDanceExchangeRsp rsp = (protocol.GetBody() as PlayerActivityStarDanceExchangeRsp);
        if (rsp != null && rsp.errCode != ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(rsp.errCode.ToString()), string.Empty), null, false);
        }
    }

    /// <summary>
    /// On a successful ranking reward claim the whole reply is broadcast; otherwise the error text
    /// is shown in an OK box.
    /// </summary>
    private void OnHandleStarDanceClaimRewardRsp(Protocol protocol)
    {
        PlayerActivityStarDanceListClaimRewardRsp rsp = (protocol.GetBody() as PlayerActivityStarDanceListClaimRewardRsp);
        if (rsp != null && rsp.errCode == ErrorID.Success)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityStarDanceClaimRewardRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(SystemTips.GetTipsContent(rsp.errCode.ToString()), string.Empty), null, false);
        }
    }

    /// <summary>
    /// 每日活动状态通知
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandlePlayerActivityDailyActivityStateNtf(Protocol protocol)
    {
        // Daily activity state is loaded through Init on the shared data, then the UI is notified.
        PlayerActivityDailyActivityStateNtf ntf =
            (protocol.GetBody() as PlayerActivityDailyActivityStateNtf);

        if (ntf != null)
        {
            Instance.GetActivityData().DailyActivityData.Init(ntf);
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityDailyActivityStateNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// 秘境状态通知
    /// </summary>
    /// <param name="protocol"></param>
    private void OnHandleGetSecretZoneNtf(Protocol protocol)
    {
        // Secret-zone state is not stored; listeners receive the notification object.
        PlayerActivitySecretZoneStateNtf ntf =
            (protocol.GetBody() as PlayerActivitySecretZoneStateNtf);

        if (ntf != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivitySecretZoneStateNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    /// <summary>
    /// Second secret-zone state message, forwarded the same way under its own event name.
    /// </summary>
    private void OnHandleGetSecretZone1Ntf(Protocol protocol)
    {
        PlayerActivitySecretZoneState1Ntf ntf =
            (protocol.GetBody() as PlayerActivitySecretZoneState1Ntf);

        if (ntf != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivitySecretZoneState1Ntf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    /// <summary>
    /// The draw result is broadcast before the error check, so listeners get the card indexes, draw
    /// type and cards even on failure, and a tip is also shown then.
    /// </summary>
    private void OnHandleGetSecretZoneDrawRsp(Protocol protocol)
    {
        
        PlayerActivitySecretZoneDrawRsp rsp =
            (protocol.GetBody() as PlayerActivitySecretZoneDrawRsp);
        
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent("L2U_PlayerActivitySecretZoneDrawRsp",rsp.cardIndexList,rsp.drawType,rsp.cards, MessengerMode.DONT_REQUIRE_LISTENER);
        
            if (rsp.errCode != ErrorID.Success)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errCode.ToString()), string.Empty));
            }
        }
    }
    /// <summary>
    /// A secret-zone reset only reports failures; success produces no event from this handler.
    /// </summary>
    private void OnHandleGetSecretZoneResetRsp(Protocol protocol)
    {
        PlayerActivitySecretZoneResetRsp rsp =
            (protocol.GetBody() as PlayerActivitySecretZoneResetRsp);

        if (rsp != null)
        {
            if (rsp.errCode != ErrorID.Success)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errCode.ToString()), string.Empty));
            }
        }
    }

    /// <summary>
    /// The scrape-card window reply refreshes PuzzleActivityData through ReFreshData, then the UI
    /// is notified.
    /// </summary>
    private void OnHandleScrapeOpenUIRsp(Protocol protocol)
    {
        PlayerActivityScrapeOpenUIRsp rsp =
            (protocol.GetBody() as PlayerActivityScrapeOpenUIRsp);

        if (rsp != null)
        {
            m_ActivityData.PuzzleActivityData.ReFreshData(rsp);
            EventManager.BroadcastL2UEvent("L2U_PlayerActivityScrapeOpenUIRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// A scrape action is applied only when opCodeRsp equals the scrape success code; any other
    /// code is ignored without a tip.
    /// </summary>
    private void OnHandleScrapeActionRsp(Protocol protocol)
    {
        PlayerActivityScrapeActionRsp rsp =
            (protocol.GetBody() as PlayerActivityScrapeActionRsp);

        if (rsp != null)
        {
            if (rsp.opCodeRsp == ErrorID.ActiveScrapeLotteryRespCodeSeccussed)
            {
                // Only the page named by pageIndex is replaced with pageData, and its complate
                // flag is broadcast so the UI can update that single page.
                m_ActivityData.PuzzleActivityData.ChangeData(rsp.pageIndex,rsp.pageData);
                EventManager.BroadcastL2UEvent("L2U_PlayerActivityScrapeActionRsp", rsp.pageIndex, rsp.pageData.complate, MessengerMode.DONT_REQUIRE_LISTENER);

            }
        }
    }

 
    /// <summary>
    /// Couple-date status copies begin and end time, invite text, status and selected clothes into
    /// the existing CoupleDateData before one argument-free event.
    /// </summary>
    private void OnHandleCoupleDateStatusNtf(Protocol protocol)
    {
        CoupleDateActivityStatusNtf ntf = (protocol.GetBody() as CoupleDateActivityStatusNtf);
        if (ntf != null)
        {
            m_ActivityData.CoupleDateData.BeginTime = ntf.beginTime;
            m_ActivityData.CoupleDateData.EndTime = ntf.endTime;
            m_ActivityData.CoupleDateData.InviteWord = ntf.word;
            m_ActivityData.CoupleDateData.Status = ntf.status;
            m_ActivityData.CoupleDateData.SelectClothesId = ntf.selectClothesId;

            EventManager.BroadcastL2UEvent("L2U_CoupleDateActivityStatusNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Clothes selection for a date: a failure pushes a bubble tip keyed by the error name, and a
    /// success broadcasts the chosen ID.
    /// </summary>
    private void OnHandleSelectClothes2DateRsp(Protocol protocol)
    {
        PlayerSelectClothes2DateRsp rsp = (protocol.GetBody() as PlayerSelectClothes2DateRsp);
        if (rsp != null)
        {
            if (rsp.code != ErrorID.Success)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.code.ToString()), false);
            }
            else
            {
                EventManager.BroadcastL2UEvent("L2U_PlayerSelectClothes2DateRsp", rsp.id, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    /// <summary>
    /// Accepting an invitation only reports failures, as a bubble tip; success sends no event here.
    /// </summary>
    private void OnHandleAcceptInvitationRsp(Protocol protocol)
    {
        PlayerAcceptInvitationRsp rsp = (protocol.GetBody() as PlayerAcceptInvitationRsp);
        if (rsp != null)
        {
            if (rsp.code != ErrorID.Success)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.code.ToString()), false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Sending a date invitation also reports only failures through a bubble tip, using the error
    /// code's text form as the tip key.
    /// </summary>
    private void OnHandlePlayerInviteDateRsp(Protocol protocol)
    {
        PlayerInviteDateRsp rsp = (protocol.GetBody() as PlayerInviteDateRsp);
        if (rsp != null)
        {
            if (rsp.code != ErrorID.Success)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.code.ToString()), false);
            }
        }
    }
}
