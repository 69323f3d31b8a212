/*
 * Shows a tutorial overlay for the current guide step and moves the guide on to the next step.
 * ShowUI takes an array of GuidePosData and copies each entry's world position and rect onto the
 * matching GuideBody that GuideData returns for the current step. The overlay then dims everything
 * except the "force" body's rect, pulses a marker on the "clickable" body, and fills a pool of
 * GuideBodyUI markers, one per body. If the first body is a countdown step, Update, or a tap on
 * the blocking background, triggers the next step once the time runs out. The
 * U2U_GuideStopCountdown event, or disabling the object, cancels that countdown.
 */
using Protocols;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CommonGuide : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    private GuideBodyUI m_GuideBodyUIPrefab;

    [SerializeField]
    private Image m_Bg;

    [SerializeField]
    private RectTransform m_Left;

    [SerializeField]
    private RectTransform m_Right;

    [SerializeField]
    private RectTransform m_Top;

    [SerializeField]
    private RectTransform m_Bottom;

    [SerializeField]
    private RectTransform m_ClickableImg;

    [SerializeField]
    private RectTransform m_BlockingBg;

    /// <summary>
    /// Pool of marker instances. It grows to the largest body count seen and never shrinks; unused
    /// entries are only deactivated.
    /// </summary>
    private List<GuideBodyUI> m_GuideBodyUIs = new List<GuideBodyUI>();

    private bool m_IsCountdowning;
    private int m_CountdownTime;
    private float m_StartTime;
    private Transform m_Transform;
    private RectTransform m_RectTransform;
    private List<GuideBody> m_GuideBodys;

    /// <summary>
    /// The setter ties the blocking background's visibility to the countdown, so taps are caught by
    /// OnClickBlockingBg only while a countdown is running.
    /// </summary>
    private bool IsCountdowning
    {
        get
        {
            return m_IsCountdowning;
        }
        set
        {
            m_IsCountdowning = value;
            m_BlockingBg.gameObject.SetActive(m_IsCountdowning);
        }
    }

    /// <summary>
    /// Set only in OnEnable, so OnDisable removes the event listener only after it has actually
    /// been added.
    /// </summary>
    private bool m_HasEnabled = false;

    private Material m_BgMaterial;

    /// <summary>
    /// Awake keeps the overlay across scene loads and hides it straight away, so it appears only
    /// through ShowUI.
    /// </summary>
    void Awake()
    {
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();

        m_BgMaterial = m_Bg.material;

        m_HasEnabled = false;

        DontDestroyOnLoad(this);
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        m_HasEnabled = true;

        EventManager.AddU2UEventListener("U2U_GuideStopCountdown", OnStopCountdown);
    }

    void OnDisable()
    {
        if (m_HasEnabled)
        {
            EventManager.RemoveU2UEventListener("U2U_GuideStopCountdown", OnStopCountdown);
        }

        // Stopping the countdown here means a hidden overlay cannot advance the guide later, and
        // the blocking background is switched off.
        OnStopCountdown();
    }

    void Update()
    {
        if (IsCountdowning)
        {
            // Example: with m_StartTime 10.0 and m_CountdownTime 5, the next step fires on the
            // first frame where Time.time is past 15.0.
            if (Time.time - m_StartTime > m_CountdownTime)
            {
                CountdownOver();
            }
        }
    }

    private void CountdownOver()
    {
        IsCountdowning = false;
        // Moves on from whatever step GuideData currently holds, not from the step that was shown
        // when the countdown started.
        GuideData.Instance.Trigger(GuideData.Instance.GetNextStep(GuideData.Instance.CurrentStep));
    }

    #region IStaticAttachedCommonUI

    public void AttachTo(Transform parentTran, bool top = false)
    {
        m_Transform.SetParent(parentTran);
        if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        // Resets the offsets and scale under the new parent, so the rect's size comes only from
        // its anchors.
        m_RectTransform.anchoredPosition3D = Vector3.zero;
        m_RectTransform.sizeDelta = Vector2.zero;
        m_Transform.localScale = Vector3.one;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        // Nothing is rebuilt unless uiData is a GuidePosData[]. The array must have at least as
        // many entries as the step has bodies, because it is indexed by body.
        GuidePosData[] posData = uiData as GuidePosData[];
        if (posData != null)
        {
            m_GuideBodys = GuideData.Instance.GetGuideBodysByStep(GuideData.Instance.CurrentStep);            
            // Special case: the task-menu step becomes forced while either guided quest is in
            // progress. The flag is set on the body that GuideData returned.
            if (m_GuideBodys[0].Step == EGuideStep.Quest_ClickTaskMenu)
            {
                if (QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.ChangeCloth) == AcceptedQuestStatus.InProgress || QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.HornChat) == AcceptedQuestStatus.InProgress)
                {
                    m_GuideBodys[0].IsForce = true;
                }             
            }

            GuideBody ForceBody = null;
            GuideBody ClickableBody = null;
            // If several bodies are forced or clickable, the last one in the list wins.
            for (int i = 0; i < m_GuideBodys.Count; i ++)
            {
                m_GuideBodys[i].WorldPosition = posData[i].WorldPosition;
                m_GuideBodys[i].Rect = posData[i].Rect;
                if (m_GuideBodys[i].IsForce)
                {
                    ForceBody = m_GuideBodys[i];
                }
                if (m_GuideBodys[i].IsClickable)
                {
                    ClickableBody = m_GuideBodys[i];
                }
            }

            if (ForceBody == null)
            {
                HideFroceUI();
            }
            else
            {
                ShowForceUI(ForceBody);
            }

            if (ClickableBody == null)
            {
                HideClickableUI();
            }
            else
            {
                ShowClickableUI(ClickableBody);
            }

            // Countdown settings come only from the first body. m_StartTime is reset on every
            // ShowUI call.
            IsCountdowning = m_GuideBodys[0].IsCountdown;
            m_CountdownTime = m_GuideBodys[0].CountdownTime;
            m_StartTime = Time.time;

            // This must run before the refresh loop, because the loop indexes m_GuideBodyUIs once
            // per body.
            CheckCreateGuideBodyUI();

            for (int i = 0; i < m_GuideBodys.Count; i++)
            {
                m_GuideBodyUIs[i].RefreshUI(m_GuideBodys[i]);
            }
        }

        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void Free()
    {
        // Puts the overlay back under the shared CommonUI root before hiding it, so it outlives
        // the parent it was attached to.
        Transform parentTran = CommonUI.Instance.GetTransform();
        if (m_Transform.parent != parentTran)
        {
            m_Transform.SetParent(parentTran);
        }

        HideUI();
    }

    #endregion

    /// <summary>
    /// A tap on the blocking background ends the wait early and triggers the next step.
    /// </summary>
    public void OnClickBlockingBg()
    {
        if (IsCountdowning)
        {
            CountdownOver();
        }
    }

    private void OnStopCountdown()
    {
        IsCountdowning = false;
    }

    private void CheckCreateGuideBodyUI()
    {
        // Case 1 (more bodies than markers): reactivate every existing marker and instantiate the
        // missing ones. Case 2: activate the first N markers and hide the rest.
        if (m_GuideBodys.Count > m_GuideBodyUIs.Count)
        {
            int count = m_GuideBodyUIs.Count;
            for (int i = 0; i < count; i++)
            {
                m_GuideBodyUIs[i].gameObject.SetActive(true);
            }
            for (int i = count; i < m_GuideBodys.Count; i++)
            {
                GameObject bodyObj = Instantiate(m_GuideBodyUIPrefab.gameObject) as GameObject;

                // New markers are parented to the overlay at its local origin.
                // GuideBodyUI.RefreshUI places them later.
                bodyObj.transform.SetParent(transform);
                bodyObj.transform.localPosition = Vector3.zero;
                bodyObj.transform.localScale = Vector3.one;

                m_GuideBodyUIs.Add(bodyObj.GetComponent<GuideBodyUI>());
            }
        }
        else
        {
            for (int i = 0; i < m_GuideBodyUIs.Count; i ++)
            {
                if (i < m_GuideBodys.Count)
                {
                    m_GuideBodyUIs[i].gameObject.SetActive(true);
                }
                else
                {
                    m_GuideBodyUIs[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void ShowForceUI(GuideBody body)
    {
        // Builds four dark panels around the target rect. Each panel's size is the distance from
        // an overlay edge to the matching edge of the rect, and a panel with no room is hidden.
        float width = m_RectTransform.rect.width;
        float height = m_RectTransform.rect.height;
        m_Bg.gameObject.SetActive(true);
        Rect rect = body.Rect;

        m_Left.position = body.WorldPosition;
        // Puts the target's centre into coordinates measured from the overlay's lower-left corner.
        // Example: in a 1280x720 overlay, with the centre at local (0,0) and a 200x100 rect,
        // localPos is (640,360). That gives left and right widths of 540 and bottom and top
        // heights of 310.
        Vector3 localPos = m_Left.localPosition + new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2) + new Vector3(width / 2, height / 2);
        // The panel is only borrowed to convert the world position. It is then snapped back to its
        // anchors, and only its size changes.
        m_Left.anchoredPosition3D = Vector3.zero;
        float adjustedWidth = localPos.x - rect.width / 2;
        if (adjustedWidth > 0)
        {
            m_Left.gameObject.SetActive(true);
            m_Left.sizeDelta = new Vector2(adjustedWidth, height);
        }
        else
        {
            m_Left.gameObject.SetActive(false);
        }

        adjustedWidth = width - (localPos.x + rect.width / 2);
        if (adjustedWidth > 0)
        {
            m_Right.gameObject.SetActive(true);
            m_Right.sizeDelta = new Vector2(adjustedWidth, height);
        }
        else
        {
            m_Right.gameObject.SetActive(false);
        }

        float adjustedHeight = localPos.y - rect.height / 2;
        if (adjustedHeight > 0)
        {
            m_Bottom.gameObject.SetActive(true);
            m_Bottom.sizeDelta = new Vector2(width, adjustedHeight);
        }
        else
        {
            m_Bottom.gameObject.SetActive(false);
        }

        adjustedHeight = height - (localPos.y + rect.height / 2);
        if (adjustedHeight > 0)
        {
            m_Top.gameObject.SetActive(true);
            m_Top.sizeDelta = new Vector2(width, adjustedHeight);
        }
        else
        {
            m_Top.gameObject.SetActive(false);
        }

        // Passes the hole to the background shader as normalised min and max corners packed into a
        // Color. With the example above this is (540/1280, 310/720, 740/1280, 410/720).
        m_Bg.material.SetColor("_HollowOut", new Color(m_Left.sizeDelta.x / width, m_Bottom.sizeDelta.y / height, (m_Left.sizeDelta.x + rect.width) / width, (m_Bottom.sizeDelta.y + rect.height) / height));
    }

    private void HideFroceUI()
    {
        m_Bg.gameObject.SetActive(false);
        m_Left.gameObject.SetActive(false);
        m_Right.gameObject.SetActive(false);
        m_Top.gameObject.SetActive(false);
        m_Bottom.gameObject.SetActive(false);
    }

    private void ShowClickableUI(GuideBody body)
    {
        Rect rect = body.Rect;

        m_ClickableImg.position = body.WorldPosition;
        // Centres the marker on the target rect in local space.
        Vector3 localPos = m_ClickableImg.localPosition + new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2);
        m_ClickableImg.localPosition = localPos;
        m_ClickableImg.localScale = Vector3.one;

        m_ClickableImg.gameObject.SetActive(true);
        // Scales the marker between 1 and 0.9 in a half-second ping-pong loop.
        TweenScale.Tween(m_ClickableImg.gameObject, new Vector3(0.9f, 0.9f, 0.9f), EaseType.Linear, LoopType.Pingpong, 0.5f);
    }

    private void HideClickableUI()
    {
        // The scale tween is stopped before the marker is hidden, so a later ShowClickableUI
        // starts a fresh loop.
        TweenScale.Deactive(m_ClickableImg.gameObject);
        m_ClickableImg.gameObject.SetActive(false);
    }
}
