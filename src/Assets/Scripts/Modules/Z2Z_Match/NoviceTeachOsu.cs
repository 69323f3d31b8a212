/*
 * Drives the tutorial for the osu-style match mode. Its public methods show a single operator
 * element, enable its circles and toggle hint tweens, while callbacks from OsuOperatorArea, hooked
 * in OnInitDance, move the tutorial forward. During the OsuPractice step, inner step results are
 * scored, shown and animated as in a normal match; on the reach steps, a beat advances the
 * tutorial step. OnPrepareMatch schedules every operator of the parsed OsuMatchStage as a timed
 * match event that shows its element.
 */
using UnityEngine;

public class NoviceTeachOsu : NoviceTeachMatchBase
{
    [SerializeField]
    private OsuOperatorArea m_ElementRoot;
    [SerializeField]
    private GameObject m_OneSlideTween;
    [SerializeField]
    private GameObject m_LongPressTween;

    private OsuMatchStage m_MatchStage = new OsuMatchStage();
    private NoviceTeachMatchMark m_MatchMark = new NoviceTeachMatchMark();

    protected override MatchStageBase MatchStageDetail
    {
        get { return m_MatchStage; }
    }

    protected override MatchMarkBase MatchMarkData
    {
        get { return m_MatchMark; }
    }

    /// <summary>
    /// Set by OnlyShowOsuOperator and null until then. Both Enable methods act on it, so they need
    /// that call first.
    /// </summary>
    public OsuMatchElement CurOsuElement { get; private set; }

    public void OnlyShowOsuOperator(OsuMatchOperator osuOperator)
    {
        m_ElementRoot.HideElements();
        CurOsuElement = m_ElementRoot.GetIdleElement(osuOperator);
        CurOsuElement.ShowElement(osuOperator, null);
    }

    public void OnlyEnableBasicCircle()
    {
        CurOsuElement.ReinitElement(CurOsuElement.OsuOperator, null, 0f);
    }

    public void OnlyEnableExtraCircle()
    {
        CurOsuElement.ExtraCircle.EnableCircle(OsuMatchOperator.CircleTime, 0f, OsuMatchOperator.BadTime);
    }

    public void ShowOneSlideTween(bool bShow)
    {
        m_OneSlideTween.SetActive(bShow);
    }

    public void ShowLongPressTween(bool bShow)
    {
        m_LongPressTween.SetActive(bShow);
    }

    protected override void OnInitDance()
    {
        m_ElementRoot.OnElemBeatAction = OnElemBeat;
        m_ElementRoot.OnInnerStepAction = OnInnerStep;
    }

    private void OnInnerStep(OsuMatchElement elem, EMatchBeatRank eRank, Vector3 localPos)
    {
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuPractice)
        {
            m_MatchMark.HandleBeatRank(eRank);
            m_ElementRoot.ShowRank(eRank, localPos);
            // A Miss plays the Normal player animation.
            UpdatePlayerAni(eRank == EMatchBeatRank.Miss ? EMatchBeatRank.Normal : eRank);
            UpdateMarkInfo();
        }
    }

    private void OnElemBeat(OsuMatchElement elem, EMatchBeatRank eDownRank, EMatchBeatRank eUpRank, int nTailStep)
    {
        switch (NoviceTeachLogic.Instance.CurrentStep)
        {
            case ENoviceTeachStep.OsuOneClickReachP:
            case ENoviceTeachStep.OsuMultiClickReachPSecond:
            case ENoviceTeachStep.OsuOneSlideReachP:
                // The first multi-click step leaves its element open for the second click; the
                // other reach steps close theirs.
                elem.CloseOsuElement(0.5f);
                NoviceTeachLogic.Instance.NextStep();
                break;
            case ENoviceTeachStep.OsuMultiClickReachPFirst:
                NoviceTeachLogic.Instance.NextStep();
                break;
        }
    }

    protected override void OnPrepareMatch()
    {
        // Clearing before adding keeps a repeated prepare from scheduling each operator twice.
        ClearMatchEvent();
        m_ElementRoot.HideElements();
        for (int i = 0; i < m_MatchStage.OsuOperators.Count; i++)
        {
            AddMatchEvent(m_ElementRoot.OperatorEvent(m_MatchStage.OsuOperators[i], OnOsuOperator));
        }
    }

    private void OnOsuOperator(TimeEventElement timeEventElem)
    {
        m_ElementRoot.ShowOperator(timeEventElem, null, CurrentTime);
    }
}
