/*
 * Shows the rank popup after each round in three steps: a scale tween from the step-one to the
 * step-two scale, a pause held by a coroutine, and a tween to the step-three scale. After the last
 * step the popup and the perfect counter hide. Good, Great and Perfect also play their own
 * particle effect. A new result arriving while a popup is still running cuts the old one short, so
 * only one rank shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class AuditionMatchRank : MonoBehaviour
{
	[SerializeField] private Vector3 m_StepOneScale = Vector3.one;
	[SerializeField] private Vector3 m_StepTwoScale = Vector3.one;
	[SerializeField] private Vector3 m_StepThreeScale = Vector3.one;

	[SerializeField] private float m_StepOneDuration = 0.15f;
	[SerializeField] private float m_StepTwoDuration = 0.3f;
	[SerializeField] private float m_StepThreeDuration = 0.15f;


	[SerializeField] private Transform[] m_RankTrans = null;
	[SerializeField] private Transform m_PerfectCount = null;
    [SerializeField] private Text m_PerfectNum = null;
    [SerializeField] private ParticleSystem m_PerfectParticle;
    [SerializeField] private ParticleSystem m_GreatParticle;
    [SerializeField] private ParticleSystem m_GoodParticle;
	private Transform m_ActiveRank = null;
	private Coroutine m_StepTwoCrut = null;

	public void RoundFinishRank(EMatchBeatRank eBeatRank, int nContiCount)
	{
		// Ends any running popup, including its pending pause, before the new one starts.
		ClearStep();

        if (eBeatRank == EMatchBeatRank.Good)
        {
            m_GoodParticle.Play();
        }
        else if (eBeatRank == EMatchBeatRank.Great)
        {
            m_GreatParticle.Play();
        }
        else if (eBeatRank == EMatchBeatRank.Perfect)
        {
            m_PerfectParticle.Play();
        }

        // The counter appears only for a positive streak and is hidden again when step three
        // finishes.
        if (nContiCount > 0)
        {
            m_PerfectNum.text = nContiCount.ToString();
            m_PerfectCount.gameObject.SetActive(true);
        }

		// The rank's numeric value indexes m_RankTrans, so the array needs one entry per rank
		// value, Miss included.
		m_ActiveRank = m_RankTrans[(int)eBeatRank];
		StartStepOne();
	}
	
	private void ClearStep()
	{
		if (m_ActiveRank != null)
		{
			if (m_StepTwoCrut != null)
			{
				// Stopping the pending pause keeps it from starting step three on the new popup.
				StopCoroutine(m_StepTwoCrut);
				m_StepTwoCrut = null;
			}
			RankStepThreeFinish();
		}
	}

	private void StartStepOne()
	{
		if (m_ActiveRank != null)
		{
			m_ActiveRank.localScale = m_StepOneScale;
			m_ActiveRank.gameObject.SetActive(true);
			TweenScale.Tween(m_ActiveRank.gameObject, m_StepTwoScale, EaseType.Linear, LoopType.None, m_StepOneDuration, RankStepOneFinish);
		}
	}

	private IEnumerator StartStepTwo()
	{
		if (m_ActiveRank != null)
		{
			yield return new WaitForSeconds(m_StepTwoDuration);
			StartStepThree();
		}
	}

	private void StartStepThree()
	{
		if (m_ActiveRank != null)
		{
			TweenScale.Tween(m_ActiveRank.gameObject, m_StepThreeScale, EaseType.Linear, LoopType.None, m_StepThreeDuration, RankStepThreeFinish);
		}
	}

	private void RankStepOneFinish()
	{
		m_StepTwoCrut = StartCoroutine(StartStepTwo());
	}

	private void RankStepThreeFinish()
	{
		m_ActiveRank.gameObject.SetActive(false);
		m_ActiveRank = null;
		m_PerfectCount.gameObject.SetActive(false);
	}
}
