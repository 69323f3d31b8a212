/*
 * Turns one dancer's per-round beat results into automatic emoji and rank broadcasts.
 * CollectBeatRank flattens each round into a list of beat ranks, and CalExpression walks that
 * list, updating three streak counters that persist across calls and gathering candidate emojis.
 * It then broadcasts the highest-valued one. Audition mode uses smaller thresholds than the other
 * modes.
 */
using System.Collections.Generic;
using Protocols;

public class MatchAutoEmoji
{
	/// <summary>
	/// Write-only from outside; it must be set before the first CollectBeatRank because every
	/// threshold below depends on it.
	/// </summary>
	public EDanceMode DanceMode { private get; set; }

	/// <summary>
	/// These streaks carry over between calls, so a run of Perfects can span several notifications.
	/// </summary>
	private int m_ContinuousNoGood = 0;
	private int m_ContinuousNoP = 0;
	private int m_ContinuousP = 0;

	public MatchAutoEmoji()
	{
	}

	public void CollectBeatRank(List<ModeRoundInfo> infos, ulong roleId)
	{
		List<EMatchBeatRank> ranks = new List<EMatchBeatRank>();
		for (int i = 0; i < infos.Count; ++i)
		{
			if (infos[i] is AuditionModeRoundInfo)
			{
				ranks.Add((EMatchBeatRank)infos[i].rank);
			}
			else if (infos[i] is BubbleModeRoundInfo)
			{
				BubbleModeRoundInfo bubble = (BubbleModeRoundInfo)infos[i];
				// Hit and short-slip bubbles add one rank; any other operation adds its start
				// rank, midRankCount Perfects and its end rank, so midRankCount 2 yields four
				// entries. Karaoke and beatup rounds below follow the same pattern, and unmatched
				// info types add nothing.
				if (bubble.opera == EBubbleOpera.SingleHit || bubble.opera == EBubbleOpera.MultiHit || bubble.opera == EBubbleOpera.ShortSlip)
				{
					ranks.Add((EMatchBeatRank)bubble.rank);
				}
				else
				{
					ranks.Add((EMatchBeatRank)bubble.rank);
					for (int info_i = 0; info_i < bubble.midRankCount; ++info_i)
					{
						ranks.Add(EMatchBeatRank.Perfect);
					}
					ranks.Add((EMatchBeatRank)bubble.endRank);
				}
			}
			else if (infos[i] is KaraokeModeRoundInfo)
			{
				KaraokeModeRoundInfo karaoke = (KaraokeModeRoundInfo)infos[i];
				if (karaoke.opera == EKaraokeOpera.SingleDirection || karaoke.opera == EKaraokeOpera.DoubleDirection)
				{
					ranks.Add((EMatchBeatRank)karaoke.rank);
				}
				else
				{
					ranks.Add((EMatchBeatRank)karaoke.rank);
					for (int info_i = 0; info_i < karaoke.midRankCount; ++info_i)
					{
						ranks.Add(EMatchBeatRank.Perfect);
					}
					ranks.Add((EMatchBeatRank)karaoke.endRank);
				}
			}
			else if (infos[i] is BeatupModeRoundInfo)
			{
				BeatupModeRoundInfo beatup = (BeatupModeRoundInfo)infos[i];
				if (beatup.opera == EBeatupOpera.SingleClick)
				{
					ranks.Add((EMatchBeatRank)beatup.rank);
				}
				else
				{
					ranks.Add((EMatchBeatRank)beatup.rank);
					for (int info_i = 0; info_i < beatup.midRankCount; ++info_i)
					{
						ranks.Add(EMatchBeatRank.Perfect);
					}
					ranks.Add((EMatchBeatRank)beatup.endRank);
				}
			}
		}

		CalExpression(ranks, roleId);
	}

	private void CalExpression(List<EMatchBeatRank> ranks, ulong roleId)
	{
		List<EAutoEmoji> autoEmojis = new List<EAutoEmoji>();
		for (int i = 0; i < ranks.Count; ++i)
		{
			EMatchBeatRank beatRank = ranks[i];
			if (beatRank == EMatchBeatRank.Perfect)
			{
				// Both surprise checks read the streaks before this beat updates them: a Perfect
				// after at least 3 non-Perfects (10 outside Audition) adds Naughty, and a
				// non-Perfect after at least 3 Perfects adds Surprised.
				if (this.m_ContinuousNoP >= ((this.DanceMode == EDanceMode.Audition) ? 3 : 10))
				{
					autoEmojis.Add(EAutoEmoji.Naughty);
				}
			}
			else
			{
				if (this.m_ContinuousP >= ((this.DanceMode == EDanceMode.Audition) ? 3 : 10))
				{
					autoEmojis.Add(EAutoEmoji.Surprised);
				}
			}

			if (beatRank == EMatchBeatRank.Perfect)
			{
				++this.m_ContinuousP;
			}
			else
			{
				this.m_ContinuousP = 0;
			}
			// Cool is added on every 5th consecutive Perfect in Audition, at streaks of 5, 10 and
			// 15, and on every 20th in other modes.
			if (this.m_ContinuousP != 0 &&
			    (this.m_ContinuousP % ((this.DanceMode == EDanceMode.Audition) ? 5 : 20)) == 0)
			{
				autoEmojis.Add(EAutoEmoji.Cool);
			}
			if (beatRank < EMatchBeatRank.Perfect)
			{
				++this.m_ContinuousNoP;
			}
			else
			{
				this.m_ContinuousNoP = 0;
			}
			// Counts consecutive beats below Good; Tear is added on every 5th such beat in
			// Audition and every 20th otherwise.
			if (beatRank < EMatchBeatRank.Good)
			{
				++this.m_ContinuousNoGood;
			}
			else
			{
				this.m_ContinuousNoGood = 0;
			}
			if (this.m_ContinuousNoGood != 0 &&
			    (this.m_ContinuousNoGood % ((this.DanceMode == EDanceMode.Audition) ? 5 : 20)) == 0)
			{
				autoEmojis.Add(EAutoEmoji.Tear);
			}
		}

        // In Audition mode the first rank of this call and the current Perfect streak are
        // broadcast for display.
        if(this.DanceMode == EDanceMode.Audition)
        {
            EventManager.BroadcastU2UEvent<ulong, EMatchBeatRank, int>("U2U_Dance_ShowRank",
                roleId,
                ranks[0],
                this.m_ContinuousP,
                MessengerMode.DONT_REQUIRE_LISTENER);
        }

		// Chooses the candidate with the greatest EAutoEmoji value, which relies on that enum's
		// order; nothing is broadcast unless some candidate is greater than None.
		EAutoEmoji showEmoji = EAutoEmoji.None;
		for (int i = 0; i < autoEmojis.Count; ++i)
		{
			showEmoji = (autoEmojis[i] > showEmoji) ? autoEmojis[i] : showEmoji;
		}

		if (showEmoji != EAutoEmoji.None)
		{
			EventManager.BroadcastU2UEvent<ulong, EAutoEmoji>("U2U_Dance_ShowAutoEmoji",
			                                                 roleId,
			                                                 showEmoji,
			                                                 MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
}
