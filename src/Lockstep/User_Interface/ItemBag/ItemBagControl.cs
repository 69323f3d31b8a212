/*
 * Runs the item bag window: it lists the player's items by category and sub-category, lets the
 * player try clothes on a preview copy of their character that is rendered into a RawImage, and
 * sends equip, outfit-save, rename and item-use requests to the server. PrepareToShow snapshots
 * the newest items and the currencies, ReadyToShow starts building the preview character and opens
 * the clothes tab, and AlreadyHide destroys the preview and releases textures and atlases. Server
 * responses arrive as L2U events that are added in OnDoEnable and removed in OnDoDisable, and each
 * handler redraws whichever of the item grid or the collocation panel is showing. Setting
 * FilterType resets DetailFilterType, whose setter filters, sorts through ItemListSorted and shows
 * the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class ItemBagControl : UIWindow
{
    [SerializeField] private ItemBagItemGroup m_ItemGroup;
    [SerializeField] private CollocationPanel m_CollocationPanel;
    [SerializeField] private ItemBagRightToggles m_RightToggles;
    [SerializeField] private ItemBagTopButtons m_TopButtons;
    [SerializeField] private ItemBagJewelryGroup m_JewelryGroup;
    [SerializeField] private Button m_SaveBtn;
    [SerializeField] private GameObject m_SaveBtnEff;
    [SerializeField] private GameObject m_RenameColObj;
    [SerializeField] private GameObject m_ColErrorViewObj;
    [SerializeField] private GameObject m_UseItemViewPreb;
    [SerializeField] private Text m_MCoinText;
    [SerializeField] private Text m_CouponText;
    [SerializeField] private Text m_GCoinText;
    [SerializeField] private Transform m_TopLeftShowModel;
    [SerializeField] private Transform m_BottomRightShowModel;
    [SerializeField] private FittingZoom m_FittingZoom;
    [SerializeField] private RawImage m_ModelView;
    [SerializeField] private GameObject m_ScreenShotPrefab;
    /// <summary>
    /// Created once in OnDoEnable from m_ScreenShotPrefab and then reused on later enables.
    /// </summary>
    private CaptureScreenShotElem m_CaptureScreenShotToShareElem;
    /// <summary>
    /// Preview character built by CreateRole from the main player's attribute data; try-on and
    /// take-off act on this copy, and AlreadyHide destroys it.
    /// </summary>
    private GamePlayer m_Player;
    /// <summary>
    /// Texture the preview camera draws into, allocated in CreateRole at the RawImage's size only
    /// while it is null, and released in AlreadyHide.
    /// </summary>
    private RenderTexture m_RenderTexture;
    /// <summary>
    /// Popups below are instantiated on first use and kept as children of this window.
    /// </summary>
    private RenameCollocation m_RenameCollocation;
    private CollocationErrorView m_ColErrorView;
    private UseItemControl m_UseItemView;
    /// <summary>
    /// Item ids flagged as new when the window is prepared; clicking an item removes its id so its
    /// marker and the badge counts clear.
    /// </summary>
    private readonly List<int> m_NewestItemList = new List<int>();
    /// <summary>
    /// Type ranking used by SortWithDefined and as the tie-breaker in DefaultSort.
    /// </summary>
    private readonly ItemSortOrder m_ItemSortOrder = new ItemSortOrder();
    /// <summary>
    /// Normally written through FilterType so the toggle row refreshes; OnHandleUpdateItem reads
    /// the field directly.
    /// </summary>
    private EBagFilterType m_FilterType;

    private EItemBagRightToggleType m_DetailFilterType;

    /// <summary>
    /// Each assignment rebuilds the toggle row with All selected and then sets DetailFilterType to
    /// All, which redraws the grid, even when the value is unchanged.
    /// </summary>
    public EBagFilterType FilterType
    {
        get { return m_FilterType; }
        private set
        {
            m_FilterType = value;
            ShowRightToggles(m_FilterType, (int) EItemBagRightToggleType.All);
            DetailFilterType = EItemBagRightToggleType.All;
        }
    }

    /// <summary>
    /// Each assignment filters the bag by FilterType and this value, sorts the result and shows it
    /// in the grid, which also hides the collocation panel.
    /// </summary>
    private EItemBagRightToggleType DetailFilterType
    {
        get { return m_DetailFilterType; }
        set
        {
            m_DetailFilterType = value;
            ShowItemGroup(ItemListSorted(ItemBagLogic.Instance.FilterItem(FilterType, m_DetailFilterType)));
        }
    }

    /// <summary>
    /// Hides the preview image until CreateRole gives it a texture, stops the save effect, and
    /// refreshes the newest-item snapshot and the three currency texts from the main player.
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        base.PrepareToShow(uiData);
        // The detail view is shared through CommonUI; it is attached here and freed again in
        // AlreadyHide.
        CommonUI.Instance.ItemDetailView.AttachTo(transform, false);
        m_ModelView.gameObject.SetActive(false);
        m_SaveBtnEff.GetComponent<ParticleSystem>().Stop();
        // Cleared first so ids from an earlier opening do not linger.
        m_NewestItemList.Clear();
        m_NewestItemList.AddRange(ItemBagLogic.Instance.GetAllNewestItems());
        m_GCoinText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG.ToString();
        m_MCoinText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString();
        m_CouponText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon.ToString();
    }

    /// <summary>
    /// Starts the preview build as a coroutine, then selects the clothes tab through the top
    /// buttons, which sets FilterType to Clothes and shows the first list before the character is
    /// ready.
    /// </summary>
    protected override void ReadyToShow(object uiData)
    {
        base.ReadyToShow(uiData);
        StartCoroutine(CreateRole());
        m_TopButtons.RefreshView(this);
        m_TopButtons.OnClothesBtnClick();
        m_JewelryGroup.OnJewelryItemClickAction = OnClickJewelryBtn;
        GuideData.Instance.Trigger(EGuideStep.ChangeCloth_SelectClothType);
        // Announces that this window opened; AlreadyHide sends the same event with false.
        EventManager.BroadcastU2UEvent("U2U_UIWindowChanged", WndID, true, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Undoes what showing set up: frees the shared detail view, destroys the preview character,
    /// releases the render texture and atlases, and removes a guide overlay owned by this window.
    /// </summary>
    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        CommonUI.Instance.ItemDetailView.Free();
        GamePlayer.DestoryGamePlayer(m_Player);
        // The RawImage drops its reference before the texture is released.
        m_ModelView.texture = null;
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }
        if (m_ColErrorView != null)
        {
            m_ColErrorView.ReleaseItemAtlas();
        }
        m_ItemGroup.ReleaseAtlas();
        m_JewelryGroup.ReleaseJewelryAtlas();
        HideGuide();
        EventManager.BroadcastU2UEvent("U2U_UIWindowChanged", WndID, false, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Every L2U listener added here has a matching removal in OnDoDisable with the same generic
    /// arguments and handler.
    /// </summary>
    protected override void OnDoEnable()
    {
        GuideData.Instance.RegisterResponse(EGuideStep.ChangeCloth_SelectClothType, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.ChangeCloth_ClickItemElem, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.ChangeCloth_SaveCloth, ShowGuide);
        EventManager.AddL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", OnHandleUpdateItem);
        EventManager.AddL2UEventListener("L2U_ItemBag_GetClothesGroupRsp", OnHandleGetAllClothGroupRsp);
        EventManager.AddL2UEventListener<int, string>("L2U_ItemBag_SaveClothesGroupRsp", OnHandleSaveClothGroupRsp);
        EventManager.AddL2UEventListener("L2U_ItemBag_ItemUseRsp", OnHandleUseItem);
        EventManager.AddL2UEventListener<Dictionary<int, ErrorID>, Dictionary<int, int>>("L2U_ItemBag_EquipMultiRsp", OnHandleEquipedItem);
        EventManager.AddL2UEventListener<int, string>("L2U_ItemBag_ChangeClothesGroupNameRsp", OnHandleChangeClothesGroupNameRsp);
        EventManager.AddL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", OnHandleChangeAttr);

        // The screenshot element is created once and stretched over this window through zero
        // offsets and position.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = (Instantiate(m_ScreenShotPrefab) as GameObject).GetComponent<CaptureScreenShotElem>();
            RectTransform rect = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            rect.transform.SetParent(transform);
            rect.localScale = Vector3.one;
            rect.anchoredPosition3D = Vector3.zero;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }
        // Visibility follows the server share switch on every enable.
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.Bag);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", OnHandleUpdateItem);
        EventManager.RemoveL2UEventListener("L2U_ItemBag_GetClothesGroupRsp", OnHandleGetAllClothGroupRsp);
        EventManager.RemoveL2UEventListener<int, string>("L2U_ItemBag_SaveClothesGroupRsp", OnHandleSaveClothGroupRsp);
        EventManager.RemoveL2UEventListener("L2U_ItemBag_ItemUseRsp", OnHandleUseItem);
        EventManager.RemoveL2UEventListener<Dictionary<int, ErrorID>, Dictionary<int, int>>("L2U_ItemBag_EquipMultiRsp", OnHandleEquipedItem);
        EventManager.RemoveL2UEventListener<int, string>("L2U_ItemBag_ChangeClothesGroupNameRsp", OnHandleChangeClothesGroupNameRsp);
        EventManager.RemoveL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", OnHandleChangeAttr);
    }

    /// <summary>
    /// Checks the snapshot taken in PrepareToShow, minus ids the player has already clicked.
    /// </summary>
    public bool IsNewestItem(int itemId)
    {
        return m_NewestItemList.Contains(itemId);
    }

    /// <summary>
    /// The collocation button shows outfit slot 1 at once if outfits are cached; if none are, it
    /// requests them and OnHandleGetAllClothGroupRsp shows slot 1 when the response arrives. The
    /// other buttons set FilterType.
    /// </summary>
    public void OnClickFilterType(EItemBagTopBtnType topBtn)
    {
        switch (topBtn)
        {
            case EItemBagTopBtnType.CollocationBtn:
                List<Collocation> cList = ItemBagLogic.Instance.GetAllCollocations();
                if (cList.Count != 0)
                    ShowCollocationPanel(1);
                else
                {
                    GetClothesGroupReq cReq = new GetClothesGroupReq();
                    ClientNet.SendMessage(cReq);
                    NetWaitControl.StartWaiting(new[] { ProtoID.CMD_ITEM_GET_CLOTHES_GROUP_RSP }, false);
                }
                break;
            case EItemBagTopBtnType.ClothesBtn:
                FilterType = EBagFilterType.Clothes;
                break;
            case EItemBagTopBtnType.AccessoryBtn:
                FilterType = EBagFilterType.Accessory;
                break;
            case EItemBagTopBtnType.JewelryBtn:
                FilterType = EBagFilterType.Jewelry;
                break;
            case EItemBagTopBtnType.PropsBtn:
                FilterType = EBagFilterType.Props;
                break;
        }

    }

    /// <summary>
    /// Walks every dress slot below Dress_End, takes the model worn there by the preview character
    /// and maps the slot number to the matching bag item id; slots with no model or no bag item are
    /// left out, and nothing is sent if the map is empty.
    /// </summary>
    public void OnSaveCollocationClick()
    {
        Dictionary<int,int> dict = new Dictionary<int, int>();
        // The loop increments the enum, so it covers every value from None up to Dress_End.
        for (EItemType i = EItemType.None; i < EItemType.Dress_End; i++)
        {
            ItemStaticData info = m_Player.RoleFitting.GetCloth(i);
            string moduleName = info == null ? string.Empty : info.ModuleName;
            if (!string.IsNullOrEmpty(moduleName))
            {
                BasicItem item = ItemBagLogic.Instance.GetItem(i, moduleName);
                if (item != null)
                    dict.Add((int) i, item.m_nId);
            }
        }
        if (dict.Count > 0)
        {
            SaveClothesGroupReq req = new SaveClothesGroupReq { clothesGroupId = m_CollocationPanel.CurrentCollocationId, dictClothesGroup = dict };
            // An existing outfit keeps its name; an empty slot 1 to 5 gets "Combination N", and
            // any other id with no outfit is sent with an empty name.
            Collocation colocation = ItemBagLogic.Instance.GetCollocationById(req.clothesGroupId);
            string colName = string.Empty;
            if (colocation == null)
            {
                switch (req.clothesGroupId)
                {
                    case 1:
                        colName = "Combination 1";
                        break;
                    case 2:
                        colName = "Combination 2";
                        break;
                    case 3:
                        colName = "Combination 3";
                        break;
                    case 4:
                        colName = "Combination 4";
                        break;
                    case 5:
                        colName = "Combination 5";
                        break;
                }
            }
            else
                colName = colocation.Name;
            req.clothesGroupName = colName;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_ITEM_SAVE_CLOTHES_GROUP_RSP);
        }
    }

    /// <summary>
    /// Sends only the slots the fitting reports as changed; with no changes nothing is sent and the
    /// save effect is left as it is.
    /// </summary>
    public void OnSaveBtnClick()
    {
        ItemEquipMultiReq req = new ItemEquipMultiReq() {dictChangedEquipment = m_Player.RoleFitting.GetChangedEquipedItems()};
        if (req.dictChangedEquipment.Count > 0)
        {
            m_SaveBtnEff.GetComponent<ParticleSystem>().Stop();
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_ITEM_EQUIP_MULTI_RSP);
        }
    }

    public void OnCloseBtnClick()
    {
        // Returns to the current scene's window, passing this window's id.
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_ItemBag);
    }

    public void OnMallBtnClick()
    {
        UIManager.ShowUISync(EWndID.UI_MomoMall, null, EWndID.UI_ItemBag);
    }

    /// <summary>
    /// Splits the outfit's sorted clothes into unexpired ones, which are worn, and expired ones. If
    /// any are expired, the error view lists them with TryOnCollocation and the wearable list;
    /// otherwise that list is worn at once. Non-equipment entries are logged and skipped.
    /// </summary>
    public void OnTryOnCollocationClick()
    {
        Collocation col = ItemBagLogic.Instance.GetCollocationById(m_CollocationPanel.CurrentCollocationId);
        if (col != null)
        {
            List<BasicItem> list = ItemListSorted(col.GetClothes());
            List<BasicItem> unOwnClothes = new List<BasicItem>();
            List<BasicItem> noneExpiredClothes = new List<BasicItem>();
            for (int i = 0; i < list.Count; i++)
            {
                BasicItem item = list[i];
                if (ItemTypeFilter.IsEquip((EItemType)item.ItemInfo.Type))
                {
                    if (!item.m_IsExpired)
                    {
                        noneExpiredClothes.Add(item);
                        continue;
                    }
                    unOwnClothes.Add(item);
                }
                else
                    Debug.LogError("(OnTryOnClothGroup) this is not a equipment:" + item.m_nId);
            }
            if (unOwnClothes.Count > 0)
                ShowColErrorView(unOwnClothes, TryOnCollocation, noneExpiredClothes);
            else
                TryOnCollocation(noneExpiredClothes);
        }
    }

    public void OnClickItemButton(ItemElem item)
    {
        HideGuide();
        // The state is read before UnSelectAll clears it, so a second click on a selected item
        // leaves it deselected.
        bool tmpSelectState = item.IsSelected;
        if (m_CollocationPanel.IsShowing())
            m_CollocationPanel.UnSelectAll();
        else
            m_ItemGroup.UnSelectAll();
        item.IsSelected = !tmpSelectState;
        // Badges are refreshed only when an id was actually removed from the snapshot.
        if (m_NewestItemList.Contains(item.ItemData.m_nId))
        {
            m_NewestItemList.Remove(item.ItemData.m_nId);
            m_RightToggles.RefreshView();
            m_TopButtons.RefreshView(this);
        }
        // For equipment, an expired item opens quick buy, and a worn item whose type is outside 1
        // to 6 is taken off. Anything else is tried on and the guide moves to its save step.
        // Expired non-equipment does nothing.
        if (ItemTypeFilter.IsEquip((EItemType)item.ItemData.ItemInfo.Type))
        {
            if (item.ItemData.m_IsExpired)
            {
                ShoppingCartLogic.Instance.OnQuickBuyItem(item.ItemData.m_nId);
                return;
            }
            // Types 1 to 6 are never taken off by a click; they are always tried on.
            if (item.ItemData.ItemInfo.Type < 1 || item.ItemData.ItemInfo.Type > 6)
            {
                if (m_Player.RoleFitting.IsOnCloth(item.ItemData.ItemInfo))
                {
                    StartCoroutine(TryOffCloth(item.ItemData.ItemInfo));
                    return;
                }
            }
            StartCoroutine(TryOnCloth(item));
            GuideData.Instance.Trigger(EGuideStep.ChangeCloth_SaveCloth);
        }
        else if (!ItemTypeFilter.IsEquip((EItemType)item.ItemData.ItemInfo.Type) && !item.ItemData.m_IsExpired)
        {
            // A CanUse value of 0 only shows a tip; any other value opens the use dialog.
            if (item.ItemData.ItemInfo.CanUse == 0)
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("ItemCannotUse"), false);
            else
                ShowUseItemView(item);
        }        
    }

    /// <summary>
    /// Expects an outfit to exist for the current id, since its name is read straight from the
    /// lookup result.
    /// </summary>
    public void OnRenameCollocationClick()
    {
        if (m_RenameCollocation == null)
        {
            GameObject gb = (GameObject) Instantiate(m_RenameColObj);
            gb.transform.SetParent(transform);
            gb.name = "RenameCollocation";
            RectTransform rect = gb.GetComponent<RectTransform>();
            rect.anchoredPosition3D = Vector3.zero;
            rect.sizeDelta = Vector2.zero;
            gb.transform.localScale = Vector3.one;
            m_RenameCollocation = gb.GetComponent<RenameCollocation>();
        }
        m_RenameCollocation.ShowView(m_CollocationPanel.CurrentCollocationId, ItemBagLogic.Instance.GetCollocationById(m_CollocationPanel.CurrentCollocationId).Name);
    }

    /// <summary>
    /// Reinitialises the fitting's cloth info, clears each of the four jewelry slots whose shown
    /// item is no longer on the body, re-applies jewelry from player attributes, rebuilds the
    /// model, refreshes equip marks and stops the save effect.
    /// </summary>
    public void OnResetBtnClick()
    {
        m_Player.RoleFitting.InitClothInfo();
        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_Ear)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_Ear);
        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_Neck)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_Neck);
        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_LeftFinger)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_LeftFinger);
        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_RightFinger)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_RightFinger);
        // Enum.IsDefined with a string matches enum names, so only attribute keys named like an
        // EItemType are read as item ids for that slot; CreateRole does the same scan.
        List<string> jewelTypeList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
        for (int i = 0; i < jewelTypeList.Count; i++)
        {
            if (Enum.IsDefined(typeof (EItemType), jewelTypeList[i]))
            {
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(jewelTypeList[i]);
                ItemStaticData data = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
                if (data != null)
                    m_JewelryGroup.SetJewelry((EItemType) data.Type, data);
            }
        }
        // Runs on GameMain's coroutine host rather than on this window's GameObject.
        GameMain.maingame.StartCoroutine(m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false));
        m_ItemGroup.RefreshEquipStatus(m_Player);
        m_SaveBtnEff.GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// A non-null errorDict means some slots failed: each failure is logged with the item id from
    /// equipDict for that slot, and the preview is reset through OnResetBtnClick.
    /// </summary>
    private void OnHandleEquipedItem(Dictionary<int, ErrorID> errorDict, Dictionary<int, int> equipDict)
    {
        if (errorDict != null)
        {
            foreach (KeyValuePair<int, ErrorID> pair in errorDict)
                Debug.Log("Part : " + (EItemType)pair.Key + "  ErrorID: " + pair.Value + " IitemID:" + equipDict[pair.Key]);
            OnResetBtnClick();
        }
        HideGuide();
    }

    /// <summary>
    /// If the panel is showing, its toggles are redrawn with the renamed slot selected; then the
    /// rename popup is hidden, so that popup must already exist.
    /// </summary>
    private void OnHandleChangeClothesGroupNameRsp(int colId, string colName)
    {
        if (m_CollocationPanel.IsShowing())
            ShowCollocationToggles(colId);
        m_RenameCollocation.SetViewVisible(false);
    }

    /// <summary>
    /// Redraws the grid with the current category and sub-category and refreshes the badges; if the
    /// collocation panel is showing, it reloads the current outfit instead.
    /// </summary>
    private void OnHandleUpdateItem(List<GridItem> updateList)
    {
        if (!m_CollocationPanel.IsShowing())
        {
            ShowRightToggles(m_FilterType, (int) EItemBagRightToggleType.All);
            ShowItemGroup(ItemListSorted(ItemBagLogic.Instance.FilterItem(FilterType, DetailFilterType)));
            m_TopButtons.RefreshView(this);
        }
        else
            ShowCollocationPanel(m_CollocationPanel.CurrentCollocationId);
    }

    private void OnHandleUseItem()
    {
    }
    
    /// <summary>
    /// Shows the saved outfit slot.
    /// </summary>
    private void OnHandleSaveClothGroupRsp(int clothesGroupId, string clothGroupname)
    {
        ShowCollocationPanel(clothesGroupId);
    }

    /// <summary>
    /// Shows outfit slot 1 once the outfits have arrived.
    /// </summary>
    private void OnHandleGetAllClothGroupRsp()
    {
        ShowCollocationPanel(1);
    }

    /// <summary>
    /// Same currency refresh as PrepareToShow, run whenever the player's attributes change.
    /// </summary>
    private void OnHandleChangeAttr()
    {
        m_GCoinText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG.ToString();
        m_MCoinText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString();
        m_CouponText.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Coupon.ToString();
    }

    /// <summary>
    /// The popup receives the callback and its data; OnTryOnCollocationClick passes
    /// TryOnCollocation and the list of wearable clothes.
    /// </summary>
    private void ShowColErrorView(List<BasicItem> infoList, Callback<object> callback, object data)
    {
        if (m_ColErrorView == null)
        {
            GameObject gb = (GameObject) Instantiate(m_ColErrorViewObj);
            gb.transform.SetParent(transform);
            gb.name = "CollocationErrorView";
            RectTransform rect = gb.GetComponent<RectTransform>();
            rect.anchoredPosition3D = Vector3.zero;
            rect.sizeDelta = Vector2.zero;
            gb.transform.localScale = Vector3.one;
            m_ColErrorView = gb.GetComponent<CollocationErrorView>();
        }
        m_ColErrorView.OnShowErrorItems(infoList, callback, data);
    }

    private void ShowUseItemView(ItemElem item)
    {
        if (m_UseItemView == null)
        {
            GameObject gb = (GameObject) Instantiate(m_UseItemViewPreb);
            gb.transform.SetParent(transform);
            gb.transform.localPosition = Vector3.zero;
            gb.transform.localScale = Vector3.one;
            gb.name = "UseItemView";
            m_UseItemView = gb.GetComponent<UseItemControl>();
        }
        // The callback receives the chosen count and sends an ItemUseReq for this item's static
        // id, with col fixed at 1.
        m_UseItemView.Init(item.ItemData.ItemInfo, item.ItemData.m_nCount, "Use item(s)", i =>
        {
            ItemUseReq req = new ItemUseReq();
            req.itemId = item.ItemData.ItemInfo.Id;
            req.count = i;
            req.col = 1;
            ClientNet.SendMessage(req);
        }, null, string.Empty);
    }

    /// <summary>
    /// Selects colId in the toggle row, shows that outfit's sorted clothes, or null for an empty
    /// slot, and hides the grid; ShowItemGroup does the reverse.
    /// </summary>
    private void ShowCollocationPanel(int colId)
    {
        ShowCollocationToggles(colId);
        Collocation col = ItemBagLogic.Instance.GetCollocationById(colId);
        m_CollocationPanel.ShowView(colId, col != null ? ItemListSorted(col.GetClothes()) : null, OnClickItemButton);
        m_ItemGroup.SetViewVisible(false);
    }

    /// <summary>
    /// The same five outfit toggles each time, with colId selected.
    /// </summary>
    private void ShowCollocationToggles(int colId)
    {
        m_RightToggles.ShowView(new List<int>
            { 
                (int)EItemBagRightToggleType.Cloth_Col1,
                (int)EItemBagRightToggleType.Cloth_Col2,
                (int)EItemBagRightToggleType.Cloth_Col3,
                (int)EItemBagRightToggleType.Cloth_Col4,
                (int)EItemBagRightToggleType.Cloth_Col5
            }, colId, OnClickRightToggle);
    }

    /// <summary>
    /// Builds All followed by every toggle value from the category's start to its end inclusive, so
    /// each range depends on the enum order. Example: Props gives All, Props_Consumable through
    /// Props_Special. Categories with no case of their own get the Cloth_Coat to Surface_Sock
    /// range.
    /// </summary>
    private void ShowRightToggles(EBagFilterType filterType, int toggleId)
    {
        List<int> toggleList = new List<int>();
        EItemBagRightToggleType startToggle, endToggle;
        switch (filterType)
        {
            case EBagFilterType.Clothes:
                startToggle = EItemBagRightToggleType.Cloth_Hair;
                endToggle = EItemBagRightToggleType.Cloth_Shoes;
                break;
            case EBagFilterType.Accessory:
                startToggle = EItemBagRightToggleType.Cloth_Head;
                endToggle = EItemBagRightToggleType.Accessory_Arm;
                break;
            case EBagFilterType.Jewelry:
                startToggle = EItemBagRightToggleType.Jewelry_LeftFinger;
                endToggle = EItemBagRightToggleType.Jewelry_Ear;
                break;
            case EBagFilterType.Props:
                startToggle = EItemBagRightToggleType.Props_Consumable;
                endToggle = EItemBagRightToggleType.Props_Special;
                break;
            default:
                startToggle = EItemBagRightToggleType.Cloth_Coat;
                endToggle = EItemBagRightToggleType.Surface_Sock;
                break;
        }
        toggleList.Add((int) EItemBagRightToggleType.All);
        for (EItemBagRightToggleType i = startToggle; i <= endToggle; i++)
        {
            toggleList.Add((int)i);
        }
        m_RightToggles.ShowView(toggleList, toggleId, OnClickRightToggle);
    }

    /// <summary>
    /// Shows the list, marks what the preview wears, and hides the collocation panel.
    /// </summary>
    private void ShowItemGroup(List<BasicItem> itemList)
    {
        m_ItemGroup.ShowView(itemList, OnClickItemButton);
        m_ItemGroup.RefreshEquipStatus(m_Player);
        m_CollocationPanel.SetViewVisible(false);
    }

    /// <summary>
    /// Steps the fitting coroutine by hand, waiting one frame per step and discarding whatever it
    /// yields. Afterwards it updates the equip marks and the jewelry slot, and the save effect
    /// plays only while changes remain unsaved.
    /// </summary>
    private IEnumerator TryOnCloth(ItemElem itemElem)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOnCloth(itemElem.ItemData.ItemInfo, EGameLayer.Player_UI);
        while (itor.MoveNext())
            yield return null;
        m_ItemGroup.RefreshEquipStatus(m_Player);
        m_JewelryGroup.SetJewelry((EItemType)itemElem.ItemData.ItemInfo.Type, itemElem.ItemData.ItemInfo);
        if (m_Player.RoleFitting.GetChangedEquipedItems().Count == 0)
            m_SaveBtnEff.GetComponent<ParticleSystem>().Stop();
        else
            m_SaveBtnEff.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Same stepping as TryOnCloth, but the jewelry slot for the item's type is cleared.
    /// </summary>
    private IEnumerator TryOffCloth(ItemStaticData itemData)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOffCloth(itemData, EGameLayer.Player_UI);
        while (itor.MoveNext())
            yield return null;
        m_ItemGroup.RefreshEquipStatus(m_Player);
        m_JewelryGroup.SetJewelry((EItemType)itemData.Type, null);
        if (m_Player.RoleFitting.GetChangedEquipedItems().Count == 0)
            m_SaveBtnEff.GetComponent<ParticleSystem>().Stop();
        else
            m_SaveBtnEff.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Applies each item with the logic-only try-on and rebuilds the body once at the end; data
    /// that is not a List&lt;BasicItem&gt; is ignored, and an empty list rebuilds nothing.
    /// </summary>
    private void TryOnCollocation(object data)
    {
        List<BasicItem> colList = data as List<BasicItem>;
        if (colList != null)
        {
            for (int i = 0; i < colList.Count; i++)
            {
                BasicItem item = colList[i];
                m_Player.RoleFitting.TryOnClothLogic(item.ItemInfo);
                m_ItemGroup.RefreshEquipStatus(m_Player);
                m_JewelryGroup.SetJewelry((EItemType) item.ItemInfo.Type, item.ItemInfo);
            }
            if (colList.Count > 0)
            {
                ShowCollocationPanel(m_CollocationPanel.CurrentCollocationId);
                GameMain.maingame.StartCoroutine(RebuildBody());
            }
        }
    }

    /// <summary>
    /// Keeps the loading overlay up while the model is rebuilt, stepping the coroutine frame by
    /// frame.
    /// </summary>
    private IEnumerator RebuildBody()
    {
        LoadingControl.ShowLoading(true);
        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        while (itor.MoveNext())
            yield return null;
        LoadingControl.ShowLoading(false);
    }

    /// <summary>
    /// Clicking a jewelry slot takes that item off the preview.
    /// </summary>
    private void OnClickJewelryBtn(ItemStaticData itemInfo)
    {
        StartCoroutine(TryOffCloth(itemInfo));
    }

    private void OnClickRightToggle(int toggleId)
    {
        // Ids up to 10 are treated as outfit slots, and larger ids as sub-category filters;
        // choosing hair advances the guide.
        if (toggleId <= 10)
            ShowCollocationPanel(toggleId);
        else
        {
            DetailFilterType = (EItemBagRightToggleType) toggleId;
            if (DetailFilterType == EItemBagRightToggleType.Cloth_Hair)
                GuideData.Instance.Trigger(EGuideStep.ChangeCloth_ClickItemElem);
        }
    }

    /// <summary>
    /// Sorts into four groups: newest items, then equipped, then unexpired, then expired. An item
    /// joins the newest group when RemoveNewestItem returns true, and that call is made for every
    /// item visited. Every item matches one branch, so the input list is emptied. Example: A new, B
    /// equipped, C unexpired and D expired give A, B, C, D. A null list returns an empty list.
    /// </summary>
    private List<BasicItem> ItemListSorted(List<BasicItem> itemList)
    {
        if (itemList != null)
        {
            List<BasicItem> newestItems = new List<BasicItem>();
            List<BasicItem> selectItems = new List<BasicItem>();
            List<BasicItem> unSelectItems = new List<BasicItem>();
            List<BasicItem> outOfDateItems = new List<BasicItem>();
            // Walking backwards keeps RemoveAt from shifting the items not yet visited.
            for (int i = itemList.Count - 1; i >= 0 ; i--)
            {
                if (ItemBagLogic.Instance.RemoveNewestItem(itemList[i].m_nId))
                {
                    newestItems.Add(itemList[i]);
                    itemList.RemoveAt(i);
                }
                else if (itemList[i].m_IsEquiped)
                {
                    selectItems.Add(itemList[i]);
                    itemList.RemoveAt(i);
                }
                else if(!itemList[i].m_IsExpired)
                {
                    unSelectItems.Add(itemList[i]);
                    itemList.RemoveAt(i);
                }
                else if (itemList[i].m_IsExpired)
                {
                    outOfDateItems.Add(itemList[i]);
                    itemList.RemoveAt(i);
                }
            }
            // sorting
            SortNewestItems(newestItems);
            SortEquipedItems(selectItems);
            DefaultSort(unSelectItems);
            DefaultSort(outOfDateItems);
            DefaultSort(itemList);
            // merge
            List<BasicItem> retList = new List<BasicItem>();
            retList.AddRange(newestItems);
            retList.AddRange(selectItems);
            retList.AddRange(unSelectItems);
            retList.AddRange(outOfDateItems);
            retList.AddRange(itemList);
            return retList;
        }
        return new List<BasicItem>();
    }

    /// <summary>
    /// Oldest creation time first.
    /// </summary>
    private void SortNewestItems(List<BasicItem> newestList)
    {
        newestList.Sort((item1, item2) => item1.ItemCreateTime.CompareTo(item2.ItemCreateTime));
    }
    
    private void SortEquipedItems(List<BasicItem> equipedItems)
    {
        equipedItems.Sort(SortWithDefined);
    }

    /// <summary>
    /// Orders by the configured type rank and returns 0 when the ranks are equal.
    /// </summary>
    int SortWithDefined(BasicItem item1, BasicItem item2)
    {
        if (m_ItemSortOrder.GetOrder((EItemType)item1.ItemInfo.Type) > m_ItemSortOrder.GetOrder((EItemType)item2.ItemInfo.Type))
            return 1;
        if (m_ItemSortOrder.GetOrder((EItemType)item1.ItemInfo.Type) < m_ItemSortOrder.GetOrder((EItemType)item2.ItemInfo.Type))
            return -1;
        return 0;
    }

     /// <summary>
     /// Ranks names by their index in the array returned by GlobalFunc.SortString. Different names
     /// compare by that index, and equal names fall back to type rank.
     /// </summary>
     private void DefaultSort(List<BasicItem> itemList)
    {
        string[] nameArr = new string[itemList.Count];
        for (int i = 0; i < itemList.Count; i++)
            nameArr[i] = itemList[i].ItemInfo.Name;
        nameArr = GlobalFunc.SortString(nameArr);
        itemList.Sort((item1, item2) =>
        {
            if(!item1.ItemInfo.Name.Equals(item2.ItemInfo.Name))
                return Array.IndexOf(nameArr, item1.ItemInfo.Name) > Array.IndexOf(nameArr, item2.ItemInfo.Name) ? 1 : -1;
            if (m_ItemSortOrder.GetOrder((EItemType)item1.ItemInfo.Type) > m_ItemSortOrder.GetOrder((EItemType)item2.ItemInfo.Type))
                return 1;
            if(m_ItemSortOrder.GetOrder((EItemType)item1.ItemInfo.Type) < m_ItemSortOrder.GetOrder((EItemType)item2.ItemInfo.Type))
                return -1;
            return 0;
        });
    }

    /// <summary>
    /// Creates the preview player only while m_Player is null and applies its jewelry from
    /// attributes. It then waits for the model to build, points a full-viewport camera with a
    /// transparent background at it, places the player, and routes the camera into the RawImage.
    /// </summary>
    private IEnumerator CreateRole()
    {
        if(m_Player == null)
            m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
        List<string> jewelTypeList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
        for (int i = 0; i < jewelTypeList.Count; i++)
        {
            if (Enum.IsDefined(typeof (EItemType), jewelTypeList[i]))
            {
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(jewelTypeList[i]);
                ItemStaticData data = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
                if(data != null)
                    m_JewelryGroup.SetJewelry((EItemType) data.Type, data);
            }
        }
        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        while (itor.MoveNext())
            yield return null;
        UnityEngine.Camera roleCamera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI);
        m_Player.transform.position = UiPlayerModelPos.ItemBagPos;
        roleCamera.clearFlags = CameraClearFlags.SolidColor;
        // Zero alpha lets only the character show over the UI.
        roleCamera.backgroundColor = new Color(0, 0, 0, 0);
        roleCamera.rect = new Rect(0, 0, 1, 1);
        m_FittingZoom.TargetPlayer = m_Player;
        m_Player.RoleAni.PlayerJustStand();
        Vector2 size = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        if (m_RenderTexture == null)
        {
            // Sized from the RawImage's rect, with 4x anti-aliasing.
            m_RenderTexture = RenderTexture.GetTemporary((int) size.x, (int) size.y, 2,
                RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        }
        roleCamera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);
    }

    private void ShowGuide()
    {
        StartCoroutine(DrawGuide());
    }

    /// <summary>
    /// Frees the shared guide only while it is active and parented to this window, so another
    /// window's guide is left alone.
    /// </summary>
    private void HideGuide()
    {
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == transform)
            CommonUI.Instance.CommonGuide.Free();
    }

    /// <summary>
    /// Waits one frame, then highlights the target for the current step: the hair toggle, the
    /// second item element, or the save button.
    /// </summary>
    private IEnumerator DrawGuide()
    {
        yield return null;
        if (GuideData.Instance.CurrentStep == EGuideStep.ChangeCloth_SelectClothType)
        {
            RectTransform rect = m_RightToggles.GetToggleItemByToggleId((int) EItemBagRightToggleType.Cloth_Hair).gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(transform, new[] { new GuidePosData(rect.position, rect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.ChangeCloth_ClickItemElem)
        {
            RectTransform rect = m_ItemGroup.ItemElemList[1].gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(transform, new[] { new GuidePosData(rect.position, rect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.ChangeCloth_SaveCloth)
        {
            RectTransform rect = m_SaveBtn.gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(transform, new[] { new GuidePosData(rect.position, rect.rect) }, true);
        }
    }
}
