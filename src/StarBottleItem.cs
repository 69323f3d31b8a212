/*
 * Fills one star-light bottle slot with its name, capacity, attraction and price, and sends a buy
 * request carrying the slot index. The price shows a currency icon only for the three currency
 * types SetMoneyIcon knows about, and the price text shifts right when that icon is shown. Buying
 * is enabled only while the activity is open.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class StarBottleItem : MonoBehaviour
{
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Text m_CapText;
    [SerializeField]
    private Text m_AttractText;
    [SerializeField]
    private Image m_PriceImg;
    [SerializeField]
    private Text m_PriceText;
    [SerializeField]
    private GameObject m_GuildIcon;
    [SerializeField]
    private Sprite[] m_IconSpriteArr;
    [SerializeField]
    private Sprite[] m_MoneyTypeArr;
    [SerializeField]
    private Button m_BuyButton;

    /// <summary>
    /// Slot index of this bottle: it picks the icon from m_IconSpriteArr and is sent as bottleIndex
    /// when buying.
    /// </summary>
    int m_BottomIndex;
    public void InitItem(int index, StarLightBottleInfo bottomInfo, ACTIVITY_STATUS_TYPE type)
    {
        m_NameText.text = bottomInfo.itemName;
        m_CapText.text = bottomInfo.capacity.ToString();
        m_AttractText.text = bottomInfo.gravitation.ToString();
        // A price of 0 shows the free tip instead of a number.
        m_PriceText.text = bottomInfo.price != 0 ? bottomInfo.price.ToString() : SystemTips.GetTipsContent("StarDance_BottlePriceFree");
        // The price text sits at x=9 when SetMoneyIcon shows an icon and at x=0 when it hides it.
        m_PriceText.GetComponent<RectTransform>().anchoredPosition3D =
                new Vector3(SetMoneyIcon((GameResourceTypes)bottomInfo.priceType) ? 9 : 0, 2, 0);
        m_BottomIndex = index;
        m_IconImg.sprite = m_IconSpriteArr[index];
        m_GuildIcon.SetActive(bottomInfo.isDanceGroup);//是否工会
        // The button and its ButtonScale effect are enabled only while the activity status is
        // OPENING.
        m_BuyButton.interactable = type == ACTIVITY_STATUS_TYPE.OPENING ? true : false;
        m_BuyButton.GetComponent<ButtonScale>().enabled = type == ACTIVITY_STATUS_TYPE.OPENING ? true : false;        
        SetViewVisible(true);
    }
    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void OnBuyBtnClick()
    {
        PlayerActivityStarDanceBuyBottleReq req = new PlayerActivityStarDanceBuyBottleReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.StarDance);
        req.bottleIndex = m_BottomIndex;
        ClientNet.SendMessage(req);
        // Starts the network wait for the buy-bottle response after sending; nothing in this class
        // handles that response.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_StarDance_BuyBottle_Rsp);
    }
    /// <summary>
    /// Maps the price type to a sprite name, finds the sprite with that name in m_MoneyTypeArr and
    /// sizes it; for example, DanceGroupExploit looks for "gongxun", gets 28x32 and returns true.
    /// Any other type, or no sprite with a matching name, hides the icon and returns false.
    /// </summary>
    private bool SetMoneyIcon(GameResourceTypes resType)
    {
        string resName = string.Empty;
        switch (resType)
        {
            case GameResourceTypes.CurrencyM:
                resName = "CurrencyM";
                break;
            case GameResourceTypes.Coupon:
                resName = "Coupon";
                break;
            case GameResourceTypes.DanceGroupExploit:
                resName = "gongxun";
                break;
        }
        if (!string.IsNullOrEmpty(resName))
        {
            for (int i = 0; i < m_MoneyTypeArr.Length; i++)
            {
                if (m_MoneyTypeArr[i].name.Equals(resName))
                {
                    m_PriceImg.sprite = m_MoneyTypeArr[i];
                    m_PriceImg.gameObject.SetActive(true);
                    switch (resType)
                    {
                        case GameResourceTypes.CurrencyM:
                            m_PriceImg.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 25f);
                            break;
                        case GameResourceTypes.Coupon:
                            m_PriceImg.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 25f);
                            break;
                        case GameResourceTypes.DanceGroupExploit:
                            m_PriceImg.GetComponent<RectTransform>().sizeDelta = new Vector2(28f, 32f);
                            break;
                    }                    
                    return true;
                }
            }
        }
        m_PriceImg.gameObject.SetActive(false);
        return false;
    }
}
