/*
 * Requests the mall's goods list and recommended-cloth list together in LoadMallData, and passes
 * each response to MomoMallData. A failed cloth-list response shows a bubble tip, and a failed
 * goods-list response shows an OK box. ClearLogicData empties MomoMallData and drops the
 * singleton, so the next Instance access builds a new object.
 */
using UnityEngine;
using Protocols;
using Error = Protocols.Error;

	

/// <summary>
/// 商城逻辑类
/// </summary>
public class MallLogic : LogicModule
{
    #region 字段，属性

    //单例
    static MallLogic s_MallLogic = null;

    public static MallLogic Instance
    {
        get
        {
            return s_MallLogic ?? (s_MallLogic = new MallLogic());
        }
    }

    #endregion

    #region 方法

    //注册消息
    public override void RegisterLogicEvent()
    {
        // Each response ID is bound to the handler that fills the matching MomoMallData content.
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_MALL_GET_ALL_GOODS_LIST_RSP, OnHandleGetMallAllGoodsList);
        AttachLogicMsgProcesser((ushort) ProtoID.CMD_MALL_GET_RECOMMENDCLOTH_LIST_RSP, OnGetClothGroupRsp);
    }


    private void OnGetClothGroupRsp(Protocol netMsg)
    {
        GetRecommendClothListRsp packet = netMsg.GetBody() as GetRecommendClothListRsp;

        if (packet != null)
        {
            if (packet.error != Error.ErrorID.Success)
            {
                // On error the handler returns here, so the cloth groups in MomoMallData stay
                // unchanged.
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(packet.error.ToString()),false);
                return;
            }

            MomoMallData.Instance.InitClothGroupGoods(packet.listRandomGoods);
        }
    }


    private void OnHandleGetMallAllGoodsList(Protocol netMsg)
    {
        GetAllGoodsListRsp packet = netMsg.GetBody() as GetAllGoodsListRsp;
        if (packet.error == Error.ErrorID.Success)
        {
            // The whole response packet is handed to MomoMallData rather than just its goods list.
            MomoMallData.Instance.AddMallGoods(packet);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(packet.error.ToString()),
                string.Empty), null, false);
        }
    }

    //获取所有物品列表
    public void LoadMallData()
    {
        // The two requests are sent back to back; their responses go to the two handlers bound in
        // RegisterLogicEvent.
        GetAllGoodsListReq packet = new GetAllGoodsListReq();

        ClientNet.SendMessage(packet);

        GetRecommendClothListReq packets = new GetRecommendClothListReq();

        ClientNet.SendMessage(packets);
    }

    public override void ClearLogicData()
    {
        MomoMallData.Instance.ClearData();
        s_MallLogic = null;
    }
    #endregion
}
