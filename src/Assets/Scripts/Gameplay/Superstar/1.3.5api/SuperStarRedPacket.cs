/*
 * Three dance group panels that read MyDanceGroupData.s_MyDanceGroupData and send their requests
 * through ClientNet.SendMessage. PayDGMallItemBox shows one mall item with three quantity tiers;
 * the tier toggles store the chosen quantity and discounted price, and the pay button sends them.
 * PlayerDGDonateResBox builds up to three donate slots from the group's exchange item set, keeps
 * each slot's count between zero and the bag count, and shows the resulting group resource total.
 * SendEnvelopeView maps a toggle index to an envelope type, asks for confirmation, checks M
 * currency, and either sends the creation request or opens recharge. ShowPayDGMallItemBox and
 * ShowDonateBox must run before their panels' handlers, which read the item or slots they set up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// Keeps the selected tier's quantity and price in m_ItemData and m_ItemPrice between a toggle
/// change and OnPayForDGMallItem.
/// </summary>
public class PayDGMallItemBox : CommonItemBase
{
    [SerializeField]
    private Text
        m_ItemNameText;// 物品名称

    [SerializeField]
    private Text
        m_OrgPriceText;// 原价

    [SerializeField]
    private Text
        m_DiscountPriceText;// 折扣价

    [SerializeField]
    private Button
        m_PayItemBtn;// 购买按钮

    [SerializeField]
    private Toggle
        m_ItemSelect_1;// 物品选择

    [SerializeField]
    private Toggle
        m_ItemSelect_2;// 物品选择

    [SerializeField]
    private Toggle
        m_ItemSelect_3;// 物品选择

    [SerializeField]
    private Text
        m_SelectDiscrib_1;// 选择描述

    [SerializeField]
    private Text
        m_SelectDiscrib_2;// 选择描述

    [SerializeField]
    private Text
        m_SelectDiscrib_3;// 选择描述

    /// <summary>
    /// Shown only when the item's VIPLevelReq is above zero.
    /// </summary>
    [SerializeField]
    private GameObject
        m_VipLabel;

    /// <summary>
    /// Shown when the item's Timeout is not the maximum date.
    /// </summary>
    [SerializeField]
    private GameObject
        m_TimeLimited;

    // 物品
    MallItem
        m_ItemInfo;
    /// <summary>
    /// Value of the selected tier's RequiredResourceLevel pair, cast to int; sent as the purchase
    /// quantity.
    /// </summary>
    int
        m_ItemData;
    /// <summary>
    /// Discounted price of the selected tier, truncated to int; sent as the purchase total.
    /// </summary>
    int
        m_ItemPrice;

    /// <summary>
    /// Each handler ignores the off event, so only the toggle being turned on rewrites the prices
    /// and the stored selection.
    /// </summary>
    void Awake()
    {
        // 响应物品项选择
        m_ItemSelect_1.onValueChanged.AddListener(OnSelect_1);
        m_ItemSelect_2.onValueChanged.AddListener(OnSelect_2);
        m_ItemSelect_3.onValueChanged.AddListener(OnSelect_3);
    }

    // 点击付款界面中的物品
    public void ShowPayDGMallItemBox(MallItem item)
    {
        m_ItemInfo = item;
        // Redraws the whole panel for the new item and resets the selection to tier 1.
        ResfeshPayDGMallItemBox();
    }

    // 刷新舞团商城购买物品面板
    private void ResfeshPayDGMallItemBox()
    {
        // 物品名称
        m_ItemNameText.text = m_ItemInfo.ItemInfo.Name;

        // 判断原价
        m_OrgPriceText.text = m_ItemInfo.RequiredResourceLevel1.Key.ToString();
        // 判断折扣状态
        float DiscountPrice = m_ItemInfo.RequiredResourceLevel1.Key * m_ItemInfo.DiscountRatio * 0.01f;
        // DiscountRatio is read as a percentage: a level-1 price of 200 with ratio 80 gives 200 *
        // 80 * 0.01 = 160. Both price texts are written again by OnSelect_1 at the end of this
        // refresh.
        m_DiscountPriceText.text = DiscountPrice.ToString();

        // 默认显示
        InitItem(m_ItemInfo.ItemInfo.Id, true, true);

        m_VipLabel.SetActive(m_ItemInfo.ItemInfo.VIPLevelReq <= 0 ? false : true);
        m_TimeLimited.SetActive(!GlobalFunc.IsMaxDateTime(m_ItemInfo.ItemInfo.Timeout));

        // 选项描述
        string itemDescrib_1 = m_ItemInfo.RequiredResourceLevel1.Value.ToString();
        string itemDescrib_2 = m_ItemInfo.RequiredResourceLevel2.Value.ToString();
        string itemDescrib_3 = m_ItemInfo.RequiredResourceLevel3.Value.ToString();
        // Equipment gets a "d" suffix on each tier's value.
        if (m_ItemInfo.ItemInfo.IsEquip())
        {
            m_SelectDiscrib_1.text = itemDescrib_1 + "d";
            m_SelectDiscrib_2.text = itemDescrib_2 + "d";
            m_SelectDiscrib_3.text = itemDescrib_3 + "d";
        }

        // Checked after the equip branch, so for Type 40 and above the bare number wins even on
        // equipment; if neither branch matches, the three texts keep what they held before.
        if (m_ItemInfo.ItemInfo.Type >= 40)
        {
            m_SelectDiscrib_1.text = itemDescrib_1 + string.Empty;
            m_SelectDiscrib_2.text = itemDescrib_2 + string.Empty;
            m_SelectDiscrib_3.text = itemDescrib_3 + string.Empty;
        }

        // A third tier value of 0 is shown as "Perm", overriding both branches above.
        if (m_ItemInfo.RequiredResourceLevel3.Value == 0)
        {
            m_SelectDiscrib_3.text = "Perm";
        }

        // Setting isOn to a value it already has does not raise onValueChanged, so OnSelect_1 is
        // also called directly to load the new item's tier 1 prices and selection.
        m_ItemSelect_1.isOn = true;
        OnSelect_1(true);
    }

    /// <summary>
    /// Tier 1 handler; OnSelect_2 and OnSelect_3 do the same with RequiredResourceLevel2 and
    /// RequiredResourceLevel3.
    /// </summary>
    private void OnSelect_1(bool isOn)
    {
        if (isOn)
        {
            // 判断原价
            m_OrgPriceText.text = m_ItemInfo.RequiredResourceLevel1.Key.ToString();
            // 判断折扣状态
            float DiscountPrice = m_ItemInfo.RequiredResourceLevel1.Key * m_ItemInfo.DiscountRatio * 0.01f;
            m_DiscountPriceText.text = DiscountPrice.ToString();

            // 显示价格删除线
            if (DiscountPrice != m_ItemInfo.RequiredResourceLevel1.Key)
            {
                // The original price shows only when the discount changes the price; when
                // discounted and original are equal it is hidden.
                m_OrgPriceText.gameObject.SetActive(true);
            }
            else
            {
                m_OrgPriceText.gameObject.SetActive(false);
            }

            m_ItemData = (int)m_ItemInfo.RequiredResourceLevel1.Value;
            // The cast truncates: a level price of 199 at ratio 85 gives 169.15, stored and sent
            // as 169.
            m_ItemPrice = (int)DiscountPrice;
        }
    }
    private void OnSelect_2(bool isOn)
    {
        if (isOn)
        {
            // 判断原价
            m_OrgPriceText.text = m_ItemInfo.RequiredResourceLevel2.Key.ToString();
            // 判断折扣状态
            float DiscountPrice = m_ItemInfo.RequiredResourceLevel2.Key * m_ItemInfo.DiscountRatio * 0.01f;
            m_DiscountPriceText.text = DiscountPrice.ToString();

            // 显示价格删除线
            if (DiscountPrice != m_ItemInfo.RequiredResourceLevel2.Key)
            {
                m_OrgPriceText.gameObject.SetActive(true);
            }
            else
            {
                m_OrgPriceText.gameObject.SetActive(false);
            }

            m_ItemData = (int)m_ItemInfo.RequiredResourceLevel2.Value;
            m_ItemPrice = (int)DiscountPrice;
        }
    }
    private void OnSelect_3(bool isOn)
    {
        if (isOn)
        {
            // 判断原价
            m_OrgPriceText.text = m_ItemInfo.RequiredResourceLevel3.Key.ToString();
            // 判断折扣状态
            float DiscountPrice = m_ItemInfo.RequiredResourceLevel3.Key * m_ItemInfo.DiscountRatio * 0.01f;
            m_DiscountPriceText.text = DiscountPrice.ToString();

            // 显示价格删除线
            if (DiscountPrice != m_ItemInfo.RequiredResourceLevel3.Key)
            {
                m_OrgPriceText.gameObject.SetActive(true);
            }
            else
            {
                m_OrgPriceText.gameObject.SetActive(false);
            }

            m_ItemData = (int)m_ItemInfo.RequiredResourceLevel3.Value;
            m_ItemPrice = (int)DiscountPrice;
        }
    }

    // 公会商城购买
    public void OnPayForDGMallItem()
    {
        SubmitDanceGroupStorePurchaseReq req = new SubmitDanceGroupStorePurchaseReq();
        // Built from the item shown and the tier last selected; the panel is not closed here.
        req.GameItemTemplateId = m_ItemInfo.m_nId;
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        // The stored quantity is narrowed to short for the request.
        req.FixedQuantity = (short)m_ItemData;
        // The total is always paid in DanceGroupResource.
        req.FinalTotalPrice = new KeyValuePair<GameResourceTypes, int>(GameResourceTypes.DanceGroupResource, m_ItemPrice);

        ClientNet.SendMessage(req);
    }

    public void OnClosePayItemBox()
    {
        gameObject.SetActive(false);
    }
}


/// <summary>
/// One donate slot: the exchange item template, its two texts, the count chosen (starting at 0) and
/// its item view.
/// </summary>
public class PlayerDGDonateResBoxModel
{
    public int ResId;
    public Text ResCountText;
    public Text ResUseCountText;
    public int DonateCount = 0;
    public MyGuildDonateResItem Item;
}

public class PlayerDGDonateResBox : MonoBehaviour
{
    [SerializeField]
    private Text
        m_ResCount_1;

    [SerializeField]
    private Text
        m_ResUseCount_1;

    [SerializeField]
    private Text
        m_ResCount_2;

    [SerializeField]
    private Text
        m_ResUseCount_2;

    [SerializeField]
    private Text
        m_ResCount_3;

    [SerializeField]
    private Text
        m_ResUseCount_3;

    [SerializeField]
    private Text m_GetDGResouce;

    [SerializeField]
    private MyGuildDonateResItem m_Item1;
    [SerializeField]
    private MyGuildDonateResItem m_Item2;
    [SerializeField]
    private MyGuildDonateResItem m_Item3;

    /// <summary>
    /// Keyed by slot number 1 to 3, which is the exchange set index plus one; RefreshGetDGRes
    /// depends on this pairing.
    /// </summary>
    private Dictionary<int, PlayerDGDonateResBoxModel> m_ModelDic = new Dictionary<int, PlayerDGDonateResBoxModel>();

    public void ShowDonateBox()
    {
        // Releases the previous slots' atlases before Clear, since ReleaseAtlas only reaches slots
        // still in the dictionary.
        ReleaseAtlas();
        m_ModelDic.Clear();
        // A slot is built only when the set has that many entries: with two entries only slots 1
        // and 2 exist, and m_Item3 is not initialised.
        if (MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet.Count > 0)
        {
            var model1 = new PlayerDGDonateResBoxModel();
            model1.ResCountText = m_ResCount_1;
            model1.ResUseCountText = m_ResUseCount_1;
            model1.ResId = MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet[0].ItemTemplateId;
            model1.Item = m_Item1;
            model1.Item.InitItem(model1.ResId);
            var count = ItemBagLogic.Instance.GetItemCount(model1.ResId);
            model1.ResCountText.text = count + string.Empty;
            // Defaults the count to 1 when the player owns any of the item, otherwise 0.
            if (count > 0)
            {
                model1.DonateCount = 1;
                model1.ResUseCountText.text = "1";
            }
            else
            {
                model1.ResUseCountText.text = "0";
            }
            m_ModelDic.Add(1,model1);
        }

        // Slots 2 and 3 repeat the slot 1 setup against the second and third set entries and their
        // own widgets.
        if (MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet.Count > 1)
        {
            var model2 = new PlayerDGDonateResBoxModel();
            model2.ResCountText = m_ResCount_2;
            model2.ResUseCountText = m_ResUseCount_2;
            model2.ResId = MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet[1].ItemTemplateId;
            model2.Item = m_Item2;
            model2.Item.InitItem(model2.ResId);
            var count = ItemBagLogic.Instance.GetItemCount(model2.ResId);
            model2.ResCountText.text = count + string.Empty;
            if (count > 0)
            {
                model2.DonateCount = 1;
                model2.ResUseCountText.text = "1";
            }
            else
            {
                model2.ResUseCountText.text = "0";
            }
            m_ModelDic.Add(2,model2);
        }

        if (MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet.Count > 2)
        {
            var model3 = new PlayerDGDonateResBoxModel();
            model3.ResCountText = m_ResCount_3;
            model3.ResUseCountText = m_ResUseCount_3;
            model3.ResId = MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet[2].ItemTemplateId;
            model3.Item = m_Item3;
            model3.Item.InitItem(model3.ResId);
            var count = ItemBagLogic.Instance.GetItemCount(model3.ResId);
            model3.ResCountText.text = count + string.Empty;
            if (count > 0)
            {
                model3.DonateCount = 1;
                model3.ResUseCountText.text = "1";
            }
            else
            {
                model3.ResUseCountText.text = "0";
            }
            m_ModelDic.Add(3, model3);
        }

        RefreshGetDGRes();
    }

    /// <summary>
    /// id is the slot number; an unknown id changes nothing but still refreshes the total. The cap
    /// is the bag count read at each click.
    /// </summary>
    public void OnAddResCount(int id)
    {
        if (m_ModelDic.ContainsKey(id))
        {
            var model = m_ModelDic[id];
            if (model.DonateCount < ItemBagLogic.Instance.GetItemCount(model.ResId))
            {
                model.DonateCount++;
                model.ResUseCountText.text = model.DonateCount.ToString();
            }
        }
        RefreshGetDGRes();
    }

    /// <summary>
    /// Never lowers a count below zero.
    /// </summary>
    public void OnReduceResCount(int id)
    {
        if (m_ModelDic.ContainsKey(id))
        {
            var model = m_ModelDic[id];
            if (model.DonateCount > 0)
            {
                model.DonateCount--;
                model.ResUseCountText.text = model.DonateCount.ToString();
            }
        }
        RefreshGetDGRes();
    }

    /// <summary>
    /// Jumps straight to the current bag count; a count already at or above it is left unchanged.
    /// </summary>
    public void OnMaxResCount(int id)
    {
        if (m_ModelDic.ContainsKey(id))
        {
            var model = m_ModelDic[id];
            var count = ItemBagLogic.Instance.GetItemCount(model.ResId);
            if (model.DonateCount < count)
            {
                model.DonateCount = count;
                model.ResUseCountText.text = model.DonateCount.ToString();
            }
        }
        RefreshGetDGRes();
    }

    /// <summary>
    /// Sends counts keyed by template id, including zero counts; if two slots share a template,
    /// only one of them is sent. The panel stays open.
    /// </summary>
    public void OnAffirmDonateRes()
    {
        var body = new PlayerDonateDGResourceReq();
        body.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        Dictionary<int,int> dic = new Dictionary<int, int>();
        foreach (var pair in m_ModelDic)
        {
            if (!dic.ContainsKey(pair.Value.ResId))
            {
                dic.Add(pair.Value.ResId,pair.Value.DonateCount);
            }
        }
        body.dictItemCount = dic;

        ClientNet.SendMessage(body);
    }

    public void OnCancelDonate()
    {
        gameObject.SetActive(false);
    }

    // 刷新捐赠舞币面板
    private void RefreshGetDGRes()
    {
        // 查询兑换舞团资源道具数量
        int curDGResouce = 0;

        // Total is the sum of ExchangeGroupResourceAmount times the slot count for each set entry:
        // amounts 10 and 50 with counts 3 and 1 give 80, shown as "X80". Entry i uses slot i + 1
        // only when its template still matches, and entries past the third have no slot and add
        // nothing.
        for (int i = 0, max = MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet.Count; i < max; i++)
        {
            int count = 0;
            int resId = MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet[i].ItemTemplateId;
            if (m_ModelDic.ContainsKey(i + 1))
            {
                PlayerDGDonateResBoxModel model = null;
                m_ModelDic.TryGetValue(i + 1, out model);
                if (model.ResId == resId)
                {
                    count = model.DonateCount;
                }
            }
            curDGResouce += MyDanceGroupData.s_MyDanceGroupData.DonateResourceExchangeItemSet[i].ExchangeGroupResourceAmount * count;
        }

        m_GetDGResouce.text = "X" + curDGResouce;
    }

    /// <summary>
    /// Releases slot atlases whenever the panel is hidden; the slots stay in the dictionary until
    /// the next ShowDonateBox.
    /// </summary>
    void OnDisable()
    {
        ReleaseAtlas();
    }

    void ReleaseAtlas()
    {
        if (m_ModelDic != null)
        {
            foreach (var pair in m_ModelDic)
            {
                pair.Value.Item.ReleaseAtlas();
            }
        }
    }
}

/// <summary>
/// The toggle's index in m_Toggles is cast to EnvelopeType, so the list order must follow the enum
/// values.
/// </summary>
public class SendEnvelopeView : MonoBehaviour
{
    [SerializeField]
    List<Toggle> m_Toggles;

    [SerializeField]
    InputField m_Input;

    [SerializeField]
    Text m_AdvancedMb;
    [SerializeField]
    Text m_AdvancedCount;
    [SerializeField]
    Text m_NormalMb;
    [SerializeField]
    Text m_NormalCount;
    [SerializeField]
    Text m_SmallMb;
    [SerializeField]
    Text m_SmallCount;

    EnvelopeType m_EnvelopeType;
    /// <summary>
    /// Set by OnClickConfirm and read by OnYesBtn when the player accepts.
    /// </summary>
    int m_CurMbNeed;

    void Start()
    {
        // Turns on the first toggle, which maps to enum value 0, the same as m_EnvelopeType's
        // default.
        m_Toggles[0].isOn = true;
    }

    /// <summary>
    /// Fills each envelope type's M cost and count from the shared envelope data, then shows the
    /// panel.
    /// </summary>
    public void ShowView()
    {
        var envelopeData = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData;
        m_AdvancedMb.text = envelopeData.AdvancedMb.ToString();
        m_AdvancedCount.text = "X" + envelopeData.AdvancedCount;
        m_NormalMb.text = envelopeData.NormalMb.ToString();
        m_NormalCount.text = "X" + envelopeData.NormalCount;
        m_SmallMb.text = envelopeData.SmallMb.ToString();
        m_SmallCount.text = "X" + envelopeData.SmallCount;
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    public void OnClickEnvelope(Toggle toggle)
    {
        // Off events are ignored; only the toggle being turned on sets the type.
        if (toggle.isOn)
        {
            m_EnvelopeType = (EnvelopeType)m_Toggles.IndexOf(toggle);
        }
    }

    public void OnClickConfirm()
    {
        // Any type other than Advanced or Normal is charged the Small cost.
        if (m_EnvelopeType == EnvelopeType.Advanced)
        {
            m_CurMbNeed = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData.AdvancedMb;
        }
        else if (m_EnvelopeType == EnvelopeType.Normal)
        {
            m_CurMbNeed = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData.NormalMb;
        }
        else
        {
            m_CurMbNeed = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData.SmallMb;
        }

        // The tip shows the cost in a rich-text color tag and the type name through the "Guild_"
        // plus enum name tip key; OnYesBtn runs on yes.
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Guild_ConfirmSendEnvelope", new string[] { "<color=#2CFBFD>" + m_CurMbNeed + "</color>", SystemTips.GetTipsContent("Guild_" + m_EnvelopeType.ToString()) }), string.Empty, null), OnYesBtn, null, false);
    }
		
	/// <summary>
	/// Checks the player's M currency at the moment of acceptance, not when the panel opened.
	/// </summary>
	void OnYesBtn()
    {
        // M币不足
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM < m_CurMbNeed)
        {
            // On a shortfall the panel stays open and a second yes opens recharge.
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyM"), string.Empty, null), OpenRechargeUI, null, false);
        }
        else
        {
            var wish = m_Input.text;
            // A wish made only of spaces is replaced by the default wish; Trim(' ') removes spaces
            // only, so other whitespace is kept.
            if (wish == null || wish.Trim(' ').Length <= 0)
            {
                wish = SystemTips.GetTipsContent("Guild_RedEnvelopeDefaultWishes");
            }

            // The request carries only the type and wish; the cost is not sent.
            var msg = new DanceGroupCreateRedEnvelopeReq();
            msg.envelopeType = m_EnvelopeType;
            msg.message = wish;
            ClientNet.SendMessage(msg);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes this panel first; the NORTHAMERICA platform goes through SendPaymentMessage, every
    /// other platform opens the recharge window.
    /// </summary>
    void OpenRechargeUI()
    {
        gameObject.SetActive(false);
        if (PCommonLogic.PlatformID == EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge, null);
        }
    }
}
