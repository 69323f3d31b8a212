/// The Super Idol (Karaoke) match's marks: a round's mark by LyricScoreAlgorithm (a hold's middle slots count as
/// Perfect, its end as its end rank), counted in the combo and reported to the room.
public class LyricMatchMark : MatchMarkBase
{
	public int HandleLyricRound(Protocols.KaraokeModeRoundInfo lyricRoundInfo)
	{
		int nMark = LyricScoreAlgorithm.CalculateLyricScore(m_eDifficulty, ComboCount, ContinuousPCount, lyricRoundInfo);
		RefreshRoundMark(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, nMark);
		CollectBeatRank((EMatchBeatRank)lyricRoundInfo.rank);
		if (lyricRoundInfo.opera == Protocols.EKaraokeOpera.LongSingleDirection || lyricRoundInfo.opera == Protocols.EKaraokeOpera.LongDoubleDirection)
		{
			CollectMidRank(EMatchBeatRank.Perfect, lyricRoundInfo.midRankCount);
			CollectBeatRank((EMatchBeatRank)lyricRoundInfo.endRank);
		}

		++m_nCheckIndex;
		Protocols.ReportRoundInfoReq roundReq = new Protocols.ReportRoundInfoReq();
		roundReq.curRound = m_nCheckIndex;
		roundReq.listInfo.Add(lyricRoundInfo);
		roundReq.mark = nMark;
		roundReq.md5Bytes = roundReq.MD5Encrypt(m_strCheckCode, Protocols.EDanceMode.Karaoke, m_eDifficulty, m_ePlayWay, m_nMusicID);
		ClientNet.SendMessage(roundReq);
		return nMark;
	}
}
