/*
 * A paged couple-message window whose page buttons ask CoupleLogic for another page. RefreshView
 * receives a page of messages with its page number and page total, stores them, fills the list and
 * hooks the swipe control to the same page handlers. The page index only changes when RefreshView
 * runs again, so a click shows nothing new until then. Disabling the window clears the list and
 * resets to page 1 of 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// CoupleMoreMsgView.cs
/// 这个脚本实现了式样更新后的可以更多查看情侣信息的模块
/// </summary>
public class CoupleMoreMsgView : MonoBehaviour
{
    [SerializeField]
    private CoupleMoreMsgList m_MessageList;

    [SerializeField]
    private Button m_PrePageBtn;

    [SerializeField]
    private Button m_NextPageBtn;

    [SerializeField]
    private Text m_PageText; // 这个是用于展示当前页数和最大页数

    [SerializeField]
    private PageScrollRect m_PageScrollRect;

    private int m_TotalPageCount; // 信息总页数

    private int TotalPageCount
    {
        get { return m_TotalPageCount; }
        set { m_TotalPageCount = value; }
    }

    private int m_CurrentPageIndex; // 翻页功能的当前页码

    /// <summary>
    /// The setter checks against m_TotalPageCount, so the total must be set first; an out-of-range
    /// value disables both buttons and keeps the old index and page text.
    /// </summary>
    private int CurrentPageIndex
    {
        get { return m_CurrentPageIndex; }
        set
        {
            if (value < 1 || value > m_TotalPageCount || m_TotalPageCount <= 0)
            {
                SetBtnStatus(m_PrePageBtn, false);
                SetBtnStatus(m_NextPageBtn, false);
                return;
            }

            m_CurrentPageIndex = value;

            // With 3 pages, page 2 enables both buttons, page 1 only next, page 3 only previous;
            // with 1 page both are disabled.
            if (m_CurrentPageIndex > 1 && m_CurrentPageIndex < m_TotalPageCount)
            {
                SetBtnStatus(m_PrePageBtn, true);
                SetBtnStatus(m_NextPageBtn, true);
            }
            else if (CurrentPageIndex == m_TotalPageCount && m_TotalPageCount == 1)
            {
                SetBtnStatus(m_PrePageBtn, false);
                SetBtnStatus(m_NextPageBtn, false);
            }
            else if (m_CurrentPageIndex <= 1)
            {
                SetBtnStatus(m_PrePageBtn, false);
                SetBtnStatus(m_NextPageBtn, true);
            }
            else if (m_CurrentPageIndex >= m_TotalPageCount)
            {
                SetBtnStatus(m_PrePageBtn, true);
                SetBtnStatus(m_NextPageBtn, false);
            }

            // Shown as "current/total", for example "2/3".
            m_PageText.text = m_CurrentPageIndex.ToString() + "/" + m_TotalPageCount;
        }
    }

    private ulong m_TargetPlayerId; // 对方的playerId

    /// <summary>
    /// 对关闭按钮的响应
    /// </summary>
    public void OnCloseBtnClick()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 当点击上一页的按钮时的响应逻辑
    /// </summary>
    public void OnPreBtnClick()
    {
        // Only requests the previous page; the buttons and text are updated when RefreshView is
        // later called with the result.
        if ((CurrentPageIndex - 1) > 0 && (CurrentPageIndex - 1) <= TotalPageCount)
        {
            CoupleLogic.Instance.SendGetMessageInfoReq(CurrentPageIndex - 1, m_TargetPlayerId);
        }
    }

    /// <summary>
    /// 当点击下一页的按钮时的响应逻辑
    /// </summary>
    public void OnNextBtnClick()
    {
        // As with the previous page, nothing is shown until RefreshView runs with the new page.
        if ((CurrentPageIndex + 1) > 0 && (CurrentPageIndex + 1) <= TotalPageCount)
        {
            CoupleLogic.Instance.SendGetMessageInfoReq(CurrentPageIndex + 1, m_TargetPlayerId);
        }
    }

    /// <summary>
    /// 刷新更多信息界面的列表
    /// </summary>
    /// <param name="itemList">Item list.</param>
    /// <param name="pageIndex">Page index.</param>
    /// <param name="totalPageCount">Total page count.</param>
    /// <param name="coupleData">Couple data.</param>
    public void RefreshView(List<CoupleMsgItem> itemList, int pageIndex, int totalPageCount, CoupleData coupleData)
    {
        // Total is assigned before the index because the index setter validates against it.
        TotalPageCount = totalPageCount;
        CurrentPageIndex = pageIndex;
        m_TargetPlayerId = coupleData.TargetPlayerId;

        m_MessageList.RefreshList(itemList, coupleData);

        // Swiping on the scroll rect triggers the same requests as the page buttons.
        m_PageScrollRect.OnGoPrePageAction = OnPreBtnClick;
        m_PageScrollRect.OnGoNextPageAction = OnNextBtnClick;
        m_PageScrollRect.ShowScrollBar = false;
    }

    /// <summary>
    /// 从使用状态 ---> 非使用状态，清除内部的记录数据信息
    /// </summary>
    private void OnDisable()
    {
        ClearView();
    }

    /// <summary>
    /// 清空界面信息的方法集合
    /// </summary>
    private void ClearView()
    {
        // Resetting to 1 of 1 disables both buttons and shows "1/1".
        m_MessageList.ClearList();
        TotalPageCount = 1;
        CurrentPageIndex = 1;
    }

    /// <summary>
    /// 设置按钮是否可以进行选择
    /// </summary>
    /// <param name="targetBtn">Target button.</param>
    /// <param name="status">If set to <c>true</c> status.</param>
    private void SetBtnStatus(Button targetBtn, bool status)
    {
        // The button is touched only when its state changes, which resizes its image to its native
        // size.
        if (targetBtn.interactable != status)
        {
            targetBtn.interactable = status;
            targetBtn.image.SetNativeSize(); // 为了点击按钮时，恢复按钮的颜色
        }
    }
}
