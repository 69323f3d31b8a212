/*
 * Shows a paged list of players the user can invite to the current scene, grouped into friends,
 * Wutuan members and random players. Each page is requested from the server through
 * RequestInviteeList and drawn when OnGetInviteeListRsp arrives, filling the InvitationItem slots
 * in order. m_CurrentPage is 0 until a page has loaded, while requests use 1-based page numbers.
 * m_InvitationTime records when each player was last invited, so InvitationItem can enforce a
 * cooldown of m_InviteInterval seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System;
using Protocols;

public class InvitationView : MonoBehaviour
{
    [SerializeField]
    private Toggle m_FriendToggle;
    [SerializeField]
    private Toggle m_RandomToggle;
    [SerializeField]
    private Button m_RefreshBtn;
    [SerializeField]
    private InvitationItem[] m_ItemList;
    [SerializeField]
    private Text m_PageIndexText;
    [SerializeField]
    private PageScrollRect m_PageScrollRect;

    private int m_CurrentPage = 0;
    private int m_TotalPage = 0;

    private EInvitationGroupType m_InvitationType;
    /// <summary>
    /// Changing the group clears the slots, resets paging and requests page 1 of the new group;
    /// assigning the same value does nothing.
    /// </summary>
    private EInvitationGroupType InvitationType
    {
        get { return m_InvitationType; }
        set
        {
            if (m_InvitationType != value)
            {
                m_InvitationType = value;
                HideAllItems();
                m_CurrentPage = 0;
                m_TotalPage = 0;
                ResetPageIndexText();
                RequestInviteeList(m_InvitationType, m_CurrentPage + 1);
            }
        }
    }

    /// <summary>
    /// Last invitation time per player id, taken from DateTime.Now; entries older than the interval
    /// are pruned on enable.
    /// </summary>
    private Dictionary<ulong, DateTime> m_InvitationTime = new Dictionary<ulong, DateTime>();
    /// <summary>
    /// Cooldown in seconds between invitations to the same player.
    /// </summary>
    private int m_InviteInterval = 3;
    
    public void ShowView()
    {
        SetViewVisible(true);
        // The random group is unavailable inside a wedding room.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM)
        {
            m_RandomToggle.gameObject.SetActive(false);
        }
        else
        {
            m_RandomToggle.gameObject.SetActive(true);
        }
        
        m_FriendToggle.isOn = true;
        InvitationType = EInvitationGroupType.Friend;
        // Because the setter ignores an unchanged group, this refresh is what guarantees a page-1
        // request when the group was already Friend.
        OnRefreshBtnClick();
        // The page scroll's swipe callbacks are pointed at the paging methods each time the view
        // opens.
        m_PageScrollRect.OnGoPrePageAction = OnGoPrePage;
        m_PageScrollRect.OnGoNextPageAction = OnGoNextPage;
    }

    /// <summary>
    /// A player never invited, or invited at least m_InviteInterval seconds ago, may be invited;
    /// e.g. with an interval of 3, a second attempt 2.5 s later returns false and one at 3 s
    /// returns true.
    /// </summary>
    public bool CanInvite(ulong playerId)
    {
        if (m_InvitationTime.ContainsKey(playerId))
        {
            TimeSpan timeSpan = DateTime.Now.Subtract(m_InvitationTime[playerId]);
            return timeSpan.TotalSeconds >= m_InviteInterval;
        }
        return true;
    }

    /// <summary>
    /// Records or overwrites the invite time, restarting the cooldown.
    /// </summary>
    public void MarkPlayerInvited(ulong playerId)
    {
        if (m_InvitationTime.ContainsKey(playerId))
        {
            m_InvitationTime[playerId] = DateTime.Now;
        }
        else
        {
            m_InvitationTime.Add(playerId, DateTime.Now);
        }
    }

    public void OnCloseBtnClick()
    {
        SetViewVisible(false);
    }

    /// <summary>
    /// Tabs are matched by GameObject name and react only when turned on, so the toggle that
    /// switches off in the same change is ignored; unknown names do nothing.
    /// </summary>
    public void OnToggleTabClick(Toggle toggle)
    {
        if (toggle.isOn)
        {
            string toggleName = toggle.name;
            switch (toggleName)
            {
                case "ToggleFriend":
                    if (InvitationType != EInvitationGroupType.Friend)
                    {
                        InvitationType = EInvitationGroupType.Friend;
                    }
                    break;
                case "ToggleWutuan":
                    if (InvitationType != EInvitationGroupType.Wutuan)
                    {
                        InvitationType = EInvitationGroupType.Wutuan;
                    }
                    break;
                case "ToggleRandom":
                    if (InvitationType != EInvitationGroupType.Random)
                    {
                        InvitationType = EInvitationGroupType.Random;
                    }
                    break;
            }
        }
    }

    public void OnRefreshBtnClick()
    {
        HideAllItems();
        m_CurrentPage = 0;
        m_TotalPage = 0;
        ResetPageIndexText();
        RequestInviteeList(InvitationType, m_CurrentPage + 1);
    }

    /// <summary>
    /// Needs a current page above 1; the page counter itself changes only when the response
    /// arrives.
    /// </summary>
    public void OnGoPrePage()
    {
        if (m_CurrentPage > 1 && m_TotalPage > 1)
        {
            HideAllItems();
            RequestInviteeList(InvitationType, m_CurrentPage - 1);
        }
    }

    /// <summary>
    /// With nothing loaded, both counters are 0 and this does nothing.
    /// </summary>
    public void OnGoNextPage()
    {
        if (m_CurrentPage < m_TotalPage)
        {
            HideAllItems();
            RequestInviteeList(InvitationType, m_CurrentPage + 1);
        }
    }
    
    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
        if (!flag)
        {
            HideAllItems();
        }
    }

    private void InitItemList(List<PlayerBaseInfo> itemInfoList)
    {
        // A null list leaves the current slots untouched.
        if (itemInfoList == null)
            return;
        if (itemInfoList.Count > m_ItemList.Length)
        {
            Debug.LogError("InvitationView : ItemInfoList count error !");
        }
        HideAllItems();
        // Entry i goes into slot i; slots beyond the list's count stay hidden by the HideAllItems
        // above.
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            InvitationItem item = m_ItemList[i];
            item.InitItem(i, itemInfoList[i], this);
            item.SetViewVisible(true);
        }
    }

    private void HideAllItems()
    {
        for (int i = 0; i < m_ItemList.Length; i++)
        {
            m_ItemList[i].SetViewVisible(false);
        }
    }

    /// <summary>
    /// pageIndex is 1-based; group types other than the three listed send nothing.
    /// </summary>
    private void RequestInviteeList(EInvitationGroupType groupType, int pageIndex)
    {
        switch (groupType)
        {
            case EInvitationGroupType.Friend:
                GetInviteeListOfFriendsReq friendReq = new GetInviteeListOfFriendsReq
                {
                    pageIndex = pageIndex
                };
                ClientNet.SendMessage(friendReq);
                break;
            case EInvitationGroupType.Wutuan:
                GetInviteeListOfDGMembersReq dgMemberReq = new GetInviteeListOfDGMembersReq
                {
                    pageIndex = pageIndex
                };
                ClientNet.SendMessage(dgMemberReq);
                break;
            case EInvitationGroupType.Random:
                GetInviteeListOfRandomReq randomReq = new GetInviteeListOfRandomReq
                {
                    pageIndex = pageIndex
                };
                ClientNet.SendMessage(randomReq);
                break;
        }
    }

    private void OnEnable()
    {
        // The guide is switched off while this view is open and back on in OnDisable.
        Messenger<bool>.Broadcast("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
        RegisterEvents();
        // Expired cooldown entries are pruned whenever the view is enabled, so the dictionary does
        // not keep growing.
        CheckInviteTime();
    }

    private void OnDisable()
    {
        Messenger<bool>.Broadcast("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
        UnRegisterEvents();
        HideAllItems();
    }

    private void RegisterEvents()
    {
        EventManager.AddL2UEventListener<InvitationNetModel>("L2U_WaitingRoom_GetInviteeListRsp", OnGetInviteeListRsp);
        EventManager.AddL2UEventListener<PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnPlayerJoinSceneReqFailRsp);
    }

    private void UnRegisterEvents()
    {
        EventManager.RemoveL2UEventListener<InvitationNetModel>("L2U_WaitingRoom_GetInviteeListRsp", OnGetInviteeListRsp);
        EventManager.RemoveL2UEventListener<PlayerJoinSceneReqFailRsp>("L2U_Scene_JoinSceneFailRsp", OnPlayerJoinSceneReqFailRsp);
    }

    private void OnGetInviteeListRsp(InvitationNetModel model)
    {
        // Responses for a group other than the selected one are dropped, so a late reply after a
        // tab switch cannot overwrite the new tab.
        if (model.GroupType != InvitationType)
        {
            return;
        }
        m_TotalPage = model.TotalPage;
        // The current page is clamped to the total; e.g. a reply for page 5 with TotalPage 3 shows
        // page 3, and an empty group with TotalPage 0 shows 0/0.
        m_CurrentPage = (model.CurrentPage <= m_TotalPage) ? model.CurrentPage : m_TotalPage;
        ResetPageIndexText();
        InitItemList(model.PlayerInfoList);
    }

    private void OnPlayerJoinSceneReqFailRsp(PlayerJoinSceneReqFailRsp rsp)
    {
        // The error code's text is used as the SystemTips key.
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString()), string.Empty, null));
    }

    private void CheckInviteTime()
    {
        // Keys are copied first because removing from a Dictionary while enumerating its Keys
        // would throw.
        List<ulong> keys = new List<ulong>(m_InvitationTime.Keys);
        if (keys.Count > 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                ulong key = keys[i];
                DateTime dateTime = m_InvitationTime[key];
                TimeSpan timeSpan = DateTime.Now.Subtract(dateTime);
                if (timeSpan.TotalSeconds >= m_InviteInterval)
                {
                    m_InvitationTime.Remove(key);
                }
            }
        }
    }
    
    private void ResetPageIndexText()
    {
        // Shows current/total, e.g. "2/5", or "0/0" before a page loads.
        m_PageIndexText.text = new StringBuilder(string.Empty).Append(m_CurrentPage).Append("/").Append(m_TotalPage).ToString();
    }
}
