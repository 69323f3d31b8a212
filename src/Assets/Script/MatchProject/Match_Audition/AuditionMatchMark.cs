/// <summary>
/// Scores one audition round, folds it into the inherited mark state and reports it to the server
/// as a single-round request.
/// </summary>
public class AuditionMatchMark : MatchMarkBase
{
	public AuditionMatchMark() { }
	
	public Protocols.AuditionModeRoundInfo HandleAuRound(ref EMatchBeatRank eBeatRank, int nBallCount)
	{
		Protocols.AuditionModeRoundInfo auRoundInfo = CalculateAuRound(eBeatRank, nBallCount);
		
		RefreshRoundMark(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, auRoundInfo.mark);
		// CalculateAuRound runs before CollectBeatRank, so the score sees ComboCount and
		// ContinuousPCount as they stood before this round is collected.
		CollectBeatRank(eBeatRank);

		SendAuRoundMark(auRoundInfo);

		return auRoundInfo;
	}

	private Protocols.AuditionModeRoundInfo CalculateAuRound(EMatchBeatRank eBeatRank, int nBallCount)
	{
		Protocols.AuditionModeRoundInfo auRoundInfo = new Protocols.AuditionModeRoundInfo();
		// The rank is cast by numeric value, so both enums must list their ranks in the same
		// order.
		auRoundInfo.rank = (Protocols.ERoundRank)eBeatRank;
		auRoundInfo.ballCount = nBallCount;
		auRoundInfo.mark = AuditionScoreAlgorithm.CalculateAuScore(m_eDifficulty, ComboCount, ContinuousPCount, auRoundInfo);

		return auRoundInfo;
	}

	private void SendAuRoundMark(Protocols.AuditionModeRoundInfo auRoundInfo)
	{
		// Incremented before use, so each report carries a new round index; the request holds only
		// this round's info and mark.
		++m_nCheckIndex;
		Protocols.ReportRoundInfoReq roundReq = new Protocols.ReportRoundInfoReq();
		roundReq.curRound = m_nCheckIndex;
		roundReq.listInfo.Add(auRoundInfo);
		roundReq.mark = auRoundInfo.mark;
		roundReq.md5Bytes = roundReq.MD5Encrypt(m_strCheckCode, Protocols.EDanceMode.Audition, m_eDifficulty, m_ePlayWay, m_nMusicID);
		ClientNet.SendMessage(roundReq);
	}
}
