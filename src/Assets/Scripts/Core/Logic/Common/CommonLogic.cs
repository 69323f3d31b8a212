/*
 * Dispatches a fixed set of player-attribute, role-creation, server-tip, pay and base-info
 * responses to handlers. All of them pass through one method that matches the message body's
 * runtime type. The handlers merge attribute changes into the main player's data, show tips, boxes
 * or panels through CommonUI, and broadcast L2U events for the UI. Attribute pushes that arrive
 * before the main player exists are held in a coroutine until it does. Handlers receive nothing
 * until RegistLogicMsg has attached them.
 */
using System.Collections.Generic;
using System;
using Protocols;
using Error = Protocols.Error;
using System.Collections;

public class CommonLogic : LogicModule
{
    #region 单例

    //单例
    private static CommonLogic s_Instance = null;

    //私有构造函数
    CommonLogic()
    { }
    private static readonly object LockObj = new object();
    /// <summary>
    /// Creates the instance on first access, inside a lock on LockObj, and returns the same object
    /// afterwards.
    /// </summary>
    public static CommonLogic Instance
    {
        get
        {
            if (s_Instance == null)
            {
                lock (LockObj)
                {
                    s_Instance = new CommonLogic();
                }
            }

            return s_Instance;
        }
    }

    #endregion

    #region 方法

