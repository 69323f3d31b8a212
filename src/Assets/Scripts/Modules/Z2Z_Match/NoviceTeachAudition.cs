/*
 * Runs the tutorial's audition practice. Each stage operator fires as a timed event and opens a
 * round; its arrows go to AuditionMatchRound while a check ball slides from TrackBegin. Space then
 * judges the ball's distance from CheckCenter, and a ball past CheckEnd is a Miss. Guided rounds,
 * started by ShowImmobileBall, hold the ball still and advance NoviceTeachLogic: finishing the
 * arrows starts a one-second glide to the center, and Space then scores Perfect. m_bRoundOpen
 * gates all input, and RoundOver clears it, tallies the rank and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoviceTeachAudition : NoviceTeachMatchBase
{
    /// <summary>
    /// Seconds the guided glide takes from TrackBegin to CheckCenter.
    /// </summary>
    private const float c_GuideMoveTime = 1.0f;

    [SerializeField]
    private RectTransform m_LeftBtn;
    [SerializeField]
    private RectTransform m_UpBtn;
    [SerializeField]
    private RectTransform m_SpaceBtn;
    [SerializeField]
    private RectTransform m_OperatorArea;
    [SerializeField]
    private AuditionMatchRound m_AuMatchRound;
    [SerializeField]
    private RectTransform m_CheckBall;
    [SerializeField]
    private RectTransform m_TrackBegin;
    [SerializeField]
    private RectTransform m_TrackEnd;
    [SerializeField]
    private RectTransform m_CheckCenter;
    [SerializeField]
    private RectTransform m_CheckEnd;
    [SerializeField]
    private Text m_RankText;

    private AuditionMatchStage m_AuMatchStage = new AuditionMatchStage();
    private NoviceTeachMatchMark m_MatchMark = new NoviceTeachMatchMark();

    /// <summary>
    /// m_bGuided makes the round follow tutorial steps instead of the clock. m_fGuideMoveStart is
    /// the glide's start in Time.time, or -1 when no glide runs.
    /// </summary>
    private bool m_bGuided = false;
    private bool m_bRoundOpen = false;
    private float m_fGuideMoveStart = -1f;
    private int m_nRoundNum = 0;
    /// <summary>
    /// Round length, shifted first-round start, and ball speed in local units per second, all set
    /// in OnPrepareMatch.
    /// </summary>
    private float m_fRoundLogicTime = 0f;
    private float m_fRoundStartTime = 0f;
    private float m_fCheckBallSpeedX = 0f;

    protected override MatchStageBase MatchStageDetail
    {
        get { return m_AuMatchStage; }
    }

    protected override MatchMarkBase MatchMarkData
    {
        get { return m_MatchMark; }
    }

    public RectTransform LeftBtn
    {
        get { return m_LeftBtn; }
    }

    public RectTransform UpBtn
    {
        get { return m_UpBtn; }
    }

    public RectTransform SpaceBtn
    {
        get { return m_SpaceBtn; }
    }

    public void SetOperatorAreaPos(Vector2 pos)
    {
        m_OperatorArea.anchoredPosition = pos;
    }

    public void ShowImmobileBall(AuditionMatchOperator auOperator)
    {
        m_bGuided = true;
        // The round shown before is finished as a Miss on the round view only; no mark is counted.
        m_AuMatchRound.FinishRound(EMatchBeatRank.Miss);
        m_AuMatchRound.InitRound(auOperator);
        m_bRoundOpen = true;
        // Resetting the glide start keeps OnTemporaryUpdate from moving the ball until the arrows
        // are done.
        m_fGuideMoveStart = -1f;
        // The ball waits at the track start, and OnDoUpdate skips guided rounds, so it stays
        // there.
        m_CheckBall.localPosition = m_TrackBegin.localPosition;
        m_CheckBall.gameObject.SetActive(true);
        m_RankText.gameObject.SetActive(false);
    }

    public void OnLeftPressed()
    {
        ArrowPressed(EAuditionInputType.Left);
    }

    public void OnRightPressed()
    {
        ArrowPressed(EAuditionInputType.Right);
    }

    public void OnUpPressed()
    {
        ArrowPressed(EAuditionInputType.Up);
    }

    public void OnDownPressed()
    {
        ArrowPressed(EAuditionInputType.Down);
    }

    public void OnSpacePressed()
    {
        if (!m_bRoundOpen)
        {
            return;
        }
        // In a guided round, Space counts only on a ClickSpace step, where it always scores
        // Perfect; on any other step the round stays open.
        if (m_bGuided)
        {
            ENoviceTeachStep step = NoviceTeachLogic.Instance.CurrentStep;
            if (step == ENoviceTeachStep.Round0_ClickSpace || step == ENoviceTeachStep.Round1_ClickSpace)
            {
                RoundOver(EMatchBeatRank.Perfect);
                m_bGuided = false;
                NoviceTeachLogic.Instance.NextStep();
            }
            return;
        }
        // Unfinished arrows make Space a Miss. Otherwise the ball's x distance from CheckCenter is
        // ranked: with a range of 100, a ball 25 units off gives ratio 0.25, which is Great.
        EMatchBeatRank eBeatRank = m_AuMatchRound.RoundFinish ? CalBeatRank(m_CheckBall.localPosition.x - m_CheckCenter.localPosition.x) : EMatchBeatRank.Miss;
        RoundOver(eBeatRank);
    }

    private void ArrowPressed(EAuditionInputType eInputType)
    {
        if (!m_bRoundOpen)
        {
            return;
        }
        // Arrows reach the round even when guided, so the round's own state decides RoundFinish.
        m_AuMatchRound.HandleInput(eInputType);
        if (m_bGuided)
        {
            ENoviceTeachStep step = NoviceTeachLogic.Instance.CurrentStep;
            if (step == ENoviceTeachStep.Round0_ImmobileBall || step == ENoviceTeachStep.Round1_ImmobileBall)
            {
                // Finished arrows on an ImmobileBall step start the glide and advance the
                // tutorial. While round 1 is still unfinished, each arrow moves GuideData to
                // ClickUp and re-shows the guide when a NoviceTeachControl is found.
                if (m_AuMatchRound.RoundFinish)
                {
                    m_fGuideMoveStart = Time.time;
                    NoviceTeachLogic.Instance.NextStep();
                }
                else if (step == ENoviceTeachStep.Round1_ImmobileBall)
                {
                    GuideData.Instance.NextStep(EGuideStep.NoviceTeach_ClickUp);
                    NoviceTeachControl control = FindObjectOfType<NoviceTeachControl>();
                    if (control != null)
                    {
                        control.ShowGuide();
                    }
                }
            }
        }
    }

    private EMatchBeatRank CalBeatRank(float fOffset)
    {
        // The window runs from CheckCenter to CheckEnd, and the absolute offset is used, so an
        // early ball and a late ball are judged alike.
        float fRange = m_CheckEnd.localPosition.x - m_CheckCenter.localPosition.x;
        // A range that is not positive forces ratio 2, which always ranks Miss.
        float fRatio = fRange > 0 ? Mathf.Abs(fOffset) / fRange : 2f;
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

    private void RoundOver(EMatchBeatRank eBeatRank)
    {
        // Closing first makes input and OnDoUpdate ignore the round until another one opens.
        m_bRoundOpen = false;
        m_MatchMark.HandleBeatRank(eBeatRank);
        m_AuMatchRound.FinishRound(eBeatRank);
        m_CheckBall.gameObject.SetActive(false);
        m_RankText.text = eBeatRank.ToString();
        m_RankText.gameObject.SetActive(true);
        // A Miss plays the Normal player animation.
        UpdatePlayerAni(eBeatRank == EMatchBeatRank.Miss ? EMatchBeatRank.Normal : eBeatRank);
        UpdateMarkInfo();
    }

    protected override void OnPrepareMatch()
    {
        m_bGuided = false;
        float fTrackLength = m_TrackEnd.localPosition.x - m_TrackBegin.localPosition.x;
        float fCenterLength = m_CheckCenter.localPosition.x - m_TrackBegin.localPosition.x;
        // One round lasts 120·BeatD/BPM seconds; for example, BeatD 4 and BPM 120 give 4 s.
        m_fRoundLogicTime = 120 * m_AuMatchStage.BeatD / m_AuMatchStage.BPM;
        // Rounds start early by the ball's time to reach CheckCenter, so it crosses the center at
        // Offset plus whole rounds. With track 400, center 300 and rounds of 4 s, the start falls
        // 3 s before Offset.
        m_fRoundStartTime = m_AuMatchStage.Offset - (fTrackLength > 0 ? fCenterLength * m_fRoundLogicTime / fTrackLength : 0f);
        // The ball crosses the whole track in one round: 400 units over 4 s is 100 units per
        // second.
        m_fCheckBallSpeedX = fTrackLength / m_fRoundLogicTime;
        ClearMatchEvent();
        for (int i = 0; i < m_AuMatchStage.AuOperator.Count; i++)
        {
            AuditionMatchOperator auOperator = m_AuMatchStage.AuOperator[i];
            // Round N fires at the shifted start plus N−1 round lengths, carrying its operator as
            // the event's first parameter.
            TimeEventElement timeEventElem = new TimeEventElement(m_fRoundStartTime + (auOperator.OperatorRound - 1) * m_fRoundLogicTime, OnAuOperator);
            timeEventElem.PushParam(auOperator);
            AddMatchEvent(timeEventElem);
        }
    }

    private void OnAuOperator(TimeEventElement timeEventElem)
    {
        // A round still open when the next fires closes as a Miss, so its rank is counted before
        // it is replaced.
        if (m_bRoundOpen)
        {
            RoundOver(EMatchBeatRank.Miss);
        }
        AuditionMatchOperator auOperator = timeEventElem.EventParam[0] as AuditionMatchOperator;
        m_nRoundNum = auOperator.OperatorRound;
        m_AuMatchRound.InitRound(auOperator);
        m_bRoundOpen = true;
        m_CheckBall.gameObject.SetActive(true);
    }

    protected override void OnDoUpdate()
    {
        if (m_bRoundOpen && !m_bGuided)
        {
            // Time into this round: round 2, with start −3 and rounds of 4 s, gives 2 − (−3) − 4 =
            // 1 s at CurrentTime 2, which puts the ball 100 units past TrackBegin.
            float fShortTime = CurrentTime - m_fRoundStartTime - (m_nRoundNum - 1) * m_fRoundLogicTime;
            Vector3 pos = m_TrackBegin.localPosition;
            pos.x += m_fCheckBallSpeedX * fShortTime;
            m_CheckBall.localPosition = pos;
            // Past CheckEnd the round closes as a Miss, matching CalBeatRank's late side.
            if (pos.x > m_CheckEnd.localPosition.x)
            {
                RoundOver(EMatchBeatRank.Miss);
            }
        }
    }

    protected override void OnTemporaryUpdate()
    {
        CheckKeyboard();
        if (m_bGuided && m_fGuideMoveStart >= 0f)
        {
            ENoviceTeachStep step = NoviceTeachLogic.Instance.CurrentStep;
            if (step == ENoviceTeachStep.Round0_MoveBall || step == ENoviceTeachStep.Round1_MoveBall)
            {
                // Progress clamps to 0..1, so half a second in puts the ball halfway to
                // CheckCenter.
                float fPercent = Mathf.Clamp01((Time.time - m_fGuideMoveStart) / c_GuideMoveTime);
                m_CheckBall.localPosition = Vector3.Lerp(m_TrackBegin.localPosition, m_CheckCenter.localPosition, fPercent);
                if (fPercent >= 1f)
                {
                    m_fGuideMoveStart = -1f;
                    NoviceTeachLogic.Instance.NextStep();
                }
            }
        }
    }

    private void CheckKeyboard()
    {
        // Each key is checked on its own, so keys pressed in the same frame are all handled, in
        // this order.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnLeftPressed();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnRightPressed();
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            OnUpPressed();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            OnDownPressed();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnSpacePressed();
        }
    }
}
