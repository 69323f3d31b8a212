/*
 * Renders one guild mall entry and reacts to its selection toggle. ShowMallElement fills the name,
 * prices, lock state and VIP mark, and hides the buy and take-off buttons; selecting the toggle
 * shows them again and tries equipment on through the owning mall view. Awake wires the buttons
 * once, and buying opens the pay box handed in by SetPayDGMallItemBox, so that box must be set
 * before a click.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class MyGuildMallItem : CommonItemBase
{
    [SerializeField]
    private Toggle m_MallItemSelect;
    [SerializeField]
    private Text m_ItemNameText;
	[SerializeField]
	private Text m_OrgPriceText;
	[SerializeField]
	private Text m_DiscountPriceText;
	[SerializeField]
    private Button m_BuyItemBtn;
    [SerializeField]
    private Button m_ItemTips;
    [SerializeField]
    private GameObject m_LockObj;
    [SerializeField]
    private Text m_NextUnlockLevel;
    [SerializeField]
    private Button m_TryOffButton;
    [SerializeField]
    private MyGuildMallView m_MyGuildMallView;
    [SerializeField]
    private GameObject m_VipLabel;

    public MallItem m_MallItemInfo;
    private PayDGMallItemBox m_PayDGMallItemBox;

    public void ShowMallElement(MallItem item)
    {
        m_MallItemInfo = item;
        m_ItemNameText.text = item.ItemInfo.Name;
        m_BuyItemBtn.gameObject.SetActive(false);
        m_TryOffButton.gameObject.SetActive(false);
		m_OrgPriceText.text = item.RequiredResourceLevel1.Key.ToString();
        // The discounted price is the level-one resource cost times DiscountRatio percent: 200 at
        // ratio 80 gives 160.
        float discountres = item.RequiredResourceLevel1.Key * item.DiscountRatio * 0.01f;
		m_DiscountPriceText.text = discountres.ToString();
        // Unlocked entries show the original price only when a discount applies (ratio under 100);
        // locked entries show the next unlock level and leave the original price's visibility as
        // it was.
        if (item.RequiredGroupLevel <= MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo().DanceGroupInfo.level)
        {
            m_LockObj.SetActive(false);
            m_OrgPriceText.gameObject.SetActive(item.DiscountRatio < 100);
        }
        else
        {
            m_LockObj.SetActive(true);
            m_NextUnlockLevel.text = "Group Lv." + MyDanceGroupData.s_MyDanceGroupData.GetNextUnlockLevel(MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo().DanceGroupInfo.level) + " unclocks";
        }

        base.InitItem(item.ItemInfo.Id, false, true);

        m_VipLabel.SetActive(item.ItemInfo.VIPLevelReq > 0);
    }

    public void SetPayDGMallItemBox(PayDGMallItemBox payBox)
    {
        m_PayDGMallItemBox = payBox;
    }

    public void OnClickDetailBtn()
    {
        ItemDetailViewModel viewModel = new ItemDetailViewModel();
        viewModel.ItemId = m_MallItemInfo.m_nId;
        viewModel.CanBuy = true;
        viewModel.ShowModel = false;  //显示模型
        CommonUI.Instance.ItemDetailView.ShowUI(null, viewModel,false);
    }

    #region MONOBEHAVIOUR METHODS

    private void Awake()
    {
        m_ItemTips.onClick.AddListener(ShowDetailView);

        // Opening the pay box for this entry also hides both action buttons.
        m_BuyItemBtn.onClick.AddListener(() =>
            {
                m_PayDGMallItemBox.gameObject.SetActive(true);
                m_PayDGMallItemBox.ShowPayDGMallItemBox(m_MallItemInfo);
                m_BuyItemBtn.gameObject.SetActive(false);
                m_TryOffButton.gameObject.SetActive(false);
            });

        m_TryOffButton.onClick.AddListener(() =>
            {
                // Takes the item off the preview only when it is equipment that is currently worn;
                // both buttons hide either way.
                if (m_MyGuildMallView.IsOnCloth(m_MallItemInfo.ItemInfo) && m_MallItemInfo.ItemInfo.IsEquip())
                {
                    m_MyGuildMallView.OnTryOffCloth(m_MallItemInfo.ItemInfo);
                }

                m_TryOffButton.gameObject.SetActive(false);
                m_BuyItemBtn.gameObject.SetActive(false);
            });

        m_MallItemSelect.onValueChanged.AddListener(OnSelectItem);
    }

    #endregion

    private void OnSelectItem(bool isOn)
    {
        if (isOn)
        {
            // Buy appears only for unlocked entries; equipment also gets the take-off button and
            // is tried on unless it is already worn.
            if (m_MallItemInfo.RequiredGroupLevel <= MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo().DanceGroupInfo.level)
            {
                m_BuyItemBtn.gameObject.SetActive(true);
            }

            if (m_MallItemInfo.ItemInfo.IsEquip())
            {
                m_TryOffButton.gameObject.SetActive(true);
                if (!m_MyGuildMallView.IsOnCloth(m_MallItemInfo.ItemInfo) && m_MallItemInfo.ItemInfo.IsEquip())
                {
                    m_MyGuildMallView.OnTryOnCloth(m_MallItemInfo.ItemInfo);
                }
            }
        }
        else
        {
            // Deselecting hides both buttons but leaves any tried-on item in place.
            m_TryOffButton.gameObject.SetActive(false);
            m_BuyItemBtn.gameObject.SetActive(false);
        }
    }
}
