/*
 * One row of the item exchange activity. InitUI takes an ItemExchangeStaticData row and shows the
 * first reward for the player's sex, the points required, the player's current points and the
 * used/total exchange counts, and sets up the exchange button. The cost item's icon loads through
 * an AtlasLoader, and Update applies the sprite once the atlas is ready. Pressing the button while
 * the activity is open asks for confirmation and then sends a claim request built from m_Id and
 * m_ActivityId.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeInfo : MonoBehaviour
{
    [SerializeField]
    private Text m_NeedCount;
    [SerializeField]
    private Text m_CurrentCount;
    [SerializeField]
    private Text m_ExchangeTimes;
    [SerializeField]
    private Text m_TotleTimes;
    [SerializeField]
    private Text m_TitleTimes;

    [SerializeField]
    private Button m_ExchangeButton;
    [SerializeField]
    private CommonItemBrief m_TargetItem;
    [SerializeField]
    private Image m_NeedItemIcon;
    [SerializeField]
    private Sprite[] m_ButtonSprite;

    //数据Id
    private int m_Id;
    public int Id { get { return m_Id; } }
    /// <summary>
    /// Activity id from the last InitUI, used for the status check and the claim request.
    /// </summary>
    private int m_ActivityId;

    //兑换消耗活跃值
    private StaticData.ItemStaticData m_NeedItem;
    private AtlasLoader m_AtlasLoader;
    /// <summary>
    /// Cleared by InitUI and set by Update once the sprite from the ready atlas has been applied.
    /// </summary>
    private bool m_IconSet;
    private string m_IconName;

    /// <summary>
    /// Only an OPENING activity gets the confirmation box, whose OK sends the claim; any other
    /// status shows the activity's start and end times.
    /// </summary>
    public void OnClickExchangeButton()
    {
        Protocols.PlayerActivityStatus _activityData;
        _activityData = ActivityLogic.Instance.GetActivityData().GetActivityStatusById(m_ActivityId);
        if (_activityData.activityStatus == Protocols.ACTIVITY_STATUS_TYPE.OPENING)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ExchangeConfirm"), string.Empty), OnClickOk);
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
    /// Opens a detail view of the cost item with CanBuy false; it does nothing before InitUI has
    /// looked the item up.
    /// </summary>
    public void OnClickExchangeItem()
    {
        if (m_NeedItem != null)
        {
            ItemDetailViewModel viewModel = new ItemDetailViewModel();
            viewModel.ItemId = m_NeedItem.Id;
            viewModel.CanBuy = false;
            viewModel.ShowModel = true;
            CommonUI.Instance.ItemDetailView.ShowUI(null, viewModel);
        }
    }

    /// <summary>
    /// A null config only logs an error and leaves the row unchanged.
    /// </summary>
    public void InitUI(StaticData.ItemExchangeStaticData config)
    {
        if (config == null)
        {
            Debug.LogError("GoodsExchangeConf is null");
            return;
        }
        m_ActivityId = config.ActivityId;
        m_Id = config.Id;
        m_NeedCount.text = config.NeedActivityCurrency.ToString();
        // The balance comes from the activity's exchange data and is the same for every row; it is
        // written with a trailing " /".
        m_CurrentCount.text = ActivityLogic.Instance.GetActivityData().ExchangeActivityData.CurrencyExchangeProps.ToString() + " /";

        // Only the first reward in the list is shown, and its type picks the config table:
        // GameNormalItem uses the item table and keeps its duration, while GameResourceItem uses
        // the special resource table with LeftTime 0.
        var reward = Protocols.RewardItem.CreateAndFill(config.MaleReward, config.FemaleReward).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);

        CommonItemInfo item = new CommonItemInfo();
        var type = reward[0].GetType();
        if (type == typeof(Protocols.GameNormalItem))
        {
            //普通物品
            StaticData.ItemStaticData itemConfig = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(((Protocols.GameNormalItem)reward[0]).itemId);
            item.ItemId = itemConfig.Id;
            item.Count = ((Protocols.GameNormalItem)reward[0]).quantity;
            item.LeftTime = ((Protocols.GameNormalItem)reward[0]).duration;
        }
        else if (type == typeof(Protocols.GameResourceItem))
        {
            //货币
            StaticData.SpecialItemResStaticData resConfig = GlobalFunc.GetStaticDataById<StaticData.SpecialItemResStaticData>(((Protocols.GameResourceItem)reward[0]).ItemId);
            item.ItemId = resConfig.Id;
            item.Count = ((Protocols.GameResourceItem)reward[0]).amount;
            item.LeftTime = 0;
        }
        
        m_TargetItem.InitItem(item);

        m_NeedItem = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(config.ActivityCurrencyID);
        m_IconName = m_NeedItem.Icon;
        // The loader is kept when it already holds the needed atlas and is replaced otherwise; in
        // both cases m_IconSet is cleared below, so the sprite is applied again.
        if (m_AtlasLoader != null && m_AtlasLoader.AtlasName != m_NeedItem.IconPath)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
        if (m_AtlasLoader == null)
        {
            m_AtlasLoader = AtlasLoader.LoadAtlas(m_NeedItem.IconPath);
        }
        m_IconSet = false;

        // The labels read "(used" and "total)"; for example, 2 used of 5 gives "(2" and "5)".
        // m_TitleTimes shows the total followed by the "ALL_Th" tip text.
        m_TotleTimes.text = config.ExchangeCount.ToString() + ")";
        m_TitleTimes.text = config.ExchangeCount.ToString() + " " + SystemTips.GetTipsContent("ALL_Th");
        m_ExchangeTimes.text = "(" + ActivityLogic.Instance.GetActivityData().ExchangeActivityData.GetTimesById(m_Id).ToString();

        int _CurrentCount;
        // Remaining exchanges: 5 - 2 = 3 keeps the row exchangeable, while 0 or less shows it as
        // fully exchanged.
        _CurrentCount = config.ExchangeCount - ActivityLogic.Instance.GetActivityData().ExchangeActivityData.GetTimesById(m_Id);
        if (_CurrentCount > 0)
        {
            Text _buyButtonText;            
            _buyButtonText = m_ExchangeButton.gameObject.GetComponentInChildren<Text>();

            if (_buyButtonText != null)
            {
                _buyButtonText.text = SystemTips.GetTipsContent("All_Convertible");
            }
            // When the balance covers the price the button is enabled with m_ButtonSprite[0];
            // otherwise it is disabled with m_ButtonSprite[1], so the array needs at least two
            // sprites.
            if (ActivityLogic.Instance.GetActivityData().ExchangeActivityData.CurrencyExchangeProps >= config.NeedActivityCurrency)
            {
                m_ExchangeButton.interactable = true;
                m_ExchangeButton.gameObject.GetComponent<Image>().sprite = m_ButtonSprite[0];
            }
            else
            {
                m_ExchangeButton.interactable = false;
                m_ExchangeButton.gameObject.GetComponent<Image>().sprite = m_ButtonSprite[1];
            }
        }
        else
        {//已兑完            
            // Fully exchanged: the button is disabled and shows the second sprite; the caption
            // changes only if the button has a child Text.
            Text _buyButtonText;
            _buyButtonText = m_ExchangeButton.gameObject.GetComponentInChildren<Text>();
            m_ExchangeButton.interactable = false;
            m_ExchangeButton.gameObject.GetComponent<Image>().sprite = m_ButtonSprite[1];
            if (_buyButtonText != null)
            {
                _buyButtonText.text = SystemTips.GetTipsContent("All_AlreadyConvertible");
            }
        }
    }

    /// <summary>
    /// Applies the icon sprite once per InitUI, after the atlas has finished loading.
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
    /// A null sprite is ignored, and an icon already showing a sprite with the same name is left
    /// alone.
    /// </summary>
    void SetIconSprite(Sprite sprite)
    {
        if (sprite != null)
        {
            if (m_NeedItemIcon.sprite == null || m_NeedItemIcon.sprite.name != sprite.name)
            {
                m_NeedItemIcon.sprite = sprite;
            }
        }
    }

    void Start()
    {
        m_ExchangeButton.onClick.AddListener(() =>
        {
            OnClickExchangeButton();
        });
    }

    //点击兑换物品OK按钮
    void OnClickOk()
    {
        // The claim request carries this row's id as targetId; the displayed counts change only
        // when InitUI runs again.
        Protocols.PlayerActivityClaimRewardReq claimReq = new Protocols.PlayerActivityClaimRewardReq();
        claimReq.targetId = m_Id;
        claimReq.activityId = m_ActivityId;
        ClientNet.SendMessage(claimReq);
    }
}
