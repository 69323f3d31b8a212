/*
 * Runs the input side of one round. InitRound takes ball elements from per-type idle pools, or
 * instantiates the type's prefab when a pool is empty, and lays them out under the ball root in
 * sequence order. HandleInput compares each arrow press with the next ball, advancing on a match
 * and rolling every entered ball back on a mistake; RoundFinish reports when the whole sequence is
 * entered. FinishRound moves the balls to the cache and closes them, and RecycleRoundBall returns
 * a ball to its type's idle queue. The component also scales and toggles the show-time warning
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;


public class AuditionMatchRound : MonoBehaviour
{
	// Element
	[SerializeField] private Transform m_AuBallRoot = null;
	[SerializeField] private Transform m_AuBallCache = null;
	[SerializeField] private Transform m_AuBallIdle = null;
	[SerializeField] private GameObject [] m_AuBallPrefab = null;

	[SerializeField] private AuditionMatchSound m_AuMatchSound = null;
	[SerializeField] private AuditionMatchControl m_AuMatchControl = null;
	[SerializeField] private ParticleSystem m_WillShowTimeSfx = null;
	[SerializeField] private float m_WillShowTimeNoStretchWidth = 0;

	// Data
	private bool m_bValidRound = false;
	/// <summary>
	/// Index of the next ball to match; RoundFinish is true once it reaches the ball count, so a
	/// round with no balls counts as finished.
	/// </summary>
	private int m_nRoundStep = 0;
	private List<AuditionBallElem> m_RoundBallElems = new List<AuditionBallElem>();
	/// <summary>
	/// One idle queue per ball type, indexed by the type's numeric value; Awake fills all four.
	/// </summary>
	private Queue<AuditionBallElem>[] m_IdleBallElems = new Queue<AuditionBallElem>[4];

	// Property
	public bool RoundFinish { get { return m_nRoundStep < m_RoundBallElems.Count ? false : true; } }
	public int BallCount { get { return m_RoundBallElems.Count; } }
	
	// Mono
	private void Awake()
	{
		for (int i = 0; i < m_IdleBallElems.Length; ++i)
		{
			m_IdleBallElems[i] = new Queue<AuditionBallElem>();
		}
	}

	// Interface
	public void InitRound(AuditionMatchOperator auOperator)
	{
		if (auOperator.OperatorBalls.Count > 0)
		{
			m_bValidRound = true;
			m_nRoundStep = 0;

			// Init List
			for (int i = 0; i < auOperator.OperatorBalls.Count; ++i)
			{
				AuditionBallElem auElem = CreateRoundBall(auOperator.OperatorBalls[i]);
				m_RoundBallElems.Add(auElem);
			}

			// All balls are fetched before any is placed, and each is then moved to last sibling,
			// so on-screen order follows the sequence.
			for (int i = 0; i < m_RoundBallElems.Count; ++i)
			{
				AuditionBallElem auElem = m_RoundBallElems[i];
				SettleRoundBalls(auElem);
			}
		}
	}

	public void FinishRound(EMatchBeatRank eBeatRank)
	{
		m_bValidRound = false;
		m_nRoundStep = 0;

		// Recycle
		for (int i = 0; i < m_RoundBallElems.Count; ++i)
		{
			AuditionBallElem auElem = m_RoundBallElems[i];
			auElem.transform.SetParent(m_AuBallCache);
			auElem.CloseBall();
		}
		m_RoundBallElems.Clear();
	}

	public void HandleInput(EAuditionInputType eInputType)
	{
		if (m_bValidRound && !RoundFinish)
		{
			AuditionBallElem curBall = m_RoundBallElems[m_nRoundStep];
			// On a match the ball is marked done and the step advances; show-time state is passed
			// along only when a control is linked.
			if (curBall.MatchInput(eInputType))
			{
				m_AuMatchSound.StepFinishSound(true);
				if(null != m_AuMatchControl)
					curBall.ResetState(true, m_AuMatchControl.IsGoingToShowTime());
				else
					curBall.ResetState(true, false);
				++m_nRoundStep;
			}
			else
			{
				m_AuMatchSound.StepFinishSound(false);
				// A wrong press unwinds every entered ball back to the first, so the whole
				// sequence has to be entered again.
				while (m_nRoundStep > 0)
				{
					AuditionBallElem rollBackElem = m_RoundBallElems[m_nRoundStep - 1];
					rollBackElem.ResetState(false, false);
					--m_nRoundStep;
				}
			}
		}
	}

	public void RecycleRoundBall(AuditionBallElem auBallElem)
	{
		// The transform is reset so a reused ball starts from neutral; the ball then waits in its
		// type's queue.
		auBallElem.transform.SetParent(m_AuBallIdle);
		auBallElem.transform.localPosition = Vector3.zero;
		auBallElem.transform.localRotation = Quaternion.identity;
		
		Queue <AuditionBallElem> idleElems = m_IdleBallElems[(int)auBallElem.AuBallType];
		idleElems.Enqueue(auBallElem);
	}

	public void SetWillShowTimeSfx(bool isGoingToShowTime)
	{
		// The effect's first child is stretched by the ratio of this rect's width to the reference
		// width; for example, 1600 wide over 800 gives an x scale of 2.
		float scale = GetComponent<RectTransform>().rect.width / m_WillShowTimeNoStretchWidth;
		m_WillShowTimeSfx.transform.GetChild(0).localScale = new Vector3(scale, 1, 1);

		if (isGoingToShowTime)
		{
			m_WillShowTimeSfx.gameObject.SetActive(true);
			m_WillShowTimeSfx.Play();
			return;
		}
		m_WillShowTimeSfx.gameObject.SetActive(false);
		m_WillShowTimeSfx.Stop();
	}
	// Implement
	private AuditionBallElem CreateRoundBall(EAuditionBallType eAuBallType)
	{
		AuditionBallElem auElem = null;
		// Types 4 and above have no idle queue, so null is returned for them.
		if ((int)eAuBallType >= 4)
		{
			return auElem;
		}

		Queue <AuditionBallElem> idleElems = m_IdleBallElems[(int)eAuBallType];
		if (idleElems.Count > 0)
		{
			auElem = idleElems.Dequeue();
		}
		else
		{
			// When the pool is empty, a new ball is made from the type's prefab.
			GameObject goBall = (GameObject)Object.Instantiate(m_AuBallPrefab[(int)eAuBallType]);
			auElem = goBall.GetComponent<AuditionBallElem>();
		}
		if(null != m_AuMatchControl)
			auElem.ReinitAuElem(this, m_AuMatchControl.IsGoingToShowTime());
		else
			auElem.ReinitAuElem(this, false);
		return auElem;
	}

	private void SettleRoundBalls(AuditionBallElem auBallElem)
	{
		auBallElem.transform.SetParent(m_AuBallRoot);
		auBallElem.transform.SetAsLastSibling();

		// The transform is reset after reparenting, so the ball's layout comes from the root.
		auBallElem.transform.localPosition = Vector3.zero;
		auBallElem.transform.localScale = Vector3.one;
		auBallElem.transform.localRotation = Quaternion.identity;
		auBallElem.gameObject.SetActive(true);
	}
}
