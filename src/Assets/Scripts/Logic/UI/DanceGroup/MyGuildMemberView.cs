/*
 * Shows one server-supplied page of dance group members in fixed row slots and handles paging.
 * NextPage and PrePage first move CurrentPage, which updates the buttons and the current/total
 * label, then request that page. SetPagination fills rows from a list given by its caller.
 * TotalPage is set from outside and must be set before CurrentPage, because the setter checks
 * against it.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine.UI;

public class MyGuildMemberView : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private PageScrollRect m_ScrollRect;
    [UnityEngine.SerializeField]
    private MyGuildMemberItem[] m_MemberItemList;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button m_PreBtn;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button m_NextBtn;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text m_PaginationText;

    private MyGuildControl m_GuildControl;

    private int m_CurrentPage = 1;
    private int m_TotalPage = 1;

    public int CurrentPage
    {
        get { return m_CurrentPage; }

        set
        {
            // An invalid page disables both buttons but keeps the old page and label.
            if (value < 1 || value > m_TotalPage || m_TotalPage <= 0)
            {
                //非法值禁用两个页的按钮
                SetBtnStatus(m_PreBtn, false);
                SetBtnStatus(m_NextBtn, false);
                return;
            }

            //在中间页
            m_CurrentPage = value;
            // With 3 pages, page 2 enables both buttons, page 1 only next and page 3 only
            // previous. With 1 page both are off.
            if (m_CurrentPage > 1 && m_CurrentPage < m_TotalPage)
            {
                SetBtnStatus(m_PreBtn, true);
                SetBtnStatus(m_NextBtn, true);
            }

            //只有一页
            else if (m_CurrentPage == m_TotalPage && m_TotalPage == 1)
            {
                SetBtnStatus(m_PreBtn, false);
                SetBtnStatus(m_NextBtn, false);
            }

            //在第一页
            else if (m_CurrentPage <= 1)
            {
                SetBtnStatus(m_PreBtn, false);
                SetBtnStatus(m_NextBtn, true);
            }

            //在最后一页
            else if (m_CurrentPage >= m_TotalPage)
            {
                SetBtnStatus(m_PreBtn, true);
                SetBtnStatus(m_NextBtn, false);
            }

            m_PaginationText.text = m_CurrentPage + "/" + m_TotalPage;
        }
    }

    public int TotalPage { get { return m_TotalPage; } set { m_TotalPage = value; } }

    public void SetParent(MyGuildControl control)
    {
        m_GuildControl = control;
    }

    public void SetPagination(List<DGMemberInfo> infoList, int currentPage)
    {
        // A page of 0 or less leaves the current page, buttons and label unchanged.
        if (currentPage > 0)
        {
            CurrentPage = currentPage;
        }

        for (int i = 0; i < m_MemberItemList.Length; ++i)
        {
            m_MemberItemList[i].gameObject.SetActive(false);
        }
            
        // One row per entry, so the list must not hold more entries than m_MemberItemList has
        // rows.
        for (int i = 0; i < infoList.Count; ++i)
        {
            m_MemberItemList[i].gameObject.SetActive(true);
            m_MemberItemList[i].InitMemberInfoElem(infoList[i], m_GuildControl);
        }
    }

    public void NextPage()
    {
        if (CurrentPage < TotalPage)
        {
            // The page number and label move before the server replies.
            CurrentPage += 1;
            GetRoleDanceGroupMemberPagingInfoReq req = new GetRoleDanceGroupMemberPagingInfoReq();
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            req.page = CurrentPage;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_RSP);
        }
    }

    public void PrePage()
    {
        if (CurrentPage > 1)
        {
            CurrentPage -= 1;
            GetRoleDanceGroupMemberPagingInfoReq req = new GetRoleDanceGroupMemberPagingInfoReq();
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            req.page = CurrentPage;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_RSP);
        }
    }

    void Awake()
    {
        m_ScrollRect.OnGoPrePageAction = new System.Action(PrePage);
        m_ScrollRect.OnGoNextPageAction = new System.Action(NextPage);
        // Writing the field directly skips the setter, so the buttons and label stay as authored.
        m_CurrentPage = 1;
    }

    private void SetBtnStatus(UnityEngine.UI.Button targetBtn, bool status)
    {
        //禁用按钮
        if (targetBtn.interactable != status)
        {
            // Only a real state change resizes the button image to its sprite's native size.
            targetBtn.interactable = status;

            //重设UI大小
            targetBtn.image.SetNativeSize();
        }
    }
}
