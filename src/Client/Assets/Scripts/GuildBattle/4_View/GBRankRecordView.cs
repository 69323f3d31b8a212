/*
 * Holds the ranking board and the live battle record as two pages of one panel. The CurrentPage
 * setter switches between them and also changes which tab button can be pressed. ShowView fills
 * both pages from one DanceGroupWarRankingListUIStateNtf and brings the panel to the front.
 * Closing tells the server and resets to the ranking page. GBRankItem uses TeamSide to index flag
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBRankRecordView : MonoBehaviour
{
    //默认界面
    public enum DefaultPage
    {
        RankPage = 0,//排行榜
        RealTimeRecordPage,//实时战况
    }

    //队伍
    public enum TeamSide
    {
        Red,
        Blue,
    }

    private const DefaultPage DEFAULTPAGE = DefaultPage.RankPage;

    [SerializeField]
    //排行窗口
    private GBRankView m_RankView;

    [SerializeField]
    //实时记录
    private GBRealTimeRecordView m_RecordView;

    [SerializeField]
    //记录按钮
    private Button m_BtRecord;

    [SerializeField]
    //排行按钮
    private Button m_BtRank;

    [SerializeField]
    //说明窗口
    private GameObject m_SystemDescriptionPre;

    private SystemIntro m_SystemIntro;

    //当前界面显示
    private DefaultPage m_currentPage;

    /// <summary>
    /// Any assignment updates both tab buttons and page visibility together; the tab for the shown
    /// page is disabled so it cannot be pressed again.
    /// </summary>
    public DefaultPage CurrentPage
    {
        get
        {
            return m_currentPage;
        }
        set
        {
            m_currentPage = value;

            if (m_currentPage == GBRankRecordView.DefaultPage.RankPage)
            {
                m_BtRecord.interactable = true;
                m_BtRank.interactable = false;

                m_RankView.SetActive(true);
                m_RecordView.SetActive(false);
            }
            else if (m_currentPage == GBRankRecordView.DefaultPage.RealTimeRecordPage)
            {
                m_BtRecord.interactable = false;
                m_BtRank.interactable = true;

                m_RankView.SetActive(false);
                m_RecordView.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Built once on first use from the prefab under this panel, with zero position, unit scale and
    /// zero size delta, then reused.
    /// </summary>
    private SystemIntro SystemIntro
    {
        get
        {
            if(m_SystemIntro == null )
            {
                GameObject  obj = Instantiate(m_SystemDescriptionPre) as GameObject;
                obj.transform.SetParent(transform );

                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                RectTransform rectTr = obj.GetComponent<RectTransform>();
                rectTr.anchoredPosition3D = Vector3.zero;
                rectTr.sizeDelta = Vector2.zero;

                m_SystemIntro = obj.GetComponent<SystemIntro>();
            }

            return m_SystemIntro;
        }
    }

    public void ShowView(DanceGroupWarRankingListUIStateNtf ntf)
    {
        // Assigning the page to itself reruns the setter, so buttons and pages match the stored
        // page before data is loaded.
        CurrentPage = CurrentPage;

        if(CurrentPage == DefaultPage.RankPage)
        {
            // Both pages get data on every call; the page not in front is passed false as the
            // second argument.
            m_RankView.InitView(ntf.groupRankingList);
            m_RecordView.InitView(ntf.challengeRecords, false);
        }
        else if(CurrentPage == DefaultPage.RealTimeRecordPage)
        {
            m_RankView.InitView(ntf.groupRankingList, false);
            m_RecordView.InitView(ntf.challengeRecords, true);
        }

        SetViewVisible(true);
        // Moves the panel last among its siblings, so Unity UI draws it above them.
        gameObject.transform.SetAsLastSibling();
    }

    #region 按钮
    #region//右上关闭按钮
    public void OnClickClose()
    {
        //发送消息给服务器,同步界面
        DanceGroupWarOpenRankingListUIReq req = new DanceGroupWarOpenRankingListUIReq();
        ClientNet.SendMessage(req);

        // Hidden before the page reset, so the next ShowView opens on the ranking page.
        SetViewVisible(false);

        //恢复初始界面
        CurrentPage = GBRankRecordView.DefaultPage.RankPage;
    }
    #endregion

    #region 左下
    public void OnClickRecordBtn()
    {
        // Changing pages asks that page to refresh only when it has not reported RefreshDone.
        CurrentPage = GBRankRecordView.DefaultPage.RealTimeRecordPage;

        //如果数据刷新完了再请求
        if (!m_RecordView.RefreshDone)
        {
            m_RecordView.RefreshView();
        }
    }

    public void OnClickRankBtn()
    {
        CurrentPage = GBRankRecordView.DefaultPage.RankPage;

        //如果数据刷新完了再请求
       if(!m_RankView.RefreshDone )
       {
            m_RankView.RefreshView();
       }
           
    }
    #endregion
    #endregion

    public void SetViewVisible(bool active)
    {
        gameObject.SetActive(active);
    }

    public void ShowTipBox(string str )
    {
        // The first call builds the intro view through the SystemIntro property.
        SystemIntro.ShowView(str );
    }
}
