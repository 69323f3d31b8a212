/*
 * Shows the clothes worn by one or two players as a grid of item cells and lets the user put them
 * all into a quick shopping cart. ShowUI, given a dictionary with left data under key 0 and right
 * data under key 1, or ShowView, given the two records directly, stores both sides, sets up the
 * two toggles and calls RefreshView. RefreshView picks the non-default equipment and hands it to
 * InitList, which fills the grid from pooled ClothItem cells. The toggle handlers redraw the grid
 * for one side, and OnBuyAllBtnClick walks the visible cells to fill the cart. Cells in
 * m_ClothList are hidden and reused rather than destroyed, and their atlases are released whenever
 * the view is disabled.
 */
using StaticData;
using Protocols;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 衣物试穿界面
/// </summary>
public class ClothView : MonoBehaviour, IStaticAttachedCommonUI
{
    #region -Inspector

    [SerializeField]
    private Toggle m_LeftClothToggle;
    [SerializeField]
    private Toggle m_RightClothToggle;

    [SerializeField]
    private Text m_LeftText;
    [SerializeField]
    private Text m_RightText;

    [SerializeField]
    private GridLayoutGroup m_Grid;

    [SerializeField]
    private GameObject m_ClothItemPreb;

    [SerializeField]
    private GameObject m_BuyAllBtnGameObject;

    #endregion

    /// <summary>
    /// 衣服格子列表
    /// </summary>
    List<ClothItem> m_ClothList;

    /// <summary>
    /// At most one item is tracked; selecting a different item clears the previous item's
    /// IsItemSelected flag.
    /// </summary>
    ClothItem m_CurrentSelectedItem;

    /// <summary>
    /// Reset at the start of each OnBuyAllBtnClick and set when a matching mall good is marked not
    /// for sale.
    /// </summary>
    bool m_HasGoodIsNotSell = false;

    /// <summary>
    /// Either side may be null, in which case both toggles are hidden and only the non-null side is
    /// drawn.
    /// </summary>
    PlayerAttrData m_LeftData;
    PlayerAttrData m_RightData;

    /// <summary>
    /// Cached in Awake; AttachTo and ShowUI use them, so they must not run before Awake.
    /// </summary>
    Transform m_Transform;
    RectTransform m_RectTransform;

    #region IStaticAttachedCommonUI

