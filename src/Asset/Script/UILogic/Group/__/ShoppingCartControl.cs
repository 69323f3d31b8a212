/*
 * Drives the shopping cart window. It shows cart goods and record goods from ShoppingCartData as
 * reusable row views, displays the player's currencies and the price totals, and runs checkout.
 * Paying passes through a chain of confirmation boxes: already-owned equipment, then VIP,
 * popularity, level and couple requirements, then the coupon balance. After that, BuyReq sends the
 * purchase, and the server reply arrives in OnHandleMallBuyMerchandiseRSP, which removes the
 * bought goods and closes the window. ReadyToShow loads the item atlas and Update fills in the
 * currency icons once it is ready, while OnDoDisable releases that atlas and the row atlases.
 * Guide steps registered in OnDoEnable highlight parts of the window one frame after they fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShoppingCartControl : UIWindow
{
    [SerializeField]
    private ToggleGroup m_ToggleGroupContent;
    [SerializeField]
    private Toggle m_ToggleCart;
    [SerializeField]
    private GameObject m_PreCartItem;
    [SerializeField]
    private GameObject m_StoreCartItemGroup;
    [SerializeField]
    private RectTransform m_CartItemParent;
    [SerializeField]
    private GameObject m_PreRecordItem;
    [SerializeField]
    private GameObject m_RecordItemGroup;
    [SerializeField]
    private RectTransform m_RecordItemParent;
    [SerializeField]
    private Text m_TxtDaiJinQuanNum;
    [SerializeField]
    private Text m_TxtMBNum;
    [SerializeField]
    private Text m_TxtVIPMBNum;
    [SerializeField]
    private Text m_TxtMbMallPrice;
    [SerializeField]
    private Text m_TxtBMbMallPrice;
    [SerializeField]
    private Text m_TxtNormalPrice;
    [SerializeField]
    private Text m_TxtVIPPrice;
    [SerializeField]
    private Text m_TxtMbFinalPrice;
    [SerializeField]
    private Text m_TxtBMbFinalPrice;
    [SerializeField]
    private GameObject m_PreWishPanel;
    [SerializeField]
    private RectTransform m_VipDiscount;
    [SerializeField]
    private RectTransform m_PayBtn;
    [SerializeField]
    private Image m_MbMallImg;
    [SerializeField]
    private Image m_MbFinalImg;
    [SerializeField]
    private Image m_VipImg;
    [SerializeField]
    private Image m_VipDiscountImg;
    [SerializeField]
    private GameObject m_ScreenShotPrefab;

    /// <summary>
    /// Created once on the first enable and parented under this window; it is shown only when the
    /// server share switch is on.
    /// </summary>
    private CaptureScreenShotElem m_CaptureScreenShotToShareElem = null;
    /// <summary>
    /// Created lazily in ReadyToShow and handed to every cart row and record row, so they all share
    /// one wish panel instance.
    /// </summary>
    private WishPanelControl m_WishPanelControl = null;

    /// <summary>
    /// Atlas holding the currency and VIP icons; it is released on disable, so each show loads it
    /// again.
    /// </summary>
    AtlasLoader m_AtlasLoader = null;
    /// <summary>
    /// Stays false until Update has copied the icons out of the loaded atlas; it is reset on every
    /// show.
    /// </summary>
    bool m_IconSet = false;

    /// <summary>
    /// Cart row views in display order. Rows are reused by position and never destroyed; surplus
    /// rows are only hidden.
    /// </summary>
    List<CartItem> m_CartItemList = new List<CartItem>();
    /// <summary>
    /// Hidden record rows waiting to be reused by RefreshRecordItems.
    /// </summary>
    List<RecordItem> m_RecordItemPool = new List<RecordItem>();
    List<RecordItem> m_RecordItemList = new List<RecordItem>();

    /// <summary>
    /// Kept across shows when no new type is passed; it decides whether closing the window clears
    /// the cart.
    /// </summary>
    EShoppingCartType m_CurCartType = EShoppingCartType.Normal;

    protected override void AlreadyHide()
    {
        HideGuide();
    }
    protected override void ReadyToShow(object uiData)
    {
        // The icons stay hidden until Update has assigned their sprites, so no empty images show
        // while the atlas loads.
        m_StoreCartItemGroup.SetActive(false);
        m_RecordItemGroup.SetActive(false);
        m_MbMallImg.gameObject.SetActive(false);
        m_MbFinalImg.gameObject.SetActive(false);
        m_VipImg.gameObject.SetActive(false);
        m_VipDiscountImg.gameObject.SetActive(false);

        if (null != uiData)
        {
            // The payload must be a boxed int; it is unboxed and then converted to the enum.
            m_CurCartType = (EShoppingCartType)(int)uiData;
        }

        if(null == m_WishPanelControl)
        {
            m_WishPanelControl = GameObject.Instantiate(m_PreWishPanel).GetComponent<WishPanelControl>();
            m_WishPanelControl.gameObject.SetActive(false);
            RectTransform rectTrans = m_WishPanelControl.GetComponent<RectTransform>();
            rectTrans.SetParent(base.transform);
            rectTrans.anchoredPosition3D = Vector3.zero;
            rectTrans.localScale = Vector3.one;
            rectTrans.sizeDelta = Vector2.zero;
        }

        // Own wish data is requested only if it has not been loaded yet; the wait indicator runs
        // until the wish reply arrives.
        if(!WishLogic.wishLogic.HasInitOwnWishData)
        {
            NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_PLAYER_GET_WISH_RSP);
            WishLogic.wishLogic.RequestOwnWishData(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        }

        // The window opens on the cart tab every time it is shown.
        m_ToggleCart.isOn = true;
        RefreshOwnMoney();

        // The guide advances only when the previous step was the mall's cart button.
        if(GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickShoppingCartBtn)
        {
            GuideData.Instance.Trigger(EGuideStep.ShoppingCart_ShowDuration);
        }

        // A loader for a different atlas is released and replaced, while one already on item_1 is
        // kept. Either way m_IconSet is reset, so Update assigns the icons again.
        if(null != m_AtlasLoader)
        {
            if(m_AtlasLoader.AtlasName != "item_1")
            {
                m_AtlasLoader.ReleaseAtlas();
                m_AtlasLoader = null;
            }
        }
        if(null == m_AtlasLoader)
        {
            m_AtlasLoader = AtlasLoader.LoadAtlas("item_1");
        }
        m_IconSet = false;
    }

    protected override void OnDoEnable()
    {
        // All three guide steps use ShowGuide, which draws the highlight for whichever step is
        // current when it runs.
        GuideData.Instance.RegisterResponse(EGuideStep.ShoppingCart_ShowDuration, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.ShoppingCart_ShowVipDiscount, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.ShoppingCart_ClickPayBtn, ShowGuide);

        EventManager.AddL2UEventListener<Protocols.PlayerBuyMerchandiseRsp>("L2U_PlayerBuyMerchandiseRsp", OnHandleMallBuyMerchandiseRSP);
        EventManager.AddL2UEventListener<Protocols.PlayerAddWishRsp>("L2U_PlayerAddWishRsp", OnHandleAddWishRsp);
        EventManager.AddL2UEventListener("L2U_RefreshOwnMoney", RefreshOwnMoney);
        if(null == m_CaptureScreenShotToShareElem)
        {
            m_CaptureScreenShotToShareElem = GameObject.Instantiate(m_ScreenShotPrefab).GetComponent<CaptureScreenShotElem>();
            RectTransform rectTrans = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            rectTrans.transform.SetParent(base.transform);
            rectTrans.localScale = Vector3.one;
            rectTrans.anchoredPosition3D = Vector3.zero;
            rectTrans.offsetMin = Vector2.zero;
            rectTrans.offsetMax = Vector2.zero;
        }
        // The capture element is kept even when hidden; its share type is set again on every
        // enable.
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(Protocols.EPlayerShareType.Mall);
    }


    protected override void OnDoDisable()
    {
        // The listeners added in OnDoEnable are removed here, so purchase, wish and money events
        // are not handled while the window is disabled.
        EventManager.RemoveL2UEventListener<Protocols.PlayerBuyMerchandiseRsp>("L2U_PlayerBuyMerchandiseRsp", OnHandleMallBuyMerchandiseRSP);
        EventManager.RemoveL2UEventListener<Protocols.PlayerAddWishRsp>("L2U_PlayerAddWishRsp", OnHandleAddWishRsp);
        EventManager.RemoveL2UEventListener("L2U_RefreshOwnMoney", RefreshOwnMoney);

        // Each row view releases its own atlas; the rows themselves are kept for reuse on the next
        // show.
        if(null != m_RecordItemList)
        {
            for (int i = 0; i < m_RecordItemList.Count; ++i)
            {
                RecordItem recordItem = m_RecordItemList[i];
                if (null != recordItem)
                {
                    recordItem.ReleaseAtlas();
                }
            }
        }
        if(null != m_CartItemList)
        {
            for (int i = 0; i < m_CartItemList.Count; ++i)
            {
                CartItem cartItem = m_CartItemList[i];
                if (null != cartItem)
                {
                    cartItem.ReleaseAtlas();
                }
            }
        }

        // Setting the loader to null makes ReadyToShow load a fresh atlas on the next show.
        if (null != m_AtlasLoader)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
    }

    void Update()
    {
        // Polls every frame until the atlas is ready and contains CurrencyM. Once the icons are
        // set, m_IconSet stops further work until the next show.
        if(false == m_IconSet)
        {
            if(null != m_AtlasLoader)
            {
                if(m_AtlasLoader.AssetReady)
                {
                    Sprite mbIcon = m_AtlasLoader.GetSprite("CurrencyM");
                    if (null != mbIcon)
                    {
                        m_MbFinalImg.sprite = mbIcon;
                        m_MbMallImg.sprite = mbIcon;
                        m_VipImg.sprite = m_AtlasLoader.GetSprite("vipquan");
                        m_VipDiscountImg.sprite = m_AtlasLoader.GetSprite("vipquan");

                        m_MbMallImg.gameObject.SetActive(true);
                        m_MbFinalImg.gameObject.SetActive(true);
                        m_VipImg.gameObject.SetActive(true);
                        m_VipDiscountImg.gameObject.SetActive(true);

                        m_IconSet = true;
                    }
                }
            }
        }
    }

    //添加心愿单
    void OnHandleAddWishRsp(Protocols.PlayerAddWishRsp rsp)
    {
        // On success, the wished item is removed from the cart if it is there, otherwise from the
        // record list. Only the first match is removed, and only the affected list is refreshed.
        // Nonzero error codes are ignored here.
        if(rsp.errorCode == 0)
        {
            int itemId = rsp.item.itemId;
            CartGood tmpGood = ShoppingCartData.Instance.GetCartGoodByItemId(itemId);
            if(null != tmpGood)
            {
                ShoppingCartData.Instance.RemoveCartGoodByGoodId(tmpGood.GoodId);
                RefreshCartItems();
            }
            else
            {
                tmpGood = ShoppingCartData.Instance.GetRecordGoodByItmeId(itemId);
                if (null != tmpGood)
                {
                    ShoppingCartData.Instance.RemoveRecordByGoodId(tmpGood.GoodId);
                    RefreshRecordItems();
                }
            }
        }
    }

    /// <summary>
    /// 处理购物结果
    /// </summary>
    /// <param name="rsp"></param>
    void OnHandleMallBuyMerchandiseRSP(Protocols.PlayerBuyMerchandiseRsp rsp)
    {
        // Of the failures, only NotEnoughCurrencyM gets a response: a yes/no box wired to
        // OpenRechargeUI. Other errors show nothing from this handler.
        if (Protocols.Error.ErrorID.Success != rsp.error)
        {
            if (Protocols.Error.ErrorID.NotEnoughCurrencyM.ToString() == rsp.error.ToString())
            {
                //运营需求点击跳到充值界面 1.3
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.error.ToString()), string.Empty), OpenRechargeUI);
            }
        }
        else
        {
            // The reply carries the original request, so the bought goods are read from
            // rsp.req.items. Each is removed by id and announced with a deletion event for other
            // listeners.
            List<Protocols.BuyGoodsItem> buyItemList = rsp.req.items;
            for (int i = 0; i < buyItemList.Count; ++i)
            {
                ShoppingCartData.Instance.RemoveCartGoodByGoodId(buyItemList[i].id);
                EventManager.BroadcastU2UEvent("U2U_DeleteGoods", buyItemList[i].id);
            }
            RefreshCartItems();

            Messenger.Broadcast("U2U_RefreshCartTips");
            // The cart closes only through the success box's callback.
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_BuySuccess"), string.Empty), CloseShoppingCart);
        }
    }

    void CloseShoppingCart()
    {
        OnCloseShoppingCart();
    }

    void OpenRechargeUI()
    {
        // The cart is closed first, which also clears a quick cart, before recharge opens. The
        // North America platform sends the platform payment message instead of opening the in-game
        // recharge window.
        CloseShoppingCart();
        if (Protocols.EPID.NORTHAMERICA == PCommonLogic.PlatformID)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge);
        }
    }

    public void RefreshOwnMoney()
    {
        // Each value is read from the main player's attributes; the VIP discount limit is what the
        // VIP balance text shows.
        m_TxtMBNum.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString();
        m_TxtDaiJinQuanNum.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon.ToString();
        m_TxtVIPMBNum.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.VipDiscountLimit.ToString();
    }

    public void OnToggleCart(bool isOn)
    {
        // The group follows the toggle, and rows are rebuilt only when it turns on.
        m_StoreCartItemGroup.SetActive(isOn);
        if(isOn)
        {
            RefreshCartItems();
        }
    }

    public void SetAsLastItem(CartItem item)
    {
        // RefreshCartItems hands goods to rows by position and hides rows past the good count, so
        // a row moved to the end is the first one hidden when the cart shrinks.
        m_CartItemList.Remove(item);
        m_CartItemList.Add(item);
    }

    public void RefreshCartItems()
    {
        List<CartGood> goodList = ShoppingCartData.Instance.GetCartGoodList();
        // Equipped goods sort first. Goods with the same equipped state are ordered by JoinTime,
        // newest first, and join times within 0.1 seconds count as equal. For example, a good
        // joined 5 seconds after another gives a positive difference, returns -1 and sorts ahead
        // of it.
        goodList.Sort((CartGood good1, CartGood good2) =>
        {
            int orderInt = 0;
            if ((good1.IsEquiped && good2.IsEquiped) || (!good1.IsEquiped && !good2.IsEquiped))
            {
                TimeSpan timeDiff = good1.JoinTime - good2.JoinTime;
                if (timeDiff.TotalSeconds > 0)
                {
                    orderInt = -1;
                }
                else if (Math.Abs((good1.JoinTime - good2.JoinTime).TotalSeconds) < 0.1f)
                {
                    orderInt = 0;
                }
                else
                {
                    orderInt = 1;
                }
            }
            else if (good1.IsEquiped)
            {
                orderInt = -1;
            }
            else
            {
                orderInt = 1;
            }

            return orderInt;
        });

        // Existing rows are refilled in order, and a new row is instantiated only when there are
        // more goods than rows.
        for (int i = 0; i < goodList.Count; ++i)
        {
            if (i < m_CartItemList.Count)
            {
                m_CartItemList[i].RefreshData(goodList[i]);
            }
            else
            {
                GameObject goodItemObj = GameObject.Instantiate(m_PreCartItem) as GameObject;
                var goodItem = goodItemObj.GetComponent<CartItem>();
                goodItem.InitTemplate(m_CartItemParent, this, m_WishPanelControl);
                m_CartItemList.Add(goodItem);

                goodItem.RefreshData(goodList[i]);
            }
        }

        // Surplus rows stay in m_CartItemList but are hidden, so the list count can exceed the
        // number of goods shown.
        if(goodList.Count < m_CartItemList.Count)
        {
            for(int i = goodList.Count; i < m_CartItemList.Count; ++i)
            {
                m_CartItemList[i].HideSelf();
            }
        }

        // Totals are recomputed after every rebuild, so the price texts follow selection changes.
        CalcGoodsTotalPrice();
    }

    public void CalcGoodsTotalPrice()
    {
        // The array order is fixed here: indices 0 and 3 feed the B-prefixed mall and final texts,
        // 1 and 4 the plain mall and final texts, and 2 the VIP text. JudgeMoney later parses the
        // text filled from index 3.
        int[] totalPriceArr = ShoppingCartData.Instance.CalcTotalPrice();
        m_TxtBMbMallPrice.text = totalPriceArr[0].ToString();
        m_TxtMbMallPrice.text = totalPriceArr[1].ToString();
        m_TxtVIPPrice.text = totalPriceArr[2].ToString();
        m_TxtBMbFinalPrice.text = totalPriceArr[3].ToString();
        m_TxtMbFinalPrice.text = totalPriceArr[4].ToString();
    }

    public void OnChangeAllSelect()
    {
        List<CartGood> goodList = ShoppingCartData.Instance.GetCartGoodList();
        // Works as a toggle: when every good is already selected, all are cleared; otherwise all
        // are selected. The rows and totals are then redrawn.
        bool isAllSelect = ShoppingCartData.Instance.IsAllSelected();
        if(isAllSelect)
        {
            for(int i = 0; i < goodList.Count; ++i)
            {
                goodList[i].IsSelected = false;
            }
        }
        else
        {
            for (int i = 0; i < goodList.Count; ++i)
            {
                goodList[i].IsSelected = true;
            }
        }

        RefreshCartItems();
    }

    public void OnToggleNotes(bool isOn)
    {
        m_RecordItemGroup.SetActive(isOn);
        if(isOn)
        {
            RefreshRecordItems();
        }
    }

    public void RefreshRecordItems()
    {
        // Every shown row goes back to the pool, hidden and moved to the end of its parent's
        // children. Rows taken from the pool's front therefore come back in the order they were
        // returned.
        while (m_RecordItemList.Count > 0)
        {
            RecordItem item = m_RecordItemList[0];
            m_RecordItemList.RemoveAt(0);
            if (null != item)
            {
                item.transform.SetAsLastSibling();
                m_RecordItemPool.Add(item);
                item.HideSelf();
            }
        }

        List<CartGood> goodList = ShoppingCartData.Instance.GetRecordGoodList();
        for (int i = 0; i < goodList.Count; ++i)
        {
            RecordItem recordItem = null;
            // Pooled rows are reused before any new row is made. A new row gets the record parent,
            // this window and the shared wish panel.
            if(m_RecordItemPool.Count > 0)
            {
                recordItem = m_RecordItemPool[0];
                m_RecordItemPool.RemoveAt(0);
            }
            else
            {
                GameObject goodItemObj = GameObject.Instantiate(m_PreRecordItem) as GameObject;
                recordItem = goodItemObj.GetComponent<RecordItem>();
                recordItem.InitTemplate(m_RecordItemParent, this, m_WishPanelControl); ;
            }

            recordItem.RefreshData(goodList[i]);
            m_RecordItemList.Add(recordItem);
        }
    }

    public void OnCloseShoppingCart()
    {
        ///运营需求v1.33 快速购买直接关闭的话 就清空快速购物车数据
        if (m_CurCartType == EShoppingCartType.QuickCart)
        {
            ShoppingCartData.Instance.ClearAllCartGood();
        }

        // All content toggles are switched off before hiding; ReadyToShow turns the cart toggle
        // back on at the next show.
        m_ToggleGroupContent.SetAllTogglesOff();
        UIManager.HideUI(WndID);

        // Other listeners are told to refresh their cart indicators after the cart may have
        // changed.
        EventManager.BroadcastU2UEvent("U2U_RefreshCartTips");
    }

    public void OnPay()
    {
        // Refreshing first makes the row views match the current cart data before selection is
        // read from them.
        HideGuide();

        RefreshCartItems();

        int buyCountType = 0;
        // With no row views at all, an empty-cart box is shown, and confirming it closes the cart.
        if (null == m_CartItemList || 0 == m_CartItemList.Count)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_CartIsEmpty"), string.Empty), SystemTips.GetTipsContent("All_OkYes"), () =>
            {
                OnCloseShoppingCart();
            });
        }
        else
        {
            // Walks every row. It collects the selected goods and the row indices of selected
            // goods already in the bag as equipment with a left live time of -1. Any unselected
            // good sets buyCountType to 1.
            bool allNotSelected = true;
            List<int> overTimeClothIndexList = new List<int>();
            List<CartGood> tmpCartGoodList = new List<CartGood>();
            //这里进行过期时装或换装的判定
            for (int i = 0; i < m_CartItemList.Count; ++i)
            {
                CartGood tmpGood = m_CartItemList[i].GetCartGoodInfo();
                if(null != tmpGood)
                {
                    if (tmpGood.IsSelected)
                    {
                        allNotSelected = false;
                        tmpCartGoodList.Add(tmpGood);

                        BasicItem tmpItem = ItemBagLogic.Instance.GetItem(tmpGood.itemStaticData.Id);
                        if (null != tmpItem && ItemTypeFilter.IsEquip((StaticData.EItemType)tmpItem.ItemInfo.Type) && tmpItem.m_nLeftLiveTime == -1) //时装不可叠加， -1标识的是永久
                        {
                            overTimeClothIndexList.Add(i);
                        }
                    }
                    else if (!tmpGood.IsSelected)
                    {
                        buyCountType = 1;
                    }
                }
            }

            // When nothing is selected but the cart has unselected goods, a bubble asks the player
            // to select something and the window stays open. Otherwise the empty-cart box closes
            // it.
            if (allNotSelected)
            {
                if((null == tmpCartGoodList || tmpCartGoodList.Count == 0) && buyCountType == 1)
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Mall_SelectIsEmpty"));
                    return;
                }
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_CartIsEmpty"), string.Empty), SystemTips.GetTipsContent("All_OkYes"), () =>
                {
                    OnCloseShoppingCart();
                });
            }
            else
            {
                // Owned equipment needs confirmation first. The box is given AfterJudgeCloth with
                // the selected goods and ShowErrorItems with the owned rows' indices.
                if (overTimeClothIndexList.Count > 0)
                {
                        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(
                        new TipsBoxContent(SystemTips.GetTipsContent("Mall_WhetherContinueBuyOwnedCloth"),
                        string.Empty), AfterJudgeCloth, tmpCartGoodList, ShowErrorItems, overTimeClothIndexList);
                }
                else
                {
                        AfterJudgeCloth(null);
                }
            }
        }
    }

    /// <summary>
    /// Second checkout step. Its data argument is not read; the selected goods are collected again
    /// from the rows. A selected good fails if the player lacks its VIP level, or else if its
    /// popularity, level or couple level requirement is above the player's. The continue and the
    /// else-if chain record each failing row index at most once.
    /// </summary>
    void AfterJudgeCloth(object data)
    {
        List<int> judgePriceFaildIndexList = new List<int>();
        //先判定是否有VIP限制的时装 其次是高级时尚度/爱心值限制，再次是等级限制

        //1.先存储下当前所有购买过的东东
        List<CartGood> tmpCartGoodLIst = new List<CartGood>();

        for (int i = 0; i < m_CartItemList.Count; ++i)
        {
            CartGood tmpGood = m_CartItemList[i].GetCartGoodInfo();
            if (null != tmpGood)
            {
                if (tmpGood.IsSelected)
                {
                    tmpCartGoodLIst.Add(tmpGood);
                    //判断下条件
                    if (tmpGood.itemStaticData.VIPLevelReq > 0)
                    {
                        if (false == GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip
                            || (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip
                            && GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel < tmpGood.itemStaticData.VIPLevelReq))
                        {
                            judgePriceFaildIndexList.Add(i);
                            continue;
                        }
                    }
                    if (tmpGood.itemStaticData.PopularReq > GamePlayer.MainPlayer.PlayerAttr.AttrData.Popularity)
                    {
                        judgePriceFaildIndexList.Add(i);
                    }
                    else if(tmpGood.itemStaticData.LevelReq > GamePlayer.MainPlayer.PlayerAttr.AttrData.Level)
                    {
                        judgePriceFaildIndexList.Add(i);
                    }
                    else if(tmpGood.itemStaticData.CoupleLevelReq > 0)
                    {
                        //情侣等级得判定是否是在情侣状态然后再判定等级是否达到 //运营需求v1.23
                        if (null != CoupleLogic.Instance.MyCoupleData && null != CoupleLogic.Instance.MyCoupleData.GetCoupleData())
                        {
                            if (CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleLevel < tmpGood.itemStaticData.CoupleLevelReq)
                            {
                                judgePriceFaildIndexList.Add(i);
                            }
                        }
                        else
                        {
                            // Without couple data, the couple requirement counts as failed
                            // whatever its level.
                            judgePriceFaildIndexList.Add(i);
                        }
                    }
                }
            }
        }

        // If any good failed, the box is given JudgeMoney with all selected goods (failing ones
        // included) and ShowErrorItems with the failing indices. Otherwise the flow moves straight
        // to the coupon check.
        if (judgePriceFaildIndexList.Count > 0)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_BuyTheGoodWithCondition"), string.Empty), JudgeMoney, tmpCartGoodLIst, ShowErrorItems, judgePriceFaildIndexList);
        }
        else
        {
            JudgeMoney(tmpCartGoodLIst);
        }
    }

    void ShowErrorItems(object data)
    {
        // The scroll view is treated as showing four rows at once.
        int showItemCount = 4;
        List<int> judgePriceFaildIndexList = data as List<int>;

        if (null != judgePriceFaildIndexList && judgePriceFaildIndexList.Count > 0)
        {
            //设置限购闪烁
            for (int i = 0; i < judgePriceFaildIndexList.Count; ++i)
            {
                // The indices are positions in m_CartItemList as collected by OnPay or
                // AfterJudgeCloth, and each listed row is set to highlight.
                var cartItem = m_CartItemList[judgePriceFaildIndexList[i]];
                cartItem.SetHightLight(true);
            }

            //设置滑动组件
            int firstIndex = judgePriceFaildIndexList[0];
            // Scrolling happens only with more than four rows. The content moves so the first
            // failing row is at the top, or to the end of the list when that row is among the last
            // four. With 10 rows and first index 8, 10 - 8 = 2 ≤ 4, so y = top padding + 6 steps.
            // With first index 2, 8 > 4, so y = top padding + 2 steps. A step is the spacing plus
            // the row height.
            if (m_CartItemList.Count > showItemCount)
            {
                VerticalLayoutGroup vArrangement = m_CartItemParent.GetComponent<VerticalLayoutGroup>();
                float topOffSet = vArrangement.padding.top;
                float spacing = vArrangement.spacing;
                float elementHeight = m_CartItemList[0].GetComponent<LayoutElement>().preferredHeight;

                Vector2 tmpPos = m_CartItemParent.anchoredPosition;
                float assynIndex = m_CartItemList.Count - firstIndex;
                if (assynIndex <= showItemCount)
                {
                    tmpPos.y = topOffSet + (m_CartItemList.Count - showItemCount) * (spacing + elementHeight);
                }
                else
                {
                    tmpPos.y = topOffSet + firstIndex * (spacing + elementHeight);
                }

                m_CartItemParent.anchoredPosition = tmpPos;
            }
        }
    }

    void JudgeMoney(object data)
    {
        int tmpNum = 0;
        // The coupon total is read back from the final-price text; if it does not parse as an int,
        // nothing happens and no request is sent.
        if (int.TryParse(m_TxtBMbFinalPrice.text, out tmpNum))
        {
            int ownNum = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon;
            // For example, a total of 120 against 100 owned coupons shows the NotEnoughCoupon box,
            // which is wired to BuyReq. A total of 100 against 120 owned buys at once.
            if (ownNum >= tmpNum)
            {
                BuyReq(data);
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCoupon"), string.Empty), BuyReq, data);
            }
        }
    }

    void BuyReq(object data)
    {
        // Null or empty goods close the cart instead of sending a request.
        List<CartGood> cartGoodList = data as List<CartGood>;
        if (null != cartGoodList && cartGoodList.Count > 0)
        {
            Protocols.PlayerBuyMerchandiseReq req = new Protocols.PlayerBuyMerchandiseReq();
            List<Protocols.BuyGoodsItem> buyItemList = new List<Protocols.BuyGoodsItem>();
            for (int i = 0; i < cartGoodList.Count; ++i)
            {
                Protocols.BuyGoodsItem buyItem = new Protocols.BuyGoodsItem();
                buyItem.id = cartGoodList[i].GoodId;
                // Each good is sent once, with its Index plus one. After sending, the wait
                // indicator blocks until the purchase reply.
                buyItem.index = cartGoodList[i].Index + 1;
                buyItem.count = 1;
                buyItemList.Add(buyItem);
            }
            req.items = buyItemList;
            ClientNet.SendMessage(req);

            NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP);
        }
        else
        {
            OnCloseShoppingCart();
        }
    }

    //v1.31运营需求
    void ShowGuide()
    {
        // Coroutines need an active component, so guide triggers that arrive while the window is
        // inactive are dropped.
        if (isActiveAndEnabled)
        {
            StartCoroutine(DrawGuide());
        }
    }

    void HideGuide()
    {
        // The shared guide is freed only when it is showing and parented to this window, which
        // leaves guides owned by other windows alone.
        if(CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == base.transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    IEnumerator DrawGuide()
    {
        // Waits one frame, so the highlight is drawn from positions read after that frame.
        yield return null;

        if(GuideData.Instance.CurrentStep == EGuideStep.ShoppingCart_ShowDuration)
        {
            #region 画购物车列表第一项的有效期标签（个数）
            // Needs at least one cart row with a buy-type toggle; the first toggle of the first
            // row is highlighted.
            RectTransform rt = m_CartItemList[0].BuyTypeToggles[0].gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(rt.position, rt.rect) });
            #endregion
        }
        else if(GuideData.Instance.CurrentStep == EGuideStep.ShoppingCart_ShowVipDiscount)
        {
            #region 画VIP折扣显示区域
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(m_VipDiscount.position, m_VipDiscount.rect) });
            #endregion
        }
        else if(GuideData.Instance.CurrentStep == EGuideStep.ShoppingCart_ClickPayBtn)
        {
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(m_PayBtn.position, m_PayBtn.rect) });
        }
    }
}
