/*
 * Paged list of dance group members for choosing who takes part in the battle. ShowView takes the
 * members and the cap from a notify, resets to page one and calls ReFreshMemberList. That method
 * updates the chosen/max count, recomputes the page count, writes the page label and fills the
 * fixed GBMemberElem slots with the current page. Edit responses change one member's flag in place
 * and then redraw. Paging comes from the buttons or from the scroll rect's swipe actions wired in
 * Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBDispatchView : MonoBehaviour
{
    [SerializeField]
    private GBMemberElem[] m_MemberElems = null;
    [SerializeField]
    private Button m_NextPageButton = null;  //下一页
    [SerializeField]
    private Button m_PrePageButton = null;
    [SerializeField]
    private PageScrollRect m_ScrollRect = null;
    [SerializeField]
    private Text m_PageText = null;
    [SerializeField]
    private Text m_AppointMemberCount = null;
    [SerializeField]
    private Text m_Instruction = null;
    /// <summary>
    /// 参与战斗的最大人数
    /// </summary>
    private int m_MaxParticipateCount = 0;
    /// <summary>
    /// 当前页
    /// </summary>
    private int m_CurPage = 1;
    /// <summary>
    /// 总页数
    /// </summary>
    private int m_TotalPage = 1;
    /// <summary>
    /// 每页数量
    /// </summary>
    private int m_EveryPageCount = 5;
    /// <summary>
    /// 舞团所有成员
    /// </summary>
    private List<Protocols.ParticipateMemberInfo> m_MemberList = new List<ParticipateMemberInfo>();



    /// <summary>
    /// The setter ignores values outside 1 to m_TotalPage, so paging stays in range. Each accepted
    /// value also updates whether the previous and next buttons can be pressed.
    /// </summary>
    private int CurrentPage
    {
        get
        {
            return m_CurPage;
        }
        set
        {
            if (value > 0 && value <= m_TotalPage)
            {
                m_CurPage = value;
                if (m_CurPage <= 1)
                {
                    m_PrePageButton.interactable = false;
                }
                else
                {
                    m_PrePageButton.interactable = true;
                }
                if (m_CurPage >= m_TotalPage)
                {
                    m_NextPageButton.interactable = false;
                }
                else
                {
                    m_NextPageButton.interactable = true;
                }
            }
        }
    }
    /// <summary>
    /// 总页数 
    /// </summary>
    private int TotalPage
    {
        get
        {
            return m_TotalPage;
        }
        // Only the next button is updated here; the previous button changes only through
        // CurrentPage.
        set
        {
            m_TotalPage = value;
            if (m_CurPage >= m_TotalPage)
            {
                m_NextPageButton.interactable = false;
            }
            else
            {
                m_NextPageButton.interactable = true;
            }
        }
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void OnClickCloseBtn() {
        HideView();
    }

    public void ShowView(Protocols.DanceGroupWarParticipateMemberListStateNtf ntf)
    {
        m_MemberList = ntf.participateMembers; 
        m_MaxParticipateCount = ntf.maxParticipateCount;
        // Runs before ReFreshMemberList recomputes the total, so 1 is checked against the old
        // total. That total is always at least 1, from its initial value and after every refresh.
        CurrentPage = 1;
        m_Instruction.text = SystemTips.GetTipsContent("GuildBattle_DispatchView_Intro");
        ReFreshMemberList();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closing sends a new DanceGroupWarParticipateMemberListReq with its fields left at their
    /// defaults, then hides the panel.
    /// </summary>
    public void HideView()
    {
        //发送
        ClientNet.SendMessage(new DanceGroupWarParticipateMemberListReq());
        this.gameObject.SetActive(false);
    }

    public void EditParticipateMember(DanceGroupWarEditParticipateMemberRsp rsp)
    {
        // Copies the new participate flag onto the first member whose player id matches the
        // response's role id. An unknown id changes nothing, but the list is still redrawn.
        for (int i = 0; i < m_MemberList.Count; i++)
        {
            if (m_MemberList[i].playerInfo.id == rsp.roleId)
            {
                m_MemberList[i].participate = rsp.participate;
                break;
            }
        }
        ReFreshMemberList();
    }

    public void RefreshCurPage(List<ParticipateMemberInfo> list)
    {
        // Fills the slots in order, skips entries beyond the slot count and hides the leftover
        // slots. A null list changes nothing.
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (i < m_MemberElems.Length)
                {
                    m_MemberElems[i].ShowView(list[i]);
                }
            }
            if (list.Count < m_MemberElems.Length) {
                for (int i = list.Count; i < m_MemberElems.Length; i++)
                {
                    m_MemberElems[i].HideView();
                }
            }
        }
    }

    /// <summary>
    /// 刷新安排参战的人员数量
    /// </summary>
    public void ReFreshBattleMemberCount()
    {
        int appointCount = 0;
        for (int i = 0; i < m_MemberList.Count; i++)
        {
            if (m_MemberList[i].participate == true)
            {
                appointCount++;
            }
        }
        // Shown as chosen/max, so 3 participants with a cap of 10 reads 3/10.
        m_AppointMemberCount.text = appointCount + "/" + m_MaxParticipateCount;
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    public void ReFreshMemberList()
    {
        ReFreshBattleMemberCount();
        // Ceiling division: 12 members at 5 per page gives 2 + 1 = 3 pages, and 10 members gives
        // 2. An empty list gives 0, which the next step raises to 1.
        TotalPage = m_MemberList.Count / m_EveryPageCount + (m_MemberList.Count % m_EveryPageCount <= 0 ? 0 : 1);
        if (m_TotalPage <= 1)
        {
            TotalPage = 1;
        }
        RefreshPage(CurrentPage, TotalPage);
        List<ParticipateMemberInfo> tempList = new List<ParticipateMemberInfo>();
        if (m_CurPage >= 1 && m_CurPage <= m_TotalPage)
        {
            int startIndex = (m_CurPage - 1) * m_EveryPageCount;
            // The end index is clipped to the list length. On page 3 of 12 members, the slice is
            // indices 10 and 11.
            int endIndex = (startIndex + m_EveryPageCount >= m_MemberList.Count) ? m_MemberList.Count : (startIndex + m_EveryPageCount);
            for (int i = startIndex; i < endIndex; i++)
            {
                tempList.Add(m_MemberList[i]);
            }
            RefreshCurPage(tempList);
        }
    }

    private void RefreshPage(int curPage, int totalPage)
    {
        m_PageText.text = curPage.ToString() + "/" + totalPage.ToString();
    }

    public void OnClickPrePageBtn()
    {
        // Page changes redraw only from m_MemberList; no request is sent.
        if (CurrentPage > 1)
        {
            CurrentPage--;
            ReFreshMemberList();
        }
    }

    public void OnClickNextPageBtn()
    {
        if (CurrentPage < m_TotalPage)
        {
            CurrentPage++;
            ReFreshMemberList();
        }
    }

    void Start()
    {
        // Swipes on the page scroll rect go through the same handlers as the buttons, with the
        // same range checks.
        m_ScrollRect.OnGoNextPageAction = OnClickNextPageBtn;
        m_ScrollRect.OnGoPrePageAction = OnClickPrePageBtn;
    }
}
