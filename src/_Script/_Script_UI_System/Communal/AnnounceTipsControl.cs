/*
 * Shows queued announcement tips on a canvas that survives scene loads. Push queues tips per type
 * and sets m_Processing, and Update shows tips from the queues each frame. Normal and wait-room
 * tips share m_NormalText, scroll across it and clear their ready flag until the scroll callback
 * runs. Emergency tips use their own text, shown for a fixed time through Invoke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnnounceTipsControl : MonoBehaviour
{
    [SerializeField]
    private Text m_NormalText;
    [SerializeField]
    private Text m_EmergencyText;
    [SerializeField]
    private float m_NormalSpeed;//公告移动速度
    [SerializeField]
    private float m_NormalShowLength;//多少像素后增加
    [SerializeField]
    private float m_EmergencyShowTime;//紧急消息的显示时间
    [SerializeField]
    private GameObject m_Background;
    /// <summary>
    /// Set by Push and cleared by Update once every queue is empty, so Update skips the queue work
    /// while idle.
    /// </summary>
    private bool m_Processing;//正在处理阶段
    private bool m_ReadyToShowNormal;
    private bool m_ReadyToShowEmergency;
    private bool m_ReadyToShowWaitRoomHasten; //是否可以显示公告
    //除了紧急之外的数据
    private readonly Dictionary<EAnnounceType, List<string>> m_TipsDic = new Dictionary<EAnnounceType, List<string>>();

    public Camera UiCamera
    {
        get;
        set;
    }

    /// <summary>
    /// Adds the tip to the end of its type's queue and creates the list when it is missing or null.
    /// </summary>
    public void Push(EAnnounceType type, string tip)
    {
        if (m_TipsDic.ContainsKey(type))
        {
            if (m_TipsDic[type] != null) m_TipsDic[type].Add(tip);
            else m_TipsDic[type] = new List<string> { tip };
        }
        else
        {
            m_TipsDic.Add(type, new List<string> { tip });
        }
        m_Processing = true;
    }

    public void Push(EAnnounceType type, List<string> tips)
    {
        if (m_TipsDic.ContainsKey(type))
        {
            if (m_TipsDic[type] != null) m_TipsDic[type].AddRange(tips);
            else m_TipsDic[type] = new List<string>(tips);
        }
        else
        {
            m_TipsDic.Add(type, new List<string>(tips));
        }

        m_Processing = true;
    }


    /// <summary>
    /// Keeps a 960 by 540 rect, anchored at its centre (480, 270).
    /// </summary>
    public void ChangeRenderModeToOverlay()
    {
        Canvas canvas = transform.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        RectTransform rect = transform.GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(480, 270, 0);
        rect.sizeDelta = new Vector2(960, 540);
    }

    /// <summary>
    /// Uses UiCamera, which must be set before this is called.
    /// </summary>
    public void ResetRenderMode()
    {
        Canvas canvas = transform.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = UiCamera;
        RectTransform rect = transform.GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(0, 0, 0);
        rect.sizeDelta = new Vector2(960, 540);
    }

    public void SetVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Removes every queue, including the wait-room one that the second half of Update checks.
    /// </summary>
    public void ClearAllTips()
    {
        m_TipsDic.Clear();
        m_Processing = false;
    }

    /// <summary>
    /// Empties the queue but leaves m_Processing on; Update turns it off once all queues are empty.
    /// </summary>
    public void ClearTips(EAnnounceType type)
    {
        if (m_TipsDic.ContainsKey(type) && m_TipsDic[type] != null)
        {
            m_TipsDic[type].Clear();
        }
    }

    void Awake()
    {
        // Passing the component keeps its whole GameObject across scene loads.
        DontDestroyOnLoad(this);
        m_Processing = false;
        m_ReadyToShowNormal = true;
        m_ReadyToShowEmergency = true;
        m_ReadyToShowWaitRoomHasten = true;
        // Sorting order 80 draws this canvas above canvases with lower orders.
        gameObject.transform.GetComponent<Canvas>().sortingOrder = 80;
    }

    void Update()
    {

        if (m_Processing)
        {
            // Becomes true when at least one queue still has a tip.
            bool noComponents = false;
            List<EAnnounceType> keys = new List<EAnnounceType>(m_TipsDic.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                List<string> lst = m_TipsDic[keys[i]];
                if (lst.Count > 0)
                {
                    noComponents = true;
                }
            }
            if (!noComponents)
            {
                m_Processing = false;
                return;
            }

            // Normal tips wait while a wait-room tip is scrolling, because both use m_NormalText,
            // and while any of the listed windows is open.
            if (m_ReadyToShowNormal && m_ReadyToShowWaitRoomHasten && !UIManager.uimanager.IsUIShowing(EWndID.UI_KTVMode)
                && !UIManager.uimanager.IsUIShowing(EWndID.UI_NoviceTeach)
                && !UIManager.uimanager.IsUIShowing(EWndID.UI_Summarize)
                && !UIManager.uimanager.IsUIShowing(EWndID.UI_AuditionMode)
                && !UIManager.uimanager.IsUIShowing(EWndID.UI_BubbleMode))
            {
                ShowNormalTip();
            }

            if (m_ReadyToShowEmergency)
            {
                ShowEmergencyTip();
            }

            // Also requires the normal flag, so a wait-room tip never starts over a normal tip
            // that is scrolling.
            if (m_ReadyToShowWaitRoomHasten && m_ReadyToShowNormal)
            {
                ShowWaitRoomHastenTip();
            }
        }

        // Runs even when m_Processing is off. Leaving the wait-room window or location hides a
        // wait-room tip that is scrolling and makes the slot free; staying there keeps showing the
        // next tip.
        if (m_TipsDic.ContainsKey(EAnnounceType.WaitRoomHasten))
        {
            if (!UIManager.uimanager.IsUIShowing(EWndID.UI_WaitRoom) ||
                GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCEWAITROOM)
            {
                if (!m_ReadyToShowWaitRoomHasten)
                {
                    m_NormalText.transform.parent.gameObject.SetActive(false);
                    m_Background.gameObject.SetActive(false);
                    m_ReadyToShowWaitRoomHasten = true;
                }
            }
            else if (m_ReadyToShowWaitRoomHasten && m_ReadyToShowNormal)
            {
                ShowWaitRoomHastenTip();
            }
        }
    }

    private void ShowWaitRoomHastenTip()
    {
        if (m_TipsDic.ContainsKey(EAnnounceType.WaitRoomHasten))
        {
            List<string> lst = m_TipsDic[EAnnounceType.WaitRoomHasten];
            if (lst != null && lst.Count > 0)
            {
                m_Background.gameObject.SetActive(true);
                m_ReadyToShowWaitRoomHasten = false;
                string tipStr = lst[0];
                m_NormalText.text = tipStr;
                lst.RemoveAt(0);
               // Scroll distance is the shown length plus the text width; e.g. 960 + 299 + 1 =
               // 1260 moves from 630 to -630, taking 10.5 s at speed 120.
               var totalLength = m_NormalShowLength + m_NormalText.preferredWidth + 1f;
                m_NormalText.rectTransform.anchoredPosition3D = new Vector3(totalLength / 2, 0, 0);
                m_NormalText.rectTransform.sizeDelta = new Vector2(m_NormalText.preferredWidth + 1f, m_NormalText.rectTransform.sizeDelta.y);
                m_NormalText.transform.parent.gameObject.SetActive(true);
                TipItem tipItem = m_NormalText.GetComponent<TipItem>();
                // The callback at the end of the scroll hides the text and background and makes
                // the slot free for the next tip.
                tipItem.StartMove(m_NormalText.rectTransform.anchoredPosition3D, new Vector3(-totalLength / 2, 0, 0), true, totalLength / m_NormalSpeed,
                    () =>
                    {
                        m_NormalText.transform.parent.gameObject.SetActive(false);
                        m_ReadyToShowWaitRoomHasten = true;
                        m_Background.gameObject.SetActive(false);
                    }, false);
            }
        }
    }

    /// <summary>
    /// Same as ShowWaitRoomHastenTip but takes from the Normal queue and clears
    /// m_ReadyToShowNormal.
    /// </summary>
    private void ShowNormalTip()
    {
        if (m_TipsDic.ContainsKey(EAnnounceType.Normal))
        {
            List<string> lst = m_TipsDic[EAnnounceType.Normal];
            if (lst != null && lst.Count > 0)
            {
                m_Background.gameObject.SetActive(true);
                m_ReadyToShowNormal = false;
                string tipStr = lst[0];
                m_NormalText.text = tipStr;
                lst.RemoveAt(0);
                var totalLength = m_NormalShowLength + m_NormalText.preferredWidth + 1f;
                m_NormalText.rectTransform.anchoredPosition3D = new Vector3(totalLength / 2, 0, 0);
                m_NormalText.rectTransform.sizeDelta = new Vector2(m_NormalText.preferredWidth + 1f, m_NormalText.rectTransform.sizeDelta.y);
                m_NormalText.transform.parent.gameObject.SetActive(true);
                TipItem tipItem = m_NormalText.GetComponent<TipItem>();
                tipItem.StartMove(m_NormalText.rectTransform.anchoredPosition3D, new Vector3(-totalLength / 2, 0, 0), true, totalLength / m_NormalSpeed,
                    () =>
                    {
                        m_NormalText.transform.parent.gameObject.SetActive(false);
                        m_ReadyToShowNormal = true;
                        m_Background.gameObject.SetActive(false);
                    }, false);
            }
        }
    }

    private void ShowEmergencyTip()
    {
        if (m_TipsDic.ContainsKey(EAnnounceType.Emergency))
        {
            List<string> lst = m_TipsDic[EAnnounceType.Emergency];
            if (lst != null && lst.Count > 0)
            {
                m_ReadyToShowEmergency = false;
                string tipStr = lst[0];
                m_EmergencyText.text = tipStr;
                lst.RemoveAt(0);
                m_EmergencyText.gameObject.SetActive(true);
                // Calls HideEmergencyTip by name after m_EmergencyShowTime seconds, which makes
                // the emergency slot free again.
                Invoke("HideEmergencyTip", m_EmergencyShowTime);
            }
        }
    }

    private void HideEmergencyTip()
    {
        m_EmergencyText.gameObject.SetActive(false);
        m_ReadyToShowEmergency = true;
    }
}
