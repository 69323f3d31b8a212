/*
 * Keeps a small, scrollable log of player chat on the current channel, and forwards recorded voice
 * messages to that channel. Awake keeps the object across scene loads, hides it and creates the
 * element pool. The two event handlers are attached while the object is enabled, and a flag makes
 * repeated calls harmless. Each matching notification becomes a pooled element placed first in the
 * container. OnGUI then scrolls the view to the top once. OnExpend switches the background between
 * 50 and 300 units high and turns the button image to match.
 */
using Protocols;
using StaticData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DanceMiniChatControl : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_Bg;

    [SerializeField]
    private MiniChatElem m_MiniChatElemPrefab;

    [SerializeField]
    private RectTransform m_Container;

    [SerializeField]
    private RectTransform m_BtnImage;

    [SerializeField]
    private ScrollRect m_ScrollRect;

    [SerializeField]
    private RectTransform m_UnActiveRoot;

    private ChatElemPool m_ChatElemPool;

    private bool m_IsExpend;

    private bool m_HasNewData;

    private float m_MinHeight = 50f;

    private float m_MaxHeight = 300f;

    private bool m_IsEventsRegistered;

    void Awake()
    {
        // Because the object is deactivated right away, OnEnable and Start do not run until
        // something activates it. The listeners are registered only from then on.
        DontDestroyOnLoad(this);

        m_IsEventsRegistered = false;
        gameObject.SetActive(false);

        m_ChatElemPool = new ChatElemPool();
        // The pool receives this root before any element is created or recovered.
        m_ChatElemPool.UnActiveRoot = m_UnActiveRoot;
    }

    void Start()
    {
        // OnExpend picks the height from the flag before flipping it. Setting the flag to true
        // here makes the panel start collapsed at 50 units, with the flag left false and the
        // button at 0 degrees.
        m_IsExpend = true;
        OnExpend();
    }
    
    void OnEnable()
    {
        RegisterEvents();

        // This is reassigned on every enable, so the shared recorder uses this control's level
        // check while the panel is active.
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;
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
            EventManager.AddL2UEventListener<PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.AddU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
        }
    }

    void UnRegisterEvents()
    {
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;
            EventManager.RemoveL2UEventListener<PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.RemoveU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
        }
    }

    private bool JudgeRecord()
    {
        return ChatLevelLimit.VoiceChatLevelLimitByChannel(EChatChannel.Current,0);
    }

    public void ResetJudgeRecord()
    {
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;
    }

    private void OnSendVoice(PlayerChatReq req)
    {
        // Nothing is sent from here while the friend window is showing or the half chat panel is
        // active.
        if (UIManager.uimanager.IsUIShowing(EWndID.UI_Friend) || CommonUI.Instance.HalfChatControl.gameObject.activeSelf)
        {
            return;
        }
        ChatLogic.Instance.SendPlayerChatReq(EChatChannel.Current, true, 0, req.message, req.voiceUrl, req.voiceSeconds);
    }

    private void HandleChatPlayerNtf(PlayerChatNtf ntf)
    {
        if (ntf.req.channel == EChatChannel.Current)
        {
            OnRecvChatNtf(new ChatInfo(ntf, false));
        }
    }


    public void OnShowHalfChat(BaseEventData data)
    {
        CommonUI.Instance.HalfChatControl.ShowUI(null, null, true);
    }

    public void ClearAllChatItems()
    {
        m_ChatElemPool.ClearAllItems();
    }

    /// <summary>
    /// OnGUI can run several times per frame. The flag makes the scroll reset happen once per batch
    /// of new messages. A value of 1 is the top of the scroll range, where the newest item sits.
    /// </summary>
    void OnGUI()
    {
        if (m_HasNewData)
        {
            m_ScrollRect.verticalNormalizedPosition = 1f;
            m_HasNewData = false;
        }
    }

    private void OnRecvChatNtf(ChatInfo chatNtf)
    {
        GameObject newChatItem = CheckCreateChatItem(chatNtf);

        if (chatNtf.Channel == EChatChannel.Current)
        {

            newChatItem.transform.SetParent(m_Container);
            newChatItem.transform.localScale = Vector3.one;
            newChatItem.transform.localPosition = Vector3.zero;
            // Sibling index 0 lists the newest message first.
            newChatItem.transform.SetSiblingIndex(0);

            List<GameObject> activeElems = m_ChatElemPool.GetActiveElemsByType(EChatElemType.MiniChatElem);

            // At most one element is recovered per message. For example, a 51st active element
            // causes activeElems[0] to be recovered, bringing the count back to 50.
            if (activeElems.Count > 50)
            {
                m_ChatElemPool.RecoverChatItem(activeElems[0]);
            }

            m_HasNewData = true;
        }
    }

    private GameObject CheckCreateChatItem(ChatInfo chatNtf)
    {
        ChatElemBase chatElem = m_ChatElemPool.CreateChatElemByType(EChatElemType.MiniChatElem, m_MiniChatElemPrefab.gameObject);
        chatElem.RefreshUI(chatNtf, 250, 0);
        return chatElem.gameObject;
    }

    
    /// <summary>
    /// An expanded panel (m_IsExpend true) shrinks to 50 units, and a collapsed one grows to 300.
    /// The control's own RectTransform is then matched to the background. After the flag flips, an
    /// expanded panel shows the button rotated 180 degrees and a collapsed one shows it at 0.
    /// </summary>
    public void OnExpend()
    {
        m_BtnImage.gameObject.SetActive(false);
        float targetHeight;

        if (!m_IsExpend)
        {
            targetHeight = m_MaxHeight;

        }
        else
        {
            targetHeight = m_MinHeight;
        }

        Vector2 size = m_Bg.sizeDelta;
        size.y = targetHeight;
        m_Bg.sizeDelta = size;

        RectTransform selfRect = this.gameObject.GetComponent<RectTransform>();
        selfRect.sizeDelta = new Vector2(m_Bg.sizeDelta.x, m_Bg.sizeDelta.y);
        
        m_BtnImage.gameObject.SetActive(true);
        m_IsExpend = !m_IsExpend;
        if (m_IsExpend)
        {
            m_BtnImage.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
        }
        else
        {
            m_BtnImage.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
        }
    }
}
