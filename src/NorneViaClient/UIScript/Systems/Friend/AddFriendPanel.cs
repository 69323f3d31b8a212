/*
 * The add-friend panel with a recommend tab and a search tab, filled from FriendLogic lists after
 * server replies. ShowVeiw selects a tab, and OnClickTab refreshes only when the tab actually
 * changes. RefreshTab clears the rows and, on the recommend tab, sends the request and waits for
 * the network reply. The reply handlers registered in OnEnable rebuild the rows only if their tab
 * is still current. Row objects are pooled: ClearAllFriendElem parks the active rows under
 * m_UnActiveRoot, and CheckCreateFriendElem reuses parked rows before instantiating new ones.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class AddFriendPanel : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_ItemContainer;
    [SerializeField]
    private InputField m_SearchInputField;
    [SerializeField]
    private NearPlayerPanel m_NearPlayerPanel;
    [SerializeField]
    private GameObject m_NearByBtn;

    [SerializeField]
    //选项卡；0：推荐；1:搜索；2：附近
    private List<Toggle> m_Toggles;
    [SerializeField]
    private AddFriendItem m_SampleFriendElemPrefab;
    [SerializeField]
    private RectTransform m_UnActiveRoot;
    [SerializeField]
    private RectTransform m_SearchDown;
    [SerializeField]
    private RectTransform m_RecommendDown;

    /// <summary>
    /// Page size for search results. Only page 0 is displayed.
    /// </summary>
    private int m_SearchFriendPerPageNum = 6;
    /// <summary>
    /// -1 means no tab is selected, which guarantees the next OnClickTab refreshes even for the
    /// previously used tab.
    /// </summary>
    private int m_CurTab = -1;
    /// <summary>
    /// Rows currently shown in m_ItemContainer.
    /// </summary>
    private List<AddFriendItem> m_FriendElems = new List<AddFriendItem>();
    /// <summary>
    /// Parked rows waiting for reuse; rows move between this list and m_FriendElems and are never
    /// destroyed here.
    /// </summary>
    private List<AddFriendItem> m_UnActiveFriendElems = new List<AddFriendItem>();

    private void Start()
    {
        // Keeps the nearby button hidden from the first frame on.
        m_NearByBtn.SetActive(false);
    }


    #region 事件处理

    void OnEnable()
    {
        // Listeners exist only while the panel is enabled, so a reply arriving while it is hidden
        // is not handled here.
        EventManager.AddL2UEventListener("L2U_Friend_RecommendFriendRsp", Process_RecommendFriendRsp);
        EventManager.AddL2UEventListener("L2U_Friend_SearchFriendRsp", Process_SearchFriendRsp);
    }

    void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_Friend_RecommendFriendRsp", Process_RecommendFriendRsp);
        EventManager.RemoveL2UEventListener("L2U_Friend_SearchFriendRsp", Process_SearchFriendRsp);
    }

    #endregion

    #region 界面事件处理

    /// <summary>
    /// 显示指定第几个界面
    /// </summary>
    /// <param name="index"></param>
    public void ShowVeiw(int index)
    {
        gameObject.SetActive(true);
        gameObject.transform.SetAsLastSibling();
        // Anything outside 0..1 falls back to the search tab, so index 2 (nearby) cannot be opened
        // this way; for example, ShowVeiw(2) shows tab 1.
        if (index > 1 || index < 0)
        {
            index = 1;
        }
        m_Toggles[index].isOn = true;
        OnClickTab(m_Toggles[index]);
    }

    /// <summary>
    /// 点击选项卡事件
    /// </summary>
    /// <param name="toggle"></param>
    public void OnClickTab(Toggle toggle)
    {
        // A toggle change fires for the toggle turning off as well; only the one turning on does
        // any work.
        if (toggle.isOn)
        {
            int idx = m_Toggles.IndexOf(toggle);
            if (m_CurTab != idx)
            {
                // Locks the active tab's toggle so it cannot be clicked off, and unlocks all the
                // others.
                toggle.interactable = false;
                for (int i = 0; i < m_Toggles.Count; i++)
                {
                    if (i != idx)
                    {
                        if (!m_Toggles[i].interactable)
                        {
                            m_Toggles[i].interactable = true;
                        }
                    }
                }
                m_CurTab = idx;
                RefreshTab(m_CurTab);
            }
        }
    }


    #region Button
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void OnClose()
    {
        gameObject.SetActive(false);
        // Resetting the tab forces a fresh request the next time the panel is shown.
        m_CurTab = -1;
    }

    /// <summary>
    /// 附近好友，当前隐藏
    /// </summary>
    public void OnClickGetNearPlayers()
    {
    }

    /// <summary>
    /// 搜索好友
    /// </summary>
    public void OnClickSearch()
    {
        // An empty search box sends nothing.
        if (m_SearchInputField.text != string.Empty)
        {
            SearchFriendReq req = new SearchFriendReq();
            req.condition = ESearchFriendCondition.Name;
            req.value = m_SearchInputField.text;
            ClientNet.SendMessage(req);
            // Blocks input until the search reply arrives, and Process_SearchFriendRsp stops the
            // wait.
            NetWaitControl.StartWaiting(ProtoID.CMD_FRIEND_SEARCH_FRIEND_RSP);
        }
    }

    /// <summary>
    /// 换一批
    /// </summary>
    public void OnClickRefresh()
    {
        RecommendFriendReq req = new RecommendFriendReq();
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_FRIEND_RECOMMEND_FRIEND_RSP);
    }
    #endregion
    #endregion

    #region 内部方法
    /// <summary>
    /// 搜索到的玩家分页
    /// </summary>
    private int TotalSearchFriendPage
    {
        get
        {
            // For example, 13 results at 6 per page give ceil(13 / 6) = 3 pages, and 0 results
            // give 0 pages.
            return Mathf.CeilToInt((float)FriendLogic.Instance.SearchFriends.Count / (float)m_SearchFriendPerPageNum);
        }
    }

    /// <summary>
    /// 获取搜多好友的一个page
    /// </summary>
    /// <param name="pageIdx"></param>
    /// <returns></returns>
    private List<FriendInfo> GetSearchFriendsOnePage(int pageIdx)
    {
        List<FriendInfo> page = new List<FriendInfo>();
        // A page index past the last page yields an empty list instead of a range error.
        if (pageIdx > TotalSearchFriendPage - 1)
        {
            return page;
        }
        int start = pageIdx * m_SearchFriendPerPageNum;
        // The end is clipped to the list size: for page 2 of 13 results, start is 12 and end is
        // 13, so one entry is returned.
        int end = Mathf.Min(pageIdx * m_SearchFriendPerPageNum + m_SearchFriendPerPageNum,
            FriendLogic.Instance.SearchFriends.Count);
        return FriendLogic.Instance.SearchFriends.GetRange(start, end - start);
    }


    /// <summary>
    /// 刷新选项卡
    /// </summary>
    /// <param name="tab"></param>
    private void RefreshTab(int tab)
    {
        // Clears the old rows before any request, so stale results never show under the new tab.
        ClearAllFriendElem();
        switch (tab)
        {
            case 0:
                RecommendFriendReq req = new RecommendFriendReq();
                ClientNet.SendMessage(req);
                NetWaitControl.StartWaiting(ProtoID.CMD_FRIEND_RECOMMEND_FRIEND_RSP);
                m_SearchDown.gameObject.SetActive(false);
                m_RecommendDown.gameObject.SetActive(true);
                break;
            case 1:
                m_SearchInputField.text = string.Empty;
                m_SearchDown.gameObject.SetActive(true);
                m_RecommendDown.gameObject.SetActive(false);
                break;
        }
    }
    #endregion

    #region 消息回调
    private void Process_RecommendFriendRsp()
    {
        NetWaitControl.StopWaiting();
        // The wait is stopped even when the tab has since changed, but rows are rebuilt only for
        // the current tab.
        if (m_CurTab == 0)
        {
            ClearAllFriendElem();
            CheckCreateFriendElem(FriendLogic.Instance.RecommendFriends, m_ItemContainer);
        }
    }

    /// <summary>
    /// 服务器回复玩家搜索结果
    /// </summary>
    private void Process_SearchFriendRsp()
    {
        NetWaitControl.StopWaiting();
        if (m_CurTab == 1)
        {
            ClearAllFriendElem();
            CheckCreateFriendElem(GetSearchFriendsOnePage(0), m_ItemContainer);
        }
    }
    #endregion

    #region 与UI操作相关的方法
    /// <summary>
    /// Parks every active row under the inactive root. The loop walks the whole pool, re-parenting
    /// rows that were already parked as well.
    /// </summary>
    private void ClearAllFriendElem()
    {
        m_UnActiveFriendElems.AddRange(m_FriendElems);
        for (int i = 0; i < m_UnActiveFriendElems.Count; ++i)
        {
            m_UnActiveFriendElems[i].gameObject.transform.SetParent(m_UnActiveRoot);
        }
        m_FriendElems.Clear();
    }

    /// <summary>
    /// 检查是否创建全部的FriendElem
    /// </summary>
    /// <param name="friends"></param>
    /// <param name="parent"></param>
    private void CheckCreateFriendElem(List<FriendInfo> friends, RectTransform parent)
    {
        // Starts from the number of rows already shown, so it only appends rows. Callers clear
        // first, which makes every row get new data.
        for (int i = m_FriendElems.Count; i < friends.Count; i++)
        {
            AddFriendItem item;
            if (m_UnActiveFriendElems.Count > 0)
            {
                // Takes rows from the front of the pool and moves them back under the visible
                // container.
                item = m_UnActiveFriendElems[0];
                m_UnActiveFriendElems.RemoveAt(0);
                item.transform.SetParent(parent);
            }
            else
            {
                // New rows get their position and scale reset after re-parenting.
                GameObject obj = Instantiate(m_SampleFriendElemPrefab.gameObject) as GameObject;
                obj.transform.SetParent(parent);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                item = obj.GetComponent<AddFriendItem>();
            }
            item.FriendInfo = friends[i];
            m_FriendElems.Add(item);
        }
    }

    #endregion



}
