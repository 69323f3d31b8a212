/*
 * Shows a song's score ranking: a small panel holds the champion's name, and a paged list window
 * holds rows of five entries. SetChampionInfo stores the rank response and shows or hides the
 * panel. The show button later reads that stored response to fill the list, set the mode title,
 * icon, song name and entry score, and reset to page 1. Drag callbacks from the page scroll rect
 * move between pages, and each page change rebuilds the visible rows through RefreshView.
 * ReleaseRes destroys every row object created so far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SongRankWnd : MonoBehaviour
{
    /// <summary>
    /// Rows per page, used both to count pages and to find each page's first entry.
    /// </summary>
    private const int ItemCountPerPage = 5;
    [SerializeField] private Text m_TxtChampionName;
    [SerializeField] private Button m_BtnShowRongRank;
    // 榜单窗口
    [SerializeField] private Text m_TxtModeType; //模式名称
    [SerializeField] private GameObject m_SongRankListWnd;
    [SerializeField] private PageScrollRect m_PageScrollRect;
    [SerializeField] private SongerItem m_PreSongerItem;
    [SerializeField] private Transform m_SongerItemGrid;
    [SerializeField] private Text m_TxtMinScore;
    [SerializeField] private Text m_TxtSongName;
    [SerializeField] private Sprite[] m_ModeSprites;
    [SerializeField] private Image m_ModeImage;

    /// <summary>
    /// The last response passed to SetChampionInfo, kept so the show button can open the list
    /// later.
    /// </summary>
    private Protocols.GetSongScoreRankListRsp m_ScoreRankList;
    /// <summary>
    /// Set once so the page callbacks are hooked only on the first InitSongRankWnd call.
    /// </summary>
    private bool m_Inited;
    /// <summary>
    /// One-based page number, kept between 1 and m_TotalPage by the drag handlers.
    /// </summary>
    private int m_CurrentPage = 1;
    private int m_TotalPage = 1;
    /// <summary>
    /// Row objects indexed by absolute rank position, not by slot on the page, so each page creates
    /// its own rows and the list grows as new pages are visited.
    /// </summary>
    private List<SongerItem> m_ItemList = new List<SongerItem>();
    /// <summary>
    /// A copy of the response's rank list, in rank order, with index 0 being rank 1.
    /// </summary>
    private List<Protocols.SongScoreRankInfo> m_InfoList = new List<Protocols.SongScoreRankInfo>();

    int CurrentPage
    {
        get
        {
            return m_CurrentPage;
        }
        set
        {
            m_CurrentPage = value;

        }
    }

    /// <summary>
    /// Can be called more than once; every call hides both the panel and the list window.
    /// </summary>
    public void InitSongRankWnd()
    {
        if (!m_Inited)
        {
            m_Inited = true;
            m_PageScrollRect.OnGoPrePageAction = OnDragPrePage;
            m_PageScrollRect.OnGoNextPageAction = OnDragNextPage;
        }
        gameObject.SetActive(false);
        m_SongRankListWnd.SetActive(false);
    }

    /// <summary>
    /// Does nothing on the last page, so dragging past the end does not rebuild the rows.
    /// </summary>
    void OnDragNextPage()
    {
        if (CurrentPage < m_TotalPage)
        {
            CurrentPage++;
            RefreshView();
        }
    }

    void OnDragPrePage()
    {
        if (CurrentPage > 1)
        {
            CurrentPage--;
            RefreshView();
        }
    }



    /// <summary>
    /// 设置冠军信息
    /// </summary>
    public void SetChampionInfo(Protocols.GetSongScoreRankListRsp rsp)
    {
        m_ScoreRankList = rsp;
        if (rsp != null && rsp.rankList != null && rsp.rankList.Count > 0)
        {
            // Index 0 is treated as rank 1, so its player is the champion.
            m_TxtChampionName.text = rsp.rankList[0].playerInfo.name;
            EnableSelf(true);
        }
        else
        {
            // A missing response or an empty list hides the whole panel.
            EnableSelf(false);
        }
    }

    /// <summary>
    /// 显示/隐藏榜单
    /// </summary>
    public void EnableSelf(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// 点击【隐藏榜单】按钮
    /// </summary>
    public void OnClickHideSongRank()
    {
        m_SongRankListWnd.SetActive(false);
        // Hiding the list turns the guide back on; showing it turns the guide off.
        EventManager.BroadcastU2UEvent("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// 点击【显示榜单】按钮
    /// </summary>
    public void OnClickShowSongRank()
    {
        OnHandleShowSongRank(m_ScoreRankList);
    }


    void OnHandleShowSongRank(Protocols.GetSongScoreRankListRsp rsp)
    {
        // A response with no rank list leaves the list window closed.
        if (rsp.rankList != null)
        {
            Protocols.EDanceMode mode = rsp.req.mode;
            if (mode == Protocols.EDanceMode.Audition)
            {
                m_TxtModeType.text = "Top Dancer";
            }
            else if (mode == Protocols.EDanceMode.Bubble)
            {
                m_TxtModeType.text = "Top Bubbler";
            }
            else if (mode == Protocols.EDanceMode.Karaoke)
            {
                m_TxtModeType.text = "Top Super Idol";
            }
            else
            {
                m_TxtModeType.text = "Master";
            }
            SetModeSprite(mode);
            m_InfoList.Clear();
            m_InfoList.AddRange(rsp.rankList);
            CurrentPage = 1;
            // For example, 12 entries give ceil(12 / 5) = 3 pages, and an empty list still counts
            // as one page.
            m_TotalPage = m_InfoList.Count != 0 ? Mathf.CeilToInt(1f * m_InfoList.Count / ItemCountPerPage) : 1;
            RefreshView();
            // 设置底部入选分数
            m_TxtMinScore.text = (rsp.rankList.Count < 30) ? "0" : rsp.rankList[29].score.ToString();
            m_TxtSongName.text = MusicData.GetMusicNameByID(rsp.req.songId);

            m_SongRankListWnd.SetActive(true);
            EventManager.BroadcastU2UEvent("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The mode's integer value indexes m_ModeSprites; when there is no sprite for it, the icon
    /// object is hidden.
    /// </summary>
    void SetModeSprite(Protocols.EDanceMode mode)
    {
        Sprite s = null;
        if (m_ModeSprites.Length > (int)mode)
        {
            s = m_ModeSprites[(int)mode];
        }
        m_ModeImage.sprite = s;
        m_ModeImage.gameObject.SetActive(s != null);
    }

    /// <summary>
    /// Hides every row first, so rows from other pages do not stay visible. For page 2 the loop
    /// covers indices 5 to 9, stopping early at the end of the list. An existing row at an index is
    /// reused; otherwise a new row is cloned from the template and added to the list. Rank numbers
    /// are index + 1.
    /// </summary>
    void RefreshView()
    {
        HideAllItems();
        if (m_InfoList != null)
        {
            int start = (CurrentPage - 1) * ItemCountPerPage;
            for (int i = start; i < start + ItemCountPerPage && i < m_InfoList.Count; i++)
            {
                if (i < m_ItemList.Count)
                {
                    SongerItem item = m_ItemList[i];
                    Protocols.SongScoreRankInfo info = m_InfoList[i];
                    item.RefreshUI(info, i + 1);
                }
                else
                {
                    GameObject go = Instantiate(m_PreSongerItem.gameObject) as GameObject;
                    go.name = go.name + (i + 1);
                    SongerItem item = go.GetComponent<SongerItem>();
                    item.InitUI(m_SongerItemGrid);
                    item.RefreshUI(m_InfoList[i], i + 1);
                    m_ItemList.Add(item);
                }
            }
        }
    }

    void HideAllItems()
    {
        if (m_ItemList != null)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].HideSelf(true);
            }
        }
    }

    /// <summary>
    /// Walks the list backwards and then clears it, so the next RefreshView clones new rows.
    /// </summary>
    void DestroyAllItems()
    {
        if (m_ItemList != null)
        {
            for (int i = m_ItemList.Count - 1; i >= 0; i--)
            {
                Destroy(m_ItemList[i].gameObject);
            }
            m_ItemList.Clear();
        }
    }
    public void ReleaseRes()
    {
        gameObject.SetActive(false);
        HideAllItems();
        DestroyAllItems();
    }
}
