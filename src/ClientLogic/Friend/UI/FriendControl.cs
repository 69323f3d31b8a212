/*
 * Drives the friend window, where three toggle tabs list friends, blacklisted players or Momo
 * friends, and picking a row opens the private chat panel for that player. RefreshList rebuilds
 * the current tab from FriendLogic's dictionaries, reusing pooled row objects and hiding the spare
 * ones. CurId holds the player whose chat is open. It decides which row is checked, and whether an
 * incoming private chat goes straight to the chat panel or only triggers a list rebuild. Listeners
 * for list, info and chat notifications are added on enable and removed on disable, so updates
 * arrive only while the window is enabled.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class FriendControl : UIWindow
{
    /// <summary>
    /// Tab indices match positions in m_Tabs, since OnClickTab turns a toggle back into its index
    /// with IndexOf.
    /// </summary>
    private const int c_FriendTab = 0;
    private const int c_BlackTab = 1;
    private const int c_MomoTab = 2;

    [SerializeField]
    private List<Toggle> m_Tabs;
    [SerializeField]
    private RectTransform m_ListContainer;
    [SerializeField]
    private FriendElem m_FriendElemPrefab;
    [SerializeField]
    private MomoFriendElem m_MomoFriendElemPrefab;
    [SerializeField]
    private PrivateChatControl m_PrivateChatControl;
    [SerializeField]
    private AddFriendPanel m_AddFriendPanel;
    [SerializeField]
    private NearPlayerPanel m_NearPlayerPanel;
    [SerializeField]
    private Text m_CountText;

    private int m_CurTab = c_FriendTab;
    /// <summary>
    /// Pooled rows are created on demand and never destroyed; rows past the current count are only
    /// deactivated.
    /// </summary>
    private List<FriendElem> m_FriendElems = new List<FriendElem>();
    private List<MomoFriendElem> m_MomoFriendElems = new List<MomoFriendElem>();

    /// <summary>
    /// Id of the player whose private chat is open, 0 after ReadyToShow; ShowFriendElems and
    /// ShowPrivateChat use it to mark the checked row.
    /// </summary>
    public ulong CurId { get; private set; }

    /// <summary>
    /// Resets the window to the friend tab with every side panel closed. When uiData is a
    /// FriendInfo, as OperatePanel passes for a private chat, that player's chat is then opened;
    /// this runs after the tab is built so ShowPrivateChat finds the active rows to check.
    /// </summary>
    protected override void ReadyToShow(object uiData)
    {
        base.ReadyToShow(uiData);
        m_AddFriendPanel.gameObject.SetActive(false);
        m_NearPlayerPanel.gameObject.SetActive(false);
        m_PrivateChatControl.gameObject.SetActive(false);
        CurId = 0;
        // A toggle that is already on raises no change event, so ShowTab is called directly to
        // build the list.
        m_Tabs[c_FriendTab].isOn = true;
        ShowTab(c_FriendTab);

        FriendInfo info = uiData as FriendInfo;
        if (info != null)
        {
            RefreshUI(info);
        }
    }

    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener("L2U_Friend_FriendListChangeNtf", RefreshList);
        EventManager.AddL2UEventListener<ulong>("L2U_Friend_FriendInfoChangeNtf", OnHandleFriendInfoChangeNtf);
        EventManager.AddL2UEventListener<ChatInfo>("L2U_Friend_PrivateChatNtf", OnHandlePrivateChatNtf);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_Friend_FriendListChangeNtf", RefreshList);
        EventManager.RemoveL2UEventListener<ulong>("L2U_Friend_FriendInfoChangeNtf", OnHandleFriendInfoChangeNtf);
        EventManager.RemoveL2UEventListener<ChatInfo>("L2U_Friend_PrivateChatNtf", OnHandlePrivateChatNtf);
    }

    /// <summary>
    /// Opens the chat with a player. A player found in none of the friend, black or stranger
    /// dictionaries is first added to the stranger dictionary, so later GetWrapFriendInfo lookups
    /// return the same wrapper and its chat history.
    /// </summary>
    public void RefreshUI(FriendInfo info)
    {
        WrapFriendInfo wrap = GetWrapFriendInfo(info.id);
        if (wrap == null)
        {
            wrap = new WrapFriendInfo(info);
            FriendLogic.Instance.GetWrapDict(ERelationType.Stranger).Add(info.id, wrap);
        }
        ShowPrivateChat(wrap);
    }

    public void OnClickTab(Toggle toggle)
    {
        // A toggle being switched off is ignored, so only the newly selected tab rebuilds the
        // list.
        if (toggle.isOn)
        {
            ShowTab(m_Tabs.IndexOf(toggle));
        }
    }

    public void OnClickAddFriend()
    {
        m_AddFriendPanel.ShowVeiw(0);
    }

    public void OnClickNearPlayer()
    {
        m_NearPlayerPanel.gameObject.SetActive(true);
        // Moving it last among its siblings makes it draw above the other panels under the same
        // parent.
        m_NearPlayerPanel.transform.SetAsLastSibling();
        m_NearPlayerPanel.ShowNearPlayerPanel();
    }

    public void OnClickClose()
    {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_Friend);
    }

    private void ShowTab(int tab)
    {
        m_CurTab = tab;
        RefreshList();
    }

    /// <summary>
    /// On the Momo tab the friend rows are all hidden by passing an empty list, and Momo rows are
    /// filled from FriendLogic.MomoFriends. On the other tabs the Momo rows are hidden and friend
    /// rows come from WrapBlacks or WrapFriends. The count text shows the size of the current
    /// source; three blacklisted players show 3.
    /// </summary>
    private void RefreshList()
    {
        if (m_CurTab == c_MomoTab)
        {
            ShowFriendElems(new List<WrapFriendInfo>());
            List<MomoFriendInfo> momoFriends = new List<MomoFriendInfo>(FriendLogic.Instance.MomoFriends.Values);
            for (int i = 0; i < momoFriends.Count; i++)
            {
                if (i >= m_MomoFriendElems.Count)
                {
                    m_MomoFriendElems.Add(CreateElem(m_MomoFriendElemPrefab.gameObject).GetComponent<MomoFriendElem>());
                }
                MomoFriendElem elem = m_MomoFriendElems[i];
                elem.gameObject.SetActive(true);
                elem.RefreshUI(momoFriends[i]);
                elem.Checked = false;
            }
            HideUseless(m_MomoFriendElems.ConvertAll(e => e.gameObject), momoFriends.Count);
            m_CountText.text = momoFriends.Count.ToString();
        }
        else
        {
            HideUseless(m_MomoFriendElems.ConvertAll(e => e.gameObject), 0);
            // Any tab index other than the black tab, including the friend tab, reads WrapFriends.
            Dictionary<ulong, WrapFriendInfo> dict = m_CurTab == c_BlackTab ? FriendLogic.Instance.WrapBlacks : FriendLogic.Instance.WrapFriends;
            ShowFriendElems(new List<WrapFriendInfo>(dict.Values));
            m_CountText.text = dict.Count.ToString();
        }
    }

    /// <summary>
    /// Binds row i to infos[i], creating rows only when the pool is short. With 5 pooled rows and 3
    /// infos, rows 0 to 2 are filled and rows 3 and 4 are deactivated by HideUseless. Row order
    /// follows the dictionary's value order.
    /// </summary>
    private void ShowFriendElems(List<WrapFriendInfo> infos)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            if (i >= m_FriendElems.Count)
            {
                FriendElem newElem = CreateElem(m_FriendElemPrefab.gameObject).GetComponent<FriendElem>();
                // The click handler is set once, when the row is made, because rows are reused
                // across tabs.
                newElem.OnClickAction = OnClickFriendElem;
                m_FriendElems.Add(newElem);
            }
            FriendElem elem = m_FriendElems[i];
            elem.gameObject.SetActive(true);
            elem.RefreshUI(infos[i]);
            // Keeps the open chat's row checked after a rebuild.
            elem.Checked = infos[i].friendInfo.id == CurId;
        }
        HideUseless(m_FriendElems.ConvertAll(e => e.gameObject), infos.Count);
    }

    /// <summary>
    /// SetParent keeps the world transform by default, so local scale and position are reset to one
    /// and zero after parenting.
    /// </summary>
    private GameObject CreateElem(GameObject prefab)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        go.transform.SetParent(m_ListContainer);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// Deactivates every object from index usedCount on; a usedCount of 0 hides them all, and one
    /// at or above the list size changes nothing.
    /// </summary>
    private void HideUseless(List<GameObject> gos, int usedCount)
    {
        for (int i = usedCount; i < gos.Count; i++)
        {
            gos[i].SetActive(false);
        }
    }

    /// <summary>
    /// A row whose id is in none of the three dictionaries opens nothing.
    /// </summary>
    private void OnClickFriendElem(FriendElem elem)
    {
        WrapFriendInfo wrap = GetWrapFriendInfo(elem.Id);
        if (wrap != null)
        {
            ShowPrivateChat(wrap);
        }
    }

    /// <summary>
    /// Marks the wrapper read, then updates the checked state and clears the unread mark only on
    /// active rows, which are the ones bound to the current list. Finally it shows the chat panel
    /// and fills it.
    /// </summary>
    private void ShowPrivateChat(WrapFriendInfo wrap)
    {
        CurId = wrap.friendInfo.id;
        wrap.isReaded = true;
        for (int i = 0; i < m_FriendElems.Count; i++)
        {
            if (m_FriendElems[i].gameObject.activeSelf)
            {
                m_FriendElems[i].Checked = m_FriendElems[i].Id == CurId;
                if (m_FriendElems[i].Id == CurId)
                {
                    m_FriendElems[i].HasUnRead = false;
                }
            }
        }
        m_PrivateChatControl.gameObject.SetActive(true);
        m_PrivateChatControl.RefreshUI(wrap);
    }

    /// <summary>
    /// Searches friends, then the blacklist, then strangers, and returns the first match or null;
    /// an id in more than one dictionary resolves to the earliest.
    /// </summary>
    private WrapFriendInfo GetWrapFriendInfo(ulong id)
    {
        WrapFriendInfo wrap;
        if (FriendLogic.Instance.WrapFriends.TryGetValue(id, out wrap) || FriendLogic.Instance.WrapBlacks.TryGetValue(id, out wrap)
            || FriendLogic.Instance.GetWrapDict(ERelationType.Stranger).TryGetValue(id, out wrap))
        {
            return wrap;
        }
        return null;
    }

    /// <summary>
    /// The id is not used; any change rebuilds the whole current tab.
    /// </summary>
    private void OnHandleFriendInfoChangeNtf(ulong id)
    {
        RefreshList();
    }

    /// <summary>
    /// Finds the other party in the chat. If the main player sent it, that is the request's target;
    /// otherwise it is the sender. When that player's chat is open and visible, the message is
    /// marked read and handed to the chat panel; otherwise the list is rebuilt.
    /// </summary>
    private void OnHandlePrivateChatNtf(ChatInfo chat)
    {
        ulong otherId = chat.PlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId ? chat.PlayerChatReq.targetID : chat.PlayerId;
        if (otherId == CurId && m_PrivateChatControl.gameObject.activeSelf)
        {
            WrapFriendInfo wrap = GetWrapFriendInfo(otherId);
            if (wrap != null)
            {
                wrap.isReaded = true;
            }
            m_PrivateChatControl.HandleChatNtf(chat);
        }
        else
        {
            RefreshList();
        }
    }
}
