/*
 * Turns mall server replies and item shortages into UI actions. Network replies arrive through the
 * handlers registered in RegistLogicMsg. A failed quick buy shows an OK box with the localized
 * error, and a merchandise purchase reply is passed on to the UI unchanged. HandleItemNotEnough
 * chooses between offering a quick buy and showing a plain shortage notice. Accepting the offer
 * goes through OnQuickBuyItem, which adds the matching mall good to ShoppingCartData and opens the
 * shopping cart in quick-cart mode.
 */
using StaticData;
using System.Collections.Generic;
using UnityEngine;

public class ShoppingCartLogic : LogicModule
{
    static ShoppingCartLogic s_ShoppingCartLogic;
    /// <summary>
    /// Created lazily on first access; once ClearLogicData sets the field to null, the next access
    /// builds a fresh instance.
    /// </summary>
    public static ShoppingCartLogic Instance
    {
        get
        {
            if (s_ShoppingCartLogic == null)
            {
                s_ShoppingCartLogic = new ShoppingCartLogic();
            }
            return s_ShoppingCartLogic;
        }
    }

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP, OnHandleMallBuyMerchandiseRSP);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_MALL_PLAYER_QUICK_BUY_GOODS_RSP, OnHandleQuickBuyRsp);
    }

    void OnHandleQuickBuyRsp(Protocols.Protocol netmsg)
    {
        Protocols.PlayerQuickBuyGoodsRsp rsp = netmsg.GetBody() as Protocols.PlayerQuickBuyGoodsRsp;
        // Only failures are surfaced here; a successful quick buy produces no UI action in this
        // handler.
        if (rsp.error != Protocols.Error.ErrorID.Success)
        {
            // The error enum's name is used as the SystemTips key, so the text shown depends on an
            // entry under that name.
            string errorMessage = rsp.error.ToString();
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(errorMessage), string.Empty));
        }
    }

    /// <summary>
    /// 商城购买物品回包
    /// </summary>
    /// <param name="netMsg"></param>
    void OnHandleMallBuyMerchandiseRSP(Protocols.Protocol netMsg)
    {
        Protocols.PlayerBuyMerchandiseRsp rsp = netMsg.GetBody() as Protocols.PlayerBuyMerchandiseRsp;

        // The reply is forwarded as it is, error code included, so listeners must check the result
        // themselves.
        Messenger<Protocols.PlayerBuyMerchandiseRsp>.Broadcast("L2U_PlayerBuyMerchandiseRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// 检测快捷购买道具不足情况下的购买
    /// </summary>
    public void HandleItemNotEnough(int itemId)
    {
        // An item id missing from the static table only logs an error and shows nothing to the
        // player.
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
        if (itemData != null)
        {
            // check have Mall momogoods Id
            Protocols.MomoGoods momoGood = MomoMallData.Instance.GetMomoGoodByItemId(itemId);
            // Example: if the item is sold as a mall good, a yes/no box appears and its yes passes
            // itemId to OnQuickBuyItem(object). Otherwise an OK box shows the ItemNotEnough text
            // with the item name, and its callback does nothing.
            if (momoGood != null)
            {
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Item_NeedBuyItem", itemData.Name)),
                                                      OnQuickBuyItem,
                                                      itemId);
                return;
            }

            // display the tips
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(Protocols.Error.ErrorID.ItemNotEnough.ToString(), itemData.Name)),
                                                    delegate
                                                   {
                                                   });
        }
        else
        {
            Debug.LogError("item.bytes have not the itemId:" + itemId);
        }
    }

    private void OnQuickBuyItem(object data)
    {
        // Unboxes the itemId passed as callback data in HandleItemNotEnough; a payload of any
        // other type would throw InvalidCastException.
        int itemId = (int)data;
        OnQuickBuyItem(itemId);
    }


    public void OnQuickBuyItem(int itemId)
    {
        // Looks the good up again instead of reusing the one found in HandleItemNotEnough, so this
        // public overload also works when called directly with only an item id.
        Protocols.MomoGoods momoGood = MomoMallData.Instance.GetMomoGoodByItemId(itemId);
        if (momoGood != null)
        {
            ShoppingCartData.Instance.AddCartGood(momoGood.Id);
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Mall_SuccessAddtoShoppingCart"));
            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
        }
        else
        {
            Debug.LogError("mall have not the good:" + itemId);
        }
    }

    public void OnQuickBuyItemList(List<int> itemList)
    {
        if (itemList != null)
        {
            // Records whether at least one item matched a mall good. Example: for items [a, b]
            // where only b is sold, b is added, an error is logged for a, and the cart opens once.
            // An empty or fully unmatched list opens nothing.
            bool exist = false;
            for (int i = 0; i < itemList.Count; i++)
            {
                Protocols.MomoGoods momoGood = MomoMallData.Instance.GetMomoGoodByItemId(itemList[i]);
                if (momoGood != null)
                {
                    exist = true;
                    ShoppingCartData.Instance.AddCartGood(momoGood.Id);
                }
                else
                {
                    Debug.LogError("mall have not the good:" + itemList[i]);
                }
            }
            if (exist)
            {
                UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
            }
        }
    }

    public override void ClearLogicData()
    {
        // Cart contents are cleared along with the module, and the next Instance access starts
        // from a new object.
        ShoppingCartData.Instance.ClearData();

        s_ShoppingCartLogic = null;
    }
}
