/*
 * Base behaviour for a tutorial match. PrepareData parses the stage, fills the info and mark
 * panels, starts the match music and records a start timestamp. Each Update then derives the
 * elapsed time and the frame step from Time.time, runs the subclass hook, refreshes the time
 * display and fires queued time events that have come due. The match ends once the elapsed time
 * passes the clip length. Subclasses supply the stage parser, the mark data and optional hooks,
 * and EndMatch moves NoviceTeachLogic to the end step for the current dance mode.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public abstract class NoviceTeachMatchBase : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_ShowTimeClip;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so matchacontrol exposes the most recently awakened
    /// instance until it is destroyed.
    /// </summary>
    private static NoviceTeachMatchBase s_MatchControl;

    private bool m_bHasStart;

    private bool m_bHasEnd;

    /// <summary>
    /// Time.time at the moment StartMatch ran. CurrentTime is measured from this value.
    /// </summary>
    private float m_fStartTime;

    /// <summary>
    /// Length of the match clip in seconds. The match ends on the first frame whose elapsed time is
    /// greater than this.
    /// </summary>
    private float m_fMatchTime;

    private float m_fCurrentTime;

    private float m_fDeltaTime;

    /// <summary>
    /// Filled through AddMatchEvent and drained in UpdateMatchEvent.
    /// </summary>
    private TimeEventQueue m_MatchEvent = new TimeEventQueue();

    private MatchBasicInfo m_MatchBasic;

    private MarkPanelBasic m_MarkBasic;

    private MarkPanelExtra m_MarkExtera;

    private AudioSource m_MatchAudio;

    protected abstract MatchStageBase MatchStageDetail { get; }

    protected abstract MatchMarkBase MatchMarkData { get; }

    public static NoviceTeachMatchBase matchacontrol
    {
        get
        {
            return s_MatchControl;
        }
    }

    protected float CurrentTime
    {
        get
        {
            return m_fCurrentTime;
        }
    }

    protected float DeltaTime
    {
        get
        {
            return m_fDeltaTime;
        }
    }

    /// <summary>
    /// OnInitDance runs when the component wakes up, before PrepareData is called.
    /// </summary>
    private void Awake()
    {
        s_MatchControl = this;
        OnInitDance();
    }

    /// <summary>
    /// The stage must be parsed in PrepareMatch before StartMatch runs, because StartMatch
    /// schedules dance events from the stage's Dance offset and BPM.
    /// </summary>
    public void PrepareData()
    {
        bool male = GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy();
        GamePlayer.MainPlayer.RoleAni.AttachDanceStandAni(male);
        GamePlayer.MainPlayer.RoleAni.AddDanceMissAni(male);
        PrepareMatch();
        StartMatch();
        GamePlayer.MainPlayer.ShowEffectTrail(true);
    }

    private void OnDestroy()
    {
        s_MatchControl = null;
    }

    /// <summary>
    /// A Normal rank plays the miss animation. Any other rank undoes the miss, but only when the
    /// role is not already dancing.
    /// </summary>
    protected void UpdatePlayerAni(EMatchBeatRank rank)
    {
        if (rank == EMatchBeatRank.Normal)
        {
            GamePlayer.MainPlayer.RoleAni.PlayDanceMiss();
        }
        else if (!GamePlayer.MainPlayer.RoleAni.IsDancing)
        {
            GamePlayer.MainPlayer.RoleAni.UndoPlayDanceMiss();
        }
    }

    /// <summary>
    /// Example: a start time of 10.0 and a Time.time of 12.5 give an elapsed time of 2.5. If the
    /// previous elapsed time was 2.48, the delta is 0.02. OnTemporaryUpdate runs every frame,
    /// including before the start and after the end.
    /// </summary>
    private void Update()
    {
        if (m_bHasStart && !m_bHasEnd)
        {
            float lastTime = m_fCurrentTime;
            m_fCurrentTime = Time.time - m_fStartTime;
            m_fDeltaTime = m_fCurrentTime - lastTime;
            OnDoUpdate();
            UpdateTimeInfo();
            UpdateMatchEvent();
            if (m_fMatchTime < m_fCurrentTime)
            {
                // The end flag is set before EndMatch runs, so later frames stop advancing time
                // and firing events.
                m_bHasEnd = true;
                EndMatch();
            }
        }
        OnTemporaryUpdate();
    }

    protected abstract void OnPrepareMatch();

    private void PrepareMatch()
    {
        // Parsing comes first because BPM and the round marks are read from the parsed data just
        // after.
        MatchStageDetail.ParseStageData(MatchLogic.matchlogic.MatchStageData);
        if (m_MatchBasic != null)
        {
            m_MatchBasic.SetBasicInfo(MatchLogic.matchlogic.MatchMusicInfo.MusicName, MatchLogic.matchlogic.MatchMusicInfo.SongerName, MatchStageDetail.BPM);
        }
        if (m_MarkBasic != null)
        {
            m_MarkBasic.RefreshBasicMark(MatchMarkData.RoundMarks);
        }
        OnPrepareMatch();
    }

    private void StartMatch()
    {
        // Reuses an existing AudioSource or adds one. Volume and pitch are reset either way.
        m_MatchAudio = base.gameObject.GetComponent<AudioSource>();
        if (m_MatchAudio == null)
        {
            m_MatchAudio = base.gameObject.AddComponent<AudioSource>();
        }
        m_MatchAudio.hideFlags = HideFlags.HideAndDontSave;
        m_MatchAudio.volume = 1f;
        m_MatchAudio.pitch = 1f;
        m_MatchAudio.clip = MatchLogic.matchlogic.MatchMusicClip;
        m_MatchAudio.Play();
        m_bHasStart = true;
        m_bHasEnd = false;
        m_fStartTime = Time.time;
        m_fMatchTime = m_MatchAudio.clip.length;
        UpdateTimeInfo();
        AddPlayDanceAnimation();
        // The camera changes only when both the scene and its camera controller exist.
        if (MSceneBehaviour.Current != null && MSceneBehaviour.Current.SceneCameraCtrl != null)
        {
            MSceneBehaviour.Current.SceneCameraCtrl.ChangeState(ESceneCameraState.Random, MSceneBehaviour.Current.SceneCameraCtrl.PlayerCount);
        }
        OnStartMatch();
    }

    /// <summary>
    /// Modes other than the four listed leave the step unchanged. OnEndMatch runs in every case.
    /// </summary>
    public void EndMatch()
    {
        if (NoviceTeachLogic.Instance.CurNoviceTeachType == EDanceMode.Audition)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.Round2_Over);
        }
        else if (NoviceTeachLogic.Instance.CurNoviceTeachType == EDanceMode.Bubble)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.OsuEndDialog10);
        }
        else if (NoviceTeachLogic.Instance.CurNoviceTeachType == EDanceMode.Karaoke)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.LyricEndDialog5);
        }
        else if (NoviceTeachLogic.Instance.CurNoviceTeachType == EDanceMode.Beatup)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.BeatupEndDialog5);
        }
        OnEndMatch();
    }

    protected void AddMatchEvent(TimeEventElement matchEvent)
    {
        m_MatchEvent.Enqueue(matchEvent);
    }

    protected void ClearMatchEvent()
    {
        m_MatchEvent.Clear();
    }

    /// <summary>
    /// Depends on m_MatchAudio, so it works only after StartMatch has run.
    /// </summary>
    protected void PlayShowTimeClip()
    {
        m_MatchAudio.PlayOneShot(m_ShowTimeClip);
    }

    private void UpdateMatchEvent()
    {
        // Drains every event already due in a single frame. A NextEventTime of -1 stops the loop,
        // and dequeued null elements are skipped.
        while (m_MatchEvent.NextEventTime() != -1f && m_fCurrentTime >= m_MatchEvent.NextEventTime())
        {
            TimeEventElement matchEvent = m_MatchEvent.Dequeue();
            if (matchEvent != null)
            {
                matchEvent.EventHandler(matchEvent);
            }
        }
    }

    /// <summary>
    /// Queues one event per dance state for the player's sex. Each event fires at the state's
    /// Postion plus the stage's Dance offset, for example 4.0 + 6.802 = 10.802 s after the start.
    /// The index, BPM and sex flag are pushed in the order OnPlayDanceAni receives them.
    /// </summary>
    protected void AddPlayDanceAnimation()
    {
        bool male = GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex == ESex.Male;
        List<AniState> danceStates = (!male) ? PlayerAni.s_GirlDanceStates : PlayerAni.s_BoyDanceStates;
        for (int i = 0; i < danceStates.Count; i++)
        {
            float time = danceStates[i].Postion + MatchStageDetail.Dance;
            TimeEventElement matchEvent = new TimeEventElement(time, GamePlayer.MainPlayer.RoleAni.OnPlayDanceAni);
            matchEvent.PushParam(i);
            matchEvent.PushParam(MatchStageDetail.BPM);
            matchEvent.PushParam(male);
            AddMatchEvent(matchEvent);
        }
    }

    protected void UpdateTimeInfo()
    {
        if (m_MatchBasic != null)
        {
            m_MatchBasic.UpdateTime(m_fCurrentTime, m_fMatchTime);
        }
    }

    protected void UpdateSectionInfo(int nCurSection, int nMatchSection)
    {
        if (m_MatchBasic != null)
        {
            m_MatchBasic.UpdateSection(nCurSection, nMatchSection);
        }
    }

    /// <summary>
    /// Each panel refreshes only when it is present.
    /// </summary>
    protected void UpdateMarkInfo()
    {
        if (m_MarkBasic != null)
        {
            m_MarkBasic.RefreshBasicMark(MatchMarkData.RoundMarks);
        }
        if (m_MarkExtera != null)
        {
            m_MarkExtera.RefreshMarkExtra(MatchMarkData.ComboCount, MatchMarkData.ContinuousPCount);
        }
    }

    /// <summary>
    /// Empty hooks for subclasses. OnTemporaryUpdate runs every frame, while OnDoUpdate runs only
    /// while the match is in progress.
    /// </summary>
    protected virtual void OnTemporaryUpdate()
    {
    }

    protected virtual void OnDoUpdate()
    {
    }

    protected virtual void OnInitDance()
    {
    }

    protected virtual void OnStartMatch()
    {
    }

    protected virtual void OnEndMatch()
    {
    }
}
