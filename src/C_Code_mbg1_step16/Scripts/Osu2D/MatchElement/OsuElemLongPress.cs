/*
 * Drives one long-press note. The player presses the ball near the first timing, holds while tail
 * segments scroll past, and releases once the end circle has appeared. The press, each passed tail
 * point and the release are reported as steps, and the whole note goes to HandleElemBeat with the
 * number of tails reached. m_nPressStep gates input, and OnDoUpdate supplies a Miss when there is
 * no press and a Perfect when the ball is still held at the end timing. Tail objects are pooled
 * across reinits. In the long-press teaching step without m_OsuControl, time counts from the
 * learner's own press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class OsuElemLongPress : OsuMatchElement
{
	[SerializeField] private GameObject			m_DeactiveBall;
	[SerializeField] private OsuTimeCircle		m_ExtraCircle;

	[SerializeField] private RectTransform		m_TailMask;
	[SerializeField] private RectTransform		m_TailRoot;
	[SerializeField] private GameObject			m_TailPreb;
	[SerializeField] private Vector2			m_TailSize;

	[SerializeField] private ParticleSystem		m_PressDownEffect;
	[SerializeField] private ParticleSystem		m_PressUpEffect;
	[SerializeField] private ParticleSystem		m_TailStepEffect;


	private bool			m_bPressEnabled = true;
	private bool			m_bExtraEnabled = false;	// 禁用是为了处理提前按下滑动停止后计时圈的提前关闭
	private EMatchBeatRank	m_eDownRank = EMatchBeatRank.Miss;
	private int				m_nPressStep = 0;
	private int				m_nTailStep = 0;

	private Vector3			m_OriTailPos = Vector3.zero;
	/// <summary>
	/// Pooled OsuPressTail components. They are created on demand in OnReinitElement and never
	/// removed; those beyond the current tail count are hidden.
	/// </summary>
	private ArrayList		m_arPressTail = new ArrayList();

	private float			m_fPressUpCircleTime = 0;	// 长按结束达点提示小圈的出现时间（指关卡时间）
	private float			m_fTailDuration = 0;
	/// <summary>
	/// How far the tail strip scrolls over m_fTailDuration: one tail width per tail time, plus 10.
	/// </summary>
	private float			m_fTailOffset = 0;

	/// <summary>
	/// Time.time of the press made in the teaching step. ElapsedTime uses it during that step.
	/// </summary>
	private float			m_PressDownTime = 0;


	protected override float ElapsedTime
	{
		get
		{
			// Counting from the press plus CircleTime makes the press read as exactly on target,
			// e.g. 0.5 after pressing reads CircleTime + 0.5.
			if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuLongPressReachP)
			{
				return Time.time - m_PressDownTime + OsuMatchOperator.CircleTime;
			}
			return base.ElapsedTime;
		}
	}


	// 事件绑定，不可修改
	public void OnPressDownBall(BaseEventData eventData)
	{
		// In normal play and in practice the press is ranked by time. Otherwise only the
		// long-press teaching step accepts a press, which counts as Perfect and records the
		// current time.
		if (null != m_OsuControl || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuPractice)
		{
			if (IsOpen && m_bPressEnabled && m_nPressStep == 0)
			{
				EMatchBeatRank eRank = CalculateStepRank(ElapsedTime);
				PressDownFinish(eRank);
			}
		}
		else
		{
			if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuLongPressReachP)
			{
				m_PressDownTime = Time.time;
				PressDownFinish(EMatchBeatRank.Perfect);
			}
		}
	}
	// 事件绑定，不可修改
	public void OnPressUpBall(BaseEventData eventData)
	{
		if (IsOpen && m_bPressEnabled && m_nPressStep == 1)
		{
			HandlePressUp();
		}
	}
	// 离开绑定， 不可修改
	public void OnPressExitBall(BaseEventData eventData)
	{
		if (IsOpen && m_bPressEnabled && m_nPressStep == 1)
		{
			HandlePressUp();
		}
	}



	protected override void OnDoAwake()
	{
		m_OriTailPos = m_TailRoot.localPosition;
	}

	protected override void OnDoUpdate()
	{
		// Outside normal play and practice, updates run only after the teaching press, so the note
		// waits for the learner instead of timing out.
		if (null != m_OsuControl || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuPractice ||
			(NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuLongPressReachP && m_nPressStep != 0))
		{
			if (!m_bExtraEnabled && ElapsedTime >= m_fPressUpCircleTime)
			{
				m_bExtraEnabled = true;
				float fElapsed = ElapsedTime - m_fPressUpCircleTime;
				m_ExtraCircle.EnableCircle(OsuMatchOperator.CircleTime, fElapsed, OsuMatchOperator.BadTime);
			}

			// A note never pressed is reported at once as a whole Miss, with the tail count
			// reached so far. It still closes at the end timing below.
			if (m_nPressStep == 0 && ElapsedTime > OsuMatchOperator.CircleTime + OsuMatchOperator.BadTime)
			{
				PressDownFinish(EMatchBeatRank.Miss);

				HandleElemBeat(EMatchBeatRank.Miss, EMatchBeatRank.Miss, m_nTailStep);
			}

			// Holding through the end timing counts as a Perfect release. A disabled note skips
			// the report and only closes.
			if (ElapsedTime >= (m_fPressUpCircleTime + OsuMatchOperator.CircleTime))
			{
				if (m_bPressEnabled)
				{
					PressUpFinish(EMatchBeatRank.Perfect);
					HandleElemBeat(m_eDownRank, EMatchBeatRank.Perfect, m_nTailStep);
				}
				CloseOsuElement(0.5f);
			}

			RefreshTailEffect();
		}
	}

	protected override void OnReinitElement()
	{
		m_bPressEnabled = true;
		m_bExtraEnabled = false;
		m_ExtraCircle.DisableCircle();

		m_eDownRank = EMatchBeatRank.Miss;
		m_nPressStep = 0;
		m_nTailStep = 0;

		BasicBall.gameObject.SetActive(true);
		m_DeactiveBall.gameObject.SetActive(false);

		OsuOperatorLongPress lp = m_OsuOperator as OsuOperatorLongPress;
		m_fPressUpCircleTime = lp.PressUpTime - OsuMatchOperator.CircleTime;
		// TailTime must have at least one entry. E.g. TailTime {1.0, 1.5, 2.0} with PressUpTime
		// 2.5 gives a duration of 1.5, and a tail width of 40 gives an offset of 3*40+10 = 130.
		m_fTailDuration = lp.PressUpTime - lp.TailTime[0];
		m_fTailOffset = lp.TailTime.Length * m_TailSize.x + 10;

		for (int i = 0; i < m_arPressTail.Count; i++)
		{
			OsuPressTail osuTail = m_arPressTail[i] as OsuPressTail;
			if (i < lp.TailTime.Length)
			{
				osuTail.ActiveTail(true);
				osuTail.gameObject.SetActive(true);
			}
			else
			{
				osuTail.ActiveTail(false);
				osuTail.gameObject.SetActive(false);
			}
		}

		// Creates only the missing tails, each at i tail widths and set as first sibling, so later
		// tails draw beneath earlier ones.
		for (int i = m_arPressTail.Count; i < lp.TailTime.Length; i++)
		{
			GameObject objTail = Instantiate(m_TailPreb) as GameObject;
			objTail.name = "Tail_" + i;
			objTail.transform.SetParent(m_TailRoot);
			objTail.transform.SetAsFirstSibling();
			objTail.transform.localPosition = new Vector3(i * m_TailSize.x, 0, 0);
			objTail.transform.localScale = Vector3.one;
			objTail.transform.localRotation = Quaternion.identity;
			
			OsuPressTail osuTail = objTail.GetComponent<OsuPressTail>();
			m_arPressTail.Add(osuTail);
		}

		m_TailMask.sizeDelta = new Vector2(m_fTailOffset, m_TailSize.y);
		m_TailRoot.localPosition = m_OriTailPos;
	}

	protected override void OnCloseElement()
	{
		m_PressDownEffect.Stop();
		m_PressUpEffect.Stop();
		m_TailStepEffect.Stop();
	}


	// 按下长按结束
	private void HandlePressUp()
	{
		// A release after the end circle appears is ranked on the time since it appeared, and the
		// note closes. A sooner release reports Miss and disables the note, which then closes at
		// the end timing.
		if (ElapsedTime >= m_fPressUpCircleTime)
		{
			EMatchBeatRank eLengthPress = CalculateStepRank(ElapsedTime - m_fPressUpCircleTime);
			PressUpFinish(eLengthPress);

			HandleElemBeat(m_eDownRank, eLengthPress, m_nTailStep);
			CloseOsuElement(0.5f);
		}
		else
		{
			PressUpFinish(EMatchBeatRank.Miss);
			HandleElemBeat(m_eDownRank, EMatchBeatRank.Miss, m_nTailStep);

			DisableLongPress();
		}
	}


	// 长按开始达点
	private void PressDownFinish(EMatchBeatRank ePressRank)
	{
		BasicCircle.DisableCircle();
		if (EMatchBeatRank.Miss == ePressRank)
		{
			DisablePressUpCircle();
			DisableLongPress();
		}
		else
		{
			m_PressDownEffect.Play();
		}


		FinishInnerStep(ePressRank, transform.localPosition);
		m_eDownRank = ePressRank;
		m_nPressStep++;
	}


	// 长按结束达点
	private void PressUpFinish(EMatchBeatRank ePressRank)
	{
		DisablePressUpCircle();
		m_PressDownEffect.Stop();

		if (m_bPressEnabled && EMatchBeatRank.Miss != ePressRank)
		{
			m_PressUpEffect.Play();
		}

		
		FinishInnerStep(ePressRank, transform.localPosition);
		m_nPressStep++;

		// In the teaching step the release picks the next tutorial step: any rank other than Miss
		// leads to one step, and Miss leads to the other.
		if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuLongPressReachP)
		{
			if (ePressRank != EMatchBeatRank.Miss)
			{
				NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.OsuGoodLongPressDialog9);
			}
			else
			{
				NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.OsuFailLongPressDialog8);
			}
		}
	}


	private void RefreshTailEffect()
	{
		OsuOperatorLongPress lp = m_OsuOperator as OsuOperatorLongPress;
		// Nothing moves before the first tail time. After it the strip scrolls left without
		// clamping, e.g. 0.75 into a 1.5 duration with offset 130 moves it 65.
		float fElapsed = ElapsedTime - lp.TailTime[0];
		if (fElapsed >= 0)
		{
			float fLen = m_fTailOffset * fElapsed / m_fTailDuration;
			m_TailRoot.localPosition = new Vector3(m_OriTailPos.x - fLen, m_OriTailPos.y, m_OriTailPos.z);

			// Advances at most one tail per frame. The first tail time only starts the count. Each
			// later one, while the note is pressed and enabled, hides the previous tail and scores
			// a Perfect step.
			if (m_nTailStep < lp.TailTime.Length && ElapsedTime >= lp.TailTime[m_nTailStep])
			{
				if (m_nTailStep > 0 && m_bPressEnabled && m_nPressStep != 0)
				{
					m_TailStepEffect.Stop();
					m_TailStepEffect.Play();

					OsuPressTail osuTail = m_arPressTail[m_nTailStep - 1] as OsuPressTail;
					osuTail.ActiveTail(false);
					osuTail.gameObject.SetActive(false);

					FinishInnerStep(EMatchBeatRank.Perfect, transform.localPosition);
				}
				m_nTailStep++;
			}
		}
	}

	/// <summary>
	/// Greys the ball out and calls ActiveTail(false) on every pooled tail, but leaves their
	/// GameObjects active.
	/// </summary>
	private void DisableLongPress()
	{
		m_bPressEnabled = false;

		BasicBall.gameObject.SetActive(false);
		m_DeactiveBall.gameObject.SetActive(true);

		for (int i=0; i<m_arPressTail.Count; i++)
		{
			OsuPressTail osuTail = m_arPressTail[i] as OsuPressTail;
			osuTail.ActiveTail(false);
		}
	}

	/// <summary>
	/// If the end circle has not appeared yet, setting the flag stops OnDoUpdate from ever showing
	/// it.
	/// </summary>
	private void DisablePressUpCircle()
	{
		if (m_bExtraEnabled)
			m_ExtraCircle.DisableCircle();
		else
			m_bExtraEnabled = true;
	}
}
