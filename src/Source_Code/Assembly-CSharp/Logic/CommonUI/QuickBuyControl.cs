/*
 * Runs a purchase popup for one goods entry, and the popup object survives scene loads. OnQuickBuy
 * resolves a goods id, first as QuickGoods and then as SevenDayCrazyGoods, stores the day and buy
 * type, and shows the view, where InitItem fills in balances, price, discount and duration. Onpay
 * runs JudgeMoney, which takes the shown price and checks it against the player's balance for the
 * pay type. It then either calls OnBuy or opens a shortage prompt. OnBuy sends the request
 * matching the buy type, starts waiting for its response and hides the view. AttachTo and Free
 * move the popup under another UI parent and back.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System;
public class QuickBuyControl : CommonItemBase
{
    #region 数据

    [SerializeField]
    private Text m_TxtOrgPrice,m_TxtDiscountPrice;
    [SerializeField]
    private Text m_MCoinText, m_CouponText, m_GCoinText;//充值币、体验币、游戏币
    [SerializeField]
    private Text m_DurationText;
    [SerializeField]
    private Image m_DiscountImg, m_MoneyIconImage;
    [SerializeField]
    private Sprite[] m_MIconSprites;
    [SerializeField]
    private GameObject[] m_MoneyTypes= new GameObject[3];
    [SerializeField]
    private GameObject m_VipLabel;
    [SerializeField]
    private GameObject m_TimeLimited;
    private Transform m_Transform;
    private RectTransform m_RectTransform;
    /// <summary>
    /// Set by OnQuickBuy; InitItem, JudgeMoney and OnBuy all read it.
    /// </summary>
    private Goods m_Good;
    /// <summary>
    /// Parent held before the last AttachTo that changed the parent; Free returns the popup there
    /// while that parent is still active.
    /// </summary>
    private Transform m_PreParent;
    /// <summary>
    /// For clothing, accessories and jewellery this is in seconds and is shown as whole days, with
    /// -1 meaning permanent; for other items it is shown as is.
    /// </summary>
    private int m_Duration;
    /// <summary>
    /// Sent as the request id for SevenDayCrazy purchases; the OnQuickBuy overload without days
    /// leaves it at 0.
    /// </summary>
    private int m_day;
    private EQuickBuyType m_BuyType;
    /// <summary>
    /// Copied from the goods; the money icon index is this value minus one, so pay type 1 uses the
    /// first sprite.
    /// </summary>
    private int m_PayType;
    #endregion

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        this.m_Transform = transform;
        this.m_RectTransform = GetComponent<RectTransform>();
        // The popup starts hidden and is shown only through OnQuickBuy.
        SetViewVisible(false);
    }



    private void OnDisable()
    {
        base.ReleaseAtlas();
    }

    #region 公告方法

    internal void InitItem()
    {
        // Balances are refreshed on every show, before the goods check.
        m_GCoinText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG.ToString();
        m_MCoinText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString();
        m_CouponText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon.ToString();
        if (m_Good != null)
        {
            base.InitItem(m_Good.ItemId);
           
            m_PayType = m_Good.PayType;
            m_MoneyIconImage.sprite = m_MIconSprites[m_PayType-1];
            // Pay types 1 and 2 show the first two currency groups; anything above 2 shows only
            // the third.
            if (m_PayType > 0 && m_PayType <= 2)
            {
                m_MoneyTypes[0].SetActive(true);
                m_MoneyTypes[1].SetActive(true);
                m_MoneyTypes[2].SetActive(false);
            }
            else if (m_PayType > 2)
            {
                m_MoneyTypes[0].SetActive(false);
                m_MoneyTypes[1].SetActive(false);
                m_MoneyTypes[2].SetActive(true);
            }
            QuickGoods quickGoods = m_Good as QuickGoods;
            if (quickGoods != null)
            {
                m_Duration = quickGoods.TimeOrCount;
               
                // A PriceDiscount of -1 means no discount, so the badge and discount price are
                // hidden; JudgeMoney then charges the original price.
                if (quickGoods.PriceDiscount != -1)
                {
                    m_DiscountImg.gameObject.SetActive(true);
                    m_TxtDiscountPrice.gameObject.SetActive(true);
                    m_TxtDiscountPrice.text = quickGoods.PriceDiscount.ToString();
                }
                else
                {
                    m_DiscountImg.gameObject.SetActive(false);
                    m_TxtDiscountPrice.gameObject.SetActive(false);
                }
            }
            else
            {
                // Seven-day goods get the same duration and discount handling.
                SevenDayCrazyGoods crazyGoods = m_Good as SevenDayCrazyGoods;
                if (crazyGoods != null)
                {
                    m_Duration = crazyGoods.TimeOrCount;
                    
                    if (crazyGoods.PriceDiscount != -1)
                    {
                        m_DiscountImg.gameObject.SetActive(true);
                        m_TxtDiscountPrice.gameObject.SetActive(true);
                        m_TxtDiscountPrice.text = crazyGoods.PriceDiscount.ToString();
                    }
                    else
                    {
                        m_DiscountImg.gameObject.SetActive(false);
                        m_TxtDiscountPrice.gameObject.SetActive(false);
                    }
                }
            }

            if (ItemStaticData != null)
            {
                if (ItemStaticData.IsCloth() || ItemStaticData.IsAccessory() || ItemStaticData.IsJewelry())
                {
                    if (m_Duration != -1)
                    {

                        // For example, 200000 seconds is shown as 2 followed by the day label.
                        m_DurationText.text = GetDay(m_Duration) + SystemTips.GetTipsContent("All_Day");

                    }
                    else
                    {
                        m_DurationText.text = SystemTips.GetTipsContent("All_Forever");

                    }

                }
                else
                {
                    // Items that are not worn show TimeOrCount without conversion.
                    m_DurationText.text = m_Duration.ToString();
                }
            }
            else
            {
                m_DurationText.text = m_Duration.ToString();
            }
            m_TxtOrgPrice.text = m_Good.Price.ToString();
            m_VipLabel.SetActive(ItemStaticData != null && ItemStaticData.VIPLevelReq > 0);
            // The time-limited badge appears only when the item's timeout is not the maximum date.
            m_TimeLimited.SetActive(ItemStaticData != null && !GlobalFunc.IsMaxDateTime(ItemStaticData.Timeout));
        }
        // With no static data the whole popup is deactivated, and that includes the case where
        // m_Good is null.
        gameObject.SetActive(ItemStaticData != null);
    }

    private int GetDay(int time)
    {
        int day = 0;
        // Truncates seconds to whole days: for 200000, 200000 % 86400 = 27200 and (200000 - 27200)
        // / 86400 = 2.
        day = (time - time % (24 * 60 * 60)) / (24 * 60 * 60);
        return day;
    }

    public void OnBuy(object data)
    {
        // Only these two buy types send a request; for any other type nothing is sent and the view
        // stays open.
        if (m_BuyType == EQuickBuyType.SevenDayCrazy)
        {
            PlayerActivityCrazyRewardReq req = new PlayerActivityCrazyRewardReq();
            req.activityId = 9;
            // The day passed to OnQuickBuy is sent as the reward id.
            req.id = m_day;
            req.goodsId = m_Good.Id;
            req.isFree = 0;
            ClientNet.SendMessage(req);
            // Starts waiting for the matching response id; the view is hidden right after sending,
            // before any reply arrives.
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_CRAZY_REWARD_RSP);
            this.HideUI();
        }
        else if(m_BuyType == EQuickBuyType.QuickBuy)
        {
            PlayerQuickBuyGoodsReq quickBuy = new PlayerQuickBuyGoodsReq();
            quickBuy.id=m_Good.Id;

            ClientNet.SendMessage(quickBuy);
            NetWaitControl.StartWaiting(ProtoID.CMD_MALL_PLAYER_QUICK_BUY_GOODS_RSP);
            this.HideUI();
        }
    }


    private void JudgeMoney()
    {
        // The popup is hidden before any check, so a shortfall leaves only the tips box showing,
        // and an unparsable price ends with nothing shown.
        HideUI();
        int finalPrice = 0;
        // The price charged is the one displayed: the discount text when its object is active,
        // otherwise the original price text.
        if (m_TxtDiscountPrice.gameObject.activeSelf)
        {
            if (int.TryParse(m_TxtDiscountPrice.text, out finalPrice))
            {
                if (m_PayType == (int)EPayType.CouponOrCurrencyM)
                {
                    int coupon = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon;
                    if (coupon >= finalPrice)
                    {
                        this.OnBuy(null);
                    }
                    else
                    {
                        // On yes, balances are read again and coupon plus recharge currency are
                        // summed. With price 100, coupon 60 and 50 recharge currency, 110 covers
                        // it and the buy goes ahead; if the sum is still short, a second prompt
                        // offers recharge.
                        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCoupon"), string.Empty, null),()=> 
                        {
                            int cmoney = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon + (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM;
                            if (cmoney < finalPrice)
                            {
                                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyM"), string.Empty, null), OpenRechargeUI);
                            }
                            else
                            {
                                this.OnBuy(null);
                            }
                        });
                    }
                }
                // The pay type is compared against each kind in turn and matches at most one of
                // these blocks.
                if (m_PayType == (int)EPayType.CurrencyM)
                {
                    int cmoney = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM;
                    if (cmoney >= finalPrice)
                    {
                        this.OnBuy(null);
                    }
                    else
                    {
                        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyM"), string.Empty, null), OpenRechargeUI);
                    }
                }
                if (m_PayType == (int)EPayType.CurrencyG)
                {
                    int gmoney = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG;
                    if (gmoney >= finalPrice)
                    {
                        this.OnBuy(null);
                    }
                    else
                    {
                        // Game currency has no recharge path; a shortfall only shows an OK box.
                        CommonUI.Instance.TipsBox.ShowOKTipsBox( new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyG"), string.Empty, null));
                    }
                }
            }
        }
        else
        {
            // Same checks as the discount branch, against the original price.
            if (int.TryParse(m_TxtOrgPrice.text, out finalPrice))
            {
                if (m_PayType == (int)EPayType.CouponOrCurrencyM)
                {
                    int coupon = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon;
                    if (coupon >= finalPrice)
                    {
                        this.OnBuy(null);
                    }
                    else
                    {
                        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCoupon"), string.Empty, null), () => 
                        {
                            int cmoney = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon + (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM;
                            if (cmoney < finalPrice)
                            {
                                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyM"), string.Empty, null), OpenRechargeUI);
                            }
                            else
                            {
                                this.OnBuy(null);
                            }
                        });
                    }
                }
                if (m_PayType == (int)EPayType.CurrencyM)
                {
                    int cmoney = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM;
                    if (cmoney >= finalPrice)
                    {
                        this.OnBuy(null);
                    }
                    else
                    {
                        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyM"), string.Empty, null), OpenRechargeUI);
                    }
                }
                if (m_PayType == (int)EPayType.CurrencyG)
                {
                    int gmoney = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG;
                    if (gmoney >= finalPrice)
                    {
                        this.OnBuy(null);
                    }
                    else
                    {
                        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyG"), string.Empty, null));
                    }
                }
            }
        }
    }

    public void OpenRechargeUI()
    {
        // Deactivates the whole object, not just the view, before payment starts.
        gameObject.SetActive(false);
        // The North America platform sends a payment message; other platforms open the recharge
        // window synchronously.
        if (PCommonLogic.PlatformID == EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge);
        }
    }

    public void Onpay()
    {
        JudgeMoney();
    }

    public void OnClickClose()
    {
        this.HideUI();
    }
    #endregion

    public void AttachTo(Transform parentTran, bool top)
    {
        // The previous parent is recorded only when the parent actually changes, so attaching
        // twice to the same parent keeps the earlier one for Free.
        if (this.m_Transform.parent != parentTran)
        {
            this.m_PreParent = this.m_Transform.parent;
            this.m_Transform.SetParent(parentTran);
        }
        if (top)
        {
            // In Unity UI, later siblings draw over earlier ones, so this puts the popup in front.
            this.m_Transform.SetAsLastSibling();
        }
        // A zero position and size delta with unit scale make the rect match its anchors under the
        // new parent.
        this.m_RectTransform.anchoredPosition3D = Vector3.zero;
        this.m_RectTransform.sizeDelta = Vector2.zero;
        this.m_Transform.localScale = Vector3.one;
    }

    public void ShowUI(object uiData = null)
    {
        // Only brings the popup to the front; visibility is left unchanged.
        m_Transform.SetAsLastSibling();
    }

    public void OnQuickBuy(int goodId, EQuickBuyType quickBuyType)
    {
        OnQuickBuy(goodId, 0,quickBuyType);
    }

    public void OnQuickBuy(int goodId,int days , EQuickBuyType quickBuyType)
    {
        // The QuickGoods table is searched first, and the seven-day table only on a miss.
        m_Good = GlobalFunc.GetStaticDataById<QuickGoods>(goodId);
        if (m_Good == null)
        {
            m_Good = GlobalFunc.GetStaticDataById<SevenDayCrazyGoods>(goodId);
        }
        if (m_Good != null)
        {
            m_day = days;
            this.m_BuyType = quickBuyType;
            ShowItemTips();
        }
        else
        {
            Debug.LogError("Invalid Goods Id !");
        }
    }

    #region 显示或隐藏物品描述
    private void ShowItemTips()
    {
        this.SetViewVisible(true);
       this.InitItem();
    }

    public void HideUI()
    {   
        this.SetViewVisible(false);
    }

    #endregion

    /// <summary>
    /// 释放，隐藏
    /// </summary>
    public void Free()
    {
        Transform uiRoot = CommonUI.Instance.GetTransform();
        if (this.m_Transform.parent != uiRoot)
        {
            // Returns to the previous parent if there is one and it is active; otherwise the popup
            // goes to the UI root.
            if (this.m_PreParent != null && this.m_PreParent.gameObject.activeSelf)
            {
                this.m_Transform.SetParent(m_PreParent);
            }
            else
            {
                this.m_Transform.SetParent(uiRoot);
            }
            this.m_RectTransform.anchoredPosition3D = Vector3.zero;
            this.m_RectTransform.sizeDelta = Vector2.zero;
            this.m_Transform.localScale = Vector3.one;
        }
        // After freeing, the recorded parent is the root, so a later Free with no new AttachTo
        // falls back to the root.
        this.m_PreParent = uiRoot;
        this.SetViewVisible(false);
    }
}
