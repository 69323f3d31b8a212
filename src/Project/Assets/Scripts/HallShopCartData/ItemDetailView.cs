/*
 * Shows the detail tooltip for one item, optionally with a 3D preview of the item worn by a player
 * model. ShowUI takes the caller's ItemDetailViewModel and passes it to ShowView, which fills the
 * texts, picks one of two layouts and, for equipment, starts the CreateRole coroutine. CreateRole
 * renders the model through its own camera into a RenderTexture shown by m_ModelImage. The preview
 * player and that texture live in fields. SetViewVisible(false) and OnDisable tear them down, so
 * hiding, freeing and disabling all end in the same cleanup. Free returns the view to a remembered
 * parent or to the CommonUI root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 商城详情界面
/// </summary>
public class ItemDetailView : MonoBehaviour, IStaticAttachedCommonUI
{
    /// <summary>左侧背景</summary>
    [SerializeField] private RectTransform m_BkgLeft;
    /// <summary>右侧背景</summary>
    [SerializeField] private RectTransform m_BkgRight;
    /// <summary>详情</summary>
    [SerializeField] private RectTransform m_ItemInfoView;

    /// <summary>标题</summary>
    [SerializeField] private RectTransform m_TitleObj;
    /// <summary> 高亮 </summary>
    [SerializeField] private RectTransform m_Highlight;

    /// <summary>物品名</summary>
    [SerializeField] private Text m_ItemName;
    /// <summary>物品图标</summary>
    [SerializeField] private CommonItemBase m_ItemIcon;
    /// <summary>装备需求</summary>
    [SerializeField] private Text m_EquipedDemand;
    /// <summary>时间信息</summary>
    [SerializeField] private Text m_TimeText;
    /// <summary>物品描述</summary>
    [SerializeField] private Text m_DescText;
    /// <summary>物品提示</summary>
    [SerializeField] private Text m_TipsInfoText;
    /// <summary>购物车文字</summary>
    [SerializeField] private Text m_BuyBtnText;
    /// <summary>购物车按钮</summary>
    [SerializeField] private Button m_BtnBuy;

    /// <summary>左上角拍点标记</summary>
    [SerializeField] private Transform m_TopLeftShowModel;
    /// <summary>右下角拍点标记</summary>
    [SerializeField] private Transform m_BottomRightShowModel;
    /// <summary>缩放区域组件，提供拍摄区域</summary>
    [SerializeField] private FittingZoom m_FittingZoom;
    /// <summary>3D模型显示组件</summary>
    [SerializeField] private RawImage m_ModelImage;
    /// <summary>模型视图物体</summary>
    [SerializeField] private GameObject m_ModelViewObj;
    /// <summary>VIP标识</summary>
    [SerializeField] private GameObject m_VipLabel;
    /// <summary>UI根节点preset tranform</summary>
    private Transform m_Transform;
    /// <summary>UI根节点preset RectTransform</summary>
    private RectTransform m_RectTransform;
    /// <summary>原始parent，关闭UI之后重置</summary>
    private Transform m_PreParent = null;

    /// <summary>主Player</summary>
    private GamePlayer m_Player = null;
    /// <summary>展示时临时创建的RenderTexture</summary>
    private RenderTexture m_RenderTexture;

    public void AttachTo(Transform parentTran, bool top = false)
    {
        // The previous parent is recorded only when the parent really changes, so attaching twice
        // to the same parent keeps the first remembered parent.
        if (m_Transform.parent != parentTran)
        {
            m_PreParent = m_Transform.parent;

            m_Transform.SetParent(parentTran);
        }

        if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        // Resets offset, size delta and scale so the view fits its new parent the same way each
        // time, whatever transform it had before.
        m_RectTransform.anchoredPosition3D = Vector3.zero;
        m_RectTransform.sizeDelta = Vector2.zero;
        m_Transform.localScale = Vector3.one;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        // Without a parent the view stays where it is; top alone can still move it to the front of
        // its siblings.
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        // The icon is hidden until ShowView initialises it again, so a rejected or null uiData
        // never shows the previous item's icon.
        m_ItemIcon.SetViewVisible(false);

        if (uiData != null)
        {
            System.Type type = uiData.GetType();
            // The check is on the exact runtime type, so a subclass of ItemDetailViewModel is
            // rejected as invalid. A null uiData shows nothing and logs nothing.
            if (type == typeof(ItemDetailViewModel))
            {
                ItemDetailViewModel model = (ItemDetailViewModel)uiData;
                ShowView(model.ItemId, model.CanBuy, model.ShowModel);
            }
            else
            {
                Debug.LogError("Invalid param !");
            }
        }
    }

    public void HideUI()
    {
        SetViewVisible(false);

        // Announces that the tooltip closed; it pairs with the true broadcast in ShowView.
        EventManager.BroadcastU2UEvent("U2U_ItemTipsEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void Free()
    {
        Transform commonUiTran = CommonUI.Instance.GetTransform();

        // The view is reparented only when it sits outside the CommonUI root. It goes back to the
        // remembered parent if that parent's own GameObject is active, and otherwise to the root.
        if (m_Transform.parent != commonUiTran)
        {
            if (m_PreParent != null && m_PreParent.gameObject.activeSelf)
            {
                m_Transform.SetParent(m_PreParent);
            }
            else
            {
                m_Transform.SetParent(commonUiTran);
            }

            m_RectTransform.anchoredPosition3D = Vector3.zero;
            m_RectTransform.sizeDelta = Vector2.zero;
            m_Transform.localScale = Vector3.one;
        }

        // From now on the CommonUI root is the remembered parent, so the next AttachTo to a new
        // parent replaces it.
        m_PreParent = commonUiTran;

        HideUI();
    }

    /// <summary>关闭物品Tips界面</summary>
    public void OnCloseItemTipsWnd()
    {
        HideUI();
    }

    /// <summary>放入购物车，关闭Tips界面</summary>
    public void OnBuyItemButton()
    {
        // Reads the item id from the icon, so ShowView must already have run. If no mall good
        // matches, nothing is added but the view still closes.
        Protocols.MomoGoods mGood = MomoMallData.Instance.GetMomoGoodByItemId(m_ItemIcon.ItemStaticData.Id);
        if (mGood != null)
        {
            ShoppingCartData.Instance.AddCartGood(mGood.Id);
            // The cart gets the good in both cases; only goods that can be sold produce the
            // success bubble.
            if (!mGood.IsNoSell)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Mall_SuccessAddtoShoppingCart"), false);
            }
            Messenger.Broadcast("U2U_RefreshCartTips", MessengerMode.DONT_REQUIRE_LISTENER);
            // The quick cart window opens only when the mall window is not already showing.
            if (!UIManager.uimanager.IsUIShowing(EWndID.UI_MomoMall))
            {
                UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
            }
        }

        HideUI();
    }

    /// <summary>显示物品提示界面</summary>
    /// <param name="itemId">物品ID，读表使用</param>
    /// <param name="canBuy">是否可以购买，将会显示购物车按钮</param>
    /// <param name="showModel">是否显示装备模型</param>
    private void ShowView(int itemId, bool canBuy, bool showModel)
    {
        // InitItem loads the static data. If none is found, the view is not made visible and only
        // the VIP label is reset.
        m_ItemIcon.InitItem(itemId, true, true);
        m_ItemIcon.SetViewVisible(true);

        if (m_ItemIcon.ItemStaticData != null)
        {
            // The view must be active before ShowModelView, because that method starts a coroutine
            // and Unity cannot start one on an inactive GameObject.
            SetViewVisible(true);
            // The preview appears only when the caller asks for it and the item type is equipment.
            // Other items use the narrow layout.
            ShowModelView(showModel && ItemTypeFilter.IsEquip((StaticData.EItemType)m_ItemIcon.ItemStaticData.Type));

            m_ItemName.text = m_ItemIcon.ItemStaticData.Name;
            m_VipLabel.SetActive(m_ItemIcon.ItemStaticData.VIPLevelReq > 0);
            // A maximum timeout means the item never expires and hides the time line. Only a
            // timeout later than the minimum date shows the formatted expiry.
            if (!GlobalFunc.IsMaxDateTime(m_ItemIcon.ItemStaticData.Timeout))
            {
                if (m_ItemIcon.ItemStaticData.Timeout > System.DateTime.Parse("0001/01/01 00:00:00"))
                {
                    m_TimeText.enabled = true;
                    m_TimeText.text = SystemTips.GetTipsContent("Item_ValidDates") + m_ItemIcon.ItemStaticData.Timeout.ToString("yyyy'/'MM'/'dd\n HH':'mm':'ss");
                }
            }
            else
            {
                m_TimeText.enabled = false;
            }
            string levelRequireStr = m_ItemIcon.ItemStaticData.LevelReq > 0 ? SystemTips.GetTipsContent("Item_LevelRequire") + m_ItemIcon.ItemStaticData.LevelReq : string.Empty;
            string popularReqStr = m_ItemIcon.ItemStaticData.PopularReq > 0 ? SystemTips.GetTipsContent("Item_PopularRequire") + m_ItemIcon.ItemStaticData.PopularReq : string.Empty;
            string vipLevelReqStr = m_ItemIcon.ItemStaticData.VIPLevelReq > 0 ? SystemTips.GetTipsContent("Item_VipLevelRequire") + m_ItemIcon.ItemStaticData.VIPLevelReq : string.Empty;
            // Requirements with a value of zero or less are left out, and the others are joined
            // with line breaks. For example, LevelReq 10, PopularReq 0 and VIPLevelReq 2 give the
            // level text plus 10, then a new line with the VIP text plus 2.
            m_EquipedDemand.text = levelRequireStr + (!string.IsNullOrEmpty(popularReqStr) ? "\n" + popularReqStr : string.Empty) + (!string.IsNullOrEmpty(vipLevelReqStr) ? "\n" + vipLevelReqStr : string.Empty);
            m_DescText.text = m_ItemIcon.ItemStaticData.Desc.Trim();
            m_TipsInfoText.text = m_ItemIcon.ItemStaticData.Tips.Trim();

            // The buy button is shown only when the caller set CanBuy.
            m_BtnBuy.gameObject.SetActive(canBuy);

            EventManager.BroadcastU2UEvent("U2U_ItemTipsEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            m_VipLabel.SetActive(false);
        }
    }

    /// <summary>装备模型显示界面</summary>
    private void ShowModelView(bool flag)
    {
        // The wide layout sets two 304 by 445 backgrounds centred at x ±152, so they meet at the
        // middle for a total width of 608. The narrow layout uses two 168 by 400 halves at ±84, a
        // total width of 336.
        if (flag)
        {
            m_ModelViewObj.SetActive(true);

            m_TitleObj.anchoredPosition3D = Vector3.up * 172f;

            m_BkgLeft.anchoredPosition3D = Vector3.right * (-152f) + Vector3.up * (-20f);
            m_BkgLeft.sizeDelta = Vector2.right * 304f + Vector2.up * 445f;
            m_BkgRight.anchoredPosition3D = Vector3.right * 152f + Vector3.up * (-20f);
            m_BkgRight.sizeDelta = Vector2.right * 304f + Vector2.up * 445f;

            m_ItemInfoView.anchoredPosition3D = Vector3.right * 140f + Vector3.up * 10f;
            m_BtnBuy.GetComponent<RectTransform>().anchoredPosition3D = Vector3.right * 61f + Vector3.up * (-218f);
            m_Highlight.anchoredPosition3D = Vector3.right * 66f + Vector3.up * (-246f);

            StartCoroutine(CreateRole());
        }
        else
        {
            m_ModelViewObj.SetActive(false);

            m_TitleObj.anchoredPosition3D = Vector3.up * 170;

            m_BkgLeft.anchoredPosition3D = Vector3.right * (-84f) + Vector3.up * 0f;
            m_BkgLeft.sizeDelta = Vector2.right * 168f + Vector2.up * 400f;
            m_BkgRight.anchoredPosition3D = Vector3.right * 84 + Vector3.up * 0f;
            m_BkgRight.sizeDelta = Vector2.right * 168f + Vector2.up * 400f;

            m_ItemInfoView.anchoredPosition3D = Vector3.right * 0f;
            m_BtnBuy.GetComponent<RectTransform>().anchoredPosition3D = Vector3.right * 0f + Vector3.up * (-162f);
            m_Highlight.anchoredPosition3D = Vector3.right * 5f + Vector3.up * (-193f);
        }
    }

    void Awake()
    {
        // The view survives scene loads, so it is shown and hidden again rather than rebuilt.
        DontDestroyOnLoad(gameObject);
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();

        // Starts hidden; this also triggers OnDisable, which runs the cleanup once on an empty
        // view.
        SetViewVisible(false);
    }

    void OnDisable()
    {
        // Repeats the cleanup in SetViewVisible so it also runs when a parent deactivates the
        // view. When SetViewVisible(false) is the cause, these steps run twice and must tolerate
        // that.
        m_ItemIcon.ReleaseAtlas();
        // 必须保证删除了场景中的player
        GamePlayer.DestoryGamePlayer(m_Player);
        m_ModelImage.texture = null;
        m_ModelImage.gameObject.SetActive(false);
        // 释放掉临时创建的RenderTexture
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }
        /* 每次重新打开界面，先恢复DescText的高度
            * 之前数据不刷新字体的高度，倒置界面闪动刷新数据，文字内容唯一
            * 之前滑动到一定高度，物品文字内容造成界面糟糕显示，现在显示正常
            */
        RectTransform rect = m_DescText.GetComponent<RectTransform>();
        // Resets the description text's scroll offset on y so a reopened view starts at the top of
        // its text.
        rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, 0, 0);
    }

    private void SetViewVisible(bool flag)
    {
        // Deactivating first fires OnDisable before the explicit cleanup below.
        gameObject.SetActive(flag);

        if (!flag)
        {
            m_ItemIcon.ReleaseAtlas();
            // 必须保证删除了场景中的player
            GamePlayer.DestoryGamePlayer(m_Player);
            m_ModelImage.texture = null;
            m_ModelImage.gameObject.SetActive(false);
            // 释放掉临时创建的RenderTexture
            if (m_RenderTexture != null)
            {
                m_RenderTexture.Release();
            }
            /* 每次重新打开界面，先恢复DescText的高度
             * 之前数据不刷新字体的高度，倒置界面闪动刷新数据，文字内容唯一
             * 之前滑动到一定高度，物品文字内容造成界面糟糕显示，现在显示正常
             */
            RectTransform rect = m_DescText.GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, 0, 0);
        }
    }

    private IEnumerator CreateRole()
    {
        // An item sex of 0, or a sex equal to the main player's, builds the preview from the main
        // player's attributes. Any other sex builds a new player of the item's sex.
        if (m_ItemIcon.ItemStaticData.Sex == 0 || m_ItemIcon.ItemStaticData.Sex == (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex)
        {
            if (m_Player == null)
            {
                m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
            }
        }
        else
        {
            // 性别不同进行脱装备
            var attrData = new PlayerAttrData { Sex = (Protocols.ESex)m_ItemIcon.ItemStaticData.Sex };

            if (m_Player == null)
            {
                m_Player = GamePlayer.CreatePlayerLogic(attrData);
            }
            // The new player is dressed in that sex's default clothes, one per item type, skipping
            // ids with no static data. The previewed item is then tried on over them.
            var defaultColthDict = ItemBagLogic.Instance.GetAllDefaultClothEquips(attrData.Sex);
            List<StaticData.EItemType> list = new List<StaticData.EItemType>(defaultColthDict.Keys);
            for (int i = 0; i < list.Count; ++i)
            {
                var itemData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(defaultColthDict[list[i]]);
                if (itemData != null)
                {
                    m_Player.RoleFitting.TryOnClothLogic(itemData);
                }
            }
        }
        // The item goes on last so it overrides whatever that slot already held.
        m_Player.RoleFitting.TryOnClothLogic(m_ItemIcon.ItemStaticData);

        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        // Advances the physics creation one step per frame and ignores what each step yields.
        while (itor.MoveNext()) { yield return null; }

        // The camera's view is framed by the two marker transforms at the top left and bottom
        // right of the preview area.
        Camera roleCamera = m_Player.CreateUIRoleCamera(
            m_TopLeftShowModel.position,
            m_BottomRightShowModel.position,
            null,
            EGameLayer.Player_UI);

        m_Player.transform.position = UiPlayerModelPos.ItemDetailViewPos;

        // 设置摄像机渲染区域
        roleCamera.clearFlags = CameraClearFlags.SolidColor;
        // A fully transparent clear colour lets the RawImage show only the model over the UI
        // background.
        roleCamera.backgroundColor = new Color(0, 0, 0, 0);
        roleCamera.rect = new Rect(0, 0, 1, 1);

        // 缩放功能参数设置
        m_FittingZoom.TargetPlayer = m_Player;

        // 关闭动画
        m_Player.RoleAni.PlayerJustStand();

        Vector2 size = m_ModelImage.transform.GetComponent<RectTransform>().rect.size;
        if (m_RenderTexture == null)
        {
            // The texture is sized in pixels to the RawImage rect and created only once; later
            // previews reuse it.
            m_RenderTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        }
        roleCamera.targetTexture = m_RenderTexture;
        m_ModelImage.texture = m_RenderTexture;
        m_ModelImage.gameObject.SetActive(true);
    }
}
