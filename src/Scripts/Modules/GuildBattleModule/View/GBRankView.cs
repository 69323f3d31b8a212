/*
 * Shows a guild ranking list five entries per page, with previous and next buttons, a page counter
 * text and a paging scroll rect. InitView stores the list and derives the page count. RefreshView
 * then fills the visible rows for the current page, cloning the first row when more row objects
 * are needed. Page changes from InitView, NextPage and PrePage go through the CurrentPage setter.
 * The setter rejects out-of-range values and keeps the button states and the "current/total" text
 * matched to the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Protocols;

/// <summary>
/// 戝洟の橺册
/// </summary>
public class GBRankView : MonoBehaviour
{
    /// <summary>
    /// Parent record view; ShowTipBox passes its intro text to this view's tip box.
    /// </summary>
    [SerializeField]
    GBRankRecordView m_RankRecordView;
    /// <summary>
    /// 数字爒
    /// </summary>
    [SerializeField]
    Sprite[] m_NumSprites;

    /// <summary>
    /// 旗帜爒
    /// </summary>
    [SerializeField]
    Sprite[] m_FlagSprites;

    /// <summary>
    /// 跛动非饮
    /// </summary>
    [SerializeField]
    PageScrollRect m_ScrollRect;

    /// <summary>
    /// 遽页按钮
    /// </summary>
    [SerializeField]
    Button m_prePageBt;
    /// <summary>
    /// 鹅页按钮
    /// </summary>
    [SerializeField]
    Button m_NextPageBt;

    /// <summary>
    /// 页数文本
    /// </summary>
    [SerializeField]
    Text m_PageNumTxt;



    /// <summary>
    /// 缕逄猁弍
    /// </summary>
    [SerializeField]
    List<GBRankItem> rankList = new List<GBRankItem>();

    /// <summary>
    /// 淾踜
    /// </summary>
    private int m_CurrentPage = 1;
    /// <summary>
    /// 酳踜
    /// </summary>
    private int m_TotalPage = 1;



    /// <summary>
    /// 数櫹
    /// </summary>
    private List<DanceGroupWarGroupRankingInfo> groupRankingList = new List<DanceGroupWarGroupRankingInfo>();

    /// <summary>
    /// Set only by InitView, to true when that call redrew immediately. It stays false after a
    /// deferred InitView, because RefreshView never sets it.
    /// </summary>
    private bool m_refreshDone = false;

    #region Part Property



    public Sprite[] NumSprites
    {
        get { return m_NumSprites; }
    }

    public Sprite[] FlagSprites
    {
        get { return m_FlagSprites; }
    }
    public bool RefreshDone
    {
        get { return m_refreshDone; }
    }

    public int TotalPage
    {
        get { return m_TotalPage; }
        set { m_TotalPage = value; }
    }

    /// <summary>
    /// The setter rejects values below 1 or above TotalPage, and rejects every value while
    /// TotalPage is zero or less. In that case it disables both buttons and returns without storing
    /// the value or updating the page text.
    /// </summary>
    public int CurrentPage
    {
        get { return m_CurrentPage; }
        set
        {
            if (value < 1 || value > m_TotalPage || m_TotalPage <= 0)
            {
                SetBtnStatus(m_prePageBt, false);
                SetBtnStatus(m_NextPageBt, false);
                return;
            }

            m_CurrentPage = value;

            // Middle page, e.g. page 2 of 3: both directions are possible.
            if (m_CurrentPage > 1 && m_CurrentPage < m_TotalPage)
            {
                SetBtnStatus(m_prePageBt, true);
                SetBtnStatus(m_NextPageBt, true);

            }
            else if (m_CurrentPage == m_TotalPage && m_TotalPage == 1)
            {
                // Single page (1 of 1): no paging in either direction.
                SetBtnStatus(m_prePageBt, false);
                SetBtnStatus(m_NextPageBt, false);
            }
            else
            {
                // The remaining cases are the first page of several (1 of 3: only next is enabled)
                // or the last page (3 of 3: only previous is enabled).
                if (m_CurrentPage <= 1)
                {
                    SetBtnStatus(m_prePageBt, false);
                    SetBtnStatus(m_NextPageBt, true);
                }
                else if (m_CurrentPage >= m_TotalPage)
                {
                    SetBtnStatus(m_prePageBt, true);
                    SetBtnStatus(m_NextPageBt, false);
                }
            }
            // Text reads like "2/3" and is written only for accepted values.
            m_PageNumTxt.text = m_CurrentPage + "/" + m_TotalPage;
        }
    }

    #endregion

    #region External Method

    /// <summary>
    /// The increment goes through the setter, so buttons and text update before the rows are
    /// redrawn.
    /// </summary>
    public void NextPage()
    {
        if (CurrentPage < m_TotalPage)
        {
            CurrentPage += 1;
            RefreshView();
        }
    }
    public void PrePage()
    {
        if (CurrentPage > 1)
        {
            CurrentPage -= 1;
            RefreshView();
        }
    }

    /// <summary>
    /// 无复涔☉
    /// </summary>
    /// <param name="list">Rank</param>
    /// <param name="refreshNow"></param>
    public void InitView(List<DanceGroupWarGroupRankingInfo> list, bool refreshNow = true)
    {
        // Recorded first, so RefreshDone tells a caller whether this call drew the rows or left
        // that to a later RefreshView.
        m_refreshDone = refreshNow;
        groupRankingList = list;
        if (list == null)
        {
            TotalPage = 1;
        }
        else
        {
            // Five rows per page, rounded up: 12 entries give 12/5 = 2.4, so 3 pages. An empty
            // list gives 0 pages, so the CurrentPage = 1 below is rejected, both buttons are
            // disabled, and the previous page number and text stay in place.
            TotalPage = Mathf.CeilToInt(list.Count / 5f);
        }
      
        CurrentPage = 1;
        if (refreshNow)
            RefreshView();
    }

    public void RefreshView()
    {
        // Every row is hidden first, so rows from a fuller earlier page do not stay visible.
        for (int i = 0; i < rankList.Count; i++)
        {
            rankList[i].gameObject.SetActive(false);
        }

        if (groupRankingList == null)
            return;

        for (int i = 0; i < 5; i++)
        {
            // Position in the whole list. On page 3, slot 2 gives (3-1)*5+2 = 12, which is shown
            // as rank 13 through the index + 1 passed to InitItem.
            int index = (CurrentPage - 1) * 5 + i;
            if (index >= groupRankingList.Count)
                break;

            GBRankItem item = null;
            // Slot i has no row object yet, so the first row is cloned under the same parent,
            // keeping its local layout, and added to rankList for reuse.
            if (i + 1 > rankList.Count)
            {
                var element = Instantiate(rankList[0].transform) as Transform;
                element.SetParent(rankList[0].transform.parent, false);
                item = element.GetComponent<GBRankItem>();
                rankList.Add(item);
            }

            if (item == null)
            {
                item = rankList[i];
            }
            item.InitItem(groupRankingList[index], index + 1);
            item.gameObject.SetActive(true);
        }
    }
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void ShowTipBox()
    {
        m_RankRecordView.ShowTipBox(SystemTips.GetIntroContent("GuildBattle_RankView"));
    }

    #endregion

    #region Inner Method

    /// <summary>
    /// Writes only on an actual change. SetNativeSize then resizes the button image to its current
    /// sprite's native size.
    /// </summary>
    void SetBtnStatus(Button targetBtn, bool status)
    {
        if (targetBtn.interactable != status)
        {
            targetBtn.interactable = status;
            targetBtn.image.SetNativeSize();
        }
    }



    #endregion

    #region Native Method



    /// <summary>
    /// Routes the scroll rect's page actions into PrePage and NextPage, so they get the same bound
    /// checks and redraw. m_CurrentPage is written directly here, which leaves buttons and text
    /// untouched until the first InitView.
    /// </summary>
    void Awake()
    {
        m_ScrollRect.OnGoPrePageAction = PrePage;
        m_ScrollRect.OnGoNextPageAction = NextPage;
        //初始化数据
        m_CurrentPage = 1;
    }
    #endregion


   
}
