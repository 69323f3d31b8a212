using UnityEngine;

/// The Bubble match window (UI_BubbleMode): the bubbles of the stage that the server sent shown in time, each one a
/// round that the player clicks, presses or slides, judged by its element and marked by OsuMatchMark.
public class OsuMatchControl : MatchControlBase
{
	[SerializeField] private OsuOperatorArea m_ElementRoot = null;

	private OsuMatchStage m_OsuMatchStage = new OsuMatchStage();
	private OsuMatchMark m_OsuMatchMark = new OsuMatchMark();

	protected override MatchStageBase MatchStageDetail
	{
		get { return m_OsuMatchStage; }
	}

	protected override MatchMarkBase MatchMarkData
	{
		get { return m_OsuMatchMark; }
	}

	protected override void OnInitDance()
	{
		m_ElementRoot.OnElemBeatAction = OnElemBeat;
		m_ElementRoot.OnInnerStepAction = OnInnerStep;
	}

	protected override void OnPrepareMatch()
	{
	}

	protected override void OnPrepareOperator()
	{
		for (int i = 0; i < m_OsuMatchStage.OsuOperators.Count; i++)
		{
			AddMatchEvent(m_ElementRoot.OperatorEvent(m_OsuMatchStage.OsuOperators[i], OnOsuOperator));
		}
	}

	private void OnOsuOperator(TimeEventElement timeEventElem)
	{
		m_ElementRoot.ShowOperator(timeEventElem, this, CurrentTime);
	}

	private void OnInnerStep(OsuMatchElement elem, EMatchBeatRank eRank, Vector3 localPos)
	{
		m_ElementRoot.ShowRank(eRank, localPos);
	}

	// A press's tail steps after its first are its middle beats.
	private void OnElemBeat(OsuMatchElement elem, EMatchBeatRank eDownRank, EMatchBeatRank eUpRank, int nTailStep)
	{
		m_OsuMatchMark.HandleOsuRound(elem.OsuOperator, eDownRank, eUpRank, Mathf.Max(0, nTailStep - 1));
		UpdateMarkInfo();
		UpdateDanceAni(eDownRank);
	}
}
