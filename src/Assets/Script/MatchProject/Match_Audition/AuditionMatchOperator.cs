/*
 * Holds one scheduled round: its 1-based round number and the ball types to enter, in order.
 */
using System.Collections.Generic;

public class AuditionMatchOperator
{
	private int m_nOperatorRound = 0;
	private List <EAuditionBallType> m_RoundBalls = null;

	public AuditionMatchOperator(int nOperatorRound, List <EAuditionBallType> operatorBalls)
	{
		m_nOperatorRound = nOperatorRound;
		// The list is stored as given, so the caller's later changes show through OperatorBalls;
		// an empty list means a round with nothing to judge.
		m_RoundBalls = operatorBalls;
	}

	// Property
	public int OperatorRound
	{
		get { return m_nOperatorRound; }
	}
	
	public List <EAuditionBallType> OperatorBalls
	{
		get { return m_RoundBalls; }
	}
}
