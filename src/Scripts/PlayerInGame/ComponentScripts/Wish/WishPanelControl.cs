/*
 * Panel for making a wish on a shop good that allows wishing. RefreshData remembers the good,
 * starts loading its icon atlas, labels up to three options (durations for equipment, counts
 * otherwise), shows the panel and selects the first toggle. Update sets the icon once the atlas is
 * ready. Picking a toggle updates m_Index and shows that option's star cost. OnClickWish sends the
 * request and waits; a successful response for this good closes the panel.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class WishPanelControl : MonoBehaviour
{
    [SerializeField]
    private ToggleGroup m_SelectButtonGroup;

    [SerializeField]
    private Toggle[] m_ToggleBuyType;

    [SerializeField]
    private Text[] m_TxtBuyTypes;

    [SerializeField]
    private Image m_IconImg;

    [SerializeField]
    private Text m_TxtItemName;

    [SerializeField]
    private Text m_TxtStarNum;

    /// <summary>
    /// Null once the panel is closed; ResetPrice skips work while it is null.
    /// </summary>
    private Protocols.MomoGoods m_MomoGood = null;

    /// <summary>
    /// True only inside RefreshData, so toggles changed during setup are ignored by
    /// OnToggleBuyType.
    /// </summary>
    private bool m_IsRefreshData = false;

    //当前选择的第几个按钮
    private int m_Index;

    private AtlasLoader m_AtlasLoader = null; //道具图集加载

    private bool m_IconSet;

    private ItemStaticData m_ItemInfo;

    public void RefreshData(Protocols.MomoGoods momoGood)
    {
        // Goods that are null or not marked as wishable are ignored, and the panel keeps its
        // previous state.
        if (momoGood != null && momoGood.IsWish == true)
        {
            m_IsRefreshData = true;

            m_MomoGood = momoGood;
            m_Index = 0;

            ResetPrice();

            m_ItemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(momoGood.ItemId);

            // The previous good's atlas is released before the new one is loaded.
            if (m_AtlasLoader != null)
            {
                m_AtlasLoader.ReleaseAtlas();
                m_AtlasLoader = null;
            }
            m_AtlasLoader = AtlasLoader.LoadAtlas(m_ItemInfo.IconPath);
            // The icon stays hidden until Update sees the new atlas ready.
            m_IconSet = false;
            m_IconImg.gameObject.SetActive(false);

            m_TxtItemName.text = m_ItemInfo.Name;

            for (int i = 0; i < m_ToggleBuyType.Length; ++i)
            {
                m_ToggleBuyType[i].gameObject.SetActive(false);
            }

            int index = 0;
            // Reads exactly three entries of listTimerOrCountData; entries with value 0 are
            // skipped and get no toggle.
            for (int i = 0; i < 3; ++i)
            {
                int timer = m_MomoGood.listTimerOrCountData[i].timeOrCount;
                if (timer != 0)
                {
                    if (m_ItemInfo != null && m_ItemInfo.IsEquip())
                    {
                        // 永久
                        if (timer == -1)
                        {
                            m_TxtBuyTypes[i].text = SystemTips.GetTipsContent("All_Forever");
                        }
                        else if (timer / 86400 > 0)
                        {
                            m_TxtBuyTypes[i].text = Mathf.RoundToInt((timer * 1f / 86400f)) +
                                SystemTips.GetTipsContent("All_Day");
                        }
                        else if (timer / 3600 > 0)
                        {
                            m_TxtBuyTypes[i].text = Mathf.RoundToInt((timer * 1f / 3600f)) +
                                SystemTips.GetTipsContent("All_Hour");
                        }
                        else
                        {
                            // Under an hour is shown in minutes: 1800 s gives 30.
                            m_TxtBuyTypes[i].text = Mathf.RoundToInt((timer * 1f / 60f)) +
                                SystemTips.GetTipsContent("All_Minute");
                        }
                    }
                    else
                    {
                        // Non-equipment values are counts, not seconds.
                        m_TxtBuyTypes[i].text = timer.ToString() + SystemTips.GetTipsContent("All_One");
                    }
                    m_ToggleBuyType[index].gameObject.SetActive(true);
                    ++index;
                }
            }

            gameObject.SetActive(true);
            // Clears the group, then turns on the first toggle. m_Index is already 0 and
            // ResetPrice has run, so the guarded toggle handler has nothing to change.
            m_SelectButtonGroup.SetAllTogglesOff();
            m_ToggleBuyType[0].isOn = true;

            m_IsRefreshData = false;
        }
    }

    public void OnToggleBuyType(Toggle toggle)
    {
        // Only a toggle turned on outside setup changes the selection.
        if (m_IsRefreshData == false && toggle.isOn)
        {
            for (int i = 0; i < m_ToggleBuyType.Length; ++i)
            {
                if (toggle == m_ToggleBuyType[i])
                {
                    m_Index = i;
                    ResetPrice();
                }
            }
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);

        m_MomoGood = null;
    }

    public void OnClickWish()
    {
        PlayerAddWishReq req = new PlayerAddWishReq();
        req.goodsId = m_MomoGood.Id;
        // The request index is 1-based: the first option (m_Index 0) is sent as 1.
        req.index = m_Index + 1;

        ClientNet.SendMessage(req);
        // Waits for the add-wish response, which OnHandleAddWishRsp receives while the panel is
        // enabled.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ADD_WISH_RSP);
    }

    public void OnClickItemIcon()
    {
        ItemDetailViewModel detail = new ItemDetailViewModel();
        detail.ItemId = m_ItemInfo.Id;
        detail.CanBuy = false;
        detail.ShowModel = true;
        CommonUI.Instance.ItemDetailView.ShowUI(null, detail, true);
    }

    private void OnEnable()
    {
        EventManager.AddL2UEventListener<PlayerAddWishRsp>("L2U_PlayerAddWishRsp", OnHandleAddWishRsp);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener<PlayerAddWishRsp>("L2U_PlayerAddWishRsp", OnHandleAddWishRsp);

        // Disabling releases the atlas and hides the icon; the next RefreshData loads it again.
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
        m_IconSet = false;
        m_IconImg.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Polled each frame until the atlas is ready. m_IconSet is then set even if the sprite is
        // missing, which ends polling with the icon hidden.
        if (!m_IconSet)
        {
            if (m_AtlasLoader != null && m_AtlasLoader.AssetReady)
            {
                var sprite = m_AtlasLoader.GetSprite(m_ItemInfo.Icon);
                if (sprite != null)
                {
                    m_IconImg.sprite = sprite;
                    m_IconImg.gameObject.SetActive(true);
                }

                m_IconSet = true;
            }
        }
    }

    private void OnHandleAddWishRsp(PlayerAddWishRsp rsp)
    {
        // Closes only on success for the same item; the cart tips refresh is broadcast in every
        // case.
        if (rsp.errorCode == 0 &&
            m_MomoGood != null &&
            rsp.item.itemId == m_MomoGood.ItemId)
        {
            gameObject.SetActive(false);
        }

        Messenger.Broadcast("U2U_RefreshCartTips", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void ResetPrice()
    {
        if (m_MomoGood != null)
        {
            // m_Index indexes listTimerOrCountData directly; the cost shown is that entry's
            // wishStar.
            TimeOrCountData data = m_MomoGood.listTimerOrCountData[m_Index];

            m_TxtStarNum.text = data.wishStar.ToString();
        }
    }
}
