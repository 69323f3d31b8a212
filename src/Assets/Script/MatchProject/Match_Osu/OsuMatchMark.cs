/*
 * Turns one judged bubble into a BubbleModeRoundInfo, scores it, folds its ranks into the running
 * tallies, and sends a ReportRoundInfoReq carrying the round index, mark and check hash.
 */
using Protocols;

/// The marks of a Bubble match: each bubble is a round, marked by OsuScoreAlgorithm and reported to the room.
public class OsuMatchMark : MatchMarkBase
{
	public void HandleOsuRound(OsuMatchOperator osuOperator, EMatchBeatRank eDownRank, EMatchBeatRank eUpRank, int nMidCount)
	{
		BubbleModeRoundInfo osuRoundInfo = new BubbleModeRoundInfo();
		// The operator's runtime type picks the opera; any type not listed counts as a single hit.
		osuRoundInfo.opera = osuOperator is OsuOperatorMultiClick ? EBubbleOpera.MultiHit : osuOperator is OsuOperatorOneSlide ? EBubbleOpera.ShortSlip
			: osuOperator is OsuOperatorLineSlide ? EBubbleOpera.LongSlip : osuOperator is OsuOperatorLongPress ? EBubbleOpera.LongClickDown : EBubbleOpera.SingleHit;
		osuRoundInfo.rank = (ERoundRank)eDownRank;
		osuRoundInfo.endRank = (ERoundRank)eUpRank;
		// Only a long press keeps its middle count; every other opera reports 0.
		osuRoundInfo.midRankCount = osuRoundInfo.opera == EBubbleOpera.LongClickDown ? nMidCount : 0;
		int nMark = OsuScoreAlgorithm.CalculateOsuScore(m_eDifficulty, ComboCount, ContinuousPCount, osuRoundInfo);

		RefreshRoundMark(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, nMark);
		CollectBeatRank(eDownRank);
		// A long press or long slide also tallies its middle beats at the down rank, and its up
		// rank as a second beat.
		if (osuRoundInfo.opera == EBubbleOpera.LongClickDown || osuRoundInfo.opera == EBubbleOpera.LongSlip)
		{
			CollectMidRank(eDownRank, osuRoundInfo.midRankCount);
			CollectBeatRank(eUpRank);
		}

		// The index is bumped before sending, so the first report carries curRound 1.
		++m_nCheckIndex;
		ReportRoundInfoReq roundReq = new ReportRoundInfoReq();
		roundReq.curRound = m_nCheckIndex;
		roundReq.listInfo.Add(osuRoundInfo);
		roundReq.mark = nMark;
		roundReq.md5Bytes = roundReq.MD5Encrypt(m_strCheckCode, EDanceMode.Bubble, m_eDifficulty, m_ePlayWay, m_nMusicID);
		ClientNet.SendMessage(roundReq);
	}
}
