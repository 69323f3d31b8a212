/*
 * Runs a popup with three tabs: an emotion grid paged 28 per page, up to 8 nearest-chat rows, and
 * normal chat phrases paged 8 per page. Start works out the page counts from static data counts
 * and puts the serialized template item first in each list. It then selects tab 0. Items are
 * reused across pages, cloned from the template when a page needs more, and hidden when the page
 * needs fewer. Each page refresh broadcasts U2U_Chat_GotoPage, and OnGotoPage, registered while
 * the popup is enabled, uses it to light the matching page button. ShowUI, HideUI and Free move
 * the popup between a host parent and the common UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using StaticData;
using Protocols;
public class EmotionPopupControl : MonoBehaviour, IStaticAttachedCommonUI
{
    #region EditLevel

    [SerializeField]
    private RectTransform m_EmotionMask;

    [SerializeField]
    private RectTransform m_NearestChatPanel;

    [SerializeField]
    private RectTransform m_NormalChatMask;

    [SerializeField]
    private RectTransform m_EmotionPage;

    [SerializeField]
    private EmotionControl m_Emotion;

    [SerializeField]
    private RectTransform[] m_PageBtns;

    [SerializeField]
    private RectTransform m_NormalChatPage;

    [SerializeField]
    private NormalChatControl m_NormalChat;

    [SerializeField]
    private RectTransform m_NearestChat;

    [SerializeField]
    private PageScrollRect m_EmotionScrollRect;

    [SerializeField]
    private PageScrollRect m_NormalChatScrollRect;

    [SerializeField]
    private List<Toggle> m_TabToggles;
    #endregion  

    /// <summary>
    /// Each page count is the item count divided by the page size, rounded up. It is 0 when the
    /// table is empty, and then every page refresh does nothing.
    /// </summary>
    private int m_TotalEmotionPage;

    /// <summary>
    /// These are zero-based page indices, reset to 0 whenever their tab is opened.
    /// </summary>
    private int m_CurEmotionPageIdx;

    private int m_TotalNormalChatPage;

    private int m_CurNormalChatPageIdx;

    /// <summary>
    /// A value of -1 means no tab has been chosen yet. ShowUI then skips the refresh and leaves it
    /// to Start.
    /// </summary>
    private int m_CurPopupTab = -1;

    private bool m_IsEventsRegistered;

    private int m_EmotionNumPerPage = 28;

    private int m_NormalChatNumPerPage = 8;

    /// <summary>
    /// Index 0 of each list is the serialized template itself. Later entries are clones appended in
    /// order, so a list index equals the on-page slot.
    /// </summary>
    private List<EmotionControl> m_Emotions = new List<EmotionControl>();

    private List<NormalChatControl> m_NormalChats = new List<NormalChatControl>();

    private List<RectTransform> m_NearestChatList = new List<RectTransform>();

    void Awake()
    {
        DontDestroyOnLoad(this);
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        RegisterEvents();
    }

    void OnDisable()
    {
        UnRegisterEvents();
    }

    void RegisterEvents()
    {
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;
            EventManager.AddU2UEventListener<int>("U2U_Chat_GotoPage", OnGotoPage);
        }
    }

    void UnRegisterEvents()
    {
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;
            EventManager.RemoveU2UEventListener<int>("U2U_Chat_GotoPage", OnGotoPage);
        }
    }

    void Start()
    {
        m_EmotionScrollRect.OnGoPrePageAction = OnPreEmotionPage;
        m_EmotionScrollRect.OnGoNextPageAction = OnNextEmotionPage;
        int emotionCount = StaticDataVisitor.Instance.GetCount(typeof(ChatEmotionStaticData));
        // For example, 60 emotions give 60 / 28 = 2.14, which rounds up to 3 pages, and the last
        // page holds 4.
        m_TotalEmotionPage = Mathf.CeilToInt(emotionCount/(float)m_EmotionNumPerPage);
        m_Emotions.Add(m_Emotion);

        m_NormalChatScrollRect.OnGoPrePageAction = OnPreNormalChatPage;
        m_NormalChatScrollRect.OnGoNextPageAction = OnNextNormalChatPage;
        int normalChatCount = StaticDataVisitor.Instance.GetCount(typeof(NormalChatStaticData));
        m_TotalNormalChatPage = Mathf.CeilToInt(normalChatCount / (float)m_NormalChatNumPerPage);
        m_NormalChats.Add(m_NormalChat);

        PrepareNearestChat();

        // If the toggle's change event also reaches OnClickPopupTab, the tab comparison there
        // prevents a second refresh.
        m_TabToggles[0].isOn = true;
        OnClickPopupTab(m_TabToggles[0]);
    }

    private void OnPreEmotionPage()
    {
        // The first and last pages ignore further paging requests, so the index stays between 0
        // and the page count minus 1.
        if (m_CurEmotionPageIdx > 0)
        {
            RefreshEmotionByPage(--m_CurEmotionPageIdx);
        }
    }

    private void OnNextEmotionPage()
    {
        if (m_CurEmotionPageIdx < m_TotalEmotionPage - 1)
        {
            RefreshEmotionByPage(++m_CurEmotionPageIdx);
        }
    }

    private void OnPreNormalChatPage()
    {
        if (m_CurNormalChatPageIdx > 0)
        {
            RefreshNormalChatByPage(--m_CurNormalChatPageIdx);
        }
    }

    private void OnNextNormalChatPage()
    {
        if (m_CurNormalChatPageIdx < m_TotalNormalChatPage - 1)
        {
            RefreshNormalChatByPage(++m_CurNormalChatPageIdx);
        }
    }

    private void OnRefreshNearestChat()
    {
        // At most 8 recent messages are shown. For example, with 3 rows already built and 5
        // messages, rows 0-2 are reused and 2 are cloned. A later list of 2 hides rows 2-4.
        int chatCount = Mathf.Min(ChatLogic.Instance.NearestChatList.Count, 8);
        if (m_NearestChatList.Count > chatCount)
        {
            for (int i = chatCount; i < m_NearestChatList.Count; i++)
            {
                m_NearestChatList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < chatCount; i++)
        {
            RectTransform chatRect;
            if (i < m_NearestChatList.Count)
            {
                chatRect = m_NearestChatList[i];
            }
            else
            {
                chatRect = AddNearestChat();
            }
            chatRect.gameObject.SetActive(true);
            NearestChatControl nearestChatControl = chatRect.GetComponent<NearestChatControl>();
            nearestChatControl.Text = ChatLogic.Instance.NearestChatList[i];
        }
    }

    /// <summary>
    /// Only the button at the given index is switched on. An index beyond the array switches every
    /// button off.
    /// </summary>
    private void OnGotoPage(int page)
    {
        for (int i = 0; i < m_PageBtns.Length; i++)
        {
            if (i != page)
            {
                m_PageBtns[i].GetComponent<PageBtnControl>().IsOn = false;
            }
            else
            {
                m_PageBtns[i].GetComponent<PageBtnControl>().IsOn = true;
            }
        }
    }

    private void PrepareNearestChat()
    {
        m_NearestChatList.Add(m_NearestChat);
    }
    
    /// <summary>
    /// This returns an empty list for an out-of-range page. For example, 20 phrases on page 2 give
    /// a start of 16 and an end of Min(24, 20) = 20, so 4 items.
    /// </summary>
    private List<NormalChatStaticData> GetNormalChatDataByPage(int pageIdx)
    {
        List<NormalChatStaticData> dataList = new List<NormalChatStaticData>();
        if (pageIdx >= 0 && pageIdx < m_TotalNormalChatPage)
        {
            int totalChat = StaticDataVisitor.Instance.GetCount(typeof(NormalChatStaticData));
            int startIdx = pageIdx * m_NormalChatNumPerPage;
            int endIdx = Mathf.Min((pageIdx + 1) * m_NormalChatNumPerPage, totalChat);
            for (int i = startIdx; i < endIdx; i++)
            {
                dataList.Add(StaticDataVisitor.Instance.GetDataByIndex<NormalChatStaticData>(i));
            }
        }
        return dataList;
    }

    private void RefreshNormalChatByPage(int pageIdx)
    {
        if (pageIdx >= 0 && pageIdx < m_TotalNormalChatPage)
        {
            List<NormalChatStaticData> dataList = GetNormalChatDataByPage(pageIdx);
            if (dataList.Count < m_NormalChats.Count)
            {
                for (int i = dataList.Count; i < m_NormalChats.Count; i++)
                {
                    m_NormalChats[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < dataList.Count; i++)
            {
                if (i < m_NormalChats.Count)
                {
                    m_NormalChats[i].RefreshData(dataList[i]);
                }
                else
                {
                    NormalChatControl normalChatCtrl = AddNormalChat();
                    normalChatCtrl.RefreshData(dataList[i]);
                }
                // This indexing also works for a freshly cloned item, because AddNormalChat
                // appended it at exactly index i.
                m_NormalChats[i].gameObject.SetActive(true);
            }
            // The broadcast does not require a listener, so it is harmless while no handler is
            // registered.
            EventManager.BroadcastU2UEvent<int>("U2U_Chat_GotoPage", pageIdx, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
     
    private List<ChatEmotionStaticData> GetEmotionDataByPage(int pageIdx)
    {
        List<ChatEmotionStaticData> dataList = new List<ChatEmotionStaticData>();
        if (pageIdx >= 0 && pageIdx < m_TotalEmotionPage)
        {
            int totalChat = StaticDataVisitor.Instance.GetCount(typeof(ChatEmotionStaticData));
            int startIdx = pageIdx * m_EmotionNumPerPage;
            int endIdx = Mathf.Min((pageIdx + 1) * m_EmotionNumPerPage, totalChat);
            for (int i = startIdx; i < endIdx; i++)
            {
                dataList.Add(StaticDataVisitor.Instance.GetDataByIndex<ChatEmotionStaticData>(i));
            }
        }
        return dataList;
    }

    /// <summary>
    /// Same reuse scheme as the normal chat pages. For example, a 4-item last page after a full
    /// 28-item page hides slots 4-27.
    /// </summary>
    private void RefreshEmotionByPage(int pageIdx)
    {
        if (pageIdx >= 0 && pageIdx < m_TotalEmotionPage)
        {
            List<ChatEmotionStaticData> dataList = GetEmotionDataByPage(pageIdx);
            if(dataList.Count < m_Emotions.Count)
            {
                for (int i = dataList.Count; i < m_Emotions.Count; i++)
                {
                    m_Emotions[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < dataList.Count; i++)
            {
                if (i < m_Emotions.Count)
                {
                    m_Emotions[i].RefreshData(dataList[i]);
                }
                else
                {
                    EmotionControl emotionCtrl = AddEmotion();
                    emotionCtrl.RefreshData(dataList[i]);
                }
                m_Emotions[i].gameObject.SetActive(true);
            }
            EventManager.BroadcastU2UEvent<int>("U2U_Chat_GotoPage", pageIdx, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private EmotionControl AddEmotion()
    {
        // The clone copies the template's current state, including its active flag.
        // RefreshEmotionByPage activates it after the refresh.
        GameObject emotionGo = Instantiate(m_Emotion.gameObject) as GameObject;
        emotionGo.transform.SetParent(m_EmotionPage);
        emotionGo.transform.localScale = Vector3.one;
        emotionGo.transform.localPosition = Vector3.zero;
        EmotionControl emotion = emotionGo.GetComponent<EmotionControl>();
        m_Emotions.Add(emotion);
        return emotion;
    }

    private RectTransform AddNearestChat()
    {
        // New rows go under the nearest-chat panel and are appended, so list order matches the
        // message order.
        RectTransform nearestChat = (Instantiate(m_NearestChat.gameObject) as GameObject).GetComponent<RectTransform>();
        nearestChat.SetParent(m_NearestChatPanel);
        nearestChat.localScale = Vector3.one;
        nearestChat.localPosition = Vector3.zero;
        m_NearestChatList.Add(nearestChat);
        return nearestChat;
    }

    private NormalChatControl AddNormalChat()
    {
        // The clone is placed under the normal chat page with unit scale and zero position, then
        // appended so its index matches its slot.
        GameObject normalChatGo = Instantiate(m_NormalChat.gameObject) as GameObject;
        normalChatGo.transform.SetParent(m_NormalChatPage);
        normalChatGo.transform.localScale = Vector3.one;
        normalChatGo.transform.localPosition = Vector3.zero;
        NormalChatControl normalChat = normalChatGo.GetComponent<NormalChatControl>();
        m_NormalChats.Add(normalChat);
        return normalChat;
    }

    public void OnHidePopupPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnClickPopupTab(Toggle toggle)
    {
        // Toggles being switched off are ignored. A toggle not found in m_TabToggles gives -1,
        // which matches no case and resets m_CurPopupTab to -1.
        if (toggle.isOn)
        {
            int tabIndex = m_TabToggles.IndexOf(toggle);
            if (tabIndex != m_CurPopupTab)
            {
                RefreshPopupTab(tabIndex);
            }
        }
    }

    public void OnHidePopupPanel(BaseEventData data)
    {
        OnHidePopupPanel();
    }

    /// <summary>
    /// Shows exactly one panel for tabs 0-2. The paged tabs reopen at page 0 and show one button
    /// per page, as far as the array allows. For example, 3 pages and 5 buttons show buttons 0-2.
    /// The nearest-chat tab hides all buttons.
    /// </summary>
    private void RefreshPopupTab(int index)
    {
        m_CurPopupTab = index;

        switch (index)
        {
            case 0:
                m_EmotionMask.gameObject.SetActive(true);
                m_NearestChatPanel.gameObject.SetActive(false);
                m_NormalChatMask.gameObject.SetActive(false);
                m_CurEmotionPageIdx = 0;
                RefreshEmotionByPage(m_CurEmotionPageIdx);
                for (int i = 0; i < m_PageBtns.Length; i++)
                {
                    if (i < m_TotalEmotionPage)
                    {
                        m_PageBtns[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_PageBtns[i].gameObject.SetActive(false);
                    }
                }
                break;

            case 1:
                m_EmotionMask.gameObject.SetActive(false);
                m_NearestChatPanel.gameObject.SetActive(true);
                m_NormalChatMask.gameObject.SetActive(false);
                OnRefreshNearestChat();
                for (int i = 0; i < m_PageBtns.Length; i++)
                {
                    m_PageBtns[i].gameObject.SetActive(false);
                }
                break;

            case 2:
                m_EmotionMask.gameObject.SetActive(false);
                m_NearestChatPanel.gameObject.SetActive(false);
                m_NormalChatMask.gameObject.SetActive(true);
                m_CurNormalChatPageIdx = 0;
                RefreshNormalChatByPage(m_CurNormalChatPageIdx);
                for (int i = 0; i < m_PageBtns.Length; i++)
                {
                    if (i < m_TotalNormalChatPage)
                    {
                        m_PageBtns[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_PageBtns[i].gameObject.SetActive(false);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// IStaticAttachedCommonUI interface
    /// </summary>
    public void AttachTo(Transform parentTran, bool top = false)
    {
        // With sizeDelta zeroed, the rect's size equals the span between its anchors. When top is
        // set, moving to the last sibling draws the popup above its siblings.
        this.transform.SetParent(parentTran);
        //move the tran from common  UI
        if (top)
        {
            this.transform.SetAsLastSibling();
        }
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        // Without a parent, top still brings the popup to the front of its current parent.
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            this.transform.SetAsLastSibling();
        }

        // Reopening refreshes the remembered tab, so paged tabs return to page 0 and the
        // nearest-chat rows reload.
        if (m_CurPopupTab != -1)
        {
            RefreshPopupTab(m_CurPopupTab);
        }

        this.gameObject.SetActive(true);
    }

    public void HideUI()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// back to the common ui
    /// </summary>
    public void Free()
    {
        // The popup is reparented only if it is not already under the common UI, and it is always
        // hidden.
        Transform commonUITran = CommonUI.Instance.GetTransform();
        if (this.transform.parent != commonUITran)
            this.transform.SetParent(commonUITran);

        this.gameObject.SetActive(false);
    }
}
