/*
 * Drives one tap target in the bubble game. ShowElement places it from its operator and resets it;
 * ReinitElement opens it with some time already elapsed and starts the basic circle. While the
 * element is open, Update checks the current click step against its target time. A click or a
 * timeout ranks the step and reports it through OnInnerStepAction; then either the extra circle
 * starts for the next combo click, or, after the last step, the first and last ranks go to
 * OnElemBeatAction and the element closes. When not judging, any click counts as Perfect.
 * Subclasses hook in at awake, update, reinit and close.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class OsuMatchElement : MonoBehaviour
{
    [SerializeField]
    private OsuTimeCircle m_BasicCircle;
    [SerializeField]
    private OsuTimeCircle m_ExtraCircle;
    [SerializeField]
    private RectTransform m_BasicBall;

    protected OsuMatchOperator m_OsuOperator;
    protected MonoBehaviour m_OsuControl;

    private bool m_bOpen = false;
    /// <summary>
    /// Time.time at which timing starts; ElapsedTime measures from here.
    /// </summary>
    private float m_fOpenTime = 0f;
    /// <summary>
    /// Index of the click step now awaited; 0 is the basic circle, and later steps are combo
    /// clicks.
    /// </summary>
    private int m_nClickStep = 0;
    /// <summary>
    /// Rank of the first step, kept for the final beat report.
    /// </summary>
    private EMatchBeatRank m_eFirstRank = EMatchBeatRank.Miss;

    public Action<OsuMatchElement, EMatchBeatRank, Vector3> OnInnerStepAction { get; set; }
    public Action<OsuMatchElement, EMatchBeatRank, EMatchBeatRank, int> OnElemBeatAction { get; set; }

    public bool IsOpen
    {
        get { return m_bOpen; }
    }

    public OsuTimeCircle BasicCircle
    {
        get { return m_BasicCircle; }
    }

    public OsuTimeCircle ExtraCircle
    {
        get { return m_ExtraCircle; }
    }

    public RectTransform BasicBall
    {
        get { return m_BasicBall; }
    }

    public OsuMatchOperator OsuOperator
    {
        get { return m_OsuOperator; }
    }

    private bool IsJudging
    {
        // Timing applies when a control is attached, or during the tutorial's OsuPractice step.
        get { return null != m_OsuControl || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuPractice; }
    }

    protected virtual float ElapsedTime
    {
        get { return Time.time - m_fOpenTime; }
    }

    private void Awake()
    {
        OnDoAwake();
    }

    private void Update()
    {
        if (m_bOpen)
        {
            OnDoUpdate();
        }
    }

    public void ShowElement(OsuMatchOperator osuOperator, MonoBehaviour osuControl)
    {
        m_OsuOperator = osuOperator;
        m_OsuControl = osuControl;
        transform.localPosition = new Vector3(osuOperator.Position.x, osuOperator.Position.y, 0f);
        transform.localRotation = Quaternion.Euler(0f, 0f, osuOperator.Rotation);
        // Left closed, so Update does nothing until ReinitElement opens it.
        m_bOpen = false;
        m_fOpenTime = Time.time;
        m_nClickStep = 0;
        m_BasicCircle.DisableCircle();
        m_ExtraCircle.DisableCircle();
        gameObject.SetActive(true);
        OnReinitElement();
    }

    public void ReinitElement(OsuMatchOperator osuOperator, MonoBehaviour osuControl, float fSkipTime)
    {
        ShowElement(osuOperator, osuControl);
        // Back-dates the open time. With fSkipTime 0.4, elapsed starts at 0.4, leaving 0.6 s
        // before the CircleTime of 1.0.
        m_fOpenTime = Time.time - fSkipTime;
        m_bOpen = true;
        m_BasicCircle.EnableCircle(OsuMatchOperator.CircleTime, fSkipTime, OsuMatchOperator.BadTime);
    }

    public void CloseOsuElement(float fDelay)
    {
        m_bOpen = false;
        OnCloseElement();
        if (gameObject.activeInHierarchy)
        {
            // A coroutine cannot start on an inactive object, so an inactive element just stays
            // hidden.
            StartCoroutine(HideLater(fDelay));
        }
    }

    private IEnumerator HideLater(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);
        // If the element was reopened during the delay, it stays visible.
        if (!m_bOpen)
        {
            gameObject.SetActive(false);
        }
    }

    protected EMatchBeatRank CalculateStepRank(float fElapsed)
    {
        // The ratio is the distance from the target time as a share of BadTime. A click at 1.05 s
        // gives 0.05 / 0.3 ≈ 0.17, which ranks Great; a click at 0.98 s gives ≈ 0.07, which ranks
        // Perfect.
        float fRatio = Mathf.Abs(fElapsed - OsuMatchOperator.CircleTime) / OsuMatchOperator.BadTime;
        if (fRatio <= 0.1f)
        {
            return EMatchBeatRank.Perfect;
        }
        if (fRatio <= 0.3f)
        {
            return EMatchBeatRank.Great;
        }
        if (fRatio <= 0.6f)
        {
            return EMatchBeatRank.Good;
        }
        if (fRatio <= 1f)
        {
            return EMatchBeatRank.Bad;
        }
        return EMatchBeatRank.Miss;
    }

    protected void FinishInnerStep(EMatchBeatRank eRank, Vector3 localPos)
    {
        if (OnInnerStepAction != null)
        {
            OnInnerStepAction(this, eRank, localPos);
        }
    }

    protected void HandleElemBeat(EMatchBeatRank eDownRank, EMatchBeatRank eUpRank, int nTailStep = 0)
    {
        if (OnElemBeatAction != null)
        {
            OnElemBeatAction(this, eDownRank, eUpRank, nTailStep);
        }
    }

    public void OnClickBall(BaseEventData eventData)
    {
        if (!IsJudging)
        {
            // Without judging, a click reports a Perfect beat at once, with no inner step and no
            // closing.
            HandleElemBeat(EMatchBeatRank.Perfect, EMatchBeatRank.Perfect);
            return;
        }
        if (!m_bOpen)
        {
            return;
        }
        // Subtracts the current step's offset, so each combo click is timed against its own
        // target.
        float fElapsed = ElapsedTime - GetClickOffset(m_nClickStep);
        // Clicks earlier than CircleTime − BadTime (0.7 s) are ignored, not counted as misses.
        if (fElapsed < OsuMatchOperator.CircleTime - OsuMatchOperator.BadTime)
        {
            return;
        }
        FinishClickStep(CalculateStepRank(fElapsed));
    }

    protected virtual void OnDoUpdate()
    {
        // A step becomes a Miss once its elapsed time passes CircleTime + BadTime (1.3 s) after
        // its offset.
        if (IsJudging && ElapsedTime - GetClickOffset(m_nClickStep) > OsuMatchOperator.CircleTime + OsuMatchOperator.BadTime)
        {
            FinishClickStep(EMatchBeatRank.Miss);
        }
    }

    private void FinishClickStep(EMatchBeatRank eRank)
    {
        FinishInnerStep(eRank, transform.localPosition);
        if (m_nClickStep == 0)
        {
            m_eFirstRank = eRank;
            m_BasicCircle.DisableCircle();
        }
        // Counting the step before the comparison makes GetClickCount the number of steps in
        // total.
        m_nClickStep++;
        if (m_nClickStep < GetClickCount())
        {
            // The extra circle is given the elapsed time measured from the next step's offset, so
            // it lines up with that click's target.
            m_ExtraCircle.EnableCircle(OsuMatchOperator.CircleTime, ElapsedTime - GetClickOffset(m_nClickStep), OsuMatchOperator.BadTime);
        }
        else
        {
            m_ExtraCircle.DisableCircle();
            // For a single-click bubble, the first and last ranks are the same step.
            HandleElemBeat(m_eFirstRank, eRank);
            CloseOsuElement(0.5f);
        }
    }

    private int GetClickCount()
    {
        OsuOperatorMultiClick multiClick = m_OsuOperator as OsuOperatorMultiClick;
        // A combo needs one step per ClickTime entry, with at least one; any other operator needs
        // one.
        return multiClick != null && multiClick.ClickTime != null ? Mathf.Max(1, multiClick.ClickTime.Length) : 1;
    }

    private float GetClickOffset(int nStep)
    {
        OsuOperatorMultiClick multiClick = m_OsuOperator as OsuOperatorMultiClick;
        if (multiClick != null && multiClick.ClickTime != null && nStep > 0 && nStep < multiClick.ClickTime.Length)
        {
            // Offsets are measured from the first click. ClickTime {2.0, 2.5, 3.1} gives 0.5 for
            // step 1 and 1.1 for step 2; step 0 and out-of-range steps give 0.
            return multiClick.ClickTime[nStep] - multiClick.ClickTime[0];
        }
        return 0f;
    }

    protected virtual void OnDoAwake()
    {
    }

    protected virtual void OnReinitElement()
    {
    }

    protected virtual void OnCloseElement()
    {
    }
}
