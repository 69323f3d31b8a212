/*
 * Runs the tutorial for the four-button beat-up mode by reacting to the tutorial step change
 * event. In the one-click step, guide steps advance in a fixed chain: LT down, then RT down, then
 * LT and RT held together, then LB and RB held together. Each link scores Perfect, and the last
 * one moves the tutorial on. In the press step, holding LT for m_PressTime seconds scores Perfect
 * and opens the good dialog, while releasing it sooner scores Miss and opens the fail dialog. The
 * down flags are shared by the pointer handlers, OnButtonDown and SetGuide, which clears them at
 * each guide change.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NoviceTeachBeatup : NoviceTeachMatchBase
{
    [SerializeField]
    private RectTransform m_LTBtn;
    [SerializeField]
    private RectTransform m_RTBtn;
    [SerializeField]
    private RectTransform m_LBBtn;
    [SerializeField]
    private RectTransform m_RBBtn;
    [SerializeField]
    private float m_PressTime = 1.5f;

    private NoviceTeachMatchStage m_MatchStage = new NoviceTeachMatchStage();
    private NoviceTeachMatchMark m_MatchMark = new NoviceTeachMatchMark();

    /// <summary>
    /// Set by the On*Down handlers and cleared by the On*Up handlers and by SetGuide. OnButtonDown
    /// reads them together, so a pair counts when its second button goes down while the first is
    /// still held, in either order.
    /// </summary>
    private bool m_bLTDown = false;
    private bool m_bRTDown = false;
    private bool m_bLBDown = false;
    private bool m_bRBDown = false;
    /// <summary>
    /// Time.time when LT went down during the press step; a value below zero means no press is
    /// being timed.
    /// </summary>
    private float m_fPressStart = -1f;

    protected override MatchStageBase MatchStageDetail
    {
        get { return m_MatchStage; }
    }

    protected override MatchMarkBase MatchMarkData
    {
        get { return m_MatchMark; }
    }

    public RectTransform LTBtn
    {
        get { return m_LTBtn; }
    }

    public RectTransform RTBtn
    {
        get { return m_RTBtn; }
    }

    public RectTransform LBBtn
    {
        get { return m_LBBtn; }
    }

    public RectTransform RBBtn
    {
        get { return m_RBBtn; }
    }

    protected override void OnInitDance()
    {
        EventManager.AddU2UEventListener("U2U_NoviceTeachStepChange", OnNoviceTeachStepChange);
    }

    private void OnNoviceTeachStepChange()
    {
        // Unity's == reports a destroyed component as null, and the listener stays in
        // MessengerTable until it is removed, so it unregisters itself here.
        if (this == null)
        {
            EventManager.RemoveU2UEventListener("U2U_NoviceTeachStepChange", OnNoviceTeachStepChange);
            return;
        }
        ENoviceTeachStep step = NoviceTeachLogic.Instance.CurrentStep;
        if (step == ENoviceTeachStep.BeatupUpdateOneClickFirst)
        {
            gameObject.SetActive(true);
            SetGuide(EGuideStep.NTBeatup_OneClickFirst);
        }
        else if (step == ENoviceTeachStep.BeatupUpdatePress)
        {
            gameObject.SetActive(true);
            m_fPressStart = -1f;
            SetGuide(EGuideStep.NTBeatup_Press);
        }
    }

    private void SetGuide(EGuideStep guideStep)
    {
        // Clearing means a button still held from the previous guide step must be pressed again;
        // for example, RT held after the second step does not count toward the LT and RT step.
        m_bLTDown = m_bRTDown = m_bLBDown = m_bRBDown = false;
        GuideData.Instance.NextStep(guideStep);
        NoviceTeachControl control = FindObjectOfType<NoviceTeachControl>();
        if (control != null)
        {
            control.ShowGuide();
        }
    }

    public void OnLTDown(BaseEventData data)
    {
        m_bLTDown = true;
        OnButtonDown();
    }

    public void OnRTDown(BaseEventData data)
    {
        m_bRTDown = true;
        OnButtonDown();
    }

    public void OnLBDown(BaseEventData data)
    {
        m_bLBDown = true;
        OnButtonDown();
    }

    public void OnRBDown(BaseEventData data)
    {
        m_bRBDown = true;
        OnButtonDown();
    }

    public void OnLTUp(BaseEventData data)
    {
        m_bLTDown = false;
        // An LT release ends the timed press early. OnTemporaryUpdate resets the start to -1 on
        // success, so a release after success records no Miss.
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupUpdatePress && m_fPressStart >= 0f)
        {
            m_fPressStart = -1f;
            m_MatchMark.HandleBeatRank(EMatchBeatRank.Miss);
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.BeatupFailPressDialog3);
        }
    }

    public void OnRTUp(BaseEventData data)
    {
        m_bRTDown = false;
    }

    public void OnLBUp(BaseEventData data)
    {
        m_bLBDown = false;
    }

    public void OnRBUp(BaseEventData data)
    {
        m_bRBDown = false;
    }

    private void OnButtonDown()
    {
        // Only LT starts the timer, and only when none is running. Returning here keeps every
        // press in this step out of the click chain below.
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupUpdatePress)
        {
            if (m_bLTDown && m_fPressStart < 0f)
            {
                m_fPressStart = Time.time;
            }
            return;
        }
        if (NoviceTeachLogic.Instance.CurrentStep != ENoviceTeachStep.BeatupUpdateOneClickFirst)
        {
            return;
        }
        switch (GuideData.Instance.CurrentStep)
        {
            case EGuideStep.NTBeatup_OneClickFirst:
                if (m_bLTDown)
                {
                    m_MatchMark.HandleBeatRank(EMatchBeatRank.Perfect);
                    SetGuide(EGuideStep.NTBeatup_OneClickSecond);
                }
                break;
            case EGuideStep.NTBeatup_OneClickSecond:
                if (m_bRTDown)
                {
                    m_MatchMark.HandleBeatRank(EMatchBeatRank.Perfect);
                    SetGuide(EGuideStep.NTBeatup_MixClickFirst);
                }
                break;
            case EGuideStep.NTBeatup_MixClickFirst:
                if (m_bLTDown && m_bRTDown)
                {
                    m_MatchMark.HandleBeatRank(EMatchBeatRank.Perfect);
                    SetGuide(EGuideStep.NTBeatup_MixClickSecond);
                }
                break;
            case EGuideStep.NTBeatup_MixClickSecond:
                if (m_bLBDown && m_bRBDown)
                {
                    m_MatchMark.HandleBeatRank(EMatchBeatRank.Perfect);
                    NoviceTeachLogic.Instance.NextStep();
                }
                break;
        }
    }

    protected override void OnTemporaryUpdate()
    {
        // For example, with m_PressTime 1.5 and LT down at Time.time 10.0, the first frame at 11.5
        // or later succeeds.
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupUpdatePress && m_fPressStart >= 0f && Time.time - m_fPressStart >= m_PressTime)
        {
            m_fPressStart = -1f;
            m_MatchMark.HandleBeatRank(EMatchBeatRank.Perfect);
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.BeatupGoodPressDialog4);
        }
    }

    protected override void OnPrepareMatch()
    {
    }
}
