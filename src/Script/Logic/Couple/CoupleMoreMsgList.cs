/*
 * Shows one page of the paged message view by reusing pooled CoupleMoreMsgItem objects.
 * RefreshList hides every pooled item, then fills at most m_NumPerPage of them from the given
 * messages, creating new items only when the pool is too small. ClearList destroys the pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 实现更多消息展示界面的那种样式的列表
/// </summary>
public class CoupleMoreMsgList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_MoreMsgItemPreb; // 更多消息界面的预置Item

    [SerializeField]
    private int m_NumPerPage;

    private List<CoupleMoreMsgItem> m_ItemObjList; // 这个就是用于缓存Instantiate的Item

    /// <summary>
    /// 刷新更多消息信息界面的列表
    /// </summary>
    /// <param name="itemList">Item list.</param>
    /// <param name="coupleData">Couple data.</param>
    public void RefreshList(List<CoupleMsgItem> itemList, CoupleData coupleData)
    {
        // Hiding first means items not refilled in this call stay hidden when the new page has
        // fewer messages.
        HideAllItems();

        if (m_ItemObjList == null)
        {
            m_ItemObjList = new List<CoupleMoreMsgItem>();
        }

        for (int index = 0; index < itemList.Count; ++index)
        {
            // Only the first m_NumPerPage messages are shown; with 10 per page and 14 messages,
            // indexes 10 to 13 are ignored.
            if (index < m_NumPerPage)
            {
                // Pooled items are filled and then activated because HideAllItems deactivated
                // them.
                if (index < m_ItemObjList.Count)
                {
                    var itemObj = m_ItemObjList[index];
                    itemObj.InitItem(itemList[index], coupleData);
                    itemObj.gameObject.SetActive(true); // 既然是从复用池子获得，则需要多做一步激活的过程
                }
                else
                {
                    // New items are parented under this object at unit scale and zero position and
                    // are added to the pool for the next refresh.
                    GameObject newItemObj = (GameObject)Object.Instantiate(m_MoreMsgItemPreb);
                    newItemObj.name = "MoreMessageItem" + index;
                    newItemObj.transform.SetParent(this.transform);
                    newItemObj.transform.localScale = Vector3.one;
                    newItemObj.transform.localPosition = Vector3.zero;

                    CoupleMoreMsgItem itemObj = newItemObj.GetComponent<CoupleMoreMsgItem>();
                    itemObj.InitItem(itemList[index], coupleData);
                    m_ItemObjList.Add(itemObj);
                }
            }
        }
    }

    /// <summary>
    /// 清空界面
    /// </summary>
    public void ClearList()
    {
        DestroyAllItems();
    }

    /// <summary>
    /// 抽象成接口 - 隐藏一些界面（为了重用）
    /// </summary>
    private void HideAllItems()
    {
        if (m_ItemObjList != null)
        {
            for (int index = 0; index < m_ItemObjList.Count; ++index)
            {
                m_ItemObjList[index].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 销毁所有的界面Item
    /// </summary>
    private void DestroyAllItems()
    {
        if (m_ItemObjList != null)
        {
            // All pooled objects are destroyed and the list emptied, so the next refresh creates
            // items again.
            for (int index = m_ItemObjList.Count - 1; index >= 0; --index)
            {
                Destroy(m_ItemObjList[index].gameObject);
            }

            m_ItemObjList.Clear();
        }
    }
}
