/*
 * Drives one slide note. The player presses the ball near the first timing, holds while it moves
 * along a horizontal path, and releases near the end timing; each step is ranked and reported.
 * m_nSlideStep gates the pointer events, and OnDoUpdate turns missing or late input into Miss by
 * time. OnReinitElement reads the end time and horizontal offset from the operator, shifts the end
 * marker and widens the path. A Miss on the press or an early release greys the ball out and stops
 * further input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OsuElemLineSlide : OsuMatchElement
{
	[SerializeField] private RectTransform		m_DeactiveBall;

	[SerializeField]
	private RectTransform		m_SlideAreaRoot;
	[SerializeField]
	private RectTransform		m_SlideEndRoot;
	[SerializeField]
	private RectTransform		m_SlidePathRoot;

	[SerializeField]
	private OsuTimeCircle		m_ExtraCircle; 

	[SerializeField]
	private ParticleSystem		m_SlideDownEffect;
	[SerializeField]
	private ParticleSystem		m_SlideUpEffect;
	[SerializeField]
	private ParticleSystem		m_SlidePathEffect;

	/// <summary>
	/// Cleared when the note fails. Input is then ignored, and OnDoUpdate closes the note as Miss
	/// at the end timing.
	/// </summary>
	private bool				m_bSlideEnabled = true;
	private bool				m_bExtraEnabled = false;	// 禁用是为了处理提前按下滑动停止后计时圈的提前关闭 
	private EMatchBeatRank		m_ePressRank = EMatchBeatRank.Miss;
	/// <summary>
	/// 0 before the press is judged, 1 after it, and higher once the release is judged. The events
	/// act only on 0 and 1.
	/// </summary>
	private int					m_nSlideStep = 0;

	private Vector3				m_SlideAreaOriPos = Vector3.zero;
	private Vector3				m_SlideEndOriPos = Vector3.zero;
	private Vector3				m_SlidePathOriPos = Vector3.zero;
	private Vector2				m_SlidePathOriSize = Vector2.zero;

	private float				m_fSlideUpCircleTime = 0;	// 滑动结束达点提示小圈的出现时间（指关卡时间）
	private float				m_fSlideDuration = 0;	// 滑动过程时间


	// 事件绑定，不可修改
	public void OnPressDownBall(BaseEventData eventData)
	{
		// The press is ranked on ElapsedTime itself, while the release is ranked on the time since
		// the end circle appeared, so each is measured from its own circle's start.
		if (IsOpen && m_bSlideEnabled && m_nSlideStep == 0)
		{
			EMatchBeatRank eRank = CalculateStepRank(ElapsedTime);
			SlideDownFinish(eRank);
		}
	}
	// 事件绑定，不可修改
	public void OnPressUpBall(BaseEventData eventData)
	{
		if (IsOpen && m_bSlideEnabled && m_nSlideStep == 1)
		{
			HandleSlideUp();
		}
	}
	// 离开绑定， 不可修改
	public void OnPressExitBall(BaseEventData eventData)
	{
		// Leaving the ball while holding counts as a release.
		if (IsOpen && m_bSlideEnabled && m_nSlideStep == 1)
		{
			HandleSlideUp();
		}
	}


	protected override void OnDoAwake()
	{
		m_SlideAreaOriPos = m_SlideAreaRoot.localPosition;
		m_SlideEndOriPos = m_SlideEndRoot.localPosition;
		m_SlidePathOriPos = m_SlidePathRoot.localPosition;
		m_SlidePathOriSize = m_SlidePathRoot.rect.size;
	}

	protected override void OnDoUpdate()
	{
		// Shows the end circle once its start time arrives and passes how far past that time this
		// frame is, so a frame 0.02 late starts the circle 0.02 in.
		if (!m_bExtraEnabled && ElapsedTime >= m_fSlideUpCircleTime)
		{
			m_bExtraEnabled = true;
			float fElapsed = ElapsedTime - m_fSlideUpCircleTime;
			m_ExtraCircle.EnableCircle(OsuMatchOperator.CircleTime, fElapsed, OsuMatchOperator.BadTime);
		}

		// No press by CircleTime plus BadTime is a Miss.
		if (m_nSlideStep == 0 && ElapsedTime > OsuMatchOperator.CircleTime + OsuMatchOperator.BadTime)
		{
			SlideDownFinish(EMatchBeatRank.Miss);
		}

		// At the end timing, a still-enabled slide gets one more BadTime before closing as Miss,
		// while a failed slide closes at once.
		if (ElapsedTime >= (m_fSlideUpCircleTime + OsuMatchOperator.CircleTime))
		{
			if (m_bSlideEnabled)
			{
				if (ElapsedTime >= (m_fSlideUpCircleTime + OsuMatchOperator.CircleTime + OsuMatchOperator.BadTime))
					SlideUpFinish(EMatchBeatRank.Miss, true);
			}
			else
				SlideUpFinish(EMatchBeatRank.Miss, true);
		}

		RefreshSlidePath();
	}
	
	protected override void OnReinitElement()
	{
		EnableLineSlide(true);
		m_bExtraEnabled = false;
		m_ExtraCircle.DisableCircle();

		m_ePressRank = EMatchBeatRank.Miss;
		m_nSlideStep = 0;

		OsuOperatorLineSlide slide = m_OsuOperator as OsuOperatorLineSlide;
		// Both fields hold the time from the element's start until the end circle appears. E.g.
		// SlideUpTime 2.0 and CircleTime 0.8 give 1.2, so the ball, which starts moving at
		// CircleTime, arrives at 2.0.
		m_fSlideUpCircleTime = slide.SlideUpTime - OsuMatchOperator.CircleTime;
		m_fSlideDuration = slide.SlideUpTime - OsuMatchOperator.CircleTime;

		m_SlideAreaRoot.localPosition = m_SlideAreaOriPos;
		m_SlideDownEffect.transform.position = m_SlideAreaRoot.position;

		// The end marker and the path move right by SlideOffestX from their prefab positions, and
		// the path widens by the same amount.
		Vector3 posEnd = new Vector3(m_SlideEndOriPos.x + slide.SlideOffestX, m_SlideEndOriPos.y, m_SlideEndOriPos.z);
		m_SlideEndRoot.localPosition = posEnd;
		m_SlideUpEffect.transform.position = m_SlideEndRoot.position;

		Vector3 posPath = new Vector3(m_SlidePathOriPos.x + slide.SlideOffestX, m_SlidePathOriPos.y, m_SlidePathOriPos.z);
		m_SlidePathRoot.localPosition = posPath;
		m_SlidePathRoot.sizeDelta = new Vector2(slide.SlideOffestX + m_SlidePathOriSize.x, m_SlidePathOriSize.y);
	}

	protected override void OnCloseElement()
	{
		m_SlideDownEffect.Stop();
		m_SlideUpEffect.Stop();
		m_SlidePathEffect.Stop();
	}


	// 按下滑动结束
	private void HandleSlideUp()
	{
		// A release counts only from BadTime before the end target onward, e.g. circle start 1.2,
		// CircleTime 0.8 and BadTime 0.2 give 1.8. An earlier release is a Miss that keeps the
		// element open and greys the ball out.
		if (ElapsedTime >= m_fSlideUpCircleTime + OsuMatchOperator.CircleTime - OsuMatchOperator.BadTime)
		{
			EMatchBeatRank eSlideRank = CalculateStepRank(ElapsedTime - m_fSlideUpCircleTime);
			SlideUpFinish(eSlideRank, true);
		}
		else
		{
			SlideUpFinish(EMatchBeatRank.Miss, false);
		}
	}

	// 滑动开始达点
	private void SlideDownFinish(EMatchBeatRank ePressRank)
	{
		BasicCircle.DisableCircle();
		if (EMatchBeatRank.Miss == ePressRank)
		{
			DisableSlideUpCircle();
			EnableLineSlide(false);
		}
		else
		{
			m_SlideDownEffect.Play();
			m_SlidePathEffect.Play();
		}
		
		// Converts the moving ball's world position into the parent's local space for
		// FinishInnerStep.
		Vector3 localPos = transform.parent.InverseTransformPoint(m_SlideAreaRoot.position);
		FinishInnerStep(ePressRank, localPos);
		m_ePressRank = ePressRank;
		// Reaches 1 even on a Miss. That blocks another press, and with m_bSlideEnabled cleared
		// the release events are ignored as well.
		m_nSlideStep++;
	}

	// 滑动结束达点
	private void SlideUpFinish(EMatchBeatRank eSlideRank, bool bClose)
	{
		DisableSlideUpCircle();
		m_SlidePathEffect.Stop();
		if (bClose)
		{
			if (m_bSlideEnabled && EMatchBeatRank.Miss != eSlideRank)
				m_SlideUpEffect.Play();

			Vector3 localPos = transform.parent.InverseTransformPoint(m_SlideEndRoot.position);
			FinishInnerStep(eSlideRank, localPos);
			// Reports the stored press rank and the release rank for the whole note, then closes
			// after 0.5.
			HandleElemBeat(m_ePressRank, eSlideRank);

			CloseOsuElement(0.5f);
		}
		else
		{
			EnableLineSlide(false);
		}
		m_nSlideStep++;
	}


	private void RefreshSlidePath()
	{
		// The ball moves from CircleTime and is clamped at the full offset. E.g. offset 300,
		// duration 1.2 and 0.6 past CircleTime put it 150 right of its start.
		float fElapsed = ElapsedTime - OsuMatchOperator.CircleTime;
		if (fElapsed > 0)
		{
			if (fElapsed > m_fSlideDuration)
				fElapsed = m_fSlideDuration;

			OsuOperatorLineSlide slide = m_OsuOperator as OsuOperatorLineSlide;
			float fLen = slide.SlideOffestX * fElapsed / m_fSlideDuration;
			m_SlideAreaRoot.localPosition = new Vector3(m_SlideAreaOriPos.x + fLen, m_SlideAreaOriPos.y, m_SlideAreaOriPos.z);
		}
	}

	private void EnableLineSlide(bool bEnable)
	{
		m_bSlideEnabled = bEnable;
		BasicBall.gameObject.SetActive(bEnable);
		m_DeactiveBall.gameObject.SetActive(!bEnable);
	}
	/// <summary>
	/// If the end circle has not appeared yet, setting the flag instead stops OnDoUpdate from ever
	/// showing it.
	/// </summary>
	private void DisableSlideUpCircle()
	{
		if (m_bExtraEnabled)
			m_ExtraCircle.DisableCircle();
		else
			m_bExtraEnabled = true;
	}
}
