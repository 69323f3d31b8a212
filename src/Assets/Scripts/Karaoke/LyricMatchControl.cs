/*
 * Routes four button callbacks into LyricNoteJudge with the match clock. Each frame, the judge
 * expires overdue notes before the open note's keys are shown. Rounds the judge finishes come back
 * through LyricRoundOver, which scores them, feeds the auto emoji, shows the rank, and updates
 * marks and the dance animation. The judge is built in OnInitDance and gets its notes in
 * OnPrepareOperator, so button callbacks rely on both having run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// The Super Idol (Karaoke) match window (UI_KTVMode): the stage's notes come to the left and right buttons, judged by
/// LyricNoteJudge as in the tutorial; the note that can be played now shows its keys, and each note ends as a round,
/// marked by LyricMatchMark and reported to the room.
public class LyricMatchControl : MatchControlBase
{
	/// <summary>
	/// Indexed by the note character minus '0', so '5' shows "Hold Right" and '0' shows the empty
	/// string.
	/// </summary>
	private static readonly string[] s_NoteKeys = { string.Empty, "Left", "Right", "Left+Right", "Hold Left", "Hold Right", "Hold Left+Right" };

	[SerializeField] private Text m_NoteText = null;
	[SerializeField] private Text m_RankText = null;

	/// <summary>
	/// The karaoke stage is parsed with the novice-teach stage type, whose section lines LoadNotes
	/// reads.
	/// </summary>
	private NoviceTeachMatchStage m_LyricMatchStage = new NoviceTeachMatchStage();
	private LyricMatchMark m_LyricMatchMark = new LyricMatchMark();
	private LyricNoteJudge m_NoteJudge = null;

	protected override MatchStageBase MatchStageDetail
	{
		get { return m_LyricMatchStage; }
	}

	protected override MatchMarkBase MatchMarkData
	{
		get { return m_LyricMatchMark; }
	}

	public void OnLeftDown(BaseEventData data)
	{
		m_NoteJudge.OnButton(true, true, CurrentTime);
	}

	public void OnLeftUp(BaseEventData data)
	{
		m_NoteJudge.OnButton(true, false, CurrentTime);
	}

	public void OnRightDown(BaseEventData data)
	{
		m_NoteJudge.OnButton(false, true, CurrentTime);
	}

	public void OnRightUp(BaseEventData data)
	{
		m_NoteJudge.OnButton(false, false, CurrentTime);
	}

	protected override void OnInitDance()
	{
		m_NoteJudge = new LyricNoteJudge(LyricRoundOver);
	}

	protected override void OnPrepareMatch()
	{
	}

	protected override void OnPrepareOperator()
	{
		m_NoteJudge.LoadNotes(m_LyricMatchStage);
	}

	protected override void OnDoUpdate()
	{
		// Update runs first, so a note whose window has passed is missed before NoteAt picks what
		// to show.
		m_NoteJudge.Update(CurrentTime);
		char note = m_NoteJudge.NoteAt(CurrentTime);
		// '0' means no note is open, which hides the text.
		m_NoteText.gameObject.SetActive(note != '0');
		m_NoteText.text = s_NoteKeys[note - '0'];
	}

	private void LyricRoundOver(Protocols.KaraokeModeRoundInfo lyricRoundInfo)
	{
		m_LyricMatchMark.HandleLyricRound(lyricRoundInfo);
		MatchAutoEmoji lyricEmoji = GetAutoExpression(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
		if (lyricEmoji != null)
		{
			// The emoji tally takes a list of rounds, so the single round is wrapped.
			List<Protocols.ModeRoundInfo> info = new List<Protocols.ModeRoundInfo>();
			info.Add(lyricRoundInfo);
			lyricEmoji.CollectBeatRank(info, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
		}

		// Holds show both ranks, for example "Great / Perfect"; taps show only their rank.
		bool bHold = lyricRoundInfo.opera == Protocols.EKaraokeOpera.LongSingleDirection || lyricRoundInfo.opera == Protocols.EKaraokeOpera.LongDoubleDirection;
		m_RankText.text = lyricRoundInfo.rank + (bHold ? " / " + lyricRoundInfo.endRank : string.Empty);
		m_RankText.gameObject.SetActive(true);
		UpdateMarkInfo();
		// ERoundRank is cast straight to EMatchBeatRank, so both enums must keep the same
		// numbering.
		UpdateDanceAni((EMatchBeatRank)lyricRoundInfo.rank);
	}
}
