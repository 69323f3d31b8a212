/*
 * Shows one discount-exchange entry. InitUI reads a DiscountBuyStaticData row, the player's
 * balance of the required currency or item, and the times already used, then sets labels, colours,
 * the buy button and the reward icons. Reward icons come from a reusable pool that InitDataUI and
 * CheckCreateUpgradeRewardItem fill. The cost icon arrives asynchronously: InitUI starts an atlas
 * load and clears m_IconSet, and Update applies the sprite once the atlas reports ready. Clicking
 * buy checks that the activity is open and asks for confirmation; confirming sends a claim request
 * built from m_Id and m_ActivityId, so InitUI must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 折扣兑换商店单项
/// </summary>
public class ActivityDiscountBuyRewardElem : MonoBehaviour
{
    [SerializeField]
    private Text m_GoodsName;
    [SerializeField]
    private Text m_CurrencyCount;
    [SerializeField]
    private Text m_BuyTimes;
    [SerializeField]
    private Text m_TotleTimes;
    [SerializeField]
    private Button m_BuyButton;
    [SerializeField]
    private GameObject m_PreCommonRewardItem;
    [SerializeField]
    private RectTransform m_ItemContainer;
    [SerializeField]
    private Button m_NeedItemIcon;

    private int m_Id;
    private int m_ActivityId;
    /// <summary>
    /// Rewards for the player's sex, rebuilt by InitDataUI; reward i is shown by the i-th active
    /// pooled view.
    /// </summary>
    private List<Protocols.GameItemBase> m_UpgradeRewards;
    //折扣兑换消耗的物品
    private StaticData.ItemStaticData m_NeedItem;    
    /// <summary>
    /// Pool of reward item views reused across InitUI calls; entries are only added to it.
    /// </summary>
    private List<ActivityRewardItem> m_DiscountBuyRewardItems = new List<ActivityRewardItem>();
    private AtlasLoader m_AtlasLoader;
    /// <summary>
    /// Times this entry has already been exchanged, read from the activity's discount-buy data
    /// during InitUI.
    /// </summary>
    public int currentCount;

    public int Id { get { return m_Id; } }
    /// <summary>
    /// False until Update has applied the sprite from the current atlas; InitUI resets it so that a
    /// new atlas load gets applied.
    /// </summary>
    private bool m_IconSet;
    /// <summary>
    /// Sprite name looked up in the loaded atlas: a fixed name for currency ids 1 to 3, otherwise
    /// the Icon field of the cost item.
    /// </summary>
    private string m_IconName;

    /// <summary>
    /// Set for currency 3 and cleared again when the balance covers the price, so it stays true
    /// only when currency 3 alone falls short; it picks the tip shown in the confirmation box.
    /// </summary>
    private bool notEnoughGreenM = false;
    /// <summary>
    /// Id of the cost item when the cost is a bag item (id above 3); OnClickShowItem looks it up
    /// again.
    /// </summary>
    private int m_CurrencyId = 0;

    /// <summary>
    /// Only an OPENING activity gets the yes/no box, whose OK runs OnClickOk; any other status
    /// shows the activity's begin and end times instead.
    /// </summary>
    public void OnClickBuyButton()
    {
        Protocols.PlayerActivityStatus _activityData;
        _activityData = ActivityLogic.Instance.GetActivityData().GetActivityStatusById(m_ActivityId);
        if (_activityData.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.OPENING)
        {
            string _tips=string.Empty;
            // InitUI can enable the button while currency 3 alone is short, because currency 2 may
            // make up the rest; in that case the shortage tip is shown instead of the normal one.
            if (notEnoughGreenM)
            {
                _tips = SystemTips.GetTipsContent("NotEnoughCoupon");
            }
            else
            {
                _tips = SystemTips.GetTipsContent("Activity_DiscountBuy_Tip");
            }
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(_tips, string.Empty), OnClickOk);
        }
        else
        {
            StaticData.ActivityStaticData _currentActivity = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
            string _startDate = _currentActivity.BeginTime;
            string _endDate = _currentActivity.EndTime;
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ActivityUnOpened", _startDate, _endDate), ""));
        }
    }

    /// <summary>
    /// The shortage flag is reset first because only the currency-3 branch sets it again; a null
    /// row only logs an error and leaves the entry unchanged.
    /// </summary>
    public void InitUI(StaticData.DiscountBuyStaticData data)
    {
        notEnoughGreenM = false;
        if (data == null)
        {
            Debug.LogError("DiscountBuyStaticData is null");
            return;
        }
        m_ActivityId = data.ActivityId;
        m_Id = data.Id;
        m_GoodsName.text = data.GoodsGroupName;
        currentCount = ActivityLogic.Instance.GetActivityData().DiscountBuyData.GetInfoById(m_Id);
        long currencyCount;
        //判断是绑定金M还是绿金G
        if (data.ActivityCurrencyID <= 3)
        {
            // Ids up to 3 are player currencies read from the player's attributes; larger ids are
            // bag items counted in the item bag.
            currencyCount = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetCurrencyCount(data.ActivityCurrencyID);
            // Picks the icon by id: 1 gives "CurrencyG", 2 gives "CurrencyM", and 3 gives "Coupon"
            // and also flags currency 3 as possibly short.
            for (int i = 0; i <= 3; ++i)
            {
                if (i == data.ActivityCurrencyID)
                {
                    if (i == 1)
                    {
                        m_IconName = "CurrencyG";
                    }
                    else if (i == 2)
                    {
                        m_IconName = "CurrencyM";
                    }
                    else if (i == 3)
                    {
                        m_IconName = "Coupon";
                        notEnoughGreenM = true;
                    }
                }
            }
            // Disabling the Button component makes the currency icon ignore clicks; only bag-item
            // costs open a detail view.
            m_NeedItemIcon.enabled = false;
        }
        else
        {
            m_CurrencyId = data.ActivityCurrencyID;
            currencyCount = ItemBagLogic.Instance.GetItemCount(data.ActivityCurrencyID);
            m_NeedItem = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(data.ActivityCurrencyID);
            m_IconName = m_NeedItem.Icon;
            m_NeedItemIcon.enabled = true;
            m_NeedItemIcon.onClick.AddListener(OnClickShowItem);
        }
        // Shows the price over the balance; for example, a price of 100 with a balance of 60 gives
        // "100/60".
        m_CurrencyCount.text = data.NeedActivityCurrency + "/" + currencyCount;    
        InitDataUI(data);
        
        // Releases the atlas from any earlier InitUI before loading the new one, so the entry
        // holds one loader at a time.
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
        if (m_AtlasLoader == null)
        {
            // Loads from the cost item's IconPath when one has been looked up, otherwise from the
            // "item_1" atlas.
            m_AtlasLoader = AtlasLoader.LoadAtlas(m_NeedItem != null ? m_NeedItem.IconPath : "item_1");
        }
        m_IconSet = false;

        // The two labels together read "(used/total)"; for example, 2 used of 5 gives "(2/" and
        // "5)".
        m_TotleTimes.text = data.ExchangeCount.ToString() + ")";
        m_BuyTimes.text = "(" + currentCount + "/";
        // Remaining exchanges: 5 - 2 = 3 keeps the entry buyable, while 0 or less marks it sold
        // out.
        int _CurrentCount = data.ExchangeCount - currentCount;
        if (_CurrentCount>0)
        {            
            Text _buyButtonText;            
            _buyButtonText = m_BuyButton.gameObject.GetComponentInChildren<Text>();
            if (_buyButtonText != null)
            {
                _buyButtonText.text = SystemTips.GetTipsContent("Activity_DiscountBuy_Buy");
            }
            // Affordable: clears the shortage flag, colours the counts green and enables the
            // button.
            if (currencyCount >= data.NeedActivityCurrency)
            {
                notEnoughGreenM = false;
                m_BuyTimes.color = UnityEngine.Color.green;
                m_CurrencyCount.color = Color.green;
                m_BuyButton.interactable = true;
            }
            else
            {
                m_CurrencyCount.color = Color.red;
                //钱不够的话，检查金M和银M的总和是否够 
                if (data.ActivityCurrencyID == 3)
                {
                    // Currency 3 may be topped up by currency 2. With a price of 100, 60 of
                    // currency 3 and 50 of currency 2 give a total of 110, which enables the
                    // button, while notEnoughGreenM stays true so the confirmation shows the
                    // shortage tip.
                    var total=currencyCount + GamePlayer.MainPlayer.PlayerAttr.AttrData.GetCurrencyCount(2);
                    m_BuyButton.interactable = total >= data.NeedActivityCurrency;
                }
                else
                {
                    m_BuyButton.interactable = false;
                }
            }
        }
        else
        {//已兑完
            // Sold out: the button is disabled, but the grey colours and the sold-out caption are
            // applied only when the button has a child Text.
            Text _buyButtonText;
            _buyButtonText = m_BuyButton.gameObject.GetComponentInChildren<Text>();
            m_BuyButton.interactable = false;
            if (_buyButtonText != null)
            {
                m_TotleTimes.color = UnityEngine.Color.gray;
                m_BuyTimes.color = UnityEngine.Color.gray;    
                _buyButtonText.text = SystemTips.GetTipsContent("Activity_DiscountBuy_SellOut");
            }

        }
    }

    //点击显示需要道具的信息
    private void OnClickShowItem()
    {
        // Re-reads the config for m_CurrencyId and opens the detail view only if the config
        // exists; CanBuy is false, so the view does not offer a purchase.
        StaticData.ItemStaticData itemConfig = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(m_CurrencyId);
        if(itemConfig != null)
        {
            ItemDetailViewModel viewModel = new ItemDetailViewModel();
            viewModel.ItemId = m_CurrencyId;
            viewModel.CanBuy = false;
            viewModel.ShowModel = true;
            CommonUI.Instance.ItemDetailView.ShowUI(null, viewModel);
        }
    }

    /// <summary>
    /// Builds the reward list for the player's sex from the male and female reward fields, then
    /// syncs the pooled views to it.
    /// </summary>
    public void InitDataUI(StaticData.DiscountBuyStaticData data)
    {
        m_UpgradeRewards = Protocols.RewardItem.CreateAndFill(data.MaleReward, data.FemaleReward).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        CheckCreateUpgradeRewardItem();
    }

    /// <summary>
    /// Matches the pool to the rewards. With 4 pooled views and 2 rewards, views 0 and 1 stay
    /// active and views 2 and 3 are hidden. With 1 view and 3 rewards, view 0 is activated and two
    /// more are instantiated from m_PreCommonRewardItem.
    /// </summary>
    private void CheckCreateUpgradeRewardItem()
    {
        if (m_DiscountBuyRewardItems.Count > m_UpgradeRewards.Count)
        {
            for (int i = 0; i < m_DiscountBuyRewardItems.Count; i++)
            {
                m_DiscountBuyRewardItems[i].gameObject.SetActive(i < m_UpgradeRewards.Count);
            }
        }
        else
        {
            int initialCount = m_DiscountBuyRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < initialCount)
                {
                    m_DiscountBuyRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    // New instances are added only when Instantiate returns an object, and they
                    // keep the prefab's active state, which the loop below checks.
                    GameObject go = GameObject.Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
                    if (go != null)
                    {
                        m_DiscountBuyRewardItems.Add(go.GetComponent<ActivityRewardItem>());
                    }
                }
            }
        }

        // The active views are the first m_UpgradeRewards.Count entries, so view i reads reward i;
        // each active view is moved into m_ItemContainer with its position and scale reset.
        for (int i = 0; i < m_DiscountBuyRewardItems.Count; i++)
        {
            if (m_DiscountBuyRewardItems[i].gameObject.activeSelf)
            {
                ActivityRewardItem rewardItem = m_DiscountBuyRewardItems[i];
                Transform trans = rewardItem.gameObject.transform;
                trans.SetParent(m_ItemContainer);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;

                CommonItemInfo itemInfo = new CommonItemInfo();
                var type = m_UpgradeRewards[i].GetType();
                if (type == typeof(Protocols.GameNormalItem))
                {
                    itemInfo.ItemId = ((Protocols.GameNormalItem)m_UpgradeRewards[i]).itemId;
                    itemInfo.Count = ((Protocols.GameNormalItem)m_UpgradeRewards[i]).quantity;
                    itemInfo.LeftTime = ((Protocols.GameNormalItem)m_UpgradeRewards[i]).duration;
                }
                else if (type == typeof(Protocols.GameResourceItem))
                {
                    itemInfo.ItemId = ((Protocols.GameResourceItem)m_UpgradeRewards[i]).ItemId;
                    itemInfo.Count = ((Protocols.GameResourceItem)m_UpgradeRewards[i]).amount;
                }

                // The view is filled by catalog: Normal entries are cast to GameNormalItem and
                // Resource entries to GameResourceItem, and id, count and duration come from the
                // item's own properties; any other catalog leaves the view as it was.
                if (m_UpgradeRewards[i].catalog == Protocols.EItemCatalogues.Normal)
                {
                    Protocols.GameNormalItem item = (Protocols.GameNormalItem)m_UpgradeRewards[i];
                    CommonItemInfo info = new CommonItemInfo() { ItemId = item.ItemId, Count = item.ItemCount, LeftTime = item.ItemDuration };
                    rewardItem.InitItem(info);
                    rewardItem.SetViewVisible(true);
                }
                else if (m_UpgradeRewards[i].catalog == Protocols.EItemCatalogues.Resource)
                {
                    Protocols.GameResourceItem resource = (Protocols.GameResourceItem)m_UpgradeRewards[i];
                    CommonItemInfo info = new CommonItemInfo() { ItemId = resource.ItemId, Count = resource.ItemCount, LeftTime = resource.ItemDuration };
                    rewardItem.InitItem(info);
                    rewardItem.SetViewVisible(true);
                }
                
            }
        }
    }

    /// <summary>
    /// Polls the atlas each frame and applies the sprite once per InitUI, after AssetReady becomes
    /// true.
    /// </summary>
    void Update()
    {
        if (!m_IconSet && m_AtlasLoader != null && m_AtlasLoader.AssetReady)
        {
            SetIconSprite(m_AtlasLoader.GetSprite(m_IconName));
            m_IconSet = true;
        }
    }

    /// <summary>
    /// Ignores a missing sprite and skips the assignment when the icon already shows a sprite with
    /// the same name.
    /// </summary>
    void SetIconSprite(Sprite sprite)
    {
        if (sprite != null)
        {
            if (m_NeedItemIcon.image.sprite == null || m_NeedItemIcon.image.sprite.name != sprite.name)
            {
                m_NeedItemIcon.image.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// Hooks the buy button to OnClickBuyButton once, when the component starts.
    /// </summary>
    void Start()
    {
        m_BuyButton.onClick.AddListener(OnClickBuyButton);
    }

    //点击兑换物品OK按钮
    void OnClickOk()
    {
        // The request carries only the entry id and the activity id; the displayed counts change
        // only when InitUI runs again.
        Protocols.PlayerActivityClaimRewardReq claimReq = new Protocols.PlayerActivityClaimRewardReq();
        claimReq.targetId = m_Id;
        claimReq.activityId = m_ActivityId;
        ClientNet.SendMessage(claimReq);
    }
}
