/*
 * Shows the guilds the player has applied to, five per page, and lets the player cancel or re-send
 * an application or contact a guild's leader. AppliedGuildView receives the applied list and
 * counts through ShowView. It slices the list into pages in the CurrentPage setter and hands each
 * slice to a fixed set of AppliedGuildListItem rows through InitItem. A row's apply button sends
 * an apply or cancel request and flips its own HasApplied at once. While enabled, the view listens
 * for the server's apply, cancel and reject events and updates the count, the matching rows and,
 * on cancel, the list itself before redrawing the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// Applied guild list item.
/// </summary>
public class AppliedGuildListItem : MonoBehaviour
{
    [SerializeField]
    private Image m_NumLeft;
    [SerializeField]
    private Image m_NumRight;
    [SerializeField]
    private Text m_GuildNameTxt;
    [SerializeField]
    private Text m_GuildIdTxt;
    [SerializeField]
    private Text m_LevelTxt;
    [SerializeField]
    private Text m_HonourTxt;
    [SerializeField]
    private Text m_CountTxt;
    [SerializeField]
    private Text m_ApplyBtnTxt;
    [SerializeField]
    private Image m_ApplyBtnImg;
    [SerializeField]
    private Sprite m_ApplyBtnNormalSprite;
    [SerializeField]
    private Sprite m_ApplyBtnCancelSprite;
    [SerializeField]
    private Sprite[] m_SpecialNumArr;
    [SerializeField]
    private Sprite[] m_NumArr;

    /// <summary>
    /// Set by InitItem; until then GuildId reads 0. OnApplyBtnClick and OnContractBtnClick
    /// dereference it, so InitItem must run before either button is used.
    /// </summary>
    private DanceGroupBaseInfo m_GuildInfo;
    private bool m_HasApplied;
    private bool m_IsSelected;

    public uint GuildId
    {
        get { return null != m_GuildInfo ? m_GuildInfo.id : 0; }
    }

    public bool HasApplied
    {
        get { return m_HasApplied; }
        // Keeps the button in step with the flag: true shows the cancel text and sprite, false
        // shows the apply text and normal sprite.
        set
        {
            m_HasApplied = value;
            m_ApplyBtnTxt.text = value ? SystemTips.GetTipsContent("Guild_ApplyBtnTextCancel")
                                        : SystemTips.GetTipsContent("Guild_ApplyBtnTextApply");
            m_ApplyBtnImg.sprite = value ? m_ApplyBtnCancelSprite : m_ApplyBtnNormalSprite;
        }
    }

    public bool IsSelected
    {
        get { return m_IsSelected; }
        // A selected row has its Button made non-interactable, so only unselected rows respond to
        // clicks; OnGuildListItemClick sets this on every row at once.
        set
        {
            GetComponent<Button>().interactable = !value;
            m_IsSelected = value;
        }
    }

    /// <summary>
    /// Fills the row from itemInfo and wires its click to report itemInfo and the slot index; the
    /// view passes slot positions 0 to 4, not list positions, and calls this again each time a page
    /// is drawn.
    /// </summary>
    public void InitItem(DanceGroupBaseInfo itemInfo, System.Action<DanceGroupBaseInfo, int> onItemClick, int index, bool hasApplied)
    {
        SetRankNum(itemInfo.rank);
        m_GuildNameTxt.text = itemInfo.name;
        m_GuildIdTxt.text = "ID:" + itemInfo.id;
        m_LevelTxt.text = "LV." + itemInfo.level;
        m_HonourTxt.text = itemInfo.curHonor.ToString();
        m_CountTxt.text = itemInfo.memberCount + "/" + itemInfo.MaxMemberCount;
        HasApplied = hasApplied;
        // Rows are reused across pages, so the old listener, which captured a previous itemInfo,
        // is removed first; otherwise one click would report several guilds.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if(null != onItemClick)
            {
                onItemClick(itemInfo, index);
            }
        });

        // Each redraw clears the selection, so a selection does not survive a page change.
        IsSelected = false;

        m_GuildInfo = itemInfo;

        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Picks the request from the current flag, then flips HasApplied right away rather than
    /// waiting for a reply; the view's response handlers later set the same flag again for the row
    /// whose GuildId matches.
    /// </summary>
    public void OnApplyBtnClick()
    {
        if(HasApplied)
        {
            PlayerCancelApplyJoinDanceGroupReq msg = new PlayerCancelApplyJoinDanceGroupReq();
            msg.id = m_GuildInfo.id;
            ClientNet.SendMessage(msg);
        }
        else
        {
            PlayerApplyJoinDanceGroupReq msg = new PlayerApplyJoinDanceGroupReq();
            msg.id = m_GuildInfo.id;
            ClientNet.SendMessage(msg);
        }

        HasApplied = !HasApplied;
    }

    public void OnContractBtnClick()
    {
        // A player who leads this guild gets a tip instead, and no friend window is opened.
        if(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == m_GuildInfo.leaderId)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Guild_YouAreTheLeader"), false);
            return;
        }

        // Copies the leader's details from the guild record into a FriendInfo so the friend window
        // can show the leader.
        FriendInfo friendInfo = new FriendInfo();
        friendInfo.id = m_GuildInfo.leaderId;
        friendInfo.name = m_GuildInfo.leaderName;
        friendInfo.sex = (ESex)m_GuildInfo.leaderSex;
        friendInfo.isVIP = m_GuildInfo.leaderIsVip;
        friendInfo.vipLevel = m_GuildInfo.leaderVipLevel;

        // If a friend window exists and is active, it is refreshed in place with the leader;
        // otherwise the friend window is opened with the leader, passing the current scene's
        // window id.
        FriendControl friendController = FindObjectOfType<FriendControl>();
        if (null != friendController)
        {
            if (friendController.gameObject.activeSelf)
            {
                friendController.RefreshUI(friendInfo);
            }
            else
            {
                UIManager.ShowUISync(EWndID.UI_Friend, friendInfo, GlobalFunc.GetCurSceneWndID());
            }
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Friend, friendInfo, GlobalFunc.GetCurSceneWndID());
        }
    }

    /// <summary>
    /// Draws the rank with sprite digits. Ranks 1 to 3 use the special set at rank - 1 (rank 2
    /// gives m_SpecialNumArr[1], rank 1 sits 3 units higher). Ranks 4 to 9 use m_NumArr[rank] in
    /// the left image. Ranks of 10 and above are split into tens and units across two images.
    /// </summary>
    private void SetRankNum(int rank)
    {
        if (rank <= 3)
        {
            m_NumLeft.sprite = m_SpecialNumArr[rank - 1];
            m_NumLeft.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-316, rank == 1 ? 2 : -1, 0);
            m_NumLeft.SetNativeSize();

            // The single-digit paths hide the right image, so a row reused after a two-digit rank
            // shows only one digit.
            m_NumRight.gameObject.SetActive(false);
        }
        else if (rank < 10)
        {
            m_NumLeft.sprite = m_NumArr[rank];
            m_NumLeft.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-316, -1, 0);
            m_NumLeft.SetNativeSize();

            m_NumRight.gameObject.SetActive(false);
        }
        else
        {
            // Example: rank 27 puts m_NumArr[2] on the left at x -327 and m_NumArr[7] on the right
            // at x -307, on either side of the single-digit x of -316.
            m_NumLeft.sprite = m_NumArr[rank / 10];
            m_NumLeft.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-327, -1, 0);
            m_NumLeft.SetNativeSize();
            m_NumLeft.gameObject.SetActive(true);

            m_NumRight.sprite = m_NumArr[rank % 10];
            m_NumRight.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-307, -1, 0);
            m_NumRight.SetNativeSize();
            m_NumRight.gameObject.SetActive(true);
        }
    }
}

/// <summary>
/// Applied guild view.
/// </summary>
public class AppliedGuildView : MonoBehaviour
{
    [SerializeField]
    private Text m_CountTxt;
    /// <summary>
    /// Row objects for one page; the CurrentPage setter indexes slots 0 to 4, so at least five are
    /// needed.
    /// </summary>
    [SerializeField]
    private AppliedGuildListItem[] m_ItemList;
    [SerializeField]
    private PageScrollRect m_PageScrollRect;

    /// <summary>
    /// The same list object the caller passed to ShowView; the cancel handler removes entries from
    /// it.
    /// </summary>
    private List<DanceGroupInfoApplied> m_AppliedList;
    /// <summary>
    /// Shown as m_AppliedCount/m_MaxApplyCount; the event handlers keep it between 0 and
    /// m_MaxApplyCount.
    /// </summary>
    private int m_AppliedCount;
    private int m_MaxApplyCount;

    private int m_CurrentPage;

    public int CurrentPage
    {
        get { return m_CurrentPage; }
        // Clamps the requested page into 1..pageCount and draws it. pageCount is the list size
        // divided by five, rounded up, so 12 entries give 2 + 1 = 3 pages.
        set
        {
            if (null != m_AppliedList)
            {
                int pageCount = m_AppliedList.Count / 5;
                if (m_AppliedList.Count % 5 != 0)
                    pageCount++;

                m_CurrentPage = value;

                if (m_CurrentPage < 1)
                {
                    m_CurrentPage = 1;
                }
                // With an empty list pageCount is 0, so the page first clamps up to 1 and then
                // down to 0. This falls to the else branch, which hides every row.
                if (m_CurrentPage > pageCount)
                {
                    m_CurrentPage = pageCount;
                }

                if (m_CurrentPage > 0 && m_CurrentPage <= pageCount)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        // Example: page 3 with 12 entries reads indexes 10 and 11 into slots 0 and
                        // 1 and hides slots 2 to 4.
                        int itemIndex = (m_CurrentPage - 1) * 5 + i;
                        if(itemIndex < m_AppliedList.Count)
                        {
                            // Rows drawn from this list always start with HasApplied set to true.
                            m_ItemList[i].InitItem(m_AppliedList[itemIndex].danceGroupInfo, OnGuildListItemClick, i, true);

                            m_ItemList[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            m_ItemList[i].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_ItemList.Length; ++i)
                    {
                        m_ItemList[i].SetViewVisible(false);
                    }
                }
            }
            else
            {
                // Before ShowView has supplied a list, setting the page only hides the rows.
                for (int i = 0; i < m_ItemList.Length; ++i)
                {
                    m_ItemList[i].SetViewVisible(false);
                }
            }
        }
    }

    /// <summary>
    /// Stores the list and counts, rewires the page arrows and draws page 1. The arrows are
    /// assigned, not added to, so calling ShowView again does not stack handlers. They go through
    /// the setter, so paging past either end is clamped.
    /// </summary>
    public void ShowView(List<DanceGroupInfoApplied> appliedList, byte appliedCount, byte availableCount)
    {
        m_AppliedList = appliedList;
        m_AppliedCount = appliedCount;
        m_MaxApplyCount = availableCount;

        m_CountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

        m_PageScrollRect.ShowScrollBar = false;
        m_PageScrollRect.OnGoPrePageAction = delegate ()
        {
            CurrentPage -= 1;
        };
        m_PageScrollRect.OnGoNextPageAction = delegate ()
        {
            CurrentPage += 1;
        };
        CurrentPage = 1;

        SetViewVisible(true);
    }

    public void OnCloseBtnClick()
    {
        SetViewVisible(false);
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Marks only the clicked slot as selected; guildInfo is not used here.
    /// </summary>
    private void OnGuildListItemClick(DanceGroupBaseInfo guildInfo, int index)
    {
        for(int i = 0; i < m_ItemList.Length; ++i)
        {
            AppliedGuildListItem item = m_ItemList[i];
            item.IsSelected = i == index;
        }
    }

    /// <summary>
    /// Listening only while enabled means replies that arrive while the view is hidden change
    /// neither its rows nor its count.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddL2UEventListener<uint>("L2U_DanceGroup_ApplyJoinRsp", OnHandleApplyJoinRsp);
        EventManager.AddL2UEventListener<uint>("L2U_DanceGroup_CancelApplyJoinRsp", OnHandleCancelApplyJoinRsp);
        EventManager.AddL2UEventListener<uint>("L2U_DanceGroup_RejectJoinDanceGroupApplyNtf", OnHandleRejectApplyJoinGuildNtf);
    }

    void OnDisable()
    {
        EventManager.RemoveL2UEventListener<uint>("L2U_DanceGroup_ApplyJoinRsp", OnHandleApplyJoinRsp);
        EventManager.RemoveL2UEventListener<uint>("L2U_DanceGroup_CancelApplyJoinRsp", OnHandleCancelApplyJoinRsp);
        EventManager.RemoveL2UEventListener<uint>("L2U_DanceGroup_RejectJoinDanceGroupApplyNtf", OnHandleRejectApplyJoinGuildNtf);
    }

    void OnHandleApplyJoinRsp(uint guildId)
    {
        // Capped at the maximum, so with a maximum of 5, a count of 5 stays at 5/5 after another
        // reply.
        m_AppliedCount = Mathf.Min(m_AppliedCount + 1, m_MaxApplyCount);
        m_CountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

        for (int i = 0; i < m_ItemList.Length; ++i)
        {
            if(m_ItemList[i].GuildId == guildId)
            {
                m_ItemList[i].HasApplied = true;
            }
        }
    }

    void OnHandleCancelApplyJoinRsp(uint guildId)
    {
        // Floored at 0, so a cancel at 0/5 still shows 0/5.
        m_AppliedCount = Mathf.Max(m_AppliedCount - 1, 0);
        m_CountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

        for (int i = 0; i < m_ItemList.Length; ++i)
        {
            if (m_ItemList[i].GuildId == guildId)
            {
                m_ItemList[i].HasApplied = false;
            }
        }

        // Removes only the first entry with this id.
        for(int i = 0; i < m_AppliedList.Count; ++i)
        {
            if(m_AppliedList[i].danceGroupInfo.id == guildId)
            {
                m_AppliedList.Remove(m_AppliedList[i]);
                break;
            }
        }

        // Re-runs the setter to redraw after the removal, clamping if the last page emptied.
        // Example: 6 entries on page 2 drop to 5, pageCount falls to 1, and page 1 is drawn.
        CurrentPage = CurrentPage;
    }

    /// <summary>
    /// A rejection lowers the count and clears the flag on matching rows but leaves m_AppliedList
    /// and the current page unchanged.
    /// </summary>
    void OnHandleRejectApplyJoinGuildNtf(uint guildId)
    {
        m_AppliedCount = Mathf.Max(m_AppliedCount - 1, 0);
        m_CountTxt.text = m_AppliedCount + "/" + m_MaxApplyCount;

        for (int i = 0; i < m_ItemList.Length; ++i)
        {
            if (m_ItemList[i].GuildId == guildId)
            {
                m_ItemList[i].HasApplied = false;
            }
        }
    }
}
