using System;
using System.Collections.Generic;
using Protocols;

/// The notes of a Super Idol (Karaoke) stage and the judging of the left and right buttons on them: the match window
/// (LyricMatchControl) and the tutorial's practice (NoviceTeachLyric) play through it. A stage line "ROUND:SLOTS" spans
/// its round (120·BeatD/BPM seconds from Offset) in even slots: 1 a left tap, 2 a right tap, 3 both; 4, 5 and 6 the same
/// held down until the next 9; 0 nothing. A note is hit within JudgeWindow of its time (Perfect within a tenth of it,
/// Great three tenths, Good six tenths, else Bad) or missed once that has passed. A hold held to its end ends Perfect,
/// one let go earlier ends by how early (Miss beyond JudgeWindow). Each note ends as a round, handed to onRound.
public class LyricNoteJudge
{
    public const float JudgeWindow = 0.2f;

    private List<float> m_NoteTimes = new List<float>();
    private List<char> m_Notes = new List<char>();
    private List<float> m_NoteEnds = new List<float>();
    private List<int> m_NoteMids = new List<int>();
    private Action<KaraokeModeRoundInfo> m_OnRound;

    private bool m_bHolding = false;
    private ERoundRank m_eHoldRank = ERoundRank.Miss;
    private bool m_bLeftDown = false;
    private bool m_bRightDown = false;
    private bool m_bLeftClicked = false;
    private bool m_bRightClicked = false;

    public LyricNoteJudge(Action<KaraokeModeRoundInfo> onRound)
    {
        m_OnRound = onRound;
    }

    public static bool IsPressNote(char note)
    {
        return note == '4' || note == '5' || note == '6';
    }

    /// Whether the buttons give the note: held down now (bHeld) or clicked since the last judged note.
    public bool IsNoteInput(char note, bool bHeld)
    {
        bool left = bHeld ? m_bLeftDown : m_bLeftClicked;
        bool right = bHeld ? m_bRightDown : m_bRightClicked;
        switch (note)
        {
            case '1':
            case '4':
                return left;
            case '2':
            case '5':
                return right;
            case '3':
            case '6':
                return left && right;
        }
        return false;
    }

    public void ClearClicks()
    {
        m_bLeftClicked = false;
        m_bRightClicked = false;
    }

    public void LoadNotes(NoviceTeachMatchStage stage)
    {
        m_NoteTimes.Clear();
        m_Notes.Clear();
        m_NoteEnds.Clear();
        m_NoteMids.Clear();
        m_bHolding = false;
        int nPress = -1;
        float fRoundTime = 120f * stage.BeatD / stage.BPM;
        for (int i = 0; i < stage.SectionLines.Count; i++)
        {
            string[] round = stage.SectionLines[i].Split(':');
            if (round.Length < 2)
            {
                continue;
            }
            int roundNum = int.Parse(round[0]);
            string notes = round[1];
            for (int k = 0; k < notes.Length; k++)
            {
                float fTime = stage.Offset + (roundNum - 1) * fRoundTime + k * fRoundTime / notes.Length;
                if (notes[k] == '9' && nPress >= 0)
                {
                    m_NoteEnds[nPress] = fTime;
                    m_NoteMids[nPress] = (int)Math.Round((fTime - m_NoteTimes[nPress]) * notes.Length / fRoundTime) - 1;
                    nPress = -1;
                }
                else if (notes[k] != '0' && notes[k] != '9')
                {
                    m_NoteTimes.Add(fTime);
                    m_Notes.Add(notes[k]);
                    m_NoteEnds.Add(fTime);
                    m_NoteMids.Add(0);
                    nPress = IsPressNote(notes[k]) ? m_Notes.Count - 1 : nPress;
                }
            }
        }
    }

    /// The note that the buttons play now: the one held, or the next while it can be hit; '0' when none.
    public char NoteAt(float fTime)
    {
        bool bOpen = m_NoteTimes.Count > 0 && (m_bHolding || Math.Abs(fTime - m_NoteTimes[0]) <= JudgeWindow);
        return bOpen ? m_Notes[0] : '0';
    }

    public void OnButton(bool bLeft, bool bDown, float fTime)
    {
        if (bLeft)
        {
            m_bLeftDown = bDown;
            m_bLeftClicked |= bDown;
        }
        else
        {
            m_bRightDown = bDown;
            m_bRightClicked |= bDown;
        }
        if (!bDown)
        {
            if (m_bHolding && !IsNoteInput(m_Notes[0], true))
            {
                EndHold(fTime);
            }
            return;
        }
        if (m_bHolding || m_NoteTimes.Count == 0)
        {
            return;
        }
        float fOffset = Math.Abs(fTime - m_NoteTimes[0]);
        if (fOffset > JudgeWindow)
        {
            ClearClicks();
            return;
        }
        char note = m_Notes[0];
        if (!IsNoteInput(note, IsPressNote(note)))
        {
            return;
        }
        ClearClicks();
        if (IsPressNote(note))
        {
            m_bHolding = true;
            m_eHoldRank = Rank(fOffset);
            return;
        }
        EndNote(Rank(fOffset), ERoundRank.Miss, 0);
    }

    /// Ends the hold that reached its end and misses the notes whose time has passed.
    public void Update(float fTime)
    {
        if (m_bHolding && fTime >= m_NoteEnds[0])
        {
            EndHold(fTime);
        }
        while (!m_bHolding && m_NoteTimes.Count > 0 && fTime > m_NoteTimes[0] + JudgeWindow)
        {
            ClearClicks();
            EndNote(ERoundRank.Miss, ERoundRank.Miss, 0);
        }
    }

    private static ERoundRank Rank(float fOffset)
    {
        float fRatio = fOffset / JudgeWindow;
        return fRatio <= 0.1f ? ERoundRank.Perfect : fRatio <= 0.3f ? ERoundRank.Great : fRatio <= 0.6f ? ERoundRank.Good : ERoundRank.Bad;
    }

    private void EndHold(float fTime)
    {
        float fEarly = m_NoteEnds[0] - fTime;
        if (fEarly <= 0f)
        {
            EndNote(m_eHoldRank, ERoundRank.Perfect, m_NoteMids[0]);
            return;
        }
        int nMids = fTime <= m_NoteTimes[0] ? 0 : (int)((fTime - m_NoteTimes[0]) / (m_NoteEnds[0] - m_NoteTimes[0]) * (m_NoteMids[0] + 1));
        EndNote(m_eHoldRank, fEarly <= JudgeWindow ? Rank(fEarly) : ERoundRank.Miss, Math.Min(nMids, m_NoteMids[0]));
    }

    private void EndNote(ERoundRank eRank, ERoundRank eEndRank, int nMids)
    {
        char note = m_Notes[0];
        KaraokeModeRoundInfo info = new KaraokeModeRoundInfo();
        info.rank = eRank;
        info.opera = note == '3' ? EKaraokeOpera.DoubleDirection : note == '6' ? EKaraokeOpera.LongDoubleDirection
            : IsPressNote(note) ? EKaraokeOpera.LongSingleDirection : EKaraokeOpera.SingleDirection;
        info.endRank = eEndRank;
        info.midRankCount = nMids;
        m_NoteTimes.RemoveAt(0);
        m_Notes.RemoveAt(0);
        m_NoteEnds.RemoveAt(0);
        m_NoteMids.RemoveAt(0);
        m_bHolding = false;
        m_OnRound(info);
    }
}
