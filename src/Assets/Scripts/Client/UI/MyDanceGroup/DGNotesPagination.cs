/*
 * Splits dance group record messages into rows that fit a fixed width, and pages through them
 * locally, sixteen rows per page. SetPagination rebuilds the row list through CalculateRowCount
 * and ParseRecordMsg, which measure text with m_ChText, then resets to page one. ShowCurrentPage
 * writes the page's rows into the child elements collected at Awake and updates the arrows and
 * page text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;



public class DGNotesPagination : MonoBehaviour
{

    private const int m_pageCount = 16;

    [SerializeField]
    private Text m_PageText;
    [SerializeField]
    private GameObject m_DGInfoGroup;
    [SerializeField]
    private Button m_LeftBtn;
    [SerializeField]
    private Button m_RightBtn;
    [SerializeField]
    private Text m_ChText;
    /// <summary>
    /// Maximum row width, in m_ChText.preferredWidth units.
    /// </summary>
    private const float m_RowWide = 440;
    private int m_ELemIndex;

    private List<string> m_DGInfoList = new List<string>();

    private int m_CurrentPage = 1;
    private int m_TotalPage = 1;

    private List<DGNotesInfoElem> m_DGElemList = new List<DGNotesInfoElem>();

    private void Awake()
    {

        m_DGInfoGroup.GetComponentsInChildren<DGNotesInfoElem>(m_DGElemList);
    }
    /// <summary>
    /// 显示当前页面并把当前页数转换为索引值
    /// </summary>
    public void ShowCurrentPage()
    {
        // Page p covers rows from (p - 1) * 16 up to 16 more or the end. With 33 rows, page 3
        // shows only row 32.
        int indexer = (m_CurrentPage - 1) * m_pageCount;
        int toIndexer = (indexer + m_pageCount>=m_DGInfoList.Count) ? m_DGInfoList.Count : (indexer+m_pageCount);
        HideItemGroup();
        for (int index = indexer; index < toIndexer; ++index)
        {
            ShowItemElement(m_DGInfoList[index]);
        }
        RefreshButtonState();
        m_PageText.text = m_CurrentPage + "/" + m_TotalPage;
    }

    /// <summary>
    /// 获取留言列表
    /// </summary>
    public void SetPagination(List<DanceGroupRecordBody> NotesList)
    {
        if(NotesList != null)
        {
            // CalculateRowCount refills m_DGInfoList. The page count is rows divided by 16,
            // rounded up, and at least 1: 33 rows give 2 + 1 = 3 pages. A null list keeps the
            // previous rows and page but still redraws.
            int rowCount = CalculateRowCount(NotesList);
            m_CurrentPage = 1;
            m_TotalPage = (m_DGInfoList.Count / m_pageCount) + ((m_DGInfoList.Count % m_pageCount) <= 0 ? 0 : 1);
            m_TotalPage = Mathf.Max(m_TotalPage, 1);
        }
        if(m_DGElemList != null)
        {
            ShowCurrentPage();
        }  
    }

    public void ShowItemElement(string info)
    {
        // Stops at 16 elements per page.
        if (m_ELemIndex < m_pageCount)
        {
            m_DGElemList[m_ELemIndex].gameObject.SetActive(true);
            m_DGElemList[m_ELemIndex].InitDGNotesInfo(info);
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
    /// 向左界面跳转按钮
    /// </summary>
    public void OnLeftPageButton()
    {
        if (m_CurrentPage > 1)
        {

            m_CurrentPage--;
        }
        // Redraws even when the page could not move.
        ShowCurrentPage();
    }
    /// <summary>
    /// 向右界面跳转按钮
    /// </summary>
    public void OnRightPageButton()
    {
        if (m_CurrentPage < m_TotalPage)  //如果当前页小于总页
        {
            m_CurrentPage++;
        }
        ShowCurrentPage();
    }
    #endregion
    private int CalculateRowCount(List<DanceGroupRecordBody> NotesList)
    {

        m_DGInfoList.Clear();

        for (int index = 0; index < NotesList.Count; ++index)
        {
            List<string> RowMs = ParseRecordMsg(NotesList[index].Message);

            m_DGInfoList.AddRange(RowMs);
        }
        return m_DGInfoList.Count;
    }
    private List<string> ParseRecordMsg(string record)
    {
        string headStr = string.Empty;
        string tailStr = record;
        string colorStr = string.Empty;
        bool bHasColor = false;
        // Records that start with a color tag and contain a closing tag are split into three
        // parts. headStr runs through the first "</color>", colorStr is the text inside the tag,
        // and tailStr is the rest. For "<color=red>Ann</color> joined", headStr is
        // "<color=red>Ann</color>", colorStr is "Ann" and tailStr is " joined".
        if (record.StartsWith("<color") && record.IndexOf("</color>") > 0)
        {
            bHasColor = true;

            int indexEndColor = record.IndexOf("</color>");
            int subIndex = indexEndColor + 8;
            tailStr = record.Substring(subIndex);
            headStr = record.Substring(0, subIndex);
            int headStatuIndex = headStr.IndexOf(">") + 1;
            int tailStatuIndex = headStr.IndexOf("</color>");
            colorStr = headStr.Substring(headStatuIndex, tailStatuIndex - headStatuIndex);
        }
        // The first row's width starts at the coloured text's width without its tags, since
        // headStr is prepended to that row afterwards.
        float strwidth = GetStrWidth(colorStr);
        int index = 0;
        List<string> msgList = new List<string>();
        for (int i = 0; i < tailStr.Length; i++)
        {
            strwidth += GetStrWidth(tailStr[i].ToString());
            // A character that pushes past m_RowWide starts the next row. With 20-unit characters,
            // 22 fit (440); the 23rd makes 460, so characters 0 to 21 form a row and the width
            // restarts at 20.
            if (strwidth > m_RowWide)
            {
                strwidth = GetStrWidth(tailStr[i].ToString());
                string rowStr = tailStr.Substring(index, i - index);
                index = i;
                msgList.Add(rowStr);
            }
        }

        // The remainder is always added, so every record gives at least one row, possibly empty.
        string sresult = tailStr.Substring(index);
        msgList.Add(sresult);
        if (bHasColor && msgList.Count > 0)
        {
            msgList[0] = headStr + msgList[0];
        }
        return msgList;
    }
    private void RefreshButtonState()
    {
        if (m_CurrentPage <= 1)
        {
            m_LeftBtn.interactable = false;

            if (m_CurrentPage >= m_TotalPage)
            {
                m_RightBtn.interactable = false;
            }
            else
                m_RightBtn.interactable = true;
        }
        else
        {
            m_LeftBtn.interactable = true;
            if (m_CurrentPage >= m_TotalPage)
            {
                m_RightBtn.interactable = false;
            }
            else
                m_RightBtn.interactable = true;
        }
    }

    private float GetOneSpaceWidth()
    {
        string st1 = "中国";
        string st2 = "中 国";
        // A lone space is measured as the width difference between two characters with and without
        // a space between them.
        return GetStrWidth(st2) - GetStrWidth(st1);
    }

    private float GetStrWidth(string str)
    {
        float strWdith = 0;
        if (str == " ")
        {
            strWdith = GetOneSpaceWidth();
        }
        else
        {
            // Width comes from assigning the text to m_ChText and reading preferredWidth; an
            // ArgumentException gives width 0.
            m_ChText.text = str;
            try
            {
                strWdith = m_ChText.preferredWidth;
            }
            catch (System.ArgumentException)
            {
                Debug.Log("Error!!!ChatItemControl.GetStrWidth:无法解析的字符串");
                strWdith = 0;
            }
        }
        return strWdith;
    }
}
