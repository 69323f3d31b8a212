/*
 * Shows the dance group's sign-in panel: a paged list of signed-in members, a progress bar with a
 * marker for each sign-in count threshold, member counts and a sign-in button. Member rows are
 * fixed SignMemberElem children collected in Awake. Each ShowCurrentPage hides every row, refills
 * rows in order from m_MemberInfoList, then redraws the page label and the progress section from
 * MyDanceGroupData. The SetPagination overloads set the page state and the list before drawing.
 * Paging keeps the page number between 1 and m_TotalPage and asks the server for the new page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;

public class DanceGroupSignInBox : MonoBehaviour
{
    [SerializeField] Transform m_SignInListLayout;
    [SerializeField] DGSignInRewardBox m_SignInRewardBox;
    [SerializeField] PageScrollRect m_PageScrollRect;
    [SerializeField] Text m_PageText;
    [SerializeField] RectTransform m_SignCountIamge;
    [SerializeField] Text m_DGMemberTotalCount;
    [SerializeField] Text m_SignInMemberCount;
    [SerializeField] GameObject m_GraySignInButton;
    [SerializeField] GameObject m_SignInButton;
    [SerializeField] GameObject m_PhaseNodePrefab;
    [SerializeField] GameObject m_NodeLaout;

    /// <summary>
    /// Members of the page on display. A SetPagination call must set it before ShowCurrentPage
    /// runs, and its count must not exceed the rows in m_ElementToggles.
    /// </summary>
    List<DGActivitySignInMemberBody> m_MemberInfoList = null;
    List<SignMemberElem> m_ElementToggles = new List<SignMemberElem>(); 
    /// <summary>
    /// Threshold marker objects, created on demand and reused on later draws so each marker is
    /// instantiated only once.
    /// </summary>
    List<GameObject> m_RewardNodePool = new List<GameObject>();

    int m_CurrentPage;
    int m_TotalPage;
    /// <summary>
    /// Next free row in m_ElementToggles; HideMailGroup resets it to zero before each page is
    /// filled.
    /// </summary>
    int m_ELemIndex = 0;
    public int CurrentPage
    {
        get
        {
            return m_CurrentPage;
        }
    }
    /// <summary>
    /// Markers are hidden first so that a shorter threshold list than last time leaves no old
    /// markers showing.
    /// </summary>
    public void SetSignInfo()
    {
        
        //隐藏所有的标记页
        for (int i = 0; i < m_RewardNodePool.Count; i++)
        {
            m_RewardNodePool[i].SetActive(false);
        }
        GetDGActivitySignInInfoRsp info = MyDanceGroupData.s_MyDanceGroupData.GetDGSignInInfo();
        List<int> signInCountDefine = info.SignedInMemberCounts == null ? new List<int>() : info.SignedInMemberCounts;
        // The last threshold is the bar's full length, and 80 is used when no thresholds were
        // sent. Each marker sits at its count divided by that value, so thresholds 20, 50 and 80
        // give anchors 0.25, 0.625 and 1.0.
        int penaltyThreshold =signInCountDefine.Count != 0 ? signInCountDefine[signInCountDefine.Count - 1] : 80;
        //设置节点个数及显示

        for (int j = 0; j < signInCountDefine.Count; j++)
        {
            if (j < m_RewardNodePool.Count)
            {
                //启用并设置第 j 个标记页
                m_RewardNodePool[j].SetActive(true);
                m_RewardNodePool[j].GetComponent<RectTransform>().anchorMin = new Vector2((float)signInCountDefine[j] / (float)penaltyThreshold, 0.5f);
                m_RewardNodePool[j].GetComponent<RectTransform>().anchorMax = new Vector2((float)signInCountDefine[j] / (float)penaltyThreshold, 0.5f);
                m_RewardNodePool[j].GetComponentInChildren<Text>().text = signInCountDefine[j].ToString();
            }
            else
            {
                //实体化第 j 个标记页
                GameObject instance =( Instantiate(m_PhaseNodePrefab) as GameObject);
                m_RewardNodePool.Add(instance);
                instance.transform.SetParent(m_NodeLaout.transform);
                instance.GetComponent<RectTransform>().anchorMin = new Vector2((float)signInCountDefine[j] / (float)penaltyThreshold, 0.5f);
                instance.GetComponent<RectTransform>().anchorMax = new Vector2((float)signInCountDefine[j] / (float)penaltyThreshold, 0.5f);
                // New markers get their position, rotation and scale reset after parenting so they
                // line up like the reused ones.
                instance.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                instance.GetComponent<RectTransform>().localRotation = Quaternion.identity;
                instance.GetComponent<RectTransform>().localScale = Vector3.one;
                instance.GetComponentInChildren<Text>().text = signInCountDefine[j].ToString();
            }
        }
        float value = 0;
        // Weekly sign-ins are capped at the full length, then scaled to the bar's 413-unit width:
        // 40 of 80 gives 206.5, and 100 of 80 stays at 413.
        value = ((float)(info.WeeklySignInTimes >penaltyThreshold ?penaltyThreshold: info.WeeklySignInTimes) / (float)penaltyThreshold);
        float fillSize = value * 413;
        m_SignCountIamge.sizeDelta = new Vector2(fillSize, m_SignCountIamge.sizeDelta.y);

        m_SignInMemberCount.text = info.SignedInMemberCount.ToString();
        m_DGMemberTotalCount.text = "/ "+info.TotalMemberCount;
        DanceGroupActivityBriefSignInBody DGActivityBody = MyDanceGroupData.s_MyDanceGroupData.GetDGSignInBody();
        // The gray button replaces the active one once the player's sign-in flag is set.
        if (DGActivityBody.IsRoleSignIn)
        {
            m_SignInButton.SetActive(false);
            m_GraySignInButton.SetActive(true);
        }
        else
        {
            m_SignInButton.SetActive(true);
            m_GraySignInButton.SetActive(false);
        }

    }

	/// <summary>
	/// Fills m_ElementToggles from the list layout's children and sends the scroll rect's page
	/// gestures to the same handlers as the page buttons.
	/// </summary>
	void Awake () 
    {
        m_SignInListLayout.GetComponentsInChildren<SignMemberElem>(m_ElementToggles);
        m_PageScrollRect.OnGoNextPageAction = OnRightPageButton;
        m_PageScrollRect.OnGoPrePageAction = OnLeftPageButton;
	}

    void Start()
    {
        m_PageScrollRect.ShowScrollBar = false;
    }

    void SetPageText()
    {
        m_PageText.text = m_CurrentPage + "/" + m_TotalPage;
    }
/// <summary>
/// Resetting every row before filling is what keeps unused rows hidden on a short page.
/// </summary>
public void ShowCurrentPage()
    {
        HideMailGroup();

        for (int i = 0; i < m_MemberInfoList.Count; i++)
        {
            CreatItemElement(m_MemberInfoList[i]);
        }
        SetPageText();
        SetSignInfo();
    }

/// <summary>
/// Leaves m_TotalPage as it was; only the page number and the list change.
/// </summary>
public void SetPagination(int page, List<DGActivitySignInMemberBody> itemList)
    {
            m_CurrentPage = page;
            m_MemberInfoList = itemList;
            ShowCurrentPage();
        
    }

/// <summary>
/// The only place m_TotalPage is set, and OnRightPageButton uses it as the upper bound for paging.
/// </summary>
public void SetPagination(GetDGActivitySignInInfoRsp rsp)
{
    m_CurrentPage = rsp.PageIndex;
    m_MemberInfoList = rsp.SignInMemberSet;
    m_TotalPage = rsp.TotalPageCount;
    ShowCurrentPage();
}
/// <summary>
/// Redraws with a new list and keeps the current page number and total.
/// </summary>
public void SetPagination(List<DGActivitySignInMemberBody> itemList)
{
    m_MemberInfoList = itemList;
    ShowCurrentPage();
}
    /// <summary>
    /// Fills the next free row; calling this more times than there are rows throws an index error.
    /// </summary>
    public void CreatItemElement(DGActivitySignInMemberBody item)
    {
        {

            m_ElementToggles[m_ELemIndex].gameObject.SetActive(true);
            m_ElementToggles[m_ELemIndex].InitMemberElem(item);
            m_ELemIndex++;
        }

    }

    public void HideMailGroup()
    {
        m_ELemIndex = 0;
        foreach (Transform trans in m_SignInListLayout.transform)
        {
            trans.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Below 1 the page number is restored to 1 and nothing else happens. Otherwise the list
    /// already held is redrawn under the new page label, and then the request for that page is
    /// sent.
    /// </summary>
    public void OnLeftPageButton()
    {
        m_CurrentPage--;
        if (m_CurrentPage < 1)
        {
            m_CurrentPage = 1;
            return;
        }
        else
        {
            ShowCurrentPage();
            GetDGActivitySignInInfoReq req = new GetDGActivitySignInInfoReq();
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            req.PageIndex = m_CurrentPage;
            ClientNet.SendMessage(req);
        }
    }
    /// <summary>
    /// Mirror of OnLeftPageButton, bounded above by m_TotalPage.
    /// </summary>
    public void OnRightPageButton()
    {
        m_CurrentPage++;
        if (m_CurrentPage > m_TotalPage)
        {
            m_CurrentPage = m_TotalPage;
            return;
        }
        else
        {
            ShowCurrentPage();
            GetDGActivitySignInInfoReq req = new GetDGActivitySignInInfoReq();
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            req.PageIndex = m_CurrentPage;
            ClientNet.SendMessage(req);
        }
    }

    /// <summary>
    /// Sends the sign-in request for the player's group; the buttons change only when SetSignInfo
    /// runs next.
    /// </summary>
    public void OnSignInButtonClick()
    {
        SignInDGActivityReq req = new SignInDGActivityReq();
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(req);
    }

    public void OnCloseSignInBox()
    {
        gameObject.SetActive(false);
    }
}
