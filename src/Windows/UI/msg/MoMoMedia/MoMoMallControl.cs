/*
 * Runs a shop window that lists goods page by page, cycles through recommended outfits, and shows
 * a 3D model of the player dressed in the goods, rendered into a RawImage. ReadyToShow resets the
 * UI, attaches shared panels and starts CreateRole. CreateRole builds a male and a female
 * GamePlayer, loads animations, shows the model matching the main player's sex and only at its end
 * sets m_HasInited. Toggle clicks set the filter and detail types, and RefreshAll then sends
 * control to RefreshData (filter, couple, sort, paging) or to RefreshRecommendCollocation (show
 * one suit and dress the model in it). Row filling runs in coroutines kept in m_CurCoroutine, and
 * every new refresh stops the previous one; AlreadyHide tears down what ReadyToShow and CreateRole
 * set up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoMoMallControl : UIWindow
{
    /// <summary>
    /// Page size used by RefreshData to compute m_TotalPage and by RefreshView to slice
    /// m_MallGoodList; for example 20 goods give Mathf.CeilToInt(20/9) = 3 pages, and the last page
    /// shows 2.
    /// </summary>
    private const int ItemCountPerPage = 9;

    /// <summary>
    /// This corner and m_BottomRightShowModel are passed as world positions to CreateUIRoleCamera
    /// to frame the model.
    /// </summary>
    [SerializeField]
    private Transform m_TopLeftShowModel;

    [SerializeField]
    private Transform m_BottomRightShowModel;

    [SerializeField]
    private FittingZoom m_FittingZoom;

    [SerializeField]
    private RawImage m_ModelView;

    [SerializeField]
    private Image m_BuyAllButtonPoint;

    [SerializeField]
    private Image m_ShoppingCartPoint;

    [SerializeField]
    private Image m_WishListPoint;

    [SerializeField]
    private Image m_CoupleImage;

    [SerializeField]
    private Image m_SortImage;

    /// <summary>
    /// Indexed by the integer value of MomoMallGoodSortType in SetSortBtnImg, so it needs one
    /// sprite per sort value in enum order; a short array only logs an error and leaves the old
    /// sprite.
    /// </summary>
    [SerializeField]
    private Sprite[] m_SortSprites;

    [SerializeField]
    private PageScrollRect m_PageScrollRect;

    [SerializeField]
    private GameObject m_GoodGrid;

    [SerializeField]
    private GameObject m_RecommendScrollRect;

    [SerializeField]
    private GameObject m_RecommendGrid;

    [SerializeField]
    private GameObject m_GoodItemPreb;

    [SerializeField]
    private GameObject m_OtherBox;

    [SerializeField]
    private GameObject m_BtnWholeCoat;

    [SerializeField]
    private GameObject m_PreWishPanel;

    [SerializeField]
    private Button m_WishButton;

    [SerializeField]
    private GameObject m_ScreenShotPrefab;

    [SerializeField]
    private MallGoodsTogglesGroup m_RightToggleParent;

    [SerializeField]
    private MallGoodsTogglesGroup m_OtherToggleParent;

    [SerializeField]
    private Button m_GirlButton;

    [SerializeField]
    private Button m_BoyButton;

    [SerializeField]
    private Button m_CoupleButton;

    [SerializeField]
    private Button m_PreRecommendSuitButton;

    [SerializeField]
    private Button m_NextRecommendSuitButton;

    [SerializeField]
    private Button m_PrePageButton;

    [SerializeField]
    private Button m_NextPageButton;

    [SerializeField]
    private Button m_BuySuitButton;

    [SerializeField]
    private Text m_TxtDaiJinQuanNum;

    [SerializeField]
    private Text m_TxtMBNum;

    [SerializeField]
    private Text m_TxtGbNum;

    [SerializeField]
    private Text m_TxtPageNum;

    [SerializeField]
    private ToggleGroup m_TitleToggleGroup;

    /// <summary>
    /// Indexed by (int)filterType in ShowRightToggles, so the array order must follow the values of
    /// EMomoMallGoodFilterType.
    /// </summary>
    [SerializeField]
    private Toggle[] m_FilterToggles;

    [SerializeField]
    private ItemBagJewelryGroup m_JewelryGroup;

    [SerializeField]
    private GameObject m_NoneItemTip;

    [SerializeField]
    private RectTransform m_ClothToggle;

    [SerializeField]
    private RectTransform m_ShoppingCart;

    /// <summary>
    /// Pool of rows for the paged grid. RefreshView reuses them by slot index and only appends new
    /// ones, so the pool is as large as the biggest page shown so far; only DestroyAllItems empties
    /// it.
    /// </summary>
    private List<MallGoodElement> m_ItemList = new List<MallGoodElement>();

    /// <summary>
    /// Pool of rows for the recommended-suit grid, reused by index in RefreshRecommendView and
    /// destroyed in DestroyAllItems.
    /// </summary>
    private List<MallGoodElement> m_RecommendClothList = new List<MallGoodElement>();

    /// <summary>
    /// Goods ids put in the cart while the window is open. OnShowShoppingCart(false) adds them back
    /// into ShoppingCartData, U2U_DeleteGoods removes them, and AlreadyHide clears the list.
    /// </summary>
    private List<int> m_ShoppingCartAllIdList = new List<int>();

    private CaptureScreenShotElem m_CaptureScreenShotToShareElem;

    private WishPanelControl m_WishPanelControl;

    /// <summary>
    /// Maps a filter type to a two-entry list holding the first and last detail type of an
    /// inclusive range shown under "Other". Start fills it for Accessories only; IsExistOther,
    /// ShowOtherToggles and RefreshData all read it.
    /// </summary>
    private Dictionary<EMomoMallGoodFilterType, List<EMomoMallDetailToggleType>> m_ExistOtherTypes = new Dictionary<EMomoMallGoodFilterType, List<EMomoMallDetailToggleType>>();

    /// <summary>
    /// Goods for the current filter after the Other, couple and sort steps of RefreshData;
    /// RefreshView pages through this list.
    /// </summary>
    private List<Protocols.MomoGoods> m_MallGoodList = new List<Protocols.MomoGoods>();

    /// <summary>
    /// Created once by CreateUICamera at the RawImage's size and shared by both players' cameras.
    /// AlreadyHide calls Release, which frees the GPU memory but keeps the field non-null, so later
    /// CreateUICamera calls reuse the same object.
    /// </summary>
    private RenderTexture m_RenderTexture;

    /// <summary>
    /// Both models are created by CreateRole and destroyed in AlreadyHide; only the one for
    /// m_CurShowSex is on the UI layer with a camera.
    /// </summary>
    private GamePlayer m_BoyPlayer;

    private GamePlayer m_GirlPlayer;

    private EMomoMallGoodFilterType m_CurMallGoodFilterType = EMomoMallGoodFilterType.Clothes;

    private EMomoMallDetailToggleType m_CurMallGoodDetailType = EMomoMallDetailToggleType.None;

    /// <summary>
    /// Both the page and the suit index are 1-based; m_RecommendSuitIdList is read at
    /// m_CurrentSuitIndex - 1.
    /// </summary>
    private int m_CurrentPage = 1;

    private int m_TotalPage = 1;

    private int m_CurrentSuitIndex = 1;

    private int m_TotalSuitCount = 1;

    /// <summary>
    /// -1 means no good is selected; the value is passed to every MallGoodElement.InitItem so rows
    /// can show the highlight.
    /// </summary>
    private int m_CurSelectGoodId = -1;

    private int m_CurSelectClothGroupId = 1;

    private Protocols.ESex m_CurShowSex;

    /// <summary>
    /// The refresh coroutine that is filling rows now. Each refresh path stops it before starting
    /// another, so two coroutines never write to the same pool.
    /// </summary>
    private Coroutine m_CurCoroutine;

    private List<int> m_RecommendSuitIdList;

    private MomoMallGoodSortType m_CurMallGoodSortType;

    /// <summary>
    /// When true, RefreshData narrows goods with GetGoodsByCouple. SetCoupleButtonState sets it
    /// back to false, so any filter or detail change turns the couple filter off.
    /// </summary>
    private bool m_IsCouple;

    /// <summary>
    /// Records whether the Other box was showing when a detail toggle was clicked; together with
    /// detail type All it makes RefreshData keep only goods inside the Other range.
    /// </summary>
    private bool m_IsOther;

    private bool m_IsShowRecommendCollocation;

    /// <summary>
    /// Set only at the end of CreateRole and cleared on hide or close. Until it is set,
    /// OnClickGirlButton and OnClickBoyButton skip RefreshAll and the stand animation, so the first
    /// call from CreateRole does not refresh.
    /// </summary>
    private bool m_HasInited;

    public GamePlayer CurPlayer
    {
        get
        {
            // Any sex other than Male maps to the girl model, the same rule GetCurPlayer uses.
            return (m_CurShowSex != Protocols.ESex.Male) ? m_GirlPlayer : m_BoyPlayer;
        }
    }

    public EMomoMallGoodFilterType CurMallGoodFilterType
    {
        get
        {
            return m_CurMallGoodFilterType;
        }
        // Setting a filter also resets the detail type: Recommend picks RecommendCollocation and
        // the suit grid, and every other filter picks All and the paged grid. The right toggles
        // are then rebuilt. The setter does not call RefreshAll itself.
        private set
        {
            m_CurMallGoodFilterType = value;
            switch (m_CurMallGoodFilterType)
            {
                case EMomoMallGoodFilterType.Recommend:
                    m_CurMallGoodDetailType = EMomoMallDetailToggleType.RecommendCollocation;
                    m_IsShowRecommendCollocation = true;
                    break;
                default:
                    m_CurMallGoodDetailType = EMomoMallDetailToggleType.All;
                    m_IsShowRecommendCollocation = false;
                    break;
            }
            ShowRightToggles(m_CurMallGoodFilterType, m_CurMallGoodDetailType);
            m_NoneItemTip.SetActive(false);
        }
    }

    private Protocols.ESex CurShowSex
    {
        get
        {
            return m_CurShowSex;
        }
        set
        {
            m_CurShowSex = value;
        }
    }

    private bool IsShowRecommendCollocation
    {
        get
        {
            return m_IsShowRecommendCollocation;
        }
        // Unlike writing the field, this setter calls RefreshAll, so assigning it swaps the
        // visible grid and reloads its content.
        set
        {
            m_IsShowRecommendCollocation = value;
            RefreshAll();
        }
    }

    private int CurrentSuitIndex
    {
        get
        {
            return m_CurrentSuitIndex;
        }
        // The index wraps in both directions: with 3 suits, going back from 1 gives 3, and going
        // forward from 3 gives 1. It depends on m_TotalSuitCount already holding the current
        // count.
        set
        {
            m_CurrentSuitIndex = value;
            if (m_CurrentSuitIndex > m_TotalSuitCount)
            {
                m_CurrentSuitIndex = 1;
            }
            if (m_CurrentSuitIndex < 1)
            {
                m_CurrentSuitIndex = m_TotalSuitCount;
            }
        }
    }

    private int CurrentPage
    {
        get
        {
            return m_CurrentPage;
        }
        // Values outside 1..m_TotalPage are ignored without notice, so the page and button states
        // stay as they were. RefreshData therefore updates m_TotalPage before assigning 1. With
        // one page, both buttons end up disabled.
        set
        {
            if (value <= 0 || value > m_TotalPage)
            {
                return;
            }
            m_CurrentPage = value;
            if (m_CurrentPage <= 1)
            {
                m_PrePageButton.interactable = false;
            }
            else
            {
                m_PrePageButton.interactable = true;
            }
            if (m_CurrentPage >= m_TotalPage)
            {
                m_NextPageButton.interactable = false;
            }
            else
            {
                m_NextPageButton.interactable = true;
            }
        }
    }

    protected override void ReadyToShow(object uiData)
    {
        // When uiData is present it must be a List<int> holding at least the filter type and then
        // the detail type; the cast or the index throws otherwise. The fields are written
        // directly, so the detail type survives until ShowTag in CreateRole builds the toggles.
        if (uiData != null)
        {
            List<int> list = (List<int>)uiData;
            m_CurMallGoodFilterType = (EMomoMallGoodFilterType)list[0];
            m_CurMallGoodDetailType = (EMomoMallDetailToggleType)list[1];
        }
        m_TitleToggleGroup.SetAllTogglesOff();
        m_TitleToggleGroup.gameObject.SetActive(false);
        m_BuyAllButtonPoint.gameObject.SetActive(false);
        m_ShoppingCartPoint.gameObject.SetActive(false);
        m_WishListPoint.gameObject.SetActive(false);
        m_WishButton.gameObject.SetActive(ServerSetting.SwitchSetting.wishSetting);
        // Loading stays visible until CreateRole finishes and hides it.
        LoadingControl.ShowLoading();
        ChangeUIState(EUIState.Loading);
        m_CurSelectGoodId = -1;
        // These shared panels are attached to this canvas here and are detached or freed in
        // AlreadyHide.
        CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform);
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);
        RefreshOwnMoney();
        ReFreshWishPoint();
        // The share element is created only once per window object and reused on later shows; zero
        // offsets stretch it over its parent.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = Object.Instantiate(m_ScreenShotPrefab).GetComponent<CaptureScreenShotElem>();
            RectTransform component = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            component.transform.SetParent(base.transform);
            component.localScale = Vector3.one;
            component.anchoredPosition3D = Vector3.zero;
            component.offsetMin = Vector2.zero;
            component.offsetMax = Vector2.zero;
        }
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(Protocols.EPlayerShareType.Mall);
        // The wish panel is also created once and kept hidden; OnShowWishOption relies on it
        // existing.
        if (m_WishPanelControl == null)
        {
            m_WishPanelControl = Object.Instantiate(m_PreWishPanel).GetComponent<WishPanelControl>();
            m_WishPanelControl.gameObject.SetActive(false);
            RectTransform wishPanelRect = m_WishPanelControl.GetComponent<RectTransform>();
            wishPanelRect.SetParent(base.transform);
            wishPanelRect.offsetMin = new Vector2(0f, 0f);
            wishPanelRect.offsetMax = new Vector2(1f, 1f);
            wishPanelRect.anchoredPosition3D = Vector3.zero;
            wishPanelRect.localScale = Vector3.one;
        }
        // When own wish data is not loaded yet, it is requested here. The L2U_PlayerGetWishRsp
        // listener added in OnDoEnable then refreshes the wish dot.
        if (!WishLogic.wishLogic.HasInitOwnWishData)
        {
            NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_PLAYER_GET_WISH_RSP);
            WishLogic.wishLogic.RequestOwnWishData(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        }
        m_NoneItemTip.SetActive(false);
        m_JewelryGroup.OnJewelryItemClickAction = OnClickJewelryBtn;
        CurShowSex = GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex;
        m_TitleToggleGroup.gameObject.SetActive(true);
        // CreateRole is started by name because StopCoroutine("CreateRole") in AlreadyHide can
        // only stop coroutines that were started with a string.
        StartCoroutine("CreateRole");
        GuideData.Instance.Trigger(EGuideStep.Mall_ShowMoney);
        EventManager.BroadcastU2UEvent("U2U_UIWindowChanged", WndID, true);
    }

    protected override void OnDoEnable()
    {
        // Each of these guide steps redraws the guide overlay through ShowGuide while the window
        // is enabled.
        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ShowMoney, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ClickClothToggle, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ClickHairToggle, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ClickGoodItem, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ClickBuyBtn, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.Mall_ClickShoppingCartBtn, ShowGuide);
        EventManager.AddL2UEventListener<Protocols.PlayerBuyMerchandiseRsp>("L2U_PlayerBuyMerchandiseRsp", OnHandleMallBuyMerchandiseRSP);
        EventManager.AddU2UEventListener("U2U_RefreshCartTips", RefreshCartTips);
        EventManager.AddL2UEventListener<Dictionary<int, Protocols.Error.ErrorID>, Dictionary<int, int>>("L2U_Mall_EquipMultiRsp", OnHandleEquipedItem);
        EventManager.AddL2UEventListener("L2U_RefreshOwnMoney", RefreshOwnMoney);
        EventManager.AddL2UEventListener<Protocols.PlayerAddWishRsp>("L2U_PlayerAddWishRsp", OnHandleAddWishRsp);
        EventManager.AddL2UEventListener<Protocols.Protocol>("L2U_Wish_PlayerRemoveWishRsp", HandleRemoveWishRsp);
        EventManager.AddU2UEventListener<int>("U2U_DeleteGoods", HandleDeleteCartGoods);
        EventManager.AddL2UEventListener<Protocols.Protocol>("L2U_Wish_PlayerGetWishItemRsp", HandleGetWishItemRsp);
        EventManager.AddL2UEventListener("L2U_PlayerGetWishRsp", ReFreshWishPoint);
    }

    protected override void OnDoDisable()
    {
        // Each removal must match an add in OnDoEnable by event name and handler type; a mismatch
        // leaves a handler running after the window is disabled.
        EventManager.RemoveL2UEventListener<Protocols.PlayerBuyMerchandiseRsp>("L2U_PlayerBuyMerchandiseRsp", OnHandleMallBuyMerchandiseRSP);
        EventManager.RemoveU2UEventListener("U2U_RefreshCartTips", RefreshCartTips);
        EventManager.RemoveL2UEventListener<Dictionary<int, Protocols.Error.ErrorID>, Dictionary<int, int>>("L2U_Mall_EquipMultiRsp", OnHandleEquipedItem);
        EventManager.RemoveL2UEventListener("L2U_RefreshOwnMoney", RefreshOwnMoney);
        EventManager.RemoveL2UEventListener<Protocols.PlayerAddWishRsp>("L2U_PlayerAddWishRsp", OnHandleAddWishRsp);
        EventManager.RemoveL2UEventListener<Protocols.Protocol>("L2U_Wish_PlayerRemoveWishRsp", HandleRemoveWishRsp);
        EventManager.RemoveU2UEventListener<int>("U2U_DeleteGoods", HandleDeleteCartGoods);
        EventManager.RemoveL2UEventListener<Protocols.Protocol>("L2U_Wish_PlayerGetWishItemRsp", HandleGetWishItemRsp);
        EventManager.RemoveL2UEventListener("L2U_PlayerGetWishRsp", ReFreshWishPoint);
    }

    protected override void AlreadyHide()
    {
        CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.ChangeRemarkName.Free();
        // CreateRole is stopped before the players are destroyed so that it cannot touch them
        // afterwards. CancelInvoke ends the repeating stand animation, and m_HasInited is reset so
        // the next show goes through CreateRole again.
        StopCoroutine("CreateRole");
        GamePlayer.DestoryGamePlayer(m_BoyPlayer);
        GamePlayer.DestoryGamePlayer(m_GirlPlayer);
        m_ModelView.texture = null;
        DestroyAllItems();
        CancelInvoke();
        AnimationLoader.ReleaseMoMoMallAni();
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }
        m_HasInited = false;
        m_ShoppingCartAllIdList.Clear();
        HideGuide();
        EventManager.BroadcastU2UEvent("U2U_UIWindowChanged", WndID, false);
    }

    public void ShowTag(EMomoMallGoodFilterType filterType, EMomoMallDetailToggleType detailType)
    {
        // The fields are set directly rather than through CurMallGoodFilterType, so the given
        // detail type is kept instead of being reset to All or RecommendCollocation.
        m_CurMallGoodFilterType = filterType;
        m_CurMallGoodDetailType = detailType;
        ShowRightToggles(m_CurMallGoodFilterType, m_CurMallGoodDetailType);
    }

    public void OnShowWishOption(Protocols.MomoGoods good)
    {
        m_WishPanelControl.RefreshData(good);
    }

    public void RefreshOwnMoney()
    {
        m_TxtMBNum.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString();
        m_TxtDaiJinQuanNum.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon.ToString();
        m_TxtGbNum.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG.ToString();
    }

    public void PutGoodShoppingCart(int goodId)
    {
        // An id not found in the mall is ignored. A not-for-sale good shows an OK box and returns
        // before the guide step. A good already in the cart only shows a bubble tip, but the guide
        // still advances.
        Protocols.MomoGoods momoGoodByGoodId = MomoMallData.Instance.GetMomoGoodByGoodId(goodId);
        if (momoGoodByGoodId != null)
        {
            if (momoGoodByGoodId.IsNoSell)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_CannotAddtoShoppingCart"), string.Empty));
                return;
            }
            if (ShoppingCartData.Instance.GetCartGoodByGoodId(goodId) != null)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Mall_DuplicateAddToShoppingCart"));
            }
            else
            {
                ShoppingCartData.Instance.AddCartGood(goodId);
                // The session list stays free of repeats here, so replaying it into the cart adds
                // each id once.
                if (!m_ShoppingCartAllIdList.Contains(goodId))
                {
                    m_ShoppingCartAllIdList.Add(goodId);
                }
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Mall_SuccessAddtoShoppingCart"));
                RefreshCartTips();
            }
            GuideData.Instance.Trigger(EGuideStep.Mall_ClickShoppingCartBtn);
        }
    }

    public bool IsOnCloth(StaticData.ItemStaticData clothRes)
    {
        bool result = false;
        // The check runs against the model on show, which may be the opposite sex to the main
        // player.
        result = GetCurPlayer().RoleFitting.IsOnCloth(clothRes);
        return result;
    }

    public void RefreshCartTips()
    {
        // The cart dot shows whenever the cart has goods. The buy-all dot is computed only when
        // the model on show has the main player's sex; otherwise it is hidden.
        List<CartGood> cartGoodList = ShoppingCartData.Instance.GetCartGoodList();
        int needBuyCount = 0;
        int count = cartGoodList.Count;
        if (m_CurShowSex == GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex)
        {
            for (int i = 0; i < cartGoodList.Count; i++)
            {
                StaticData.ItemStaticData itemStaticData = cartGoodList[i].itemStaticData;
                // Only equipment worn on the model counts. Among those, a good counts as still to
                // buy when the bag lacks it or holds it with m_nLeftLiveTime above 0; for example,
                // a cart of three where one worn item is not owned turns the dot on.
                if (!itemStaticData.IsEquip() || !IsOnCloth(itemStaticData))
                {
                    continue;
                }
                BasicItem item = ItemBagLogic.Instance.GetItem((StaticData.EItemType)itemStaticData.Type, itemStaticData.Id);
                if (item == null || (item != null && item.m_nLeftLiveTime > 0))
                {
                    needBuyCount++;
                }
            }
            m_BuyAllButtonPoint.gameObject.SetActive(needBuyCount > 0);
        }
        else
        {
            m_BuyAllButtonPoint.gameObject.SetActive(false);
        }
        m_ShoppingCartPoint.gameObject.SetActive(count > 0);
    }

    public void ReFreshWishPoint()
    {
        // The dot shows as soon as one wish item has wishStar equal to needWishStar; a null or
        // empty list hides it.
        List<Protocols.WishItem> wishItems = WishLogic.wishLogic.OwnWishData.WishItems;
        if (wishItems != null && wishItems.Count > 0)
        {
            for (int i = 0; i < wishItems.Count; i++)
            {
                if (wishItems[i].wishStar == wishItems[i].needWishStar)
                {
                    m_WishListPoint.gameObject.SetActive(true);
                    return;
                }
            }
            m_WishListPoint.gameObject.SetActive(false);
        }
        else
        {
            m_WishListPoint.gameObject.SetActive(false);
        }
    }

    public void OnTryOnCloth(StaticData.ItemStaticData itemStaticData)
    {
        // Picks a try-on animation by body slot. Each listed case cancels the current stand loop
        // first, because the PlayTryOnAnimation methods start a new one. Unlisted types play no
        // animation and keep the current loop, but every type is still put on by TryOnCloth.
        switch ((StaticData.EItemType)itemStaticData.Type)
        {
            case StaticData.EItemType.Cloth_Hair:
            case StaticData.EItemType.Cloth_Head:
            case StaticData.EItemType.Accessory_Hat:
            case StaticData.EItemType.Accessory_Face:
                CancelInvoke();
                PlayTryOnAnimation1();
                break;
            case StaticData.EItemType.Cloth_Coat:
            case StaticData.EItemType.Cloth_Suit:
            case StaticData.EItemType.Accessory_LeftCane:
            case StaticData.EItemType.Accessory_RightCane:
            case StaticData.EItemType.Accessory_Wrist:
            case StaticData.EItemType.Cloth_Hand:
            case StaticData.EItemType.Accessory_Arm:
                CancelInvoke();
                PlayTryOnAnimation2();
                break;
            case StaticData.EItemType.Cloth_Pant:
            case StaticData.EItemType.Cloth_Shoes:
            case StaticData.EItemType.Surface_Shirt:
            case StaticData.EItemType.Surface_Sock:
            case StaticData.EItemType.Accessory_Hip:
            case StaticData.EItemType.Accessory_Leg:
                CancelInvoke();
                PlayTryOnAnimation4();
                break;
            case StaticData.EItemType.Accessory_Wing:
            case StaticData.EItemType.Accessory_Shoulder:
            case StaticData.EItemType.Pet:
                CancelInvoke();
                PlayTryOnAnimation3();
                break;
        }
        StartCoroutine(TryOnCloth(itemStaticData));
    }

    public void OnTryOffCloth(StaticData.ItemStaticData itemStaticData)
    {
        StartCoroutine(TryOffCloth(itemStaticData));
    }

    public void OnClickJewelryBtn(StaticData.ItemStaticData itemData)
    {
        // Clicking a worn jewelry slot takes that piece off the model on show; cart tips are
        // refreshed only when that model has the main player's sex.
        StartCoroutine(TryOffCloth(itemData));
        if (GetCurPlayer().PlayerAttr.AttrData.Sex == GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex)
        {
            RefreshCartTips();
        }
    }

    public void OnClickOtherBoxClose()
    {
        m_OtherBox.SetActive(false);
    }

    public void OnClickPreSuitButton()
    {
        // The wrapping setter keeps the index in range, and RefreshAll shows the suit only while
        // the recommend grid is active.
        CurrentSuitIndex--;
        RefreshAll();
    }

    public void OnClickNextSuitButton()
    {
        CurrentSuitIndex++;
        RefreshAll();
    }

    public void OnClickRechargeBtn()
    {
        // On the NORTHAMERICA platform payment goes through a platform message; every other
        // platform opens the recharge window.
        if (PCommonLogic.PlatformID == Protocols.EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge, null);
        }
    }

    public void OnClickPrePageButton()
    {
        // The page setter updates the arrow buttons; the running fill is then replaced so the grid
        // shows the new slice. PageScrollRect swipes also call these two methods, as set up in
        // Start.
        if (CurrentPage > 1)
        {
            CurrentPage--;
            if (m_CurCoroutine != null)
            {
                StopCoroutine(m_CurCoroutine);
            }
            m_CurCoroutine = StartCoroutine(RefreshView());
        }
    }

    public void OnClickNextPageButton()
    {
        if (CurrentPage < m_TotalPage)
        {
            CurrentPage++;
            if (m_CurCoroutine != null)
            {
                StopCoroutine(m_CurCoroutine);
            }
            m_CurCoroutine = StartCoroutine(RefreshView());
        }
    }

    public void UpdateGoodsHightLightState(int goodId)
    {
        m_CurSelectGoodId = goodId;
        // The highlight goes to whichever pool is visible, and this advances the guide to its
        // buy-button step.
        List<MallGoodElement> list = (!m_IsShowRecommendCollocation) ? m_ItemList : m_RecommendClothList;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].ChangeHightLightState(m_CurSelectGoodId);
        }
        GuideData.Instance.Trigger(EGuideStep.Mall_ClickBuyBtn);
    }

    public void OnShowShoppingCart(bool onlySuit)
    {
        // With onlySuit, every worn item on the main-sex model that the mall sells is added to the
        // cart, except owned items whose m_nLeftLiveTime is negative. Without it, the ids put in
        // the cart this session are added again.
        if (onlySuit)
        {
            GamePlayer mainPlayer = GetMainPlayer();
            StaticData.ItemStaticData[] fittingCloths = mainPlayer.RoleFitting.FittingCloths;
            for (int i = 0; i < fittingCloths.Length; i++)
            {
                if (fittingCloths[i] == null)
                {
                    continue;
                }
                Protocols.MomoGoods momoGoodByItemId = MomoMallData.Instance.GetMomoGoodByItemId(fittingCloths[i].Id);
                if (momoGoodByItemId != null)
                {
                    BasicItem item = ItemBagLogic.Instance.GetItem((StaticData.EItemType)fittingCloths[i].Type, fittingCloths[i].Id);
                    if (item != null && item.m_nLeftLiveTime < 0)
                    {
                        continue;
                    }
                    ShoppingCartData.Instance.AddCartGood(momoGoodByItemId.Id);
                    m_ShoppingCartAllIdList.Add(momoGoodByItemId.Id);
                }
            }
            RefreshCartTips();
        }
        else
        {
            for (int j = 0; j < m_ShoppingCartAllIdList.Count; j++)
            {
                ShoppingCartData.Instance.AddCartGood(m_ShoppingCartAllIdList[j]);
            }
        }
        // Each cart good is flagged as equipped when the model on show is wearing it, before the
        // cart window opens.
        List<CartGood> cartGoodList = ShoppingCartData.Instance.GetCartGoodList();
        for (int k = 0; k < cartGoodList.Count; k++)
        {
            cartGoodList[k].IsEquiped = (IsOnCloth(cartGoodList[k].itemStaticData) ? true : false);
        }
        UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.MallCart);
    }

    public void OnShowWishPanel()
    {
        CommonUI.Instance.WishView.ShowView(WishLogic.wishLogic.OwnWishData, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
    }

    public void OnReturnSaveEquiped()
    {
        GamePlayer curPlayer = GetCurPlayer();
        if (curPlayer != null)
        {
            // For the main player's sex the model goes back to the saved clothes. For the other
            // sex every slot below Dress_End is emptied and the sex's default clothes are put on.
            // The physics rebuild runs on GameMain.maingame so it does not depend on this window
            // staying enabled.
            if (curPlayer.PlayerAttr.AttrData.Sex == GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex)
            {
                curPlayer.RoleFitting.InitClothInfo();
            }
            else
            {
                for (StaticData.EItemType eItemType = StaticData.EItemType.None; eItemType < StaticData.EItemType.Dress_End; eItemType++)
                {
                    curPlayer.RoleFitting.ChangeCloth(eItemType, null);
                }
                Dictionary<StaticData.EItemType, int> allDefaultClothEquips = ItemBagLogic.Instance.GetAllDefaultClothEquips(curPlayer.PlayerAttr.AttrData.Sex);
                foreach (KeyValuePair<StaticData.EItemType, int> item in allDefaultClothEquips)
                {
                    StaticData.ItemStaticData staticDataById = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(item.Value);
                    curPlayer.RoleFitting.ChangeCloth(item.Key, staticDataById);
                }
            }
            RefreshCartTips();
            ResetAllJewelryBtn(curPlayer);
            GameMain.maingame.StartCoroutine(curPlayer.CreatePlayerPhysic(EGameLayer.Player_UI));
        }
    }

    public void OnClickToggleItem(Toggle toggle)
    {
        // Toggle groups also report the toggle that turns off; only the one turning on is handled.
        if (!toggle.isOn)
        {
            return;
        }
        MallGoodsToggleItem toggleItem = toggle.GetComponent<MallGoodsToggleItem>();
        string toggleType = toggleItem.ToggleType;
        // The toggle's name is first matched against the filter enum, then the detail enum, so a
        // name defined in both counts as a filter. A filter change goes through the
        // CurMallGoodFilterType setter.
        if (System.Enum.IsDefined(typeof(EMomoMallGoodFilterType), toggleType))
        {
            CurMallGoodFilterType = (EMomoMallGoodFilterType)System.Enum.Parse(typeof(EMomoMallGoodFilterType), toggleType);
            if (m_CurMallGoodFilterType == EMomoMallGoodFilterType.Clothes)
            {
                GuideData.Instance.Trigger(EGuideStep.Mall_ClickHairToggle);
            }
        }
        else if (System.Enum.IsDefined(typeof(EMomoMallDetailToggleType), toggleType))
        {
            // This is read before the detail is handled, so that RefreshData can tell an All
            // picked inside the Other box from the main All.
            m_IsOther = m_OtherBox.activeInHierarchy;
            m_CurMallGoodDetailType = (EMomoMallDetailToggleType)System.Enum.Parse(typeof(EMomoMallDetailToggleType), toggleType);
            // Other only opens the sub box with All selected and does not refresh.
            // RecommendCollocation disables the couple button and shows the suit grid; every other
            // detail enables it and reloads the paged list. Both paths clear m_IsCouple.
            if (m_CurMallGoodDetailType == EMomoMallDetailToggleType.Other)
            {
                ShowOtherToggles(m_CurMallGoodFilterType, EMomoMallDetailToggleType.All);
            }
            else
            {
                switch (m_CurMallGoodDetailType)
                {
                    case EMomoMallDetailToggleType.RecommendCollocation:
                        SetCoupleButtonState(false);
                        IsShowRecommendCollocation = true;
                        break;
                    default:
                        SetCoupleButtonState(true);
                        IsShowRecommendCollocation = false;
                        break;
                }
            }
            if (m_CurMallGoodDetailType == EMomoMallDetailToggleType.ClothHair)
            {
                GuideData.Instance.Trigger(EGuideStep.Mall_ClickGoodItem);
            }
        }
    }

    public void OnClickCoupleButton()
    {
        // Flips the couple filter, shows its check image and reloads the visible grid.
        m_IsCouple = !m_IsCouple;
        m_CoupleImage.gameObject.SetActive(m_IsCouple);
        RefreshAll();
    }

    public void OnClickItemBagButton()
    {
        // In the world scene the camera is reset at once before the item bag opens, with the mall
        // passed as the window to return to.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WORLD)
        {
            WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
            if (worldScene != null)
            {
                worldScene.ResetCameraInstant();
            }
        }
        UIManager.ShowUISync(EWndID.UI_ItemBag, null, EWndID.UI_MomoMall);
    }

    public void OnChangeGoodsSort()
    {
        // The sort cycles Default, then PriceUp, then PriceDown, then back to Default, and the
        // list reloads after each click.
        switch (m_CurMallGoodSortType)
        {
            case MomoMallGoodSortType.Default:
                m_CurMallGoodSortType = MomoMallGoodSortType.PriceUp;
                break;
            case MomoMallGoodSortType.PriceUp:
                m_CurMallGoodSortType = MomoMallGoodSortType.PriceDown;
                break;
            case MomoMallGoodSortType.PriceDown:
                m_CurMallGoodSortType = MomoMallGoodSortType.Default;
                break;
        }
        SetSortBtnImg();
        RefreshAll();
    }

    public void OnClickGirlButton()
    {
        // The buy-suit button shows only when the model's sex matches the main player. The
        // recommended suits are reloaded for the new sex, which sets the suit index back to 1.
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy())
        {
            m_BuySuitButton.gameObject.SetActive(false);
        }
        else
        {
            m_BuySuitButton.gameObject.SetActive(true);
        }
        m_BoyButton.gameObject.SetActive(true);
        m_GirlButton.gameObject.SetActive(false);
        CurShowSex = Protocols.ESex.Female;
        SetRecommendSuitData(CurShowSex);
        ResetAllJewelryBtn(m_GirlPlayer);
        // The girl is moved to the UI layer and given the camera. The -1000 position below
        // overrides the MallPos set in CreateUICamera, while the boy is placed at +1000, so the
        // two models stay far apart.
        m_GirlPlayer.SetGamePlayerLayer(EGameLayer.Player_UI);
        CreateUICamera(m_GirlPlayer);
        m_GirlPlayer.transform.position = -1000f * Vector3.one;
        m_FittingZoom.TargetPlayer = m_GirlPlayer;
        if (m_HasInited)
        {
            RefreshAll();
            CancelInvoke();
            InvokeRepeating("PlayStandAnimation", 0f, 20f);
        }
        if (!m_GirlPlayer.BodyCreated)
        {
            LoadingControl.ShowLoading();
            StartCoroutine(BuildPlayer(m_GirlPlayer));
        }
        // The boy loses his camera and goes back to the Player layer, so only the girl is drawn
        // into the RawImage. OnClickBoyButton does the same with the roles swapped.
        m_BoyPlayer.RoleAni.Stop();
        m_BoyPlayer.DestroyUIRoleCamera();
        m_BoyPlayer.SetGamePlayerLayer(EGameLayer.Player);
    }

    public void OnClickBoyButton()
    {
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy())
        {
            m_BuySuitButton.gameObject.SetActive(true);
        }
        else
        {
            m_BuySuitButton.gameObject.SetActive(false);
        }
        m_BoyButton.gameObject.SetActive(false);
        m_GirlButton.gameObject.SetActive(true);
        CurShowSex = Protocols.ESex.Male;
        SetRecommendSuitData(CurShowSex);
        ResetAllJewelryBtn(m_BoyPlayer);
        m_BoyPlayer.SetGamePlayerLayer(EGameLayer.Player_UI);
        CreateUICamera(m_BoyPlayer);
        m_BoyPlayer.transform.position = 1000f * Vector3.one;
        m_FittingZoom.TargetPlayer = m_BoyPlayer;
        if (m_HasInited)
        {
            RefreshAll();
            CancelInvoke();
            InvokeRepeating("PlayStandAnimation", 0f, 20f);
        }
        if (!m_BoyPlayer.BodyCreated)
        {
            LoadingControl.ShowLoading();
            StartCoroutine(BuildPlayer(m_BoyPlayer));
        }
        m_GirlPlayer.RoleAni.Stop();
        m_GirlPlayer.DestroyUIRoleCamera();
        m_GirlPlayer.SetGamePlayerLayer(EGameLayer.Player);
    }

    public void OnCloseMall()
    {
        List<CartGood> cartGoodList = ShoppingCartData.Instance.GetCartGoodList();
        // A cart that is not empty asks first: one answer records the cart and closes, the other
        // keeps the mall open.
        if (cartGoodList.Count > 0)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_CloseShoppigCartTips"), string.Empty), SystemTips.GetTipsContent("Mall_AddtoFavorites"), RecordAndCloseMall, SystemTips.GetTipsContent("Mall_ContinueShopping"), null);
        }
        else
        {
            CloseMall();
        }
    }

    public void TryOnClothGroup(List<Protocols.MomoGoods> list)
    {
        // Every slot below Dress_End is emptied and the default clothes for the model's sex are
        // put on, then each good in the suit is tried on. Ids with no static data are skipped.
        GamePlayer curPlayer = GetCurPlayer();
        if (curPlayer != null)
        {
            for (StaticData.EItemType eItemType = StaticData.EItemType.None; eItemType < StaticData.EItemType.Dress_End; eItemType++)
            {
                curPlayer.RoleFitting.ChangeCloth(eItemType, null);
            }
            Dictionary<StaticData.EItemType, int> allDefaultClothEquips = ItemBagLogic.Instance.GetAllDefaultClothEquips(curPlayer.PlayerAttr.AttrData.Sex);
            foreach (KeyValuePair<StaticData.EItemType, int> item in allDefaultClothEquips)
            {
                StaticData.ItemStaticData staticDataById = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(item.Value);
                curPlayer.RoleFitting.ChangeCloth(item.Key, staticDataById);
            }
            for (int i = 0; i < list.Count; i++)
            {
                StaticData.ItemStaticData goodStaticData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(list[i].ItemId);
                if (goodStaticData != null)
                {
                    curPlayer.RoleFitting.TryOnClothLogic(goodStaticData);
                }
            }
            RefreshCartTips();
            ResetAllJewelryBtn(curPlayer);
            GameMain.maingame.StartCoroutine(curPlayer.CreatePlayerPhysic(EGameLayer.Player_UI));
        }
    }

    public void TryOffClothGroup()
    {
        OnReturnSaveEquiped();
    }

    public void ShowOtherToggles(EMomoMallGoodFilterType filterType, EMomoMallDetailToggleType detailType)
    {
        // Throws KeyNotFoundException for a filter that is not in m_ExistOtherTypes. For
        // Accessories it lists All followed by OtherAccessoriesHead through OtherAccessoriesLeg
        // inclusive, so these detail values must be contiguous in the enum.
        List<EMomoMallDetailToggleType> list = m_ExistOtherTypes[filterType];
        m_OtherBox.SetActive(true);
        List<int> toggleTypes = new List<int>();
        toggleTypes.Add((int)EMomoMallDetailToggleType.All);
        for (EMomoMallDetailToggleType toggleType = list[0]; toggleType <= list[1]; toggleType++)
        {
            toggleTypes.Add((int)toggleType);
        }
        m_OtherToggleParent.ShowView(toggleTypes, (int)detailType, OnClickToggleItem);
    }

    public void ShowRightToggles(EMomoMallGoodFilterType filterType, EMomoMallDetailToggleType type = EMomoMallDetailToggleType.None)
    {
        // Turns on the filter's title toggle, then builds the detail list: All (except for
        // Recommend), the filter's inclusive detail range, and Other when the filter has an Other
        // range.
        m_FilterToggles[(int)filterType].GetComponent<Toggle>().isOn = true;
        List<int> list = new List<int>();
        EMomoMallDetailToggleType firstToggleType;
        EMomoMallDetailToggleType lastToggleType;
        switch (filterType)
        {
            case EMomoMallGoodFilterType.Recommend:
                firstToggleType = EMomoMallDetailToggleType.RecommendCollocation;
                lastToggleType = EMomoMallDetailToggleType.RecommendUnSell;
                SetCoupleButtonState(true);
                break;
            case EMomoMallGoodFilterType.Clothes:
                firstToggleType = EMomoMallDetailToggleType.ClothHair;
                lastToggleType = EMomoMallDetailToggleType.ClothShose;
                SetCoupleButtonState(true);
                break;
            case EMomoMallGoodFilterType.Accessories:
                firstToggleType = EMomoMallDetailToggleType.AccessoriesWing;
                lastToggleType = EMomoMallDetailToggleType.AccessoriesBottomshirt;
                SetCoupleButtonState(true);
                break;
            case EMomoMallGoodFilterType.Jewelry:
                firstToggleType = EMomoMallDetailToggleType.JewelryNecklace;
                lastToggleType = EMomoMallDetailToggleType.JewelryEarring;
                SetCoupleButtonState(true);
                break;
            case EMomoMallGoodFilterType.Props:
                firstToggleType = EMomoMallDetailToggleType.PropsConsume;
                lastToggleType = EMomoMallDetailToggleType.PropsOther;
                SetCoupleButtonState(false);
                break;
            default:
                firstToggleType = EMomoMallDetailToggleType.ClothHair;
                lastToggleType = EMomoMallDetailToggleType.ClothShose;
                SetCoupleButtonState(false);
                break;
        }
        if (filterType != EMomoMallGoodFilterType.Recommend)
        {
            list.Add((int)EMomoMallDetailToggleType.All);
        }
        for (EMomoMallDetailToggleType toggleType = firstToggleType; toggleType <= lastToggleType; toggleType++)
        {
            list.Add((int)toggleType);
        }
        if (IsExistOther(filterType))
        {
            list.Add((int)EMomoMallDetailToggleType.Other);
        }
        // Without a given detail type the first entry is selected; for example, Accessories with
        // None gives [All, AccessoriesWing..AccessoriesBottomshirt, Other] and selects All, while
        // Recommend selects RecommendCollocation.
        int selectTag;
        if (type != EMomoMallDetailToggleType.None)
        {
            selectTag = (int)type;
        }
        else
        {
            selectTag = list[0];
        }
        m_RightToggleParent.ShowView(list, selectTag, OnClickToggleItem);
    }

    private void Start()
    {
        // Start runs once per object, so the Accessories entry is added only once even though the
        // window may be shown many times.
        List<EMomoMallDetailToggleType> list = new List<EMomoMallDetailToggleType>();
        list.Add(EMomoMallDetailToggleType.OtherAccessoriesHead);
        list.Add(EMomoMallDetailToggleType.OtherAccessoriesLeg);
        m_ExistOtherTypes.Add(EMomoMallGoodFilterType.Accessories, list);
        m_PageScrollRect.OnGoPrePageAction = OnClickPrePageButton;
        m_PageScrollRect.OnGoNextPageAction = OnClickNextPageButton;
    }

    private void SetRecommendSuitData(Protocols.ESex sex)
    {
        // A null or empty group list leaves the previous count, index and ids as they were. With
        // one suit the arrows are disabled.
        List<StaticData.RecommendClothStaticData> clothGroupList = MomoMallData.Instance.GetClothGroupList(sex);
        if (clothGroupList != null && clothGroupList.Count > 0)
        {
            m_TotalSuitCount = clothGroupList.Count;
            if (m_TotalSuitCount <= 1)
            {
                m_NextRecommendSuitButton.interactable = false;
                m_PreRecommendSuitButton.interactable = false;
            }
            else
            {
                m_NextRecommendSuitButton.interactable = true;
                m_PreRecommendSuitButton.interactable = true;
            }
            // This is set after m_TotalSuitCount so that the wrapping setter checks against the
            // new count.
            CurrentSuitIndex = 1;
            List<int> list = new List<int>();
            for (int i = 0; i < clothGroupList.Count; i++)
            {
                list.Add(clothGroupList[i].Id);
            }
            m_RecommendSuitIdList = list;
        }
    }

    private void SetCoupleButtonState(bool flag)
    {
        // Besides setting whether the button can be clicked, this always turns the couple filter
        // and its image off.
        m_CoupleButton.interactable = flag;
        m_IsCouple = false;
        m_CoupleImage.gameObject.SetActive(false);
    }

    private bool IsExistOther(EMomoMallGoodFilterType type)
    {
        if (m_ExistOtherTypes.ContainsKey(type))
        {
            return true;
        }
        return false;
    }

    private void RefreshAll()
    {
        // Only one of the two grids is active at a time. The suit view waits for MomoMallData's
        // cloth groups to be ready and otherwise does nothing; the index is 1-based, so suit 1
        // reads entry 0.
        m_RecommendScrollRect.SetActive(m_IsShowRecommendCollocation);
        m_PageScrollRect.gameObject.SetActive(!m_IsShowRecommendCollocation);
        if (m_IsShowRecommendCollocation)
        {
            if (MomoMallData.Instance.IsClothGroupInited)
            {
                RefreshRecommendCollocation(m_CurShowSex, m_RecommendSuitIdList[m_CurrentSuitIndex - 1]);
            }
        }
        else
        {
            RefreshData();
        }
    }

    private void SetSortBtnImg()
    {
        if (m_SortSprites == null || (int)m_CurMallGoodSortType >= m_SortSprites.Length)
        {
            Debug.LogError("m_SortSprites is null or miss data");
        }
        else
        {
            m_SortImage.sprite = m_SortSprites[(int)m_CurMallGoodSortType];
        }
    }

    private void RefreshRecommendCollocation(Protocols.ESex sex, int clothGroupId)
    {
        if (m_IsShowRecommendCollocation)
        {
            // The empty tip is set, the suit's goods are sorted, and any running fill is stopped
            // along with its rows being hidden. The model is then dressed in the suit at once,
            // while the rows fill a frame later.
            List<Protocols.MomoGoods> clothGroupItems = MomoMallData.Instance.GetClothGroupItems(sex, clothGroupId);
            m_NoneItemTip.SetActive(clothGroupItems.Count == 0);
            MonoGoodsSort(clothGroupItems);
            if (m_CurCoroutine != null)
            {
                StopCoroutine(m_CurCoroutine);
                HideAllItems(m_RecommendClothList);
            }
            m_CurCoroutine = StartCoroutine(RefreshRecommendView(clothGroupItems));
            TryOnClothGroup(clothGroupItems);
        }
    }

    private void OnHandleAddWishRsp(Protocols.PlayerAddWishRsp rsp)
    {
        ReFreshWishPoint();
    }

    private void HandleRemoveWishRsp(Protocols.Protocol protocol)
    {
        ReFreshWishPoint();
    }

    private void HandleDeleteCartGoods(int cartGoodId)
    {
        // List.Remove drops only the first matching id.
        if (m_ShoppingCartAllIdList.Contains(cartGoodId))
        {
            m_ShoppingCartAllIdList.Remove(cartGoodId);
        }
    }

    private void HandleGetWishItemRsp(Protocols.Protocol arg1)
    {
        ReFreshWishPoint();
    }

    private void RefreshData()
    {
        // When m_IsOther is set and the detail is All, only goods that match at least one detail
        // type in the Other range stay; i is stepped back after each removal so the element that
        // moved into slot i is checked too.
        List<Protocols.MomoGoods> goodsFilter = MomoMallData.Instance.GetGoodsFilter(m_CurMallGoodFilterType, m_CurMallGoodDetailType, m_CurShowSex);
        m_MallGoodList.Clear();
        m_MallGoodList.AddRange(goodsFilter);
        if (m_IsOther && m_CurMallGoodDetailType == EMomoMallDetailToggleType.All)
        {
            List<EMomoMallDetailToggleType> list = m_ExistOtherTypes[m_CurMallGoodFilterType];
            if (list != null)
            {
                for (int i = 0; i < m_MallGoodList.Count; i++)
                {
                    StaticData.ItemStaticData staticDataById = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(m_MallGoodList[i].ItemId);
                    bool flag = false;
                    for (EMomoMallDetailToggleType toggleType = list[0]; toggleType <= list[1]; toggleType++)
                    {
                        if (MomoMallData.Instance.JudgeDetailType(m_CurMallGoodFilterType, toggleType, m_MallGoodList[i], staticDataById))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        m_MallGoodList.Remove(m_MallGoodList[i]);
                        i--;
                    }
                }
            }
        }
        // The empty tip reflects the list before the couple filter on the next line.
        m_NoneItemTip.SetActive(m_MallGoodList.Count == 0);
        m_MallGoodList = MomoMallData.Instance.GetGoodsByCouple(m_MallGoodList, m_IsCouple);
        MonoGoodsSort(m_MallGoodList);
        // While the ChangeCloth guide quest is in progress on the hair tab, the first good payable
        // by CouponOrCurrencyM whose first price is within the coupon balance is moved to the
        // front; DrawGuide points at m_ItemList[0].
        if (QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.ChangeCloth) == Protocols.AcceptedQuestStatus.InProgress && m_CurMallGoodFilterType == EMomoMallGoodFilterType.Clothes && m_CurMallGoodDetailType == EMomoMallDetailToggleType.ClothHair)
        {
            for (int j = 0; j < m_MallGoodList.Count; j++)
            {
                if (m_MallGoodList[j].PayType == (int)Protocols.EPayType.CouponOrCurrencyM && m_MallGoodList[j].listTimerOrCountData[0].price <= GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon)
                {
                    Protocols.MomoGoods item = m_MallGoodList[j];
                    m_MallGoodList.RemoveAt(j);
                    m_MallGoodList.Insert(0, item);
                    break;
                }
            }
        }
        // An empty list still counts as one page; for example, 10 goods give 2 pages. The page is
        // then reset to 1 and the grid is refilled.
        m_TotalPage = ((m_MallGoodList.Count != 0) ? Mathf.CeilToInt(1f * m_MallGoodList.Count / ItemCountPerPage) : 1);
        CurrentPage = 1;
        if (m_CurCoroutine != null)
        {
            StopCoroutine(m_CurCoroutine);
        }
        m_CurCoroutine = StartCoroutine(RefreshView());
    }

    private void RecordAndCloseMall()
    {
        // Cart goods are put into the record before closing, and listeners are told to refresh
        // cart tips.
        ShoppingCartData.Instance.PutAllCartGoodsIntoRecord();
        Messenger.Broadcast("U2U_RefreshCartTips");
        CloseMall();
    }

    private void CloseMall()
    {
        m_HasInited = false;
        // In the world the mall is hidden and the camera returns to the world window; elsewhere
        // the current scene's window is shown with the mall passed as the previous window.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WORLD)
        {
            UIManager.HideUI(EWndID.UI_MomoMall);
            WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
            if (worldScene != null)
            {
                worldScene.ResetCamera(EWndID.UI_World, true);
            }
        }
        else
        {
            UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_MomoMall);
        }
    }

    private IEnumerator BuildPlayer(GamePlayer player)
    {
        // The inner enumerator is stepped by hand one frame at a time, so any wait objects it
        // yields are ignored. Loading is hidden after the last step.
        IEnumerator itor = player.CreatePlayerPhysic(EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }
        LoadingControl.ShowLoading(false);
    }

    private void ResetAllJewelryBtn(GamePlayer player)
    {
        if (!(player == null) && !(player.RoleFitting == null))
        {
            // Each jewelry slot from Jewelry_Neck to Jewelry_RightFinger shows the worn piece or
            // is reset; values in that range other than the four named cases are left untouched.
            for (StaticData.EItemType eItemType = StaticData.EItemType.Jewelry_Neck; eItemType <= StaticData.EItemType.Jewelry_RightFinger; eItemType++)
            {
                StaticData.ItemStaticData cloth = player.RoleFitting.GetCloth(eItemType);
                if (cloth != null)
                {
                    m_JewelryGroup.SetJewelry((StaticData.EItemType)cloth.Type, cloth);
                    continue;
                }
                switch (eItemType)
                {
                    case StaticData.EItemType.Jewelry_Neck:
                        m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_Neck);
                        break;
                    case StaticData.EItemType.Jewelry_Ear:
                        m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_Ear);
                        break;
                    case StaticData.EItemType.Jewelry_LeftFinger:
                        m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_LeftFinger);
                        break;
                    case StaticData.EItemType.Jewelry_RightFinger:
                        m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_RightFinger);
                        break;
                }
            }
        }
    }

    private IEnumerator TryOffCloth(StaticData.ItemStaticData itemStaticData)
    {
        // The jewelry slot for the item's type is cleared only after the take-off enumerator has
        // run to the end.
        IEnumerator itor = GetCurPlayer().RoleFitting.TryOffCloth(itemStaticData, EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_JewelryGroup.ResetJewelryItem((StaticData.EItemType)itemStaticData.Type);
    }

    private IEnumerator TryOnCloth(StaticData.ItemStaticData itemStaticData)
    {
        // The jewelry slot is set only after the try-on enumerator has run to the end.
        IEnumerator itor = GetCurPlayer().RoleFitting.TryOnCloth(itemStaticData, EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_JewelryGroup.SetJewelry((StaticData.EItemType)itemStaticData.Type, itemStaticData);
    }

    private IEnumerator CreateRole()
    {
        m_ModelView.gameObject.SetActive(false);
        IEnumerator itor = null;
        // Both logic models are built first, so the button handlers below can stop and move the
        // other model. The main player's model is then built on the Player layer, and the matching
        // button handler moves it to the UI layer while m_HasInited is still false.
        m_GirlPlayer = CreatePlayerLogicData(Protocols.ESex.Female);
        m_BoyPlayer = CreatePlayerLogicData(Protocols.ESex.Male);
        ShowTag(m_CurMallGoodFilterType, m_CurMallGoodDetailType);
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex == Protocols.ESex.Female)
        {
            ResetAllJewelryBtn(m_GirlPlayer);
            itor = m_GirlPlayer.CreatePlayerPhysic(EGameLayer.Player);
            while (itor.MoveNext())
            {
                yield return null;
            }
            OnClickGirlButton();
        }
        else
        {
            ResetAllJewelryBtn(m_BoyPlayer);
            itor = m_BoyPlayer.CreatePlayerPhysic(EGameLayer.Player);
            while (itor.MoveNext())
            {
                yield return null;
            }
            OnClickBoyButton();
        }
        // Animations are loaded and added to both models; the stand loop starts, unless it is
        // already running, 3 seconds later and repeats every 30. The sort, cart tips, ready state
        // and suits are set before m_HasInited.
        itor = AnimationLoader.LoadMoMoMallAni();
        while (itor.MoveNext())
        {
            yield return null;
        }
        AddMoMoMallAnimation();
        if (!IsInvoking("PlayStandAnimation"))
        {
            InvokeRepeating("PlayStandAnimation", 3f, 30f);
        }
        m_CurMallGoodSortType = MomoMallGoodSortType.Default;
        SetSortBtnImg();
        RefreshCartTips();
        ChangeUIState(EUIState.Ready);
        LoadingControl.ShowLoading(false);
        SetRecommendSuitData(CurShowSex);
        m_HasInited = true;
    }

    private GamePlayer CreatePlayerLogicData(Protocols.ESex sex)
    {
        GamePlayer gamePlayer = null;
        // A model of the main player's sex shares the main player's attribute data. The other sex
        // gets new data with only sex and skin colour copied and is dressed in that sex's default
        // clothes.
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex == sex)
        {
            gamePlayer = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
        }
        else
        {
            PlayerAttrData playerAttrData = new PlayerAttrData();
            playerAttrData.Sex = sex;
            playerAttrData.SkinColour = GamePlayer.MainPlayer.PlayerAttr.AttrData.SkinColour;
            gamePlayer = GamePlayer.CreatePlayerLogic(playerAttrData);
            Dictionary<StaticData.EItemType, int> allDefaultClothEquips = ItemBagLogic.Instance.GetAllDefaultClothEquips(sex);
            foreach (KeyValuePair<StaticData.EItemType, int> item in allDefaultClothEquips)
            {
                StaticData.ItemStaticData staticDataById = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(item.Value);
                gamePlayer.RoleFitting.TryOnClothLogic(staticDataById);
            }
        }
        return gamePlayer;
    }

    private void CreateUICamera(GamePlayer player)
    {
        // The camera clears to fully transparent black so the UI shows around the model. The
        // RenderTexture is sized once from the RawImage rect, truncated to whole pixels, with 4x
        // antialiasing, and reused on later calls.
        m_ModelView.gameObject.SetActive(false);
        Camera camera = player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI);
        player.transform.position = UiPlayerModelPos.MallPos;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        camera.rect = new Rect(0f, 0f, 1f, 1f);
        m_FittingZoom.TargetPlayer = player;
        Vector2 size = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        if (m_RenderTexture == null)
        {
            m_RenderTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        }
        camera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);
    }

    private IEnumerator RefreshRecommendView(List<Protocols.MomoGoods> goodList)
    {
        // Waits one frame, then reuses rows by index and instantiates more under m_RecommendGrid
        // when the suit has more goods than the pool.
        yield return null;
        if (m_RecommendClothList == null)
        {
            m_RecommendClothList = new List<MallGoodElement>();
        }
        if (goodList.Count > 0)
        {
            for (int i = 0; i < goodList.Count; i++)
            {
                MallGoodElement mallGoodElement;
                if (i < m_RecommendClothList.Count)
                {
                    mallGoodElement = m_RecommendClothList[i];
                    mallGoodElement.InitItem(goodList[i], this, m_CurShowSex == Protocols.ESex.Male, m_CurSelectGoodId);
                }
                else
                {
                    GameObject goodObj = (GameObject)Object.Instantiate(m_GoodItemPreb);
                    goodObj.name = "GoodsItem" + i;
                    goodObj.transform.SetParent(m_RecommendGrid.transform);
                    goodObj.transform.localScale = Vector3.one;
                    goodObj.transform.localPosition = Vector3.zero;
                    mallGoodElement = goodObj.GetComponent<MallGoodElement>();
                    m_RecommendClothList.Add(mallGoodElement);
                }
                mallGoodElement.InitItem(goodList[i], this, m_CurShowSex == Protocols.ESex.Male, m_CurSelectGoodId);
            }
        }
    }

    private IEnumerator RefreshView()
    {
        // All rows are hidden and the page label is written at once; filling starts three frames
        // later.
        HideAllItems(m_ItemList);
        m_TxtPageNum.text = "<<" + CurrentPage + "/" + m_TotalPage + ">>";
        yield return null;
        yield return null;
        yield return null;
        if (m_ItemList == null)
        {
            m_ItemList = new List<MallGoodElement>();
        }
        if (m_MallGoodList.Count > 0)
        {
            // A page shows 9 goods or the remainder; for example, 20 goods on page 3 start at
            // index 18 and show 2. Slot i - startIndex picks the pooled row and new rows are
            // appended when the pool is short.
            int showCount = ((m_MallGoodList.Count - (CurrentPage - 1) * ItemCountPerPage >= ItemCountPerPage) ? ItemCountPerPage : (m_MallGoodList.Count - (CurrentPage - 1) * ItemCountPerPage));
            int startIndex = (CurrentPage - 1) * ItemCountPerPage;
            for (int i = startIndex; i < startIndex + showCount; i++)
            {
                if (i - startIndex < m_ItemList.Count)
                {
                    MallGoodElement item = m_ItemList[i - startIndex];
                    Protocols.MomoGoods model = m_MallGoodList[i];
                    item.InitItem(model, this, m_CurShowSex == Protocols.ESex.Male, m_CurSelectGoodId);
                }
                else
                {
                    GameObject goodObj = (GameObject)Object.Instantiate(m_GoodItemPreb);
                    goodObj.name = "GoodsItem" + i;
                    goodObj.transform.SetParent(m_GoodGrid.transform);
                    goodObj.transform.localScale = Vector3.one;
                    goodObj.transform.localPosition = Vector3.zero;
                    MallGoodElement item = goodObj.GetComponent<MallGoodElement>();
                    Protocols.MomoGoods model = m_MallGoodList[i];
                    item.InitItem(model, this, m_CurShowSex == Protocols.ESex.Male, m_CurSelectGoodId);
                    m_ItemList.Add(item);
                }
            }
        }
    }

    private void MonoGoodsSort(List<Protocols.MomoGoods> list)
    {
        // Default leaves the order given by the data source. In both price sorts, goods not for
        // sale go after goods for sale. The price is the first entry's price, multiplied by
        // Discount when IsDiscount is true. List.Sort is not stable, so equal prices may swap.
        if (m_CurMallGoodSortType == MomoMallGoodSortType.PriceUp)
        {
            list.Sort(delegate (Protocols.MomoGoods good1, Protocols.MomoGoods good2)
            {
                int result;
                if (good1.IsNoSell && !good2.IsNoSell)
                {
                    result = 1;
                }
                else if (!good1.IsNoSell && good2.IsNoSell)
                {
                    result = -1;
                }
                else
                {
                    int price1 = (!MomoMallData.Instance.IsDiscount(good1)) ? good1.listTimerOrCountData[0].price : (good1.listTimerOrCountData[0].price * good1.Discount);
                    int price2 = (!MomoMallData.Instance.IsDiscount(good2)) ? good2.listTimerOrCountData[0].price : (good2.listTimerOrCountData[0].price * good2.Discount);
                    result = price1 - price2;
                }
                return result;
            });
        }
        else if (m_CurMallGoodSortType == MomoMallGoodSortType.PriceDown)
        {
            list.Sort(delegate (Protocols.MomoGoods good1, Protocols.MomoGoods good2)
            {
                int result;
                if (good1.IsNoSell && !good2.IsNoSell)
                {
                    result = 1;
                }
                else if (!good1.IsNoSell && good2.IsNoSell)
                {
                    result = -1;
                }
                else
                {
                    int price1 = (!MomoMallData.Instance.IsDiscount(good1)) ? good1.listTimerOrCountData[0].price : (good1.listTimerOrCountData[0].price * good1.Discount);
                    int price2 = (!MomoMallData.Instance.IsDiscount(good2)) ? good2.listTimerOrCountData[0].price : (good2.listTimerOrCountData[0].price * good2.Discount);
                    result = price2 - price1;
                }
                return result;
            });
        }
    }

    private void HideAllItems(List<MallGoodElement> list)
    {
        // Rows are only deactivated, so the pools can be reused without new instances.
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }

    private void DestroyAllItems()
    {
        // Atlases are released while the rows still exist; then the rows are destroyed and both
        // pools emptied.
        ReleaseItemAtlas();
        if (m_ItemList != null)
        {
            for (int i = m_ItemList.Count - 1; i >= 0; i--)
            {
                Object.Destroy(m_ItemList[i].gameObject);
            }
            m_ItemList.Clear();
        }
        if (m_RecommendClothList != null)
        {
            for (int j = m_RecommendClothList.Count - 1; j >= 0; j--)
            {
                Object.Destroy(m_RecommendClothList[j].gameObject);
            }
            m_RecommendClothList.Clear();
        }
    }

    private void AddMoMoMallAnimation()
    {
        // Needs both models and LoadMoMoMallAni to have finished. The boy gets true and the girl
        // false, and each gets the stand action.
        m_BoyPlayer.RoleAni.AddTryOnAnimation1(true);
        m_BoyPlayer.RoleAni.AddTryOnAnimation2(true);
        m_BoyPlayer.RoleAni.AddTryOnAnimation3(true);
        m_BoyPlayer.RoleAni.AddTryOnAnimation4(true);
        m_BoyPlayer.RoleAni.AddStandAction();
        m_GirlPlayer.RoleAni.AddTryOnAnimation1(false);
        m_GirlPlayer.RoleAni.AddTryOnAnimation2(false);
        m_GirlPlayer.RoleAni.AddTryOnAnimation3(false);
        m_GirlPlayer.RoleAni.AddTryOnAnimation4(false);
        m_GirlPlayer.RoleAni.AddStandAction();
    }

    /// <summary>
    /// Callers cancel invokes before calling these; each then restarts the stand loop 10 seconds
    /// later, repeating every 20.
    /// </summary>
    private void PlayTryOnAnimation1()
    {
        CurPlayer.RoleAni.PlayTryOnAnimation1();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayTryOnAnimation2()
    {
        CurPlayer.RoleAni.PlayTryOnAnimation2();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayTryOnAnimation3()
    {
        CurPlayer.RoleAni.PlayTryOnAnimation3();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayTryOnAnimation4()
    {
        CurPlayer.RoleAni.PlayTryOnAnimation4();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    /// <summary>
    /// Called only by name through InvokeRepeating and IsInvoking, so renaming it silently stops
    /// the stand loop.
    /// </summary>
    private void PlayStandAnimation()
    {
        CurPlayer.RoleAni.PlayStandAction();
    }

    private GamePlayer GetMainPlayer()
    {
        // Returns the model of the main player's sex, which is used for suit-to-cart and for the
        // equip request after a purchase.
        return (!GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy()) ? m_GirlPlayer : m_BoyPlayer;
    }

    private GamePlayer GetCurPlayer()
    {
        return (m_CurShowSex != Protocols.ESex.Male) ? m_GirlPlayer : m_BoyPlayer;
    }

    private void OnHandleEquipedItem(Dictionary<int, Protocols.Error.ErrorID> errorDict, Dictionary<int, int> equipDict)
    {
        // Logs each failed slot with its item id, looked up in equipDict under the same key.
        if (errorDict != null)
        {
            foreach (KeyValuePair<int, Protocols.Error.ErrorID> item in errorDict)
            {
                Debug.Log("Part : " + (StaticData.EItemType)item.Key + "  ErrorID: " + item.Value + " IitemID:" + equipDict[item.Key]);
            }
        }
    }

    private void OnHandleMallBuyMerchandiseRSP(Protocols.PlayerBuyMerchandiseRsp rsp)
    {
        // After a successful purchase, any changed equipment on the main-sex model is sent in one
        // request, and the window waits for the equip response; with no changes nothing is sent.
        if (rsp.error == Protocols.Error.ErrorID.Success)
        {
            Protocols.ItemEquipMultiReq itemEquipMultiReq = new Protocols.ItemEquipMultiReq();
            itemEquipMultiReq.dictChangedEquipment = GetMainPlayer().RoleFitting.GetChangedEquipedItems();
            if (itemEquipMultiReq.dictChangedEquipment.Count > 0)
            {
                ClientNet.SendMessage(itemEquipMultiReq);
                NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_ITEM_EQUIP_MULTI_RSP);
            }
        }
    }

    private void ShowGuide()
    {
        // Guide responses arriving while the window is inactive are dropped.
        if (base.isActiveAndEnabled)
        {
            StartCoroutine(DrawGuide());
        }
    }

    private void ReleaseItemAtlas()
    {
        if (m_ItemList != null)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                MallGoodElement mallGoodElement = m_ItemList[i];
                if (mallGoodElement != null)
                {
                    mallGoodElement.ReleaseAtlas();
                }
            }
        }
        if (m_RecommendClothList != null)
        {
            for (int j = 0; j < m_RecommendClothList.Count; j++)
            {
                MallGoodElement mallGoodElement = m_RecommendClothList[j];
                if (mallGoodElement != null)
                {
                    mallGoodElement.ReleaseAtlas();
                }
            }
        }
        m_JewelryGroup.ReleaseJewelryAtlas();
    }

    private void HideGuide()
    {
        // The shared guide overlay is freed only when it is active and parented to this window.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == base.transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    private IEnumerator DrawGuide()
    {
        // Positions are read one frame later. Page scrolling is turned off for the two steps that
        // point at m_ItemList[0], and those steps need at least one row already created.
        yield return null;
        if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickGoodItem || GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickBuyBtn)
        {
            m_PageScrollRect.enabled = false;
        }
        else
        {
            m_PageScrollRect.enabled = true;
        }
        if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ShowMoney)
        {
            RectTransform moneyTextRect = m_TxtDaiJinQuanNum.gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(moneyTextRect.position, moneyTextRect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickClothToggle)
        {
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(m_ClothToggle.position, m_ClothToggle.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickHairToggle)
        {
            // Toggle index 1 is the first detail after All, which for Clothes is ClothHair.
            if (m_RightToggleParent.ToggleItems != null && m_RightToggleParent.ToggleItems.Count > 1)
            {
                RectTransform hairToggleRect = m_RightToggleParent.ToggleItems[1].GetComponent<RectTransform>();
                CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(hairToggleRect.position, hairToggleRect.rect) }, true);
            }
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickGoodItem)
        {
            RectTransform firstItemRect = m_ItemList[0].gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(firstItemRect.position, firstItemRect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickBuyBtn)
        {
            RectTransform buyBtn = m_ItemList[0].BuyBtn;
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(buyBtn.position, buyBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.Mall_ClickShoppingCartBtn)
        {
            CommonUI.Instance.CommonGuide.ShowUI(base.transform, new GuidePosData[] { new GuidePosData(m_ShoppingCart.position, m_ShoppingCart.rect) }, true);
        }
    }
}
