/*
 * Routes the server's wish protocol messages into a shared WishData for the main player and
 * notifies the UI of the results. RegistLogicMsg attaches one handler per response or notification
 * ID. RequestOwnWishData sends the query, and HandleGetWishRsp stores its answer. Responses for
 * the main player's role id update m_OwnWishData. A wish list fetched for any other role is
 * decoded into a throwaway WishData and shown directly in the wish view. Failed responses push the
 * error code's tip text and leave the data unchanged.
 */
using UnityEngine;
using Protocols;
using StaticData;

public class WishLogic : LogicModule
{
    /// <summary>
    /// Backing field for the lazily created singleton; ClearLogicData sets it back to null.
    /// </summary>
    private static WishLogic s_WishLogic;
    /// <summary>
    /// Wish state of the main player only; the handlers for other roles never write into it.
    /// </summary>
    private WishData m_OwnWishData = new WishData();

    public static WishLogic wishLogic
    {
        get
        {
            // Created on first access, so an access after ClearLogicData yields a new instance
            // with a fresh, empty WishData.
            if (WishLogic.s_WishLogic == null) { WishLogic.s_WishLogic = new WishLogic(); }
            return WishLogic.s_WishLogic;
        }
    }

    /// <summary>
    /// Set once a get-wish response for the main player's own role id has been applied;
    /// ClearLogicData resets it to false.
    /// </summary>
    public bool HasInitOwnWishData { get; private set; }

