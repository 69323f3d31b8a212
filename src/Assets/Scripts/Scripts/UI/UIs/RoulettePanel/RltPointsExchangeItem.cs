/*
 * One reward entry in the points exchange list, extending CommonItemBrief with a point cost and a
 * selection marker. InitItem stores its index, cost and owning RltPointsExchangeView, and the
 * entry starts unselected. Clicks on the item and on its exchange button are forwarded to that
 * view, which decides what selection and exchange do.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class RltPointsExchangeItem : CommonItemBrief
{
    [SerializeField]
    private Text m_PointsText;
    [SerializeField]
    private GameObject m_SelectedObj;

    private int m_Index;
    private int m_Points;
    private bool m_IsSelected;
    private RltPointsExchangeView m_ExchangeView;

    public ItemAddInfo ItemInfo { get; private set; }

    public bool IsSelected
    {
        get { return m_IsSelected; }
        // The setter keeps the marker object's visibility in step with the flag.
        set
        {
            m_IsSelected = value;
            m_SelectedObj.SetActive(value);
        }
    }

    public void InitItem(int index, ItemAddInfo itemInfo, int points, RltPointsExchangeView exchangeView)
    {
        m_Index = index;
        m_Points = points;
        m_ExchangeView = exchangeView;
        ItemInfo = itemInfo;
        base.InitItem(new CommonItemInfo { ItemId = itemInfo.ItemId, Count = itemInfo.ItemCount, LeftTime = itemInfo.ItemDuration }, false);
        m_PointsText.text = points.ToString();
        IsSelected = false;
        SetViewVisible(true);
    }

    public override void OnItemClick()
    {
        m_ExchangeView.OnItemClick(this);
    }

    public void OnExchangeBtnClick()
    {
        m_ExchangeView.OnExgBtnClick(m_Index, m_Points, ItemInfo);
    }
}