    /// <summary>
    /// With a zero anchored position and a zero sizeDelta, the rect takes the size its anchors give
    /// it inside the new parent.
    /// </summary>
    public void AttachTo(Transform parentTran, bool top = false)
    {
        m_Transform.SetParent(parentTran);
        if (top)
        {
            m_Transform.SetAsLastSibling();
        }
        m_RectTransform.anchoredPosition3D = Vector3.zero;
        m_RectTransform.sizeDelta = Vector2.zero;
        m_Transform.localScale = Vector3.one;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        if (uiData != null)
        {
            Dictionary<int, PlayerAttrData> attrDic = uiData as Dictionary<int, PlayerAttrData>;
            // Both keys 0 and 1 are read, so a two-entry dictionary must use exactly those keys.
            if (attrDic != null && attrDic.Count == 2)
            {
                m_LeftData = attrDic[0];
                m_RightData = attrDic[1];

                if (m_LeftData == null || m_RightData == null)
                {
                    m_LeftClothToggle.gameObject.SetActive(false);
                    m_RightClothToggle.gameObject.SetActive(false);

                    if (m_LeftData != null)
                    {
                        RefreshView(m_LeftData);
                    }
                    else if (m_RightData != null)
                    {
                        RefreshView(m_RightData);
                    }
                }
                else
                {
                    m_LeftClothToggle.gameObject.SetActive(true);
                    m_RightClothToggle.gameObject.SetActive(true);

                    // The label shows the "my clothes" text when the side is the main player's
                    // role, otherwise his or her text according to IsBoy.
                    m_LeftText.text = m_LeftData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId
                        ? SystemTips.GetTipsContent("ClothView_MyClothText")
                        : SystemTips.GetTipsContent(m_LeftData.IsBoy() ? "ClothView_HisClothText" : "ClothView_HerClothText"); ;
                    m_RightText.text = m_RightData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId 
                        ? SystemTips.GetTipsContent("ClothView_MyClothText") 
                        : SystemTips.GetTipsContent(m_RightData.IsBoy() ? "ClothView_HisClothText" : "ClothView_HerClothText"); ;

                    // Turns the left toggle on so the toggle state matches the left data drawn
                    // next.
                    m_LeftClothToggle.isOn = true;

                    RefreshView(m_LeftData);
                }

                gameObject.transform.SetAsLastSibling();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the view back under the CommonUI root if it was attached elsewhere, then hides it.
    /// </summary>
    public void Free()
    {
        Transform cmUITfm = CommonUI.Instance.GetTransform();
        if (transform.parent != cmUITfm)
        {
            transform.SetParent(cmUITfm);
        }

        // 隐藏
        gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Takes the two records directly and follows the same branches as ShowUI's dictionary path.
    /// </summary>
    public void ShowView(PlayerAttrData leftData, PlayerAttrData rightData)
    {
        m_LeftData = leftData;
        m_RightData = rightData;

        if (leftData == null || rightData == null)
        {
            m_LeftClothToggle.gameObject.SetActive(false);
            m_RightClothToggle.gameObject.SetActive(false);

            if (leftData != null)
            {
                RefreshView(leftData);
            }
            else if (rightData != null)
            {
                RefreshView(rightData);
            }
        }
        else
        {
            m_LeftClothToggle.gameObject.SetActive(true);
            m_RightClothToggle.gameObject.SetActive(true);

            m_LeftText.text = leftData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId 
                ? SystemTips.GetTipsContent("ClothView_MyClothText") 
                : SystemTips.GetTipsContent(leftData.IsBoy() ? "ClothView_HisClothText" : "ClothView_HerClothText");
            m_RightText.text = rightData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId
                ? SystemTips.GetTipsContent("ClothView_MyClothText")
                : SystemTips.GetTipsContent(rightData.IsBoy() ? "ClothView_HisClothText" : "ClothView_HerClothText"); ;

            m_LeftClothToggle.isOn = true;

            RefreshView(leftData);
        }

        gameObject.transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Reuses cells by index. With 3 pooled cells and 5 items, cells 0 to 2 are re-initialised and
    /// shown and two new ones are instantiated. With 2 items, cells 0 and 1 are shown and cell 2
    /// stays hidden from HideAllItems.
    /// </summary>
    void InitList(List<ItemStaticData> itemList)
    {
        // 先隐藏不够用的格子，记录格子数，方便后面重用
        HideAllItems();

        if (m_ClothList == null)
        {
            m_ClothList = new List<ClothItem>();
        }

        int cnt = m_ClothList.Count;

        // The buy-all button is shown only when at least one item will be listed.
        if (itemList.Count != 0)
            m_BuyAllBtnGameObject.SetActive(true);
        else
            m_BuyAllBtnGameObject.SetActive(false);

        for (int i = 0; i < itemList.Count; i++)
        {
            // 已经有创建的格子，用之前隐藏的继续
            if (i < cnt)
            {
                var item = m_ClothList[i];
                item.InitItem(itemList[i], this);
                item.gameObject.SetActive(true);
            }
            // 没有的格子，创建新格子，并加入列表
            else
            {
                GameObject newItem = (GameObject)Instantiate(m_ClothItemPreb);

                // SetParent keeps the world transform by default, so local scale and position are
                // reset afterwards to sit correctly in the grid.
                newItem.transform.SetParent(m_Grid.transform);
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localPosition = Vector3.zero;

                // A prefab without a ClothItem component is destroyed and never added to the pool.
                ClothItem item = newItem.GetComponent<ClothItem>();
                if (item != null)
                {
                    item.InitItem(itemList[i], this);

                    m_ClothList.Add(item);
                }
                else
                {
                    // 实例错误情况
                    Destroy(newItem);
                }
            }
        }
    }
    /// <summary>
    /// Shows the left side's clothes; the right-hand handler below shows the right side's.
    /// </summary>
    public void OnToggleHisClothes()
    {
        RefreshView(m_LeftData);
    }

    public void OnToggleHerClothes()
    {
        RefreshView(m_RightData);
    }

    /// <summary>
    /// 一键购买
    /// </summary>
    public void OnBuyAllBtnClick()
    {
        // Only visible cells count. A single visible cell of the other sex shows a tip, clears the
        // entire cart, including goods added earlier in this loop, and returns before the cart
        // screen opens. Items that have no mall good are skipped without notice.
        m_HasGoodIsNotSell = false;
        // 先加入购物车，再跳转至购物车界面
        for (int i = 0; i < m_ClothList.Count; i++)
        {
            ClothItem clothItem = m_ClothList[i];
            if (clothItem.IsViewVisible() == false) continue;
            if(clothItem.IsSameSex() == true)
            {
                var momogood = MomoMallData.Instance.GetMomoGoodByItemId(m_ClothList[i].ItemStaticData.Id);

                if (momogood != null)
                {
                    if(!momogood.IsNoSell)
                        ShoppingCartData.Instance.AddCartGood(momogood.Id);
                    else
                    {
                        m_HasGoodIsNotSell = true;
                    }
                }
            }
            else
            {
                // Item sex 1 is passed to the tip as "Male"; any other value is passed as
                // "Female".
                string sexStr = clothItem.ItemStaticData.Sex == 1 ? "Male" : "Female";
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("CannotBuyOtherSexCloth",sexStr)),null);
                ShoppingCartData.Instance.ClearAllCartGood();
                // 不要购物车界面
                return;
            }
        }
        // The not-for-sale tip appears only if the cart screen is actually showing after this
        // synchronous open.
        UIManager.ShowUISync(EWndID.UI_ShoppingCart,EShoppingCartType.QuickCart);

        if (m_HasGoodIsNotSell && UIManager.uimanager.IsUIShowing(EWndID.UI_ShoppingCart))
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Mall_CannotAddtoShoppingCart")));
    }

    public void OnCloseBtnClick()
    {
        HideView();
    }

    public bool IsViewVisible()
    {
        // activeInHierarchy is also false when a parent is inactive, not only when this object is.
        return gameObject.activeInHierarchy;
    }
    /// <summary>
    /// Hiding the cells first means the next show starts with no stale cells visible.
    /// </summary>
    public void HideView()
    {
        HideAllItems();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示试穿衣服界面
    /// </summary>
    void RefreshView(PlayerAttrData attrData)
    {
        // 重绘界面
        List<ItemStaticData> itemStrIdList = new List<ItemStaticData>();
        // 过滤默认套装
        Dictionary<EItemType, int> defaultEquipDic = ItemBagLogic.Instance.GetAllDefaultClothEquips(attrData.Sex);

        // Keys are copied into a list so they can be walked by index.
        List<string> itemTypeList = new List<string>(attrData.GetAttrDic().Keys);
        int cnt = itemTypeList.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (System.Enum.IsDefined(typeof(EItemType), (itemTypeList[i])))
            {
                // 排除默认装备
                int equipId = attrData.GetAttrOfInt(itemTypeList[i]);
                EItemType equipType = (EItemType)System.Enum.Parse(typeof(EItemType), itemTypeList[i]);
                // This amounts to keeping the slot when there is no default for this type or the
                // equipped id differs from the default.
                if (!defaultEquipDic.ContainsKey(equipType) || (defaultEquipDic.ContainsKey(equipType) && defaultEquipDic[equipType] != equipId))
                {
                    ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(equipId);
                    if (itemData != null)
                    {
                        itemStrIdList.Add(itemData);
                    }
                }
            }
        }

        InitList(itemStrIdList);
    }

    /// <summary>
    /// Deselecting any item clears the current selection, even when that item was not the current
    /// one.
    /// </summary>
    public void OnClothItemSelected(ClothItem item, bool selected)
    {
        if (selected)
        {
            if (m_CurrentSelectedItem != null && m_CurrentSelectedItem != item)
            {
                m_CurrentSelectedItem.IsItemSelected = false;
            }
            m_CurrentSelectedItem = item;
        }
        else
        {
            m_CurrentSelectedItem = null;
        }
    }

    #region -

    /// <summary>
    /// The view is kept across scene loads and starts hidden until ShowUI or ShowView activates it.
    /// </summary>
    void Awake()
    {
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();

        DontDestroyOnLoad(this);

        gameObject.SetActive(false);
    }

    void HideAllItems()
    {
        if (m_ClothList != null)
        {
            for (int i = 0; i < m_ClothList.Count; ++i)
            {
                m_ClothList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys the cells in reverse order and empties the pool, so the next InitList builds every
    /// cell from the prefab.
    /// </summary>
    void DestroyAllItems()
    {
        if (m_ClothList != null)
        {
            for (int i = m_ClothList.Count - 1; i >= 0; i--)
            {
                Destroy(m_ClothList[i].gameObject);
            }

            m_ClothList.Clear();
        }
    }

    /// <summary>
    /// Runs on every deactivation, including HideView and Free, releasing each cell's atlas. The
    /// null check skips cells whose objects have already been destroyed.
    /// </summary>
    void OnDisable()
    {
        if (m_ClothList != null)
        {
            for (int i = 0; i < m_ClothList.Count; ++i)
            {
                ClothItem item = m_ClothList[i];
                if (item != null)
                {
                    item.ReleaseAtlas();
                }
            }
        }
    }
    #endregion
}
