/*
 * Runs the audition dance mode. It turns the stage's BPM, offset and round lists into clock times
 * and queues timed events for sections, show times and each round. When a round event fires, the
 * check ball is placed by elapsed time, and OnDoUpdate keeps moving it along the track. Arrow
 * presses go to AuditionMatchRound, and a space press judges the ball's distance from the check
 * center. AuRoundOver then scores the round through AuditionMatchMark, plays rank and sound
 * feedback and recycles the round's balls. The timing fields that OnPrepareMatch fills must be set
 * before OnPrepareOperator runs, because its event times are built from them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AuditionMatchControl : MatchControlBase
{

	// Data
	private float m_fRoundLogicTime = 0f;
	/// <summary>
	/// Seconds the ball takes to go from the check center to the track end; m_fBeginCostTime and
	/// m_fMoveCostTime are derived from it.
	/// </summary>
	private float m_fRoundFadeTime = 0f;
	private float m_fRoundStartTime = 0f;
	private float m_fBeginCostTime = 0f;
	private float m_fMoveCostTime = 0f;
	/// <summary>
	/// Track units per second; the ball crosses the whole track in exactly one round.
	/// </summary>
	private float m_fCheckBallSpeedX = 0f;
	
	/// <summary>
	/// True only between a round event that has at least one ball and AuRoundOver; arrow and space
	/// input is ignored while it is false.
	/// </summary>
	private bool m_bRoundOpen = false;
	private int m_nRoundNum = 0;
	/// <summary>
	/// 1-based index of the section begun most recently; it stays 0 until the first section event,
	/// which IsGoingToShowTime treats as having no section.
	/// </summary>
	private int m_nCurrentSectionNum = 0;
	
	// Param
	private float m_fAuPerfect = 0f;
	private float m_fAuGreat = 0f;
	private float m_fAuGood = 0f;
	private float m_fAuBad = 0f;
	
	// Control
	private Vector3 m_OpAreaOriPos = Vector3.zero;
	

	// Elem
	[SerializeField] private Transform m_OperatorArea = null;
	[SerializeField] private Transform m_WorkPos = null;
	[SerializeField] private Transform m_TrackBegin = null;
	[SerializeField] private Transform m_TrackEnd = null;
	[SerializeField] private Transform m_CheckCenter = null;
	[SerializeField] private Transform m_CheckEnd = null;
	[SerializeField] private Transform m_CheckValid = null;
	[SerializeField] private Transform m_CheckBall = null;
	[SerializeField] private Transform m_CheckTrace = null;
	[SerializeField] private Image m_ShowTime = null;
	[SerializeField] private AuditionMatchRound m_AuMatchRound = null;
	[SerializeField] private AuditionMatchRank m_AuMatchRank = null;
	[SerializeField] private AuditionMatchSound m_AuMatchSound = null;
	[SerializeField] private AuditionMatchPrompt m_AuMatchPrompt = null;

	// Mark
	private AuditionMatchStage m_AuMatchStage = new AuditionMatchStage();
	private AuditionMatchMark m_AuMatchMark = new AuditionMatchMark();

	// Property
	protected override MatchStageBase MatchStageDetail
	{
		get { return m_AuMatchStage; }
	}

	protected override MatchMarkBase MatchMarkData
	{
		get { return m_AuMatchMark; }
	}
	
	// Interface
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
		if (m_bRoundOpen)
		{
			EMatchBeatRank eBeatRank = EMatchBeatRank.Miss;
			// A press before the ball has passed m_CheckValid is ignored rather than counted, so
			// an early press does not end the round.
			if (m_CheckBall.localPosition.x > m_CheckValid.localPosition.x)
			{
				m_CheckBall.gameObject.SetActive(false);
				// Unless the whole sequence was entered, the press scores Miss; otherwise the
				// signed distance from the check center picks the rank, negative while the ball is
				// short of the center.
				eBeatRank = m_AuMatchRound.RoundFinish ? CalBeatRank(m_CheckBall.localPosition.x - m_CheckCenter.localPosition.x) : EMatchBeatRank.Miss;
				AuRoundOver(eBeatRank);
			}
		}
	}
	
	// Override
	protected override void OnInitDance()
	{
		// Captured once so that OnAuSectionEnd can slide the operator area back to where it
		// started.
		m_OpAreaOriPos = m_OperatorArea.localPosition;
	}
	
	protected override void OnPrepareMatch()
	{
		// Times come from the track geometry. Example: BPM 120 and BeatD 4 give a round of
		// 120*4/120 = 4 s. With track begin 0, center 600 and end 800, the ball speed is 800/4 =
		// 200 per second and the fade time is 200*4/800 = 1 s. The start time is Offset -
		// 600*4/800 = Offset - 3, so in round 1 the ball crosses the center exactly at Offset.
		float fTrackLength = m_TrackEnd.localPosition.x - m_TrackBegin.localPosition.x;
		float fCenterLength = m_CheckCenter.localPosition.x - m_TrackBegin.localPosition.x;
		float fEndLength = m_TrackEnd.localPosition.x - m_CheckCenter.localPosition.x;

		m_fRoundLogicTime = 120 * m_AuMatchStage.BeatD / m_AuMatchStage.BPM;
		m_fRoundFadeTime = fEndLength * m_fRoundLogicTime / fTrackLength;
		m_fRoundStartTime = m_AuMatchStage.Offset - fCenterLength * m_fRoundLogicTime / fTrackLength;
		m_fBeginCostTime = 4 * m_fRoundFadeTime;	// cause move two rounce each times, so it is 4 times for two move rounces
		m_fMoveCostTime = m_fBeginCostTime / 2; // cause it needs to action in two time
		m_fCheckBallSpeedX = fTrackLength / m_fRoundLogicTime;
		
		float fCheckWidth = m_CheckEnd.localPosition.x - m_CheckCenter.localPosition.x;
		// Rank windows scale with the distance from check center to check end, so each offset
		// keeps its rank whatever the layout size.
		InitBeatRange(fCheckWidth);
		
		for (int i = 0; i < m_AuMatchStage.AuShowTimeBegin.Count; ++i)
		{
			// Round numbers in the stage lists are 1-based, hence the minus one; show time begins
			// m_fMoveCostTime after the listed round starts.
			float fShowTimeTime = m_fRoundStartTime + (m_AuMatchStage.AuShowTimeBegin[i] - 1) * m_fRoundLogicTime + m_fMoveCostTime;
			AddAuShowTimeBegin(fShowTimeTime);
		}
		
		for (int j = 0; j < m_AuMatchStage.AuShowTimeEnd.Count; ++j)
		{
			// There is no minus one here because the end of the listed round is wanted, not its
			// start; show time ends m_fBeginCostTime before that point.
			float fEndBeginTime = m_fRoundStartTime + m_AuMatchStage.AuShowTimeEnd[j] * m_fRoundLogicTime - m_fBeginCostTime;
			AddAuShowTimeEnd(fEndBeginTime);
		}
	}
	
	protected override void OnPrepareOperator()
	{
		for (int i = 0; i < m_AuMatchStage.AuSectionBegin.Count; ++i)
		{
			// Each section starts m_fBeginCostTime before its first round. The operator area
			// slides in over m_fMoveCostTime, then the prompt bar fills over the remaining
			// m_fBeginCostTime - m_fMoveCostTime, ending as the first round starts. With the 4 s
			// round above, that is a 4 s lead made of a 2 s slide and a 2 s prompt.
			float fSectionBeginTime = m_fRoundStartTime + (m_AuMatchStage.AuSectionBegin[i] - 1) * m_fRoundLogicTime - m_fBeginCostTime;
			AddAuSectionBegin(fSectionBeginTime, i + 1, m_AuMatchStage.AuSectionBegin.Count, m_fMoveCostTime);
			float fSectionPromptTime = fSectionBeginTime + m_fMoveCostTime;
			AddAuSectionPrompt(fSectionPromptTime, m_fBeginCostTime - m_fMoveCostTime);
		}
		
		for (int i = 0; i < m_AuMatchStage.AuOperator.Count; ++i)
		{
			AuditionMatchOperator auOperator = m_AuMatchStage.AuOperator[i];
			// round
			float fOpertaor = m_fRoundStartTime + (auOperator.OperatorRound - 1) * m_fRoundLogicTime;
			AddAuOperator(fOpertaor, auOperator);
		}
		
		for (int i = 0; i < m_AuMatchStage.AuSectionEnd.Count; ++i)
		{
			// A section ends when its last listed round finishes; the area then slides back over
			// m_fMoveCostTime.
			float fSectionEndTime = m_fRoundStartTime + m_AuMatchStage.AuSectionEnd[i] * m_fRoundLogicTime;
			AddAuSectionEnd(fSectionEndTime, m_fMoveCostTime);
		}
	}
	
	protected override void OnDoUpdate()
	{
		if (m_CheckBall.gameObject.activeSelf)
		{
			if (m_CheckBall.localPosition.x <= m_TrackEnd.localPosition.x)
			{
				// Position is computed from elapsed time in the current round rather than stepped
				// per frame, so uneven frame times do not make the ball drift.
				float fShortTime = CurrentTime - m_fRoundStartTime - (m_nRoundNum - 1) * m_fRoundLogicTime;
				float fBallX = m_fCheckBallSpeedX * fShortTime;
				Vector3 pos = m_TrackBegin.localPosition;
				pos.x = pos.x + fBallX;
				m_CheckBall.localPosition = pos;
				if (m_bRoundOpen)
				{
					// A ball that passes the check end with no space press ends the round as Miss.
					if (m_CheckBall.localPosition.x > m_CheckEnd.transform.localPosition.x)
					{
						AuRoundOver(EMatchBeatRank.Miss);
					}
				}
			}
			else
			{
				// Past the track end, the ball and its hit trace stay hidden until the next round
				// event shows the ball again.
				m_CheckBall.gameObject.SetActive(false);
				m_CheckTrace.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Maps keyboard presses onto the public press handlers, so keys behave exactly like any other
	/// caller of those handlers; several keys in one frame are each handled.
	/// </summary>
	private void CheckAuKeyboard()
	{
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

	private void ArrowPressed(EAuditionInputType eInputKey)
	{
		if (eInputKey == EAuditionInputType.None)
		{
			return;
		}

		// Outside an open round, arrow presses are dropped; inside one, AuditionMatchRound checks
		// them against the next expected ball.
		if (m_bRoundOpen)
		{
			m_AuMatchRound.HandleInput(eInputKey);
		}
	}
	
	public void InitBeatRange(float fBeatRange)
	{
		// Windows are fractions of the check width; for a width of 100 they are 10, 30, 60 and
		// 100, and CalBeatRank treats both bounds as inclusive.
		m_fAuPerfect = fBeatRange * 0.1f;
		m_fAuGreat = fBeatRange * 0.3f;
		m_fAuGood = fBeatRange * 0.6f;
		m_fAuBad = fBeatRange;
	}
	
	public EMatchBeatRank CalBeatRank(float fOffset)
	{
		EMatchBeatRank eBeatRank = EMatchBeatRank.Miss;
		// Windows are tested from the narrowest out. With a width of 100, an offset of 25 fails
		// Perfect (10) and lands in Great (30); anything beyond 100 either way stays Miss.
		if (fOffset >= -m_fAuPerfect && fOffset <= m_fAuPerfect)
		{
			eBeatRank = EMatchBeatRank.Perfect;
		}
		else if (fOffset >= -m_fAuGreat && fOffset <= m_fAuGreat)
		{
			eBeatRank = EMatchBeatRank.Great;
		}
		else if (fOffset >= -m_fAuGood && fOffset <= m_fAuGood)
		{
			eBeatRank = EMatchBeatRank.Good;
		}
		else if (fOffset >= -m_fAuBad && fOffset <= m_fAuBad)
		{
			eBeatRank = EMatchBeatRank.Bad;
		}

		return eBeatRank;
	}

	public bool IsGoingToShowTime()
	{
		int mocShowTime = 0;
		// True only on the last round of the final section before the next show time. Example:
		// sections begin at rounds 1 and 9 and end at 8 and 16, and show time begins at 17. In
		// section 2 the next show time is 17 and no later section starts before it, so the result
		// is true only while the round number is 16.
		if (m_nCurrentSectionNum < 1)
		{
			return false;
		}

		// Takes the first show-time entry later than the current section's first round, reading
		// the list in stored order.
		for (int i = 0; i < m_AuMatchStage.AuShowTimeBegin.Count; i++)
		{
			if (m_AuMatchStage.AuSectionBegin[m_nCurrentSectionNum - 1] < m_AuMatchStage.AuShowTimeBegin[i])
			{
				mocShowTime = m_AuMatchStage.AuShowTimeBegin[i];
				break;
			}
		}

		// A value of 0 means no later show time was found, which returns false.
		if (m_AuMatchStage.AuSectionBegin[m_nCurrentSectionNum - 1] < mocShowTime && mocShowTime > 0)
		{
			// Either this is the last section, or the next section begins after that show time.
			if (m_nCurrentSectionNum == m_AuMatchStage.AuSectionBegin.Count || m_AuMatchStage.AuSectionBegin[m_nCurrentSectionNum] > mocShowTime)
			{
				if (m_AuMatchStage.AuSectionEnd[m_nCurrentSectionNum - 1] == m_nRoundNum)
				{
					return true;
				}
			}
		}
		return false;
	}

	private EMatchBeatBonus CalPerfectBonus(int nPerfectCount)
	{
		EMatchBeatBonus eBeatBonus = EMatchBeatBonus.None;

		// Streak to level: 1 gives Lv1, 2 gives Lv2, 3 to 4 give Lv3, 5 to 7 give Lv4, and 8 or
		// more give Lv5; 0 or less gives None.
		if (nPerfectCount >= 8)
		{
			eBeatBonus = EMatchBeatBonus.Lv5;
		}
		else if (nPerfectCount >= 5)
		{
			eBeatBonus = EMatchBeatBonus.Lv4;
		}
		else if (nPerfectCount >= 3)
		{
			eBeatBonus = EMatchBeatBonus.Lv3;
		}
		else if (nPerfectCount >= 2)
		{
			eBeatBonus = EMatchBeatBonus.Lv2;
		}
		else if (nPerfectCount >= 1)
		{
			eBeatBonus = EMatchBeatBonus.Lv1;
		}

		return eBeatBonus;
	}
	
	// Impletment
	private void AuRoundOver(EMatchBeatRank eBeatRank)
	{
		// Closed first, so a later space press or the update's check-end test cannot end the same
		// round twice.
		m_bRoundOpen = false;
		
		// A copy goes to HandleAuRound by reference, and that copy, not eBeatRank, drives the
		// dance animation at the end; the UI feedback below uses eBeatRank.
		EMatchBeatRank dance = eBeatRank;
		Protocols.AuditionModeRoundInfo auRoundInfo = m_AuMatchMark.HandleAuRound(ref dance, m_AuMatchRound.BallCount);
		// The auto expression receives this round's info only when one exists for the main
		// player's role.
		MatchAutoEmoji auEmoji = GetAutoExpression(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
		if (auEmoji != null)
		{
            List<Protocols.ModeRoundInfo> info = new List<Protocols.ModeRoundInfo>();
			info.Add(auRoundInfo);
			auEmoji.CollectBeatRank(info, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
		}

		// Round Trace
		if (eBeatRank != EMatchBeatRank.Miss)
		{
			m_CheckTrace.localPosition = m_CheckBall.localPosition;
			m_CheckTrace.gameObject.SetActive(true);
		}
		
		// Rank
		if (eBeatRank == EMatchBeatRank.Perfect)
		{
			// Perfect plays a bonus sound graded by the streak count and shows the count; other
			// ranks pass 0, so no count is shown.
			EMatchBeatBonus eBeatBonus = CalPerfectBonus(m_AuMatchMark.ContinuousPCount);
			m_AuMatchSound.PerfectBonusSound(eBeatBonus);

            m_AuMatchRank.RoundFinishRank(eBeatRank, m_AuMatchMark.ContinuousPCount);
		}
		else
		{
			m_AuMatchSound.RoundFinishSound(eBeatRank);
			m_AuMatchRank.RoundFinishRank(eBeatRank, 0);
		}
		
		// Mark
		UpdateMarkInfo();
		m_AuMatchRound.FinishRound(eBeatRank);
		
		UpdateDanceAni(dance);
	}
	
	private void AddAuSectionBegin(float fTime, int nSectionNum, int nSectionCount, float fGapTime)
	{
		TimeEventElement timeEventElem = new TimeEventElement(fTime, OnAuSectionBegin);
		// OnAuSectionBegin reads these back by position (0 section number, 1 section count, 2 gap
		// time), so push order and types must match its casts.
		timeEventElem.PushParam(nSectionNum);
		timeEventElem.PushParam(nSectionCount);
		timeEventElem.PushParam(fGapTime);
		AddMatchEvent(timeEventElem);
	}
	
	private void AddAuSectionPrompt(float fTime, float fLevelTime)
	{
		TimeEventElement timeEventElem = new TimeEventElement(fTime, OnAuSectionPrompt);
		timeEventElem.PushParam(fLevelTime);
		AddMatchEvent(timeEventElem);
	}
	
	private void AddAuSectionEnd(float fTime, float fGapTime)
	{
		TimeEventElement timeEventElem = new TimeEventElement(fTime, OnAuSectionEnd);
		timeEventElem.PushParam(fGapTime);
		AddMatchEvent(timeEventElem);
	}
	
	private void AddAuShowTimeBegin(float fTime)
	{
		TimeEventElement timeEventElem = new TimeEventElement(fTime, OnAuShowTimeBegin);
		AddMatchEvent(timeEventElem);
	}
	
	private void AddAuShowTimeEnd(float fTime)
	{
		TimeEventElement timeEventElem = new TimeEventElement(fTime, OnAuShowTimeEnd);
		AddMatchEvent(timeEventElem);
	}

	private void AddAuOperator(float fTime, AuditionMatchOperator auOperator)
	{
		TimeEventElement timeEventElem = new TimeEventElement(fTime, OnAuOperator);
        timeEventElem.PushParam(auOperator);
        AddMatchEvent(timeEventElem);
    }
	
	// Event
	private void OnAuSectionBegin(TimeEventElement timeEventElem)
	{
		int nSectionNum = (int)timeEventElem.EventParam[0];
		m_nCurrentSectionNum = nSectionNum;
		int nSectionCount = (int)timeEventElem.EventParam[1];
		UpdateSectionInfo(nSectionNum, nSectionCount);

		// The check center pulses its x scale between 1 and 0.1 in a ping-pong loop, each leg
		// lasting a tenth of a round; the scale is reset first so every section starts from full
		// size.
		m_CheckCenter.localScale = Vector3.one;
		Vector3 endScale = m_CheckCenter.localScale;
		endScale.x = 0.1f;
		TweenScale.Tween(m_CheckCenter.gameObject, endScale, EaseType.Linear, LoopType.Pingpong, m_fRoundLogicTime / 10, null);
		
		float fGapTime = (float)timeEventElem.EventParam[2];
		TweenPosition.Tween(m_OperatorArea.gameObject, m_WorkPos.localPosition, true, EaseType.Linear, LoopType.None, fGapTime, null);
		// The show-time warning is cleared at each section start and end; OnAuOperator turns it
		// back on for the round where IsGoingToShowTime holds.
		m_AuMatchRound.SetWillShowTimeSfx(false);
	}
	
	private void OnAuSectionPrompt(TimeEventElement timeEventElem)
	{
		float fLevelTime = (float)timeEventElem.EventParam[0];
		m_AuMatchPrompt.PromptLevel(fLevelTime);
	}
	
	private void OnAuSectionEnd(TimeEventElement timeEventElem)
	{
		m_AuMatchPrompt.DeactivePrompt();
		m_CheckTrace.gameObject.SetActive(false);

		float fGapTime = (float)timeEventElem.EventParam[0];
		TweenPosition.Tween(m_OperatorArea.gameObject, m_OpAreaOriPos, true, EaseType.Linear, LoopType.None, fGapTime, null);
		m_AuMatchRound.SetWillShowTimeSfx(false);
	}
	
	private void OnAuShowTimeBegin(TimeEventElement timeEventElem)
	{
		m_ShowTime.gameObject.SetActive(true);
		MSceneBehaviour.Current.OnBeginShowTime();
		ShowTimeClipPlay();
		
		// The banner fades to zero alpha over 3 s, and OnAuShowTimeFade then hides it.
		TweenAlpha.Tween(m_ShowTime.gameObject, 0f, EaseType.Linear, LoopType.None, 3f, OnAuShowTimeFade);
		
	}

	private void OnAuShowTimeFade()
	{
		m_ShowTime.gameObject.SetActive(false);
		// Alpha is restored to 1 after hiding, so the next show time's banner starts opaque.
		Color imageAlpha = m_ShowTime.color;
		imageAlpha.a = 1f;
		m_ShowTime.color = imageAlpha;
	}
	
	private void OnAuShowTimeEnd(TimeEventElement timeEventElem)
	{
		MSceneBehaviour.Current.OnEndShowTime();
	}

	private void OnAuOperator(TimeEventElement timeEventElem)
	{
		AuditionMatchOperator auOperator = (AuditionMatchOperator)timeEventElem.EventParam[0];
		// The round number is set first because IsGoingToShowTime and the ball position below both
		// read it.
		m_nRoundNum = auOperator.OperatorRound;
		m_AuMatchRound.SetWillShowTimeSfx(IsGoingToShowTime());
		// A round with no balls still runs the ball across the track but stays closed, so nothing
		// is judged and AuRoundOver never runs for it.
		m_bRoundOpen = auOperator.OperatorBalls.Count > 0 ? true : false;

		// Placing the ball from elapsed time lets a late event still put it in the right spot;
		// with the 4 s round and speed 200, firing 0.1 s late puts it 20 units past the track
		// begin.
		float fShortTime = CurrentTime - m_fRoundStartTime - (m_nRoundNum - 1) * m_fRoundLogicTime;
		float fBallX = m_fCheckBallSpeedX * fShortTime;
		Vector3 pos = m_TrackBegin.localPosition;
		pos.x = pos.x + fBallX;
		m_CheckBall.localPosition = pos;
		m_CheckBall.gameObject.SetActive(true);
		m_CheckTrace.gameObject.SetActive(false);

		if (m_bRoundOpen)
		{
			m_AuMatchPrompt.ChangeLevel(auOperator.OperatorBalls.Count);
			m_AuMatchRound.InitRound(auOperator);
		}
	}
}