    /// <summary>
    /// 注册CS网络消息响应。
    /// </summary>
    public override void RegistLogicMsg()
    {
        // Every message ID is routed to HandleNetEvent, which picks the handler by body type.
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCESTAGE_END_STAGE_NTF, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_ATTR_RSP, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_LOGIN_CREATE_ROLE_RSP, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ATTR_CLIENT_NTF, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_CHANGE_ATTR_RSP, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_RSP, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_CHAT_SERVER_TEXT_Ntf, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ATTR_LevelUpRewardRsp, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_OP_PANEL_ATTR_RSP, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PAY_GETATTR_RSP, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ACTIVITY_FIRST_CHARGE_STATE_NTF, HandleNetEvent);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PAY_TRADE_RSP, HandleNetEvent);
		AttachLogicMsgProcesser((ushort)ProtoID.CMD_PAY_GET_ORDER_ID_RSP, HandleNetEvent);
		AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_BASEINFO_RSP, HandleNetEvent);
    }

    public void OnGetProductList(string result)
    {
        // Writes the result string to the log at error level; nothing else is done with it.
        UnityEngine.Debug.LogError("OnGetProductList : " + result);
    }

    private void HandleNetEvent(Protocol protocol)
    {
        // A null body is ignored. The type test is exact equality, so a subclass of a listed type,
        // or any unlisted type, matches no branch and is dropped.
        if (protocol.GetBody() != null)
        {
            Type type = protocol.GetBody().GetType();
            if (type == typeof(EndStageNtf))
                OnEndStageNtf(protocol.GetBody() as EndStageNtf);
            else if (type == typeof(GetPlayerAttrRsp))
                OnGetPlayerAttrRsp(protocol.GetBody() as GetPlayerAttrRsp);
            else if (type == typeof(CreateRoleRsp))
                HandleCreateRoleRsp(protocol.GetBody() as CreateRoleRsp);
            else if (type == typeof(PlayerAttrClientNtf))
                HandlePlayerAttrClientNtf(protocol.GetBody() as PlayerAttrClientNtf);
            else if (type == typeof(PlayerChangeAttrRsp))
                HandlePlayerChangeAttrRsp(protocol.GetBody() as PlayerChangeAttrRsp);
            else if (type == typeof(PlayerAddPopularityForSomeoneRsp))
                HandleAddPopularityForSomeoneRsp(protocol.GetBody() as PlayerAddPopularityForSomeoneRsp);
            else if (type == typeof(ServerTextNtf))
                HandleServerTipNtf(protocol.GetBody() as ServerTextNtf);
            else if (type == typeof(PlayerAttrLevelUpRewardRsp))
                HandlePlayerAttrLevelUpRewardRsp(protocol.GetBody() as PlayerAttrLevelUpRewardRsp);
            else if (type == typeof(GetPlayerOpPanelAttrRsp))
                HandleGetPlayerOpPanelAttrRsp(protocol.GetBody() as GetPlayerOpPanelAttrRsp);
            else if (type == typeof(GetAttrRsp))
                HandleGetPayAttrRsp(protocol.GetBody() as GetAttrRsp);
            else if (type == typeof(TradeRsp))
                HandleTradeRsp(protocol.GetBody() as TradeRsp);
			else if (type == typeof(GetOrderIdRsp))
				HandleGetOrderIdRsp(protocol.GetBody() as GetOrderIdRsp);
			else if (type == typeof(GetPlayerBaseInfoRsp))
				HandleGetPlayerBaseInfoRsp(protocol.GetBody() as GetPlayerBaseInfoRsp);
		}
	}

	private void HandleGetPlayerBaseInfoRsp(GetPlayerBaseInfoRsp rsp)  
	{
		// A failed lookup is ignored silently; nothing is broadcast.
		if ( rsp.errorCode == Error.ErrorID.Success )
		{
			EventManager.BroadcastL2UEvent<PlayerBaseInfo>("L2U_Common_GetPlayerBaseInfo", rsp.info);
		}
	}

    #region 事件处理
    private void OnEndStageNtf(EndStageNtf ntf)
    {
        EventManager.BroadcastL2UEvent<EndStageNtf>("L2U_Common_EndStageNtf", ntf);
    }

    private void OnGetPlayerAttrRsp(GetPlayerAttrRsp rsp)
    {
        if (rsp.errorCode == Error.ErrorID.Success)
        {
            // Decode must run before AttrsDict is read in either branch.
            rsp.ntf.Decode();
            // useType 0 opens the personal board, unless it is already visible. useType 3 opens
            // the clothing view. Other values show no UI but still broadcast below.
            if (rsp.req.useType == 0)
            {
                if (!CommonUI.Instance.PersonalBoard.gameObject.activeSelf)
                {
                    PlayerAttrData data = new PlayerAttrData();
                    data.Merge(rsp.ntf.AttrsDict);
                    data.SetRoleId(rsp.req.playerId);
                    data.WishItemList = rsp.wishMap;
                    CommonUI.Instance.PersonalBoard.ShowView(data);
                }
            }
            else if (rsp.req.useType == 3)
            {
                if(rsp.ntf.AttrsDict!=null)
                {
                    PlayerAttrData data = new PlayerAttrData();
                    data.Merge(rsp.ntf.AttrsDict);
                    // Slot 0 holds the fetched attributes and slot 1 is set to null before the
                    // dictionary is passed to the clothing view.
                    System.Collections.Generic.Dictionary<int, PlayerAttrData> attrList = new System.Collections.Generic.Dictionary<int, PlayerAttrData>();
                    attrList.Add(0, data);
                    attrList.Add(1, null);
                    CommonUI.Instance.ClothView.ShowUI(null, attrList,true);
                }
            }

            EventManager.BroadcastL2UEvent<GetPlayerAttrRsp>("L2U_PlayerAttr_GetPlayerAttrRsp", rsp);
        }
    }

    private void HandleCreateRoleRsp(CreateRoleRsp rsp)
    {
        if (rsp.errorCode == Error.ErrorID.Success)
        {
            // A successful response with a role ID of 0 neither broadcasts nor sets the new-role
            // flag, and shows no error.
            if (rsp.roleInfo.roleID > 0)
            {
                EventManager.BroadcastL2UEvent<ulong>("L2U_PlayerAttr_CreateRoleRsp", rsp.roleInfo.roleID);
                LoginLogic.loginLogic.IsNewRoleCreated = true;
            }
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString())));
        }
    }

    private void HandlePlayerAttrClientNtf(PlayerAttrClientNtf ntf)
    {
        // Defers handling to a coroutine on the main game object, because the attributes can
        // arrive before the main player exists.
        GameMain.maingame.StartCoroutine(WaitMainPlayer(ntf));
    }

    private void HandlePlayerChangeAttrRsp(PlayerChangeAttrRsp rsp)
    {
        // Keeps only the requested keys that have no entry in dictErrors. For example, a request
        // {Name, Level} with errors {Level} merges just Name.
        Dictionary<string, object> data = new Dictionary<string, object>();
        List<string> keyList = new List<string>(rsp.req.dictAttrs.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            string key = keyList[i];
            if (!rsp.dictErrors.ContainsKey(key))
                data.Add(key, rsp.req.dictAttrs[key]);
        }
        GamePlayer.MainPlayer.PlayerAttr.AttrData.Merge(data);

        // The branches are exclusive and checked in this order. A change holding both Name and
        // CurrencyG refreshes the title only; the money refresh event is not broadcast.
        if (data.ContainsKey("Name") || data.ContainsKey("IsVIP") || data.ContainsKey("DanceGroupId") || data.ContainsKey("DanceGroupBadgeIndex")
            || data.ContainsKey("VIPLevel"))
        {
            GamePlayer.MainPlayer.RoleTitle.SetPlayerTitle();

            if (data.ContainsKey("DanceGroupId"))
                EventManager.BroadcastL2UEvent("L2U_DanceGroup_HasGroupNtf");
        }
        else if (data.ContainsKey("CurrencyG") || data.ContainsKey("CurrencyM") ||
            data.ContainsKey("Coupon") || data.ContainsKey("VipDiscountLimit"))
        {
            EventManager.BroadcastL2UEvent("L2U_RefreshOwnMoney");
        }
        else if (data.ContainsKey("Level"))
        {
            // 清空领奖信息
            UpgradeAwardsData.Instance.NetError = false;
            PlayerAttrData attrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
            GamePlayer.MainPlayer.RoleTitle.SetPlayerTitle();
            // A level change re-sends the third-party login info, tagged "levelUp", with the
            // already-merged attribute values.
            LoginLogic.loginLogic.SendThirdLoginInfo(attrData.RoleId, attrData.Name, attrData.Level, "levelUp", attrData.CreateTimeStamp);
        }
        else if (data.ContainsKey("IsPuInfoVisible"))
        {
        }

        // Sent after every change response, whichever branch ran and even when every key failed.
        EventManager.BroadcastL2UEvent("L2U_PlayerAttr_ChangeAttrRsp");
    }

    private void HandleAddPopularityForSomeoneRsp(PlayerAddPopularityForSomeoneRsp rsp)
    {
        if (rsp.errorCode == Error.ErrorID.Success)
        {
            EventManager.BroadcastL2UEvent<ulong, uint>("L2U_PlayerAttr_PlayerAddPopularityForSomeoneRsp", rsp.targetPlayerId, rsp.popularityValue);
        }
    }
    private void HandleServerTipNtf(ServerTextNtf ntf)
    {
        // Tip types other than these three are ignored; the announce type is cast straight to
        // EAnnounceType.
        switch (ntf.tipType)
        {
            case ETipType.Announce:
                CommonUI.Instance.AnnounceTips.Push((EAnnounceType)ntf.announceType, ntf.message);
                break;
            case ETipType.Bubble:
                CommonUI.Instance.BubbleTips.Push(ntf.message);
                break;
            case ETipType.Tieshi:
                CommonUI.Instance.TieshiTips.Push(ntf.message);
                break;
        }
    }

    private void HandlePlayerAttrLevelUpRewardRsp(PlayerAttrLevelUpRewardRsp rsp)
    {
        // The error code is forwarded whether or not it is success; the award box decides what to
        // show.
        CommonUI.Instance.UpgradeAwardBox.HandlePlayerAttrLevelUpRewardRsp(rsp.errCode);
    }

    private void HandleGetPlayerOpPanelAttrRsp(GetPlayerOpPanelAttrRsp rsp)
    {
		if ( rsp.errorCode == Error.ErrorID.Success )
		{
			// Only the base info and guild name are filled in before the panel is shown.
			OperatePanelModel model = default(OperatePanelModel);
			model.BaseInfo=rsp.info;
			model.GuildName=rsp.guildName;
			CommonUI.Instance.OperatePanel.ShowView(model);
		}
		else
		{
			CommonUI.Instance.TipsBox.ShowOKTipsBox( new TipsBoxContent( SystemTips.GetTipsContent(rsp.errorCode.ToString())));
		}
		
    }

    private void HandleGetPayAttrRsp(GetAttrRsp rsp)
    {
        // The loading indicator is hidden before either outcome is shown.
        LoadingControl.ShowLoading(false);
        if (rsp.error == Error.ErrorID.Success)
        {
            // With amount 60, rewardType CurrencyG and rewardAmount 6, the box reads "Purchase
            // success\nReceived M coins*60\nReceived bonus: G coins*6"; a reward type not listed
            // adds no bonus line.
            string message = "Purchase success\nReceived M coins*" + rsp.amount;
            if (rsp.rewardType == GameResourceTypes.CurrencyG)
            {
                message += "\nReceived bonus: G coins*" + rsp.rewardAmount;
            }
            else if (rsp.rewardType == GameResourceTypes.CurrencyM)
            {
                message += "\nReceived bonus: M coins*" + rsp.rewardAmount;
            }
            else if (rsp.rewardType == GameResourceTypes.Coupon)
            {
                message += "\nReceived bonus: Bound M Coin*" + rsp.rewardAmount;
            }
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(message));
            EventManager.BroadcastL2UEvent("L2U_Pay_GetAttrRsp");
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString())));
        }
    }

    private void HandleTradeRsp(TradeRsp rsp)
    {
        
    }

    public void IOSPayFailed(string msg)
    {
        // Clears both the network wait and the loading indicator; the message text is not used.
        NetWaitControl.StopWaiting();
        LoadingControl.ShowLoading(false);
    }

    private void HandleGetOrderIdRsp(GetOrderIdRsp rsp)
    {
        if (rsp.error == Error.ErrorID.Success)
        {
            // On success the loading indicator stays shown here while the product id and order id
            // are handed to the UI.
            EventManager.BroadcastL2UEvent<string, string>("L2U_Pay_GetOrderIdRsp", rsp.req.productId, rsp.orderId);
        }
        else
        {
            LoadingControl.ShowLoading(false);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString())));
           
        }
    }

    #endregion

    #region 逻辑辅助

    private IEnumerator WaitMainPlayer(PlayerAttrClientNtf ntf)
    {
        // Yields one frame per pass and keeps waiting for as long as no main player exists.
        while (GamePlayer.MainPlayer == null)
        {
            yield return null;
        }
        if (GamePlayer.MainPlayer != null)
        {
            ntf.Decode();
            GamePlayer.MainPlayer.PlayerAttr.AttrData.Merge(ntf.AttrsDict);

            // Uses the same exclusive branch order as HandlePlayerChangeAttrRsp, applied to the
            // pushed attributes.
            if (ntf.AttrsDict.ContainsKey("Name") || ntf.AttrsDict.ContainsKey("IsVIP") || ntf.AttrsDict.ContainsKey("DanceGroupId") || ntf.AttrsDict.ContainsKey("DanceGroupBadgeIndex")
                || ntf.AttrsDict.ContainsKey("VIPLevel"))
            {
                GamePlayer.MainPlayer.RoleTitle.SetPlayerTitle();

                if (ntf.AttrsDict.ContainsKey("DanceGroupId"))
                    EventManager.BroadcastL2UEvent("L2U_DanceGroup_HasGroupNtf");
            }
            else if (ntf.AttrsDict.ContainsKey("CurrencyG") || ntf.AttrsDict.ContainsKey("CurrencyM") ||
                ntf.AttrsDict.ContainsKey("Coupon") || ntf.AttrsDict.ContainsKey("VipDiscountLimit"))
            {
                // The money refresh here goes through Messenger, while the other events go through
                // EventManager.
                Messenger.Broadcast("L2U_RefreshOwnMoney");
            }
            else if (ntf.AttrsDict.ContainsKey("Level"))
            {
                // 清空领奖信息
                UpgradeAwardsData.Instance.NetError = false;
                PlayerAttrData attrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
                GamePlayer.MainPlayer.RoleTitle.SetPlayerTitle();
                LoginLogic.loginLogic.SendThirdLoginInfo(attrData.RoleId, attrData.Name, attrData.Level, "levelUp", attrData.CreateTimeStamp);
            }

            // Sent once for every push that reaches this point, whichever branch ran.
            EventManager.BroadcastL2UEvent("L2U_PlayerAttr_ChangeAttrRsp");
        }
    }
    #endregion

    #endregion
}
