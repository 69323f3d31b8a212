/*
 * Keeps the running scores of one dance match: per-dancer entries in a list kept sorted by total
 * mark, a sum per team, and combo and consecutive-Perfect counters fed by beat ranks.
 * InitMatchMark must run first, because it creates one zero entry per current dancer and one per
 * team, and later updates only change entries that already exist. RefreshRoundMark applies a
 * locally earned mark, while SyncRoundMark replaces a dancer's entry with a received notification.
 * Both then re-sort and broadcast either the dancer list alone, in freedom mode, or the team sums
 * together with the list. Subclasses feed judged beats in through CollectBeatRank or
 * CollectMidRank.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public abstract class MatchMarkBase
{

	protected int			m_nMusicID;
	protected EDifficulty	m_eDifficulty;
	protected EPlayWay		m_ePlayWay;

	protected int			m_nCheckIndex;
	protected string		m_strCheckCode = string.Empty;

	protected int			m_nComboCount;
	protected int			m_nContinuousPCount;

	/// <summary>
	/// One entry per dancer present at InitMatchMark. RoundMarks returns this same list, so holders
	/// of it see later reorderings.
	/// </summary>
	protected List<SyncRoundMarkNtf>	m_RoundMarks = new List<SyncRoundMarkNtf>();
	/// <summary>
	/// Has a key for every TeamId except Count. A team id without a key makes the += lookups below
	/// throw.
	/// </summary>
	private Dictionary<TeamId, int>		m_TeamMarks = new Dictionary<TeamId, int>();
	
	public int ComboCount
	{
		get { return m_nComboCount; }
	}
	public int ContinuousPCount
	{
		get { return m_nContinuousPCount; }
	}

	public List<SyncRoundMarkNtf> RoundMarks
	{
		get { return m_RoundMarks; }
	}
	public Dictionary<TeamId, int> TeamMarks
	{
		get { return m_TeamMarks; }
	}
	

	/// <summary>
	/// Meant to run once per match: a second call appends duplicate dancer entries, and the team
	/// Add throws on keys that already exist.
	/// </summary>
	public void InitMatchMark(string strCheckCode, EDifficulty eDifficulty, EPlayWay ePlayWay, int nMusicID)
	{
		m_nMusicID = nMusicID;
		m_eDifficulty = eDifficulty;
		m_ePlayWay = ePlayWay;
		m_strCheckCode = strCheckCode;

		List<WaitRoomPlayerInfo> arDancers = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
		for (int i = 0; i < arDancers.Count; i++)
		{
			SyncRoundMarkNtf ntf = new SyncRoundMarkNtf();
			ntf.id = arDancers[i].PlayerInfo.playerId;
			ntf.mark = 0;
			m_RoundMarks.Add(ntf);
		}
		foreach(TeamId eTeam in System.Enum.GetValues(typeof(TeamId)))
		{
			if (eTeam != TeamId.Count)
				m_TeamMarks.Add(eTeam, 0);
		}
	}

	/// <summary>
	/// Adds nRoundMark to the first entry whose id matches (an unknown id changes no dancer) and to
	/// that player's team sum, then re-sorts and broadcasts.
	/// </summary>
	public void RefreshRoundMark(ulong nRoleID, int nRoundMark)
	{
		// 更新个人分数
		for (int i = 0; i < m_RoundMarks.Count; i++)
		{
			if (m_RoundMarks[i].id == nRoleID)
			{
				m_RoundMarks[i].totalMark += nRoundMark;
				break;
			}
		}

		// 更新队伍分数
		TeamId eTeam = WaitRoomLogic.waitRoomlogic.GetTeamIdById(nRoleID);
		// E.g. a team sum of 120 and nRoundMark 30 give 150, and the dancer's totalMark rises by
		// the same 30.
		m_TeamMarks[eTeam] += nRoundMark;

		// 重排序
		SortRoundMark(m_RoundMarks);

		if (WaitRoomLogic.waitRoomlogic.IsFreedom)
			Messenger<List<SyncRoundMarkNtf>>.Broadcast("L2U_MatchMark_ScoreChanged", m_RoundMarks, MessengerMode.DONT_REQUIRE_LISTENER);
		else
			Messenger<Dictionary<TeamId, int>, List<SyncRoundMarkNtf>>.Broadcast("L2U_MatchMark_TeamScoreChanged", m_TeamMarks, m_RoundMarks, MessengerMode.DONT_REQUIRE_LISTENER);
	}


	/// <summary>
	/// Every entry with a matching id is replaced by ntf itself. Only ntf.mark, not totalMark, is
	/// added to the team sum.
	/// </summary>
	public void SyncRoundMark(SyncRoundMarkNtf ntf)
	{
		for (int i = 0; i < m_RoundMarks.Count; i++)
		{
			if (ntf.id == m_RoundMarks[i].id)
				m_RoundMarks[i] = ntf;
		}

		TeamId eTeam = WaitRoomLogic.waitRoomlogic.GetTeamIdById(ntf.id);
		m_TeamMarks[eTeam] += ntf.mark;

		SortRoundMark(m_RoundMarks);
		if (WaitRoomLogic.waitRoomlogic.IsFreedom)
			Messenger<List<SyncRoundMarkNtf>>.Broadcast("L2U_MatchMark_ScoreChanged", m_RoundMarks, MessengerMode.DONT_REQUIRE_LISTENER);
		else
			Messenger<Dictionary<TeamId, int>, List<SyncRoundMarkNtf>>.Broadcast("L2U_MatchMark_TeamScoreChanged", m_TeamMarks, m_RoundMarks, MessengerMode.DONT_REQUIRE_LISTENER);
	}	

	/// <summary>
	/// Perfect extends the Perfect run and any other rank resets it. The combo grows on every rank
	/// except Miss and Bad, so a non-Perfect hit that is not Miss or Bad keeps the combo but breaks
	/// the Perfect run.
	/// </summary>
	protected void CollectBeatRank(EMatchBeatRank eBeatRank)
	{
		// 连续Perfect数收集
		if (eBeatRank == EMatchBeatRank.Perfect)
			m_nContinuousPCount++;
		else
			m_nContinuousPCount = 0;


		// 连击数收集
		if (eBeatRank != EMatchBeatRank.Miss && eBeatRank != EMatchBeatRank.Bad)
			m_nComboCount++;
		else
			m_nComboCount = 0;
	}

	/// <summary>
	/// Applies one rank nMidCount times, e.g. Perfect with 3 raises both counters by 3. A zero or
	/// negative count changes nothing.
	/// </summary>
	protected void CollectMidRank(EMatchBeatRank eMidRank, int nMidCount)
	{
		for (int i = 0; i < nMidCount; i++)
			CollectBeatRank(eMidRank);
	}

	// 积分排序
	private int SortRoundMark(SyncRoundMarkNtf a, SyncRoundMarkNtf b)
	{
		if (a.totalMark > b.totalMark)
			return -1;
		if (a.totalMark < b.totalMark)
			return 1;
		return 0;
	}

	/// <summary>
	/// Bubble sort into descending totalMark. Only a strictly greater next mark swaps, so ties keep
	/// their order. A null list, an empty list or a single-entry list is returned untouched.
	/// </summary>
	private void SortRoundMark(List<SyncRoundMarkNtf> list)
	{
		if (null == list || list.Count <= 1)
			return;
		
		bool bChange = false;
		for (int i=0; i<list.Count-1; ++i)
		{
			for (int j=0; j<list.Count-1; ++j)
			{
				if (list[j+1].totalMark > list[j].totalMark)
				{
					bChange = true;
					//交换位置
					SyncRoundMarkNtf ntfTemp = new SyncRoundMarkNtf(){id = list[j].id, mark = list[j].mark, totalMark = list[j].totalMark};
					list[j] = list[j+1];
					list[j+1] = ntfTemp;
				}
			}
			if (!bChange)
			{
				break;
			}
		}
	}
}
