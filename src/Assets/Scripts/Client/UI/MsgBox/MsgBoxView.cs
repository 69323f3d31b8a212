/*
 * Pages and draws the message list owned by MsgBoxControl, seven messages per page, reusing or
 * creating item objects under a grid. RefreshData takes the control's list instance, recomputes
 * the page count, resets to page one and redraws. Item buttons call back into RefreshViewWhenOpen,
 * which drops handled messages from that shared list, updates the notification button when needed
 * and redraws. Icons come from a serialized sprite array matched by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MsgBoxView : MonoBehaviour
{
    private const int ItemCountPerPage = 7;

    [SerializeField]
    private GameObject m_MsgBoxItemPreb;
    [SerializeField]
    private MsgBoxControl m_MsgBoxControl;
    [SerializeField]
    private MsgBoxBtnControl m_MsgBoxBtnControl;
    [SerializeField]
    private GridLayoutGroup m_PageScrollGrid;
    [SerializeField]
    private Sprite[] m_IconSprites;

    /// <summary>
    /// Pool of item objects indexed by message position; RefreshView grows it and DestroyAllItems
    /// empties it.
    /// </summary>
    private List<MsgBoxViewItem> m_ItemList;
    /// <summary>
    /// The setter ignores equal values and values outside 1..m_TotalPage. m_CurrentPage stays 0
    /// until RefreshData sets it to 1.
    /// </summary>
    private int CurrentPage
    {
        get
        {
            return m_CurrentPage;
        }
        set
        {
            if (m_CurrentPage != value)
            {
                if (value > 0 && value <= m_TotalPage)
                {
                    m_CurrentPage = value;
                }
            }
        }
    }
    private int m_CurrentPage;      // 当前页
    private int m_TotalPage;        // 总页数
    private List<MsgBoxItemModel> m_ModelList;

    /// <summary>
    /// 逻辑数据刷新
    /// </summary>
    public void RefreshData()
    {
        m_ModelList = m_MsgBoxControl.GetMsgList();
        // Integer division plus one: 10 messages give 10 / 7 + 1 = 2 pages. An empty list still
        // gives 1, which lets CurrentPage = 1 succeed.
        m_TotalPage = m_ModelList.Count / ItemCountPerPage + 1;
        CurrentPage = 1;
        RefreshView();
    }
    /// <summary>
    /// 显示层刷新
    /// </summary>
    public void RefreshView()
    {

        HideAllItems();
        if (m_ItemList == null)
        {
            m_ItemList = new List<MsgBoxViewItem>();
        }

        if (m_ModelList.Count > 0)
        {
            int count;
            // The current page shows the remainder or a full page. With 10 messages on page 2, 10
            // - 7 = 3 is under 7, so 3 items from index 7 are shown.
            if (m_ModelList.Count - ((CurrentPage - 1) * ItemCountPerPage) < ItemCountPerPage)
            {
                count = m_ModelList.Count - ((CurrentPage - 1) * ItemCountPerPage);
            }
            else
            {
                count = ItemCountPerPage;
            }
                
            int index = (CurrentPage - 1) * ItemCountPerPage;
            for (int i = index; i < index + count; i++)
            {
                // An existing item at that index is re-initialised and reactivated. Otherwise a
                // new item is instantiated under the grid, reset to unit scale and zero position,
                // initialised and appended to the pool.
                if (i < m_ItemList.Count)
                {
                    MsgBoxViewItem item = m_ItemList[i];
                    MsgBoxItemModel model = m_ModelList[i];

                    item.InitItem(model, GetIconByType(model.IconType), this);
                    item.gameObject.SetActive(true);
                }
                else
                {
                    GameObject prefab = Instantiate(m_MsgBoxItemPreb);
                    prefab.name = "MsgBoxViewItem" + i;
                    prefab.transform.SetParent(m_PageScrollGrid.transform);
                    prefab.transform.localScale = Vector3.one;
                    prefab.transform.localPosition = Vector3.zero;
                    MsgBoxViewItem item = prefab.GetComponent<MsgBoxViewItem>();
                    MsgBoxItemModel model = m_ModelList[i];
                    item.InitItem(model, GetIconByType(model.IconType), this);
                    m_ItemList.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// 功能打开后刷新
    /// </summary>
    public void RefreshViewWhenOpen(MsgBoxItemModel srcModel)
    {
        // Ads and Notification messages stay listed after their action. Any other type is removed
        // through MsgBoxControl.RemoveMsg and from m_ModelList, and a handled MissingInfo message
        // makes the button recompute its icon. The view is redrawn in every case.
        if (srcModel.MsgType != EMsgBoxItemMsgType.Ads && srcModel.MsgType != EMsgBoxItemMsgType.Notification)
        {
            if (m_ModelList.Contains(srcModel))
            {
                m_MsgBoxControl.RemoveMsg(srcModel);
                m_ModelList.Remove(srcModel);
            }
            if (srcModel.MsgType == EMsgBoxItemMsgType.MissingInfo)
            {
                m_MsgBoxBtnControl.NoticeMsgBox(m_MsgBoxControl.GetMsgBoxShakeStatus());
            }
        }

        RefreshView();
    }

    public void ClearList()
    {
        DestroyAllItems();
    }

    #region OnClick
    /// <summary>
    /// 关闭按钮的单击响应
    /// </summary>
    public void OnCloseBtnClick()
    {
        // Deactivates the panel directly, the same effect as MsgBoxControl.HideUI.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 清空按钮的单击响应
    /// </summary>
    public void OnClearBtnClick()
    {
        // Items are destroyed first, then ClearMsg empties the control's list. m_ModelList refers
        // to that same list, so it ends empty too.
        ClearList();
        m_MsgBoxControl.ClearMsg();
    }
    #endregion
    #region items
    private void HideAllItems()
    {
        if (m_ItemList != null)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].gameObject.SetActive(false);
            }
        }
    }
    private void DestroyAllItems()
    {
        if (m_ItemList != null)
        {
            // Destroy removes the objects at the end of the frame. Clearing the pool here makes
            // the next RefreshView build fresh items instead of reusing these.
            for (int i = m_ItemList.Count - 1; i >= 0; i--)
            {
                Destroy(m_ItemList[i].gameObject);
            }
            m_ItemList.Clear();
        }
    }
    #endregion
    private void Start()
    {
        // Start draws the list when the object first becomes active; later redraws come from
        // ShowUI.
        RefreshData();
    }
    #region sprite
    public Sprite GetIconByType(EMsgBoxItemIconType iconType)
    {
        // Returns the first sprite in array order whose name matches the mapped name, or the
        // sprite named icon_xx for Default. It returns null when nothing matches, and InitItem
        // assigns that null to the icon.
        for (int i = 0; i < m_IconSprites.Length; i++)
        {
            Sprite sprite = m_IconSprites[i];
            if (sprite.name == GetIconTypeName(iconType) ||
                (sprite.name == "icon_xx" && iconType == EMsgBoxItemIconType.Default))
            {
                return sprite;
            }

        }
        return null;
    }
    private string GetIconTypeName(EMsgBoxItemIconType iconType)
    {
        // Types with no mapping return null, so for them only the Default rule in GetIconByType
        // can match.
        if (iconType == EMsgBoxItemIconType.DanceGroup)
        {
            return "icon_wutuan";
        }
        else if (iconType == EMsgBoxItemIconType.Mall)
        {
            return "icon_mall";
        }
        else if (iconType == EMsgBoxItemIconType.Friend)
        {
            return "icon_haoyou";
        }
        else if (iconType == EMsgBoxItemIconType.Qinglv)
        {
            return "icon_gb";
        }
        else if (iconType == EMsgBoxItemIconType.RedEvlelope)
        {
            return "box_5400014";
        }
        else if (iconType == EMsgBoxItemIconType.Level)
        {
            return "icon_shengji";
        }
        return null;
    }
    #endregion
}
