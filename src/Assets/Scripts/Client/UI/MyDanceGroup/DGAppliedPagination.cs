/*
 * Shows one server-sent page of dance group applicants and requests other pages. SetPagination
 * receives a page's entries and shows them in the child elements collected at Awake. When given a
 * total, it also updates the page texts and arrow buttons. The arrows and the page input send
 * GetJoinDanceGroupApplicantListReq with the group id and page, and the reply comes back through
 * SetPagination. m_TotalPage.text is parsed as the total, so SetPageText must have written it
 * before the buttons are used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;
public class DGAppliedPagination : MonoBehaviour
{
    [SerializeField]
    private Text m_TotalPage;
    [SerializeField]
    private Text m_CurrentPageText;
    [SerializeField]
    private GameObject m_DGInfoGroup;
    [SerializeField]
    private Button m_LeftBtn;
    [SerializeField]
    private Button m_RightBtn;

    private int m_ELemIndex;
    private int m_CurrentPage;
    private List<JoinDanceGroupApplicantBody> m_DGInfoList = new List<JoinDanceGroupApplicantBody>();
    private List<DGAppliedInfoElem> m_DGElemList = new List<DGAppliedInfoElem>();

    public int CurrentPage { get { return m_CurrentPage; } set { m_CurrentPage = value; } }

    private void Awake()
    {
        // The element pool is fixed at the children found here.
        m_DGInfoGroup.GetComponentsInChildren<DGAppliedInfoElem>(m_DGElemList);
        m_CurrentPage = 1;
        m_CurrentPageText.text = m_CurrentPage.ToString();
    }
    /// <summary>
    /// 获取到总界面数量
    /// </summary>
    private void SetPageText(int totalPage)
    {
        int _totalPage = totalPage;

        if (_totalPage < 1)
        {
            _totalPage = 1;
        }
        m_TotalPage.text = _totalPage.ToString();   //获取总页数
    }
    /// <summary>
    /// 展示当前界面Item数量
    /// </summary>
    public void ShowCurrentPage()
    {
        HideItemGroup();
        // Every received entry is drawn in order, because the list holds only the current page.
        for (int index = 0; index < m_DGInfoList.Count; ++index)
        {
            ShowItemElement(m_DGInfoList[index]);
        }
        
    }
    /// <summary>
    /// 设置分页
    /// </summary>
    public void SetPagination(int totalPage, List<JoinDanceGroupApplicantBody> NotesList)
    {
        m_DGInfoList = NotesList;
        SetPageText(totalPage);
        m_CurrentPageText.text = CurrentPage.ToString();
        ShowCurrentPage();
        RefreshBtnState();
    }

    /// <summary>
    /// 设置分页
    /// </summary>
    public void SetPagination(List<JoinDanceGroupApplicantBody> NotesList)
    {
        m_DGInfoList = NotesList;
        ShowCurrentPage();
    }

    public void ShowItemElement(JoinDanceGroupApplicantBody danceGroup)
    {
        // m_ELemIndex counts the elements used since HideItemGroup reset it; entries beyond the
        // pool are not shown.
        if (m_DGElemList.Count > m_ELemIndex)
        {
            m_DGElemList[m_ELemIndex].gameObject.SetActive(true);
            m_DGElemList[m_ELemIndex].InitDgAppliedInfo(danceGroup);
            ++m_ELemIndex;
        }
    }
    /// <summary>
    /// 隐藏界面Item
    /// </summary>
    public void HideItemGroup()
    {
        m_ELemIndex = 0;
        foreach (Transform _child in m_DGInfoGroup.transform)
        {
            _child.gameObject.SetActive(false);
        }
    }

    #region 按钮控制
    /// <summary>
    /// 输入当前页
    /// </summary>
    public void OnInputCurrentPage()
    {
        // The typed page is read back and clamped to the total: typing 9 with a total of 4
        // requests page 4.
        int.TryParse(m_CurrentPageText.text, out m_CurrentPage);
        if (CurrentPage > int.Parse(m_TotalPage.text))       //如果当前页大于总页
        {
            int.TryParse(m_TotalPage.text, out m_CurrentPage);
        }

        GetJoinDanceGroupApplicantListReq page = new GetJoinDanceGroupApplicantListReq();
        page.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        page.page = CurrentPage;
        ClientNet.SendMessage(page);
    }
    /// <summary>
    /// 向左界面跳转按钮
    /// </summary>
    public void OnLeftPageButton()
    {
        if (CurrentPage > 1)
        {

            // The page number moves before the reply arrives, so the arrows reflect the requested
            // page. The texts and entries change only when SetPagination runs.
            CurrentPage -= 1;
            GetJoinDanceGroupApplicantListReq page = new GetJoinDanceGroupApplicantListReq();
            page.page = CurrentPage;
            page.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(page);
            RefreshBtnState();
        }
    }
    /// <summary>
    /// 向右界面跳转按钮
    /// </summary>
    public void OnRightPageButton()
    {
        if (CurrentPage < int.Parse(m_TotalPage.text))  //如果当前页小于总页
        {
            CurrentPage += 1;
            GetJoinDanceGroupApplicantListReq page = new GetJoinDanceGroupApplicantListReq();
            page.page = CurrentPage;
            page.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            ClientNet.SendMessage(page);
            RefreshBtnState();
        }
        
    }
    #endregion
    public void RefreshPagination()
    {
        // Reads the displayed page text back into m_CurrentPage without sending a request.
        int.TryParse(m_CurrentPageText.text, out m_CurrentPage);
    }
    private void RefreshBtnState()
    {   
        // Left is enabled only above page 1, and right only below the total. Page 1 of 1 disables
        // both; page 2 of 3 enables both.
        if (m_CurrentPage <= 1)
        {
            m_LeftBtn.interactable = false;

            if (m_CurrentPage >= int.Parse(m_TotalPage.text))
            {
                m_RightBtn.interactable = false;
            }
            else
                m_RightBtn.interactable = true;
        }
        else
        {
            m_LeftBtn.interactable = true;
            if (m_CurrentPage >= int.Parse(m_TotalPage.text))
            {
                m_RightBtn.interactable = false;
            }
            else
                m_RightBtn.interactable = true;
        }
    }
}
