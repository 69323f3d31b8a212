/*
 * Runs the mini chat panel, which persists across scene loads. It lists ordinary and system
 * messages in a scrollable container and the latest loudspeaker messages in a separate horn area,
 * using elements drawn from a ChatElemPool. Enabling rebuilds both lists from ChatLogic's stored
 * data and subscribes to chat notifications; disabling unsubscribes, so messages that arrive while
 * hidden appear on the next enable. Every message goes through OnRecvChatNtf, which creates, fills
 * and places an element by channel. Horn changes are followed by RecaculateHornHeight, which
 * resizes the horn area and, one frame later, the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MiniChatControl : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    private RectTransform m_Bg;

    [SerializeField]
    private MiniChatElem m_MiniChatElemPrefab;

    [SerializeField]
    private HornMiniChatElem m_HornMiniChatElemPrefab;

    [SerializeField]
    private RectTransform m_MultipleContainer;

    [SerializeField]
    private RectTransform m_LoudSpeakerContainer;

    [SerializeField]
    private ScrollRect m_MultipleScrollRect;

    [SerializeField]
    private RectTransform m_UnActiveRoot;

    [SerializeField]
    private RectTransform m_HornRectTransform;

    private ChatElemPool m_ChatElemPool;
    /// <summary>
    /// Set by OnRecvChatNtf for non-horn messages and consumed by OnGUI to scroll once.
    /// </summary>
    private bool m_MultipleHasNewData = false;
    private bool m_IsEventsRegistered = false;
    /// <summary>
    /// At most this many horn messages are kept and measured. With 1, only the newest loudspeaker
    /// message is shown.
    /// </summary>
    private int m_MaxHornNum = 1;
    /// <summary>
    /// Horn elements in arrival order, so index 0 is the oldest, which TweenHideOne recovers first.
    /// </summary>
    private List<GameObject> m_CurHornItems = new List<GameObject>();

    void Awake()
    {
        // The panel starts hidden. ShowUI activates it, which runs OnEnable.
        DontDestroyOnLoad(this);

        m_IsEventsRegistered = false;
        gameObject.SetActive(false);

        m_ChatElemPool = new ChatElemPool();
        m_ChatElemPool.UnActiveRoot = m_UnActiveRoot;
    }

    void OnEnable()
    {
        GuideData.Instance.RegisterResponse(EGuideStep.HornChat_ClickMiniChat, ShowGuide);

        RegisterEvents();

        // Starts from an empty pool and replays the stored data through the same path as live
        // messages.
        m_ChatElemPool.ClearAllItems();
        var multipleDatas = ChatLogic.Instance.GetChatTagData(EChatTag.MiniMultiple);
        for (int i = 0; i < multipleDatas.Count; i++)
        {
            OnRecvChatNtf(multipleDatas[i]);                     
        }

        m_CurHornItems.Clear();
        var loudSpeakerDatas = ChatLogic.Instance.GetChatTagData(EChatTag.MiniLoudSpeaker);
        // Keeps only the last m_MaxHornNum loudspeaker entries; for example, 3 stored with a max
        // of 1 drops the first 2. Because the list is trimmed first, the replay needs no
        // TweenHideOne.
        if (loudSpeakerDatas.Count > m_MaxHornNum)
        {
            loudSpeakerDatas.RemoveRange(0, loudSpeakerDatas.Count - m_MaxHornNum);
        }
        for (int i = 0; i < loudSpeakerDatas.Count; i++)
        {
            OnRecvChatNtf(loudSpeakerDatas[i]);
        }

        RecaculateHornHeight();

        // record
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;
    }

    void OnDisable()
    {
        UnRegisterEvents();
    }

    void RegisterEvents()
    {
        // The flag stops a second subscription of the same handlers. It also makes
        // UnRegisterEvents do nothing when nothing is registered.
        if (m_IsEventsRegistered == false)
        {
            m_IsEventsRegistered = true;

            EventManager.AddL2UEventListener<Protocols.PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.AddL2UEventListener<Protocols.SystemChatNtf>("L2U_Chat_SystemChatNtf", HandleChatSystemNtf);
            EventManager.AddU2UEventListener<Protocols.PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
        }
    }

    void UnRegisterEvents()
    {
        if (m_IsEventsRegistered == true)
        {
            m_IsEventsRegistered = false;

            EventManager.RemoveL2UEventListener<Protocols.PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.RemoveL2UEventListener<Protocols.SystemChatNtf>("L2U_Chat_SystemChatNtf", HandleChatSystemNtf);
            EventManager.RemoveU2UEventListener<Protocols.PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
        }
    }

    /// <summary>
    /// Recording is allowed when the level limit for the Current channel passes.
    /// </summary>
    bool JudgeRecord()
    {
        return ChatLevelLimit.VoiceChatLevelLimitByChannel(Protocols.EChatChannel.Current, 0);
    }

    /// <summary>
    /// Makes the same JudgeRecord assignment that OnEnable makes.
    /// </summary>
    public void ResetJudgeRecord()
    {
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;
    }

    void OnSendVoice(Protocols.PlayerChatReq req)
    {
        // Nothing is sent while the friend window is showing or the half chat panel is active.
        // Otherwise the voice message goes out on the Current channel.
        if (UIManager.uimanager.IsUIShowing(EWndID.UI_Friend) == true
            || CommonUI.Instance.HalfChatControl.gameObject.activeSelf == true)
        {
            return;
        }

        ChatLogic.Instance.SendPlayerChatReq(Protocols.EChatChannel.Current, true, 0, req.message, req.voiceUrl, req.voiceSeconds);
    }

    void HandleChatPlayerNtf(Protocols.PlayerChatNtf ntf)
    {
        // Private messages are never shown here. For a loudspeaker message, the oldest horn item
        // is recovered before the new one is added, which keeps m_CurHornItems within
        // m_MaxHornNum. The horn area is then resized.
        if (ntf.req.channel != Protocols.EChatChannel.Private)
        {
            if (ntf.req.channel == Protocols.EChatChannel.SmallLoudSpeaker
                    || ntf.req.channel == Protocols.EChatChannel.BigLoudSpeaker)
            {
                TweenHideOne();
                OnRecvChatNtf(new ChatInfo(ntf, false));
                RecaculateHornHeight();
            }
            else
            {
                OnRecvChatNtf(new ChatInfo(ntf, false));
            }
        }
    }

    void HandleChatSystemNtf(Protocols.SystemChatNtf ntf)
    {
        OnRecvChatNtf(new ChatInfo(ntf));
    }

    public void OnShowHalfChat(BaseEventData data)
    {
        CommonUI.Instance.HalfChatControl.ShowUI(null, null, true);
        gameObject.SetActive(false);
    }

    public void OnShowHalfChat_Horn(BaseEventData data)
    {
        // Same as OnShowHalfChat, but passes 1 as the half chat's uiData.
        CommonUI.Instance.HalfChatControl.ShowUI(null, 1, true);
        gameObject.SetActive(false);
    }

    void OnGUI()
    {
        // Scrolls to the top (normalized position 1) once after new non-horn items have been
        // inserted as first children.
        if (m_MultipleHasNewData == true)
        {
            m_MultipleScrollRect.verticalNormalizedPosition = 1;
            m_MultipleHasNewData = false;
        }
    }

    void OnRecvChatNtf(ChatInfo chatNtf)
    {
        GameObject miniChatItem = CheckCreateChatItem(chatNtf);
        if (chatNtf.Channel == Protocols.EChatChannel.SmallLoudSpeaker
                    || chatNtf.Channel == Protocols.EChatChannel.BigLoudSpeaker)
        {
            miniChatItem.transform.SetParent(m_LoudSpeakerContainer);
            miniChatItem.transform.localScale = Vector3.one;
            miniChatItem.transform.localPosition = Vector3.zero;

            miniChatItem.transform.SetSiblingIndex(0);
            m_CurHornItems.Add(miniChatItem);
        }
        else
        {
            miniChatItem.transform.SetParent(m_MultipleContainer);
            miniChatItem.transform.localScale = Vector3.one;
            miniChatItem.transform.localPosition = Vector3.zero;

            miniChatItem.transform.SetSiblingIndex(0);
            var elemList = m_ChatElemPool.GetActiveElemsByType(EChatElemType.MiniChatElem);
            // Once more than 50 mini elements are active, the element at index 0 of the pool's
            // active list is recovered.
            if (elemList.Count > 50)
            {
                m_ChatElemPool.RecoverChatItem(elemList[0]);
            }

            m_MultipleHasNewData = true;
        }
    }

    GameObject CheckCreateChatItem(ChatInfo chatNtf)
    {
        ChatElemBase chatElem;

        if (chatNtf.Channel == Protocols.EChatChannel.SmallLoudSpeaker
            || chatNtf.Channel == Protocols.EChatChannel.BigLoudSpeaker)
        {
            chatElem = m_ChatElemPool.CreateChatElemByType(EChatElemType.HornMiniChatElem, m_HornMiniChatElemPrefab.gameObject);
            // Both element types are laid out with a line width of 395.
            chatElem.RefreshUI(chatNtf, 395, 0);
        }
        else
        {
            chatElem = m_ChatElemPool.CreateChatElemByType(EChatElemType.MiniChatElem, m_MiniChatElemPrefab.gameObject);
            chatElem.RefreshUI(chatNtf, 395, 0);
        }

        return chatElem.gameObject;
    }

    void RecaculateHornHeight()
    {
        float height = 0;
        List<GameObject> objListNeedActive = m_ChatElemPool.GetActiveElemsByType(EChatElemType.HornMiniChatElem);
        if (objListNeedActive == null)
        {
            height = 0;
        }
        else
        {
            int count = 0;
            count = Mathf.Min(m_MaxHornNum, objListNeedActive.Count);
            // Sums the preferred heights of the last count entries in the pool's active list, then
            // subtracts 10 for each gap between them. Heights 60 and 50 with a max of 2 give 100.
            // With no elements, count is 0 and the result is 10.
            for (int i = objListNeedActive.Count - 1; i >= objListNeedActive.Count - count; i--)
            {
                height += objListNeedActive[i].GetComponent<ChatElemBase>().PreferedHeight;
            }
            height -= (count - 1) * 10;
        }

        m_HornRectTransform.sizeDelta = new Vector2(m_HornRectTransform.sizeDelta.x, height);
        // The panel's own size is set one frame later by ResetSize.
        StartCoroutine(ResetSize());
    }

    void TweenHideOne()
    {
        // Recovers the oldest tracked horn item only when the list is already at capacity.
        if (m_CurHornItems.Count >= m_MaxHornNum)
        {
            GameObject obj = m_CurHornItems[0];
            m_CurHornItems.RemoveAt(0);
            m_ChatElemPool.RecoverChatItem(obj);
        }      
    }

    IEnumerator ResetSize()
    {
        // Waits one frame, then makes the panel as wide as m_Bg and as tall as the horn area's y
        // position plus its height.
        yield return null;
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(m_Bg.sizeDelta.x, m_HornRectTransform.anchoredPosition.y + m_HornRectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Reparents the panel under parentTran and optionally makes it the last sibling. It then
    /// resets position, scale and anchored position.
    /// </summary>
    public void AttachTo(Transform parentTran, bool top = false)
    {
        transform.SetParent(parentTran);
        if (top == true)
        {
            transform.SetAsLastSibling();
        }
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Without a parent, only the sibling order changes. SetActive runs OnEnable, which registers
    /// ShowGuide before Trigger fires the guide step.
    /// </summary>
    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else
        {
            if (top == true)
            {
                transform.SetAsLastSibling();
            }
        }
        gameObject.SetActive(true);

        GuideData.Instance.Trigger(EGuideStep.HornChat_ClickMiniChat);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);

        HideGuide();
    }

    /// <summary>
    /// Returns the panel to the common canvas before hiding it.
    /// </summary>
    public void Free()
    {
        Transform staticCommonCanvasTrans = CommonUI.Instance.GetTransform();
        if (transform.parent != staticCommonCanvasTrans)
        {
            transform.SetParent(staticCommonCanvasTrans);
        }
        HideUI();
    }

    void ShowGuide()
    {
        // The guide is drawn only while this panel is active.
        if (isActiveAndEnabled)
        {
            StartCoroutine(DrawGuide());
        }
    }

    void HideGuide()
    {
        // Frees the common guide only when it is parented to this panel, so a guide shown for
        // other UI stays.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == this.transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    private IEnumerator DrawGuide()
    {
        // Waits a frame and draws only if the step is still current, highlighting the panel's own
        // position and rect.
        yield return null;

        if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_ClickMiniChat)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(transform,
                new GuidePosData[]
                {
                    new GuidePosData(rectTransform.position, rectTransform.rect)
                }, true);
        }
    }
}
