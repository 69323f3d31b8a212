/*
 * A dialog for choosing how many of one item to use, capped by both the bag count and the number
 * the caller needs. Init fills the labels, sets m_TotalCount to the smaller of those two numbers
 * and selects 1, or 0 when there are none. The plus, minus and max buttons all go through the
 * Count setter, which clamps the value and enables or disables the buttons. Confirm passes the
 * chosen count to the caller's callback and destroys the dialog; quick buy adds the item to the
 * cart, opens the quick cart and also closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 使用物品
/// </summary>
public class UseItemControl : CommonItemBase
{
    [SerializeField]
    private Text m_ItemNameText;    //物品名称
    [SerializeField]
    private Button m_DecreaseBtn;   //减号按钮
    [SerializeField]
    private Button m_IncreaseBtn;   //加号按钮
    [SerializeField]
    private Text m_CountText;       //数量
    [SerializeField]
    private Text m_ConfirmBtnText;  //确认按钮文字
    [SerializeField]
    private Text m_TitleText;       //标题
    [SerializeField]
    private Text m_TipText;         //提示

    [SerializeField]
    private GameObject m_VipLabel;
    [SerializeField]
    private GameObject m_TimeLimited;


    Action<int> m_OnConfirmAction;  //确认后执行函数

    int m_TotalCount;           //拥有物品总数
    /// <summary>
    /// Starts at -1 so that Init's first assignment always differs from it and the setter body
    /// runs.
    /// </summary>
    int m_Count = -1;             //选择使用物品数量

    private int Count
    {
        get
        {
            return m_Count;
        }
        set
        {
            // Clamps the value to 1..m_TotalCount, or to 0 when nothing is owned. With
            // m_TotalCount 5: setting 7 stores 5 and disables plus, setting 0 stores 1 and
            // disables minus, and setting 3 enables both buttons.
            if (m_Count != value)
            {
                if (m_TotalCount <= 0)
                {
                    m_DecreaseBtn.interactable = false;
                    m_IncreaseBtn.interactable = false;
                    m_Count = 0;
                }
                else if (value <= 1)
                {
                    m_DecreaseBtn.interactable = false;
                    // With exactly one item, both buttons end up disabled.
                    m_IncreaseBtn.interactable = m_TotalCount == 1 ? false : true;
                    m_Count = 1;
                }
                else if (value > 1 && value < m_TotalCount)
                {
                    m_DecreaseBtn.interactable = true;
                    m_IncreaseBtn.interactable = true;
                    m_Count = value;
                }
                else if (value >= m_TotalCount)
                {
                    m_DecreaseBtn.interactable = true;
                    m_IncreaseBtn.interactable = false;
                    m_Count = m_TotalCount;
                }
                m_CountText.text = m_Count.ToString();
            }
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="itemData">物品数据</param>
    /// <param name="needNum">要使用的个数</param>
    /// <param name="titleText">标题</param>
    /// <param name="confirmAction">确认后执行函数</param>
    /// <param name="confirmText">确认按钮文本</param>
    /// <param name="tipText">提示文本</param>
    public void Init(StaticData.ItemStaticData itemData, int needNum, string titleText, Action<int> confirmAction, string confirmText = null, string tipText = "")
    {
        // The dialog is hidden during setup and shown at the end, so it appears only after every
        // field is set.
        gameObject.SetActive(false);
        InitItem(itemData.Id, false, true);
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition3D = Vector3.zero;
        // A zero size delta with a zero anchored position sizes the rect exactly to its anchors.
        rectTransform.sizeDelta = Vector2.zero; 
        m_OnConfirmAction = confirmAction;
        m_ItemNameText.text = itemData.Name;
        m_TitleText.text = titleText;
        m_ConfirmBtnText.text = confirmText ?? SystemTips.GetTipsContent("All_OkYes");
        m_TipText.text = tipText;
        m_TotalCount = ItemBagLogic.Instance.GetItemCount(itemData.Id);
        // For example, 10 owned with needNum 3 gives 3, and 2 owned with needNum 3 gives 2.
        m_TotalCount = m_TotalCount <= needNum ? m_TotalCount : needNum;
        Count = m_TotalCount <= 0 ? 0 : 1;
        
        m_VipLabel.SetActive(itemData.VIPLevelReq > 0);
        m_TimeLimited.SetActive(!GlobalFunc.IsMaxDateTime(itemData.Timeout));

        gameObject.SetActive(true);
    }

    public void OnDecreaseBtnClick()
    {
        Count -= 1;
    }

    public void OnIncreaseBtnClick()
    {
        Count += 1;
    }

    public void OnMaxBtnClick()
    {
        Count = m_TotalCount;
    }

    public void OnConfirmBtnClick()
    {
        int cout;
        // Confirm only goes ahead when the count label parses as an integer. The callback receives
        // Count, not the parsed value.
        bool success = int.TryParse(m_CountText.text, out cout);
        if (success)
        {
            if (m_OnConfirmAction != null)
            {
                m_OnConfirmAction(Count);
            }
            DestroySelf();
        }
    }

    public void OnQuickBuy()
    {
        Protocols.MomoGoods momoGood = MomoMallData.Instance.GetMomoGoodByItemId(ItemStaticData.Id);
        if (momoGood != null)
        {
            ShoppingCartData.Instance.AddCartGood(momoGood.Id);
            // The added-to-cart bubble is skipped for goods flagged as not for sale, but the quick
            // cart still opens.
            if (!momoGood.IsNoSell)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Mall_SuccessAddtoShoppingCart"), false);
            }
            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
        }
        else
        {
            Debug.LogError("mall have not the good:" + ItemStaticData.Id);
        }
        OnCloseBtnClick();
    }

    public void OnCloseBtnClick()
    {
        DestroySelf();
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Releases the atlas whenever the dialog is disabled. That includes just before it is
    /// destroyed and the hide at the start of Init when the dialog was active.
    /// </summary>
    void OnDisable()
    {
        ReleaseAtlas();
    }
}
