/*
 * Recycles a limited set of rank rows over a longer info list inside a scroll view. RefreshData
 * scrolls back to the top, takes rows from the given pool and binds the first infos to them. As
 * the content scrolls, RefreshContent moves the top row to the bottom or the bottom row to the
 * top, rebinds it to the next info and shifts the content by that row's height plus spacing, so
 * the visible rows stay in place. Recycling waits while the user drags and catches up when the
 * drag ends.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class RankListView : MonoBehaviour
{
    [SerializeField]
    RectTransform m_VLGTrans;
    [SerializeField]
    VerticalLayoutGroup m_VerticalLayoutGroup;
    [SerializeField]
    ScrollRect m_ScrollRect;
    [SerializeField]
    Mask m_ScrollMask;


    /// <summary>
    /// Scroll offset that recycling keeps the content near.
    /// </summary>
    float m_TopLine = 300;
    /// <summary>
    /// m_TopIndex and m_BottomIndex are the info indices bound to the first and last rows in
    /// m_ItemList.
    /// </summary>
    int m_TopIndex;
    int m_BottomIndex;
    /// <summary>
    /// Starts at 15; RefreshData can raise or lower it, and the value carries over between calls.
    /// </summary>
    int m_ItemMaxCount = 15;
    bool m_InDrag;
    List<RankBaseItem> m_ItemPool = new List<RankBaseItem>();
    
    List<RankBaseItem> m_ItemList = new List<RankBaseItem>();
    List<RankBaseInfo> m_InfoList = new List<RankBaseInfo>();
    public void RefreshData(List<RankBaseInfo> infoList, List<RankBaseItem> itemList)
    {
        m_ScrollRect.StopMovement();
        Vector2 vec = m_VLGTrans.anchoredPosition;
        vec.y = 0;
        m_VLGTrans.anchoredPosition = vec;
        m_ItemList.Clear();
        m_InfoList = infoList;
        // The caller's list itself is kept, so rows taken from the pool below are removed from the
        // caller's list as well.
        m_ItemPool = itemList;
        if (itemList.Count > 0)
        {
            float realViewHeight = m_ScrollMask.GetComponent<RectTransform>().rect.height;
            float singleHight = itemList[0].GetPreferredHeight();
            // Height to cover: twice the viewport plus the top line, less layout spacing and
            // padding; dividing it by the row height gives the row count.
            float newHight = realViewHeight * 2 + m_TopLine - m_VerticalLayoutGroup.spacing - m_VerticalLayoutGroup.padding.bottom - m_VerticalLayoutGroup.padding.top;
            float itemMaxCount = newHight / singleHight;
            if (itemMaxCount > m_ItemMaxCount)
            {
                m_ItemMaxCount = Mathf.CeilToInt(itemMaxCount);
            }
            float now = itemMaxCount + 540 - realViewHeight;
            if (m_ItemMaxCount >= now)
            {
                m_ItemMaxCount = Mathf.CeilToInt(now);
            }
        }
        m_TopIndex = 0;
        // Binds min(max count, info count) rows; with 15 rows and 8 infos, indices 0 to 7 are
        // bound.
        m_BottomIndex = (m_ItemMaxCount <= infoList.Count ? m_ItemMaxCount : infoList.Count) - 1;
        for (var i = 0; i <= m_BottomIndex; i++)
        {
            RankBaseItem item = null;
            if (m_ItemPool.Count > 0)
            {
                item = m_ItemPool[0];
                m_ItemPool.RemoveAt(0);
            }
            m_ItemList.Add(item);
            item.transform.SetAsLastSibling();
            item.RefreshData(m_InfoList[i]);
        }
    }

    public void OnScrollContentValueChanged(Vector2 vec)
    {
        RefreshContent();
    }

    void RefreshContent()
    {
        if (!m_InDrag)
        {
            // When there are no more infos than rows, every info already has a row, so nothing
            // moves.
            if (m_InfoList.Count > m_ItemMaxCount)
            {
                // With a top line of 300, 100-high rows and spacing 10, at y 420: 420 - 10 - 100 =
                // 310 exceeds 300, so the top row moves down and y drops to 310; 310 - 110 = 200
                // ends the loop.
                while (m_VLGTrans.anchoredPosition.y - m_VerticalLayoutGroup.spacing - m_ItemList[0].GetPreferredHeight() > m_TopLine && m_BottomIndex < m_InfoList.Count - 1)
                {
                    MoveTopItemBottom();
                }
                // Scrolling back, rows return to the top while y is below the top line and earlier
                // infos remain.
                while (m_VLGTrans.anchoredPosition.y < m_TopLine && m_TopIndex > 0)
                {
                    MoveBottomItemTop();
                }
            }
        }
    }

    void MoveTopItemBottom()
    {
        m_TopIndex++;
        m_BottomIndex++;
        Vector2 vec = m_VLGTrans.anchoredPosition;
        RankBaseItem item = m_ItemList[0];
        m_ItemList.RemoveAt(0);
        item.transform.SetAsLastSibling();
        // Lowering y by the row's height plus spacing offsets the row taken off the top, so the
        // remaining rows do not jump.
        vec.y -= (item.GetPreferredHeight() + m_VerticalLayoutGroup.spacing);
        m_VLGTrans.anchoredPosition = vec;
        item.RefreshData(m_InfoList[m_BottomIndex]);
        m_ItemList.Add(item);
    }
    void MoveBottomItemTop()
    {
        m_TopIndex--;
        m_BottomIndex--;
        Vector2 vec = m_VLGTrans.anchoredPosition;
        RankBaseItem item = m_ItemList[m_ItemList.Count - 1];
        m_ItemList.RemoveAt(m_ItemList.Count - 1);
        item.transform.SetAsFirstSibling();
        // The row is rebound before its height is read for the offset.
        item.RefreshData(m_InfoList[m_TopIndex]);
        vec.y += (item.GetPreferredHeight() + m_VerticalLayoutGroup.spacing);
        m_VLGTrans.anchoredPosition = vec;
        m_ItemList.Insert(0, item);
    }

    public void OnBeginDrag(BaseEventData eventData)
    {
        // Recycling is suspended while dragging.
        m_InDrag = true;
    }
    public void OnEndDrag(BaseEventData eventData)
    {
        m_InDrag = false;
        // Catches up on any scrolling that happened during the drag.
        RefreshContent();
    }

}