    public WishData OwnWishData
    {
        get
        {
            return m_OwnWishData;
        }
    }

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_ADD_WISH_RSP, HandleAddWishRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_REMOVE_WISH_RSP, HandleRemoveWishRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_WISH_RSP, HandleGetWishRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_WISH_NTF, HandleGetWishNtf);

        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_UPDATE_WISHSTAR_NTF, HandleUpdateWishStarhNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_WISHSTAR_RECORD_RSP, HandleGetWishStarRecordRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_WISHSTAR_RANKINGLIST_RSP, HandleGetWishStarRankingListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_USE_WISHSTAR_RSP, HandleUseWishStarRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_GET_WISHITEM_RSP, HandleGetWishItemRsp);
    }

    /// <summary>
    /// The same request serves both the main player and other roles. HandleGetWishRsp decides where
    /// the result goes by comparing the response's targetId with the main player's role id.
    /// </summary>
    public void RequestOwnWishData(ulong roleId)
    {
        PlayerGetWishReq req = new PlayerGetWishReq();
        req.targetId = roleId;
        ClientNet.SendMessage(req);
    }

    #region /////////////////////////////////////// 处理服务器数据
    private void HandleAddWishRsp(Protocol protocol)
    {
        var rsp = protocol.GetBody() as PlayerAddWishRsp;
        // Only a zero error code changes m_OwnWishData; any other value is shown as a tip and the
        // data stays as it was.
        if (rsp.errorCode == 0)
        {
            m_OwnWishData.HandleAddWishRsp(rsp);
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Wish_AddWishSuccess"));
            Messenger<PlayerAddWishRsp>.Broadcast("L2U_PlayerAddWishRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            // The numeric error code, converted to a string, is the key of the tip text to show.
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errorCode.ToString()));
        }
    }

    private void HandleRemoveWishRsp(Protocol protocol)
    {
        var rsp = protocol.GetBody() as PlayerRemoveWishRsp;
        if (rsp.errorCode != 0)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errorCode.ToString()));
        }
        else
        {
            // The data is updated before the broadcast, so UI listeners that read OwnWishData
            // already see the removal.
            m_OwnWishData.HandleRemoveWishRsp(rsp);
            Messenger<Protocol>.Broadcast("L2U_Wish_PlayerRemoveWishRsp", protocol, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void HandleGetWishRsp(Protocol protocol)
    {
        PlayerGetWishRsp rsp = protocol.GetBody() as PlayerGetWishRsp;
        // Example: a response whose targetId equals the main player's RoleId refreshes the own
        // data and sets the flag; any other id builds a separate WishData just for the viewer.
        if (rsp.targetId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_OwnWishData.HandleGetWishRsp(rsp);
            HasInitOwnWishData = true;
        }
        else
        {
            WishData wishData = new WishData();
            wishData.HandleGetWishRsp(rsp);
            CommonUI.Instance.WishView.ShowView(wishData, rsp.targetId);
        }
        // Sent in both branches, whether the own data or another role's view was updated.
        EventManager.BroadcastL2UEvent("L2U_PlayerGetWishRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void HandleGetWishNtf(Protocol protocol)
    {
        PlayerGetWishNtf ntf = protocol.GetBody() as PlayerGetWishNtf;
        // The notification carries only the wish id, so the item is looked up in the main player's
        // own wish data.
        WishItem wishItem = OwnWishData.GetItemById(ntf.wishId);
        string specialItemName = string.Empty;
        ItemStaticData itemStaticData = GlobalFunc.GetStaticDataById<ItemStaticData>(wishItem.itemId);
        // An item missing from the general item table is looked up in the special-item resource
        // table, and its Res value is used as the display name.
        if (itemStaticData == null)
        {
            SpecialItemResStaticData specialItemStaticData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(wishItem.itemId);
            specialItemName = specialItemStaticData.Res;
        }
        else
        {
            specialItemName = itemStaticData.Name;
        }
        CommonUI.Instance.TieshiTips.Push(SystemTips.GetTipsContent("Wish_BeLit"),
            new MsgBoxItemModel()
                {
                    IconType = EMsgBoxItemIconType.Default,
                    MsgText = SystemTips.GetTipsContent("Wish_GetItemTips", specialItemName),
                    MsgType = EMsgBoxItemMsgType.Notification,
                    ReceivedTime = System.DateTime.Now
                }
            );
    }

    private void HandleUpdateWishStarhNtf(Protocol protocol)
    {
        PlayerUpdateWishStarNtf ntf = protocol.GetBody() as PlayerUpdateWishStarNtf;
        m_OwnWishData.HandleUpdateWishStarhNtf(ntf);
        // Applies the star update locally, then asks for the full wish data again so that
        // HandleGetWishRsp refreshes the own data afterwards.
        RequestOwnWishData(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
    }

    private void HandleGetWishStarRecordRsp(Protocol protocol)
    {
        PlayerGetWishStarRecordRsp rsp = protocol.GetBody() as PlayerGetWishStarRecordRsp;
        // Records for any role other than the main player are dropped without a broadcast; the
        // ranking-list handler below does the same.
        if (rsp.targetId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_OwnWishData.HandleGetWishStarRecordRsp(rsp);
            EventManager.BroadcastL2UEvent("L2U_Wish_GetWishStarRecordRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void HandleGetWishStarRankingListRsp(Protocol protocol)
    {
        PlayerGetWishStarRankingListRsp rsp = protocol.GetBody() as PlayerGetWishStarRankingListRsp;
        if (rsp.targetId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_OwnWishData.HandleGetWishStarRankingListRsp(rsp);
            EventManager.BroadcastL2UEvent("L2U_Wish_GetWishStarRankingListRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void HandleUseWishStarRsp(Protocol protocol)
    {
        PlayerUseWishStarRsp rsp = protocol.GetBody() as PlayerUseWishStarRsp;
        // On success only the UI is notified; this response does not change m_OwnWishData.
        if (rsp.errorCode == 0)
        {
            Messenger<Protocol>.Broadcast("L2U_Wish_UseWishStarRsp", protocol, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errorCode.ToString()));
        }
    }

    private void HandleGetWishItemRsp(Protocol protocol)
    {
        PlayerGetWishItemRsp rsp = protocol.GetBody() as PlayerGetWishItemRsp;
        if (rsp.errorCode == 0)
        {
            m_OwnWishData.HandleGetWishItemRsp(rsp);
            Messenger<Protocol>.Broadcast("L2U_Wish_PlayerGetWishItemRsp", protocol, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.errorCode.ToString()));
        }
    }
    #endregion

    /// <summary>
    /// Resets the flag on the current instance and then drops the singleton. Holders of the old
    /// reference see it as uninitialised, while new accesses get a fresh instance.
    /// </summary>
    public override void ClearLogicData()
    {
        HasInitOwnWishData = false;
        WishLogic.s_WishLogic = null;
    }
}
