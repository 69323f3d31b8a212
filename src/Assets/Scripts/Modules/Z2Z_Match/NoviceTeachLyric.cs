/*
 * Runs the Super Idol tutorial's practice on two tracks. The match stage's notes go to a
 * LyricNoteJudge, which judges left and right button events at CurrentTime and hands each finished
 * note to ShowRank for the mark, rank text and pose. Separately, OnlyShowLyricOperator lays out
 * one slot string as note texts, and OnTemporaryUpdate scrolls them left slot by slot. As slots
 * pass it advances NoviceTeachLogic's steps, and it can pause at a slot until the buttons give
 * that slot's note. Each button handler feeds the judge first, then the tutorial's pause and hold
 * checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NoviceTeachLyric : NoviceTeachMatchBase
{
    /// <summary>
    /// Showing ends once the cursor reaches 16 slots, whatever the operator string's length.
    /// </summary>
    private const int c_SlotCount = 16;

    [SerializeField]
    private RectTransform m_LeftBtn;
    [SerializeField]
    private RectTransform m_RightBtn;
    [SerializeField]
    private RectTransform m_OperatorArea;
    [SerializeField]
    private RectTransform m_NoteRoot;
    [SerializeField]
    private Text m_NotePrefab;
    [SerializeField]
    private float m_SlotWidth = 40f;
    /// <summary>
    /// Seconds per slot: at 0.25 the 16 slots take 4 seconds, and with a width of 40 a note at slot
    /// 3 sits at x=120.
    /// </summary>
    [SerializeField]
    private float m_SlotTime = 0.25f;
    [SerializeField]
    private Text m_RankText;

    private NoviceTeachMatchStage m_MatchStage = new NoviceTeachMatchStage();
    private NoviceTeachMatchMark m_MatchMark = new NoviceTeachMatchMark();
    /// <summary>
    /// Created in OnInitDance; the button handlers and OnPrepareMatch need that to have run first.
    /// </summary>
    private LyricNoteJudge m_NoteJudge = null;
    /// <summary>
    /// A pool of note texts reused by each OnlyShowLyricOperator call: it grows as needed, and the
    /// unused ones are hidden.
    /// </summary>
    private List<Text> m_Notes = new List<Text>();

    private string m_Operator = string.Empty;
    private bool m_bShowing = false;
    private bool m_bPaused = false;
    private float m_fCursor = 0f;
    private int m_nNextSlot = 0;
    /// <summary>
    /// The slot the show is paused at, waiting for input; -1 when not paused.
    /// </summary>
    private int m_nPauseSlot = -1;
    /// <summary>
    /// The hold slot the player is keeping down; -1 when there is none.
    /// </summary>
    private int m_nPressSlot = -1;

    protected override MatchStageBase MatchStageDetail
    {
        get { return m_MatchStage; }
    }

    protected override MatchMarkBase MatchMarkData
    {
        get { return m_MatchMark; }
    }

    public RectTransform LeftBtn
    {
        get { return m_LeftBtn; }
    }

    public RectTransform RightBtn
    {
        get { return m_RightBtn; }
    }

    public void SetOperatorAreaPos(Vector2 pos)
    {
        m_OperatorArea.anchoredPosition = pos;
    }

    /// <summary>
    /// Each character other than '0' becomes a note text at its slot's x. For example, "1020" gives
    /// two notes, at x=0 and x=80.
    /// </summary>
    public void OnlyShowLyricOperator(string strOperator, bool bShowNotes)
    {
        m_Operator = strOperator;
        m_bShowing = true;
        m_bPaused = false;
        m_fCursor = 0f;
        m_nNextSlot = 0;
        m_nPauseSlot = -1;
        m_nPressSlot = -1;
        int count = 0;
        for (int i = 0; i < strOperator.Length; i++)
        {
            if (strOperator[i] == '0')
            {
                continue;
            }
            if (count >= m_Notes.Count)
            {
                Text note = Instantiate(m_NotePrefab.gameObject).GetComponent<Text>();
                note.transform.SetParent(m_NoteRoot);
                note.transform.localScale = Vector3.one;
                m_Notes.Add(note);
            }
            m_Notes[count].text = strOperator[i].ToString();
            m_Notes[count].transform.localPosition = new Vector3(i * m_SlotWidth, 0f, 0f);
            // The first note always shows, even when bShowNotes is false.
            m_Notes[count].gameObject.SetActive(bShowNotes || count == 0);
            count++;
        }
        for (int i = count; i < m_Notes.Count; i++)
        {
            m_Notes[i].gameObject.SetActive(false);
        }
        m_NoteRoot.localPosition = Vector3.zero;
    }

    public void OnLeftDown(BaseEventData data)
    {
        m_NoteJudge.OnButton(true, true, CurrentTime);
        OnInputDown();
    }

    public void OnLeftUp(BaseEventData data)
    {
        m_NoteJudge.OnButton(true, false, CurrentTime);
        OnInputUp();
    }

    public void OnRightDown(BaseEventData data)
    {
        m_NoteJudge.OnButton(false, true, CurrentTime);
        OnInputDown();
    }

    public void OnRightUp(BaseEventData data)
    {
        m_NoteJudge.OnButton(false, false, CurrentTime);
        OnInputUp();
    }

    private void OnInputDown()
    {
        // In the LyricPractice step nothing pauses, so only a paused slot is checked here.
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.LyricPractice || !m_bPaused || m_nPauseSlot < 0)
        {
            return;
        }
        char note = m_Operator[m_nPauseSlot];
        // A hold needs its buttons down now; a tap needs clicks made since the pause cleared them,
        // so '3' needs both left and right.
        if (m_NoteJudge.IsNoteInput(note, LyricNoteJudge.IsPressNote(note)))
        {
            m_bPaused = false;
            if (LyricNoteJudge.IsPressNote(note))
            {
                // The hold is tracked instead of advancing the step: letting go fails it in
                // OnInputUp, and reaching its '9' advances the step.
                m_nPressSlot = m_nPauseSlot;
            }
            else
            {
                NoviceTeachLogic.Instance.NextStep();
            }
            m_nPauseSlot = -1;
        }
    }

    private void OnInputUp()
    {
        // For a '6', releasing either button ends the hold and sends the tutorial to its failure
        // dialog.
        if (m_nPressSlot >= 0 && !m_NoteJudge.IsNoteInput(m_Operator[m_nPressSlot], true))
        {
            m_nPressSlot = -1;
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.LyricFailOnePressDialog3);
        }
    }

    protected override void OnTemporaryUpdate()
    {
        if (!m_bShowing || m_bPaused)
        {
            return;
        }
        // The cursor counts slots: a 0.05 s frame at 0.25 s per slot adds 0.2. The root moves left
        // by cursor times width.
        m_fCursor += Time.deltaTime / m_SlotTime;
        m_NoteRoot.localPosition = new Vector3(-m_fCursor * m_SlotWidth, 0f, 0f);
        // A loop, so every slot passed during a long frame is still handled.
        while (m_nNextSlot < m_Operator.Length && m_fCursor >= m_nNextSlot)
        {
            int slot = m_nNextSlot++;
            char note = m_Operator[slot];
            if (note == '0')
            {
                continue;
            }
            // The following step's name when it is defined; otherwise the enum's number as text.
            string nextStep = (NoviceTeachLogic.Instance.CurrentStep + 1).ToString();
            if (note == '9')
            {
                // Reaching a hold's end while it is still held counts as success.
                if (m_nPressSlot >= 0)
                {
                    m_nPressSlot = -1;
                    if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.LyricMixPressReachP)
                    {
                        NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.LyricGoodMixPressDialog4);
                    }
                    else
                    {
                        NoviceTeachLogic.Instance.NextStep();
                    }
                }
            }
            else if (nextStep.Contains("ReachP"))
            {
                m_NoteJudge.ClearClicks();
                m_bPaused = true;
                m_nPauseSlot = slot;
                NoviceTeachLogic.Instance.NextStep();
                return;
            }
            else if (!LyricNoteJudge.IsPressNote(note) && NoviceTeachLogic.Instance.CurrentStep.ToString().StartsWith("LyricUpdate"))
            {
                NoviceTeachLogic.Instance.NextStep();
            }
        }
        if (m_fCursor >= c_SlotCount)
        {
            m_bShowing = false;
            string curStep = NoviceTeachLogic.Instance.CurrentStep.ToString();
            if (curStep.StartsWith("LyricUpdate") || curStep.EndsWith("End"))
            {
                NoviceTeachLogic.Instance.NextStep();
            }
        }
    }

    protected override void OnInitDance()
    {
        // Every round the judge finishes is shown and marked through ShowRank.
        m_NoteJudge = new LyricNoteJudge(info => ShowRank((EMatchBeatRank)info.rank));
    }

    protected override void OnPrepareMatch()
    {
        m_bShowing = false;
        // The judge reloads the stage's notes, and any operator show in progress stops.
        m_NoteJudge.LoadNotes(m_MatchStage);
    }

    protected override void OnDoUpdate()
    {
        // Lets the judge end holds that reached their end and miss notes whose window has passed.
        m_NoteJudge.Update(CurrentTime);
    }

    private void ShowRank(EMatchBeatRank eRank)
    {
        m_MatchMark.HandleBeatRank(eRank);
        m_RankText.text = eRank.ToString();
        m_RankText.gameObject.SetActive(true);
        // The player's pose uses Normal in place of Miss.
        UpdatePlayerAni(eRank == EMatchBeatRank.Miss ? EMatchBeatRank.Normal : eRank);
        UpdateMarkInfo();
    }
}
