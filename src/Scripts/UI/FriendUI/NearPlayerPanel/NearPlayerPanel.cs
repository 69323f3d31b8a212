/*
 * Shows nearby players in pages of six. ShowNearPlayerPanel asks the platform for nearby users and
 * pre-creates six cards. The platform's U2U_Third_NearbyPlayers event leads to a NearbyRoleInfoReq
 * for their user ids, and the L2U_Friend_NearbyRoleInfoRsp event then leads to RefreshData.
 * RefreshData takes FriendLogic's list for the selected ENearPlayerType, resets to page one and
 * restarts the RefreshView coroutine, which fills the pooled cards for the current page and wires
 * the scroll rect's previous and next actions. Listeners exist only while the panel is enabled,
 * and disabling it destroys every card.
 */
using Protocols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NearPlayerPanel : MonoBehaviour
{
    [SerializeField]
    private PageScrollRect m_PageScrollRect;
    [SerializeField]
    private GridLayoutGroup m_PageScrollGrid;
    [SerializeField]
    private GameObject m_NearPlayerItemPreb;
    [SerializeField]
    private Text m_TxtPageNum;
    [SerializeField]
    private ToggleGroup m_ToggleItemGroup;
    [SerializeField]
    private Toggle m_ToggleItemAll;
    /// <summary>
    /// 当前显示的玩家
    /// </summary>
    private ENearPlayerType m_CurNearPlayerType;

    private List<NearPlayerItem> m_ItemList = new List<NearPlayerItem>();
    private List<NearPlayerInfo> m_ModelList = new List<NearPlayerInfo>();
    /// <summary>
    /// Only one RefreshView runs at a time; every restart stops the current one first.
    /// </summary>
    private Coroutine m_CurCoroutine;
    /// <summary>
    /// Guards OnToggleSex so that a toggle change during setup does not refresh before data
    /// arrives.
    /// </summary>
    private bool m_Inited;

    private const int ItemCountPerPage = 6;
    private int m_CurrentPage;
    private int m_TotalPage;
    /// <summary>
    /// Values outside 1..m_TotalPage are ignored, so paging can't move past either end.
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

    /// <summary>
    /// 第一次显示面板,预创建玩家卡片
    /// </summary>
    public void ShowNearPlayerPanel()
    {
        LoadingControl.ShowLoading(true);
        m_Inited = false;
        // The same platform call takes OS-specific argument arrays; other OSes make no request.
        if (PCommonLogic.CurDeviceOS == EDeviceOS.Android)
        {
            PCommonLogic.CallPlatformMethod("getNearbyPlay", new string[3] { string.Empty, "120" ,"100"});
        }
        else if(PCommonLogic.CurDeviceOS == EDeviceOS.IOS)
        {
            PCommonLogic.CallPlatformMethod("getNearbyPlay", new string[3] { 2.ToString(), 1.ToString(), "100" });
        }

        // Six cards are created inactive under the grid, one per page slot.
        for (int i = 0; i < ItemCountPerPage; i++)
        {
            GameObject obj = Instantiate(m_NearPlayerItemPreb);
            obj.SetActive(false);
            obj.transform.SetParent(m_PageScrollGrid.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            NearPlayerItem item = obj.GetComponent<NearPlayerItem>();
            m_ItemList.Add(item);
        }
        gameObject.SetActive(true); 
        m_ToggleItemGroup.SetAllTogglesOff();
        // m_Inited is still false here, so if this fires OnToggleSex it only sets the filter type.
        m_ToggleItemAll.isOn = true;
        m_Inited = true;
    }

    //移动设备获取返回
    private void HandleNearPlayersFromThird()
    {
        LoadingControl.ShowLoading(false);
        //请求玩家具体信息
        NearbyRoleInfoReq req = new NearbyRoleInfoReq();
        var userIds = FriendLogic.Instance.GetUserIDs();
        // With no user ids no request is sent, so no response event and no refresh follow.
        if (userIds.Count > 0)
        {
            req.listUser = userIds;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_NEARBY_ROLEINFO_RSP);
        }
    }

    /// <summary>
    /// 获取附近玩家详细信息
    /// </summary>
    private void OnHandleGetNearbyPlayerInfoRSP()
    {
        RefreshData();
    }

    /// <summary>
    /// 点击选择玩家按钮，增加相应状态
    /// </summary>
    public void OnToggleSex(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // The toggle's GameObject name must equal an ENearPlayerType member name; otherwise
            // the error is logged and the filter stays unchanged.
            if (System.Enum.IsDefined(typeof(ENearPlayerType), toggle.gameObject.name))
            {
                m_CurNearPlayerType = (ENearPlayerType)System.Enum.Parse(typeof(ENearPlayerType), toggle.gameObject.name);
                if (m_Inited)
                {
                    RefreshData();
                }
            }
            else
            {
                Debug.LogError("enum EBagDetailFilterType is not have the :" + toggle.gameObject.name);
            }
        }
    }

    //刷新显示
    private void RefreshData()
    {
        m_ModelList = FriendLogic.Instance.GetNearPlyers(m_CurNearPlayerType);
        // An empty list still counts as one page; otherwise the page count rounds up, e.g. 13
        // players give 3 pages.
        m_TotalPage = m_ModelList.Count == 0 ? 1 : Mathf.CeilToInt(m_ModelList.Count * 1f / ItemCountPerPage);
        // m_TotalPage is set first so that the setter accepts page 1.
        CurrentPage = 1;
        //如果有协程在运行， 停止 
        if (m_CurCoroutine != null)
        {
            StopCoroutine(m_CurCoroutine);
            // Hides cards that the stopped coroutine may already have filled.
            HideAllItems();
        }
        m_CurCoroutine = StartCoroutine(RefreshView());
    }

    IEnumerator RefreshView()
    {
        HideAllItems();
        m_TxtPageNum.text = "<<" + CurrentPage + "/" + m_TotalPage + ">>";
        // Three frames pass after hiding and relabelling before cards are filled; a page change in
        // that time stops this run before anything is shown.
        yield return null;
        yield return null;
        yield return null;
        if (m_ItemList == null)
        {
            m_ItemList = new List<NearPlayerItem>();
        }

        // Reassigned on every run; both handlers change the page and restart this coroutine.
        m_PageScrollRect.OnGoPrePageAction = () =>
        {
            if (CurrentPage > 1)
            {
                CurrentPage -= 1;
                if (m_CurCoroutine != null)
                {
                    StopCoroutine(m_CurCoroutine);
                    HideAllItems();
                }
                m_CurCoroutine = StartCoroutine(RefreshView());
            }
        };
        m_PageScrollRect.OnGoNextPageAction = () =>
        {
            if (CurrentPage < m_TotalPage)
            {
                CurrentPage += 1;
                if (m_CurCoroutine != null)
                {
                    StopCoroutine(m_CurCoroutine);
                    HideAllItems();
                }
                m_CurCoroutine = StartCoroutine(RefreshView());
            }
        };

        if (m_ModelList.Count > 0)
        {
            m_PageScrollRect.ShowScrollBar = true;
            m_PageScrollRect.ResetScorllBar(CurrentPage, m_TotalPage);
            // Cards on this page are the remainder or six, e.g. 13 players on page 3 give
            // startIndex 12 and showCount 1.
            int showCount = (m_ModelList.Count - (CurrentPage - 1) * ItemCountPerPage) < ItemCountPerPage ? (m_ModelList.Count - (CurrentPage - 1) * ItemCountPerPage) : ItemCountPerPage;//当前页显示个数
            int startIndex = (CurrentPage - 1) * ItemCountPerPage;

            for (int i = startIndex; i < startIndex + showCount; i++)
            {
                //已经有对象可复用
                if ((i - startIndex) < m_ItemList.Count)
                {
                    NearPlayerItem item = m_ItemList[i - startIndex];
                    NearPlayerInfo model = m_ModelList[i];
                    item.InitItem(model);
                }
                else
                {
                    // Reached when the pool holds fewer cards than this page needs, such as after
                    // DestroyAllItems emptied it on disable.
                    GameObject obj = Instantiate(m_NearPlayerItemPreb) as GameObject;
                    obj.SetActive(false);
                    obj.transform.SetParent(m_PageScrollGrid.transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    NearPlayerItem item = obj.GetComponent<NearPlayerItem>();
                    NearPlayerInfo model = m_ModelList[i];
                    item.InitItem(model);
                    m_ItemList.Add(item);
                }
            }
        }
        else
        {
            // With no players the scroll bar is hidden and all cards stay hidden.
            m_PageScrollRect.ShowScrollBar = false;
        }
    }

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
    //面板显示期间，监听附近玩家列表
    private void OnEnable()
    {
        //移动设备返回寻找到的玩家
        EventManager.AddU2UEventListener("U2U_Third_NearbyPlayers", new Callback(HandleNearPlayersFromThird));
        EventManager.AddL2UEventListener("L2U_Friend_NearbyRoleInfoRsp", new Callback(OnHandleGetNearbyPlayerInfoRSP));
    }
    //面板不显示时， 停止监听
    private void OnDisable()
    {
        EventManager.RemoveU2UEventListener("U2U_Third_NearbyPlayers", new Callback(HandleNearPlayersFromThird));
        EventManager.RemoveL2UEventListener("L2U_Friend_NearbyRoleInfoRsp", new Callback(OnHandleGetNearbyPlayerInfoRSP));
        // Cards are destroyed whenever the panel is disabled; RefreshView recreates them as pages
        // need them.
        DestroyAllItems();
    }

    public void OnCloseNearPanel()
    {
        //关闭面板时重置toggle
        m_ToggleItemGroup.SetAllTogglesOff();
        gameObject.SetActive(false);
    }

    private void DestroyAllItems()
    {
        if (m_ItemList != null)
        {
            for (int i = (m_ItemList.Count - 1); i >= 0; i--)
            {
                Destroy(m_ItemList[i].gameObject);
            }
            m_ItemList.Clear();
        }
    }
}
