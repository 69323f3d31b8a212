/*
 * Drives one dance match on the UI side. On awake it instantiates whichever info, score and chat
 * panels have a prefab and root assigned, and creates a MatchAutoEmoji for each dancer.
 * ReadyToShow then runs a coroutine that waits for match data and animations to load before
 * calling PrepareMatch and StartMatch, in that order. StartMatch plays the match clip and starts a
 * clock measured from Time.time; Update advances that clock, fires queued time events that are
 * due, and ends the match once the clock passes the clip length. Subclasses supply stage and mark
 * data and hook into each phase through the abstract and virtual On* methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// 对局驱动
/// </summary>
public abstract class MatchControlBase : UIWindow
{
	[SerializeField]
	private Transform m_MatchBasicRoot = null;
	[SerializeField]
	private GameObject m_MatchBasicPreb = null;
	[SerializeField]
	private Transform m_MarkBasicRoot = null;
	[SerializeField]
	private GameObject m_MarkBasicPreb = null;
	[SerializeField]
	private GameObject m_TeamMarkBasicPreb = null;
	[SerializeField]
	private Transform m_MarkExtraRoot = null;
	[SerializeField]
	private GameObject m_MarkExtraPreb = null;
	[SerializeField]
	private GameObject m_DanceMiniChatPreb = null;
	[SerializeField]
	private RectTransform m_SikpBtn = null;
    [SerializeField]
    private AudioClip m_ShowTimeClip = null;
    [SerializeField]
    private GameObject m_WaittingTip = null;

    /// <summary>
    /// Live instance exposed through matchacontrol; assigned at the end of OnDoAwake and cleared in
    /// OnDoDestroy, so it is null before awake and after destroy.
    /// </summary>
    private static MatchControlBase s_MatchControl = null;

	/// <summary>
	/// Update runs the match only while m_bHasStart is true and m_bHasEnd is false; StartMatch sets
	/// the first, and either the clock passing m_fMatchTime or OnClickSkip sets the second.
	/// </summary>
	private bool m_bHasStart = false;
	private bool m_bHasEnd = false;
	/// <summary>
	/// m_fStartTime is Time.time when StartMatch runs, and m_fCurrentTime is seconds since then,
	/// e.g. start 10.0 and Time.time 12.5 give 2.5; m_fMatchTime is the clip length.
	/// </summary>
	private float m_fStartTime = 0f;
	private float m_fMatchTime = 0f;
    private float m_fCurrentTime = 0f;
    private float m_fDeltaTime = 0f;

	/// <summary>
	/// Each panel stays null when its prefab or root is unassigned, so every use below checks for
	/// null first.
	/// </summary>
	private MatchBasicInfo m_MatchBasic = null;
	private MarkPanelBasic m_MarkBasic = null;
    private TeamMarkPanelBasic m_TeamMarkBasic = null;
	private MarkPanelExtra m_MarkExtera = null;
	private AudioSource m_MatchAudio = null;

	public static MatchControlBase matchacontrol
	{
		get { return s_MatchControl; }
	}

	protected abstract MatchStageBase MatchStageDetail { get; }
	protected abstract MatchMarkBase MatchMarkData { get; }
	
	/// <summary>
	/// Time-ordered events added through AddMatchEvent and fired by UpdateMatchEvent once the match
	/// clock reaches their time.
	/// </summary>
	private TimeEventQueue m_MatchEvent = new TimeEventQueue();
    /// <summary>
    /// One auto emoji tracker per dancer, keyed by player id and filled once in OnDoAwake.
    /// </summary>
    protected Dictionary<ulong, MatchAutoEmoji> m_Expressions = new Dictionary<ulong, MatchAutoEmoji>();

    protected float CurrentTime
    {
        get { return m_fCurrentTime; }
    }

    protected float DeltaTime
    {
        get { return m_fDeltaTime; }
    }

	protected override void OnDoAwake()
	{
		if (m_MatchBasicPreb != null && m_MatchBasicRoot != null)
		{
			GameObject match_basic_obj = (GameObject)GameObject.Instantiate(m_MatchBasicPreb);
			match_basic_obj.transform.SetParent(m_MatchBasicRoot);
			match_basic_obj.transform.localPosition = Vector3.zero;
			match_basic_obj.transform.localScale = Vector3.one;
			match_basic_obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-280f, 0, 0);
			m_MatchBasic = match_basic_obj.GetComponent<MatchBasicInfo>();
		}

		// The individual mark panel is built only in freedom rooms and the team panel below only
		// otherwise, so at most one of m_MarkBasic and m_TeamMarkBasic is set.
		if (m_MarkBasicPreb != null && m_MarkBasicRoot != null && WaitRoomLogic.waitRoomlogic.IsFreedom)
		{
			GameObject mark_basic_obj = (GameObject)GameObject.Instantiate(m_MarkBasicPreb);
			mark_basic_obj.transform.SetParent(m_MarkBasicRoot);
			mark_basic_obj.transform.localPosition = Vector3.zero;
			mark_basic_obj.transform.localScale = Vector3.one;
			m_MarkBasic = mark_basic_obj.GetComponent<MarkPanelBasic>();
		}

        if (m_TeamMarkBasicPreb != null && m_MarkBasicRoot != null && !WaitRoomLogic.waitRoomlogic.IsFreedom)
        {
            GameObject team_mark_basic_obj = (GameObject)GameObject.Instantiate(m_TeamMarkBasicPreb);
            team_mark_basic_obj.transform.SetParent(m_MarkBasicRoot);
            team_mark_basic_obj.transform.localPosition = new Vector3(0, -40f, 0);
            team_mark_basic_obj.transform.localScale = Vector3.one;
            m_TeamMarkBasic = team_mark_basic_obj.GetComponent<TeamMarkPanelBasic>();
        }

		if (m_MarkExtraPreb != null && m_MarkExtraRoot != null)
		{
			GameObject mark_extra_obj = (GameObject)GameObject.Instantiate(m_MarkExtraPreb);
			mark_extra_obj.transform.SetParent(m_MarkExtraRoot);
			mark_extra_obj.transform.localPosition = Vector3.zero;
			mark_extra_obj.transform.localScale = Vector3.one;
			m_MarkExtera = mark_extra_obj.GetComponent<MarkPanelExtra>();
		}

		if (m_DanceMiniChatPreb != null)
		{
			GameObject minichat = (GameObject)GameObject.Instantiate(m_DanceMiniChatPreb);
			// The mini chat is parented straight to the window canvas and is not kept in a field.
			minichat.transform.SetParent(UICanvas.transform);
			minichat.transform.localPosition = Vector3.zero;
			minichat.transform.localScale = Vector3.one;
			minichat.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(75f, -5f, 0);
			minichat.SetActive(true);
		}

		// Dictionary.Add throws on a repeated key, so the dancer list must not contain the same
		// player id twice.
		List<WaitRoomPlayerInfo> playerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int player_i = 0; player_i < playerList.Count; player_i++)
        {
            MatchAutoEmoji autoEmoji = new MatchAutoEmoji();
            autoEmoji.DanceMode = WaitRoomLogic.waitRoomlogic.BriefInfo.info.mode; 
            m_Expressions.Add(playerList[player_i].PlayerInfo.playerId, autoEmoji);
		}

		// The skip button is shown only on the internal platform.
		m_SikpBtn.gameObject.SetActive(PCommonLogic.PlatformID == EPID.Internal);

        m_WaittingTip.SetActive(false);
        
		// Assigned before OnInitDance runs, so subclass initialisation can already reach this
		// instance through matchacontrol.
		s_MatchControl = this;

        OnInitDance();
	}

	protected override void ReadyToShow(object uiData)
	{
		// The window stays in the Loading state until PrepareData has finished and switches it to
		// Ready.
		ChangeUIState(EUIState.Loading);

		GameMain.maingame.StartCoroutine(PrepareData());

        CommonUI.Instance.HalfChatControl.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.CommonRecord.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.EmotionPopupControl.AttachTo(UICanvas.transform, true);
	}

	/// <summary>
	/// Drains each loading iterator by hand, one MoveNext per frame; whatever a step yields is not
	/// waited on, only the frame. Ends by calling PrepareMatch then StartMatch, which is the order
	/// they require.
	/// </summary>
	private IEnumerator PrepareData()
	{
		IEnumerator itor = MatchLogic.matchlogic.OnPrepareMatch();
		while (itor.MoveNext())
		{
			yield return null;
		}

		// Team dance extra animations are loaded only outside freedom rooms, the same condition
		// that selects the team mark panel.
		if (!WaitRoomLogic.waitRoomlogic.IsFreedom)
		{
			itor = PlayerAni.LoadTeamDanceExtraAni();
			while (itor.MoveNext())
			{
				yield return null;
			}
		}

        List<WaitRoomPlayerInfo> dancerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < dancerList.Count; i++)
        {
            GamePlayer player = dancerList[i].PlayerBody;
            bool is_boy = player.PlayerAttr.AttrData.IsBoy();
            player.RoleAni.AttachDanceStandAni(is_boy);
            player.RoleAni.AddDanceMissAni(is_boy);
        }

		ChangeUIState(EUIState.Ready);
		PrepareMatch();
		StartMatch();
	}

	protected override void OnDoDestroy()
	{
		s_MatchControl = null;
	}

    protected override void OnDoEnable()
    {
        // Listeners live only while the window is enabled; OnDoDisable removes them with new
        // Callback instances, which match because delegate equality compares target and method.
        EventManager.AddL2UEventListener<EndStageNtf>("L2U_Common_EndStageNtf", new Callback<EndStageNtf>(OnHandleEndStageNtf));
        EventManager.AddL2UEventListener<SyncRoundMarkNtf>("L2U_MatchMark_SyncRoundMarkNtf", new Callback<SyncRoundMarkNtf>(OnHandleSyncRoundMarkNtf));

        EventManager.AddL2UEventListener<EPlayerSettingType>("L2U_PlayerSettings_PlayerSettingRsp", new Callback<EPlayerSettingType>(OnHandlePlayerSettingRsp));
        EventManager.AddL2UEventListener("L2U_PlayerSettings_PlayerSettingNtf", new Callback(OnHandlePlayerSettingNtf));

        EventManager.AddL2UEventListener<ulong>("L2U_Scene_PlayerLeaveSceneNtf", new Callback<ulong>(OnHandlePlayerLeaveNTF));

        EventManager.AddL2UEventListener<DanceGroupWarChallengeResultNtf>(
            "L2U_GuildBattle_DanceGroupWarChallengeResultNtf", new Callback<DanceGroupWarChallengeResultNtf>(OnHandleGuildBattleResultNtf));
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<EndStageNtf>("L2U_Common_EndStageNtf", new Callback<EndStageNtf>(OnHandleEndStageNtf));
        EventManager.RemoveL2UEventListener<SyncRoundMarkNtf>("L2U_MatchMark_SyncRoundMarkNtf", new Callback<SyncRoundMarkNtf>(OnHandleSyncRoundMarkNtf));

        EventManager.RemoveL2UEventListener<EPlayerSettingType>("L2U_PlayerSettings_PlayerSettingRsp", new Callback<EPlayerSettingType>(OnHandlePlayerSettingRsp));
        EventManager.RemoveL2UEventListener("L2U_PlayerSettings_PlayerSettingNtf", new Callback(OnHandlePlayerSettingNtf));

        EventManager.RemoveL2UEventListener<ulong>("L2U_Scene_PlayerLeaveSceneNtf", new Callback<ulong>(OnHandlePlayerLeaveNTF));

        EventManager.RemoveL2UEventListener<DanceGroupWarChallengeResultNtf>(
            "L2U_GuildBattle_DanceGroupWarChallengeResultNtf", new Callback<DanceGroupWarChallengeResultNtf>(OnHandleGuildBattleResultNtf));

        // Releases the shared CommonUI widgets that ReadyToShow attached to this canvas.
        CommonUI.Instance.HalfChatControl.Free();
        CommonUI.Instance.CommonRecord.Free();
        CommonUI.Instance.EmotionPopupControl.Free();
    }

    protected MatchAutoEmoji GetAutoExpression(ulong roleId)
    {
        // Returns null for any id without a tracker, meaning a player who was not a dancer when
        // OnDoAwake ran.
        return !m_Expressions.ContainsKey(roleId) ? null : m_Expressions[roleId];
    }

	private void OnHandleSyncRoundMarkNtf(SyncRoundMarkNtf ntf)
	{
		// Mark data is updated first so the emoji tracker and panels below see the new totals.
		MatchMarkData.SyncRoundMark(ntf);
        MatchAutoEmoji autoEmoji = GetAutoExpression(ntf.id);
        if (autoEmoji != null)
        {
            autoEmoji.CollectBeatRank(ntf.listInfo, ntf.id);
        }

        if (m_MarkBasic != null)
        {
            m_MarkBasic.RefreshBasicMark(MatchMarkData.RoundMarks);
        }

        if (m_TeamMarkBasic != null)
        {
            m_TeamMarkBasic.RefreshTeamMark(MatchMarkData.TeamMarks, MatchMarkData.RoundMarks);
        }

        List<WaitRoomPlayerInfo> mPlayerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < mPlayerList.Count; i++)
        {
            WaitRoomPlayerInfo player = mPlayerList[i];
            if (player.PlayerInfo.playerId == ntf.id)
            {
                // Only the dancer matching ntf.id is touched: a zero mark plays the miss
                // animation, a positive mark undoes it unless the role is already dancing, and a
                // negative mark changes nothing.
                if (ntf.mark == 0)
                    player.PlayerBody.RoleAni.PlayDanceMiss();
                else
                {
                    if(ntf.mark > 0 && !player.PlayerBody.RoleAni.IsDancing)
                        player.PlayerBody.RoleAni.UndoPlayDanceMiss();
                }
                break;
            }
        }
	}

	private void Update()
    {
        if (m_bHasStart && !m_bHasEnd)
        {
            float prev_time = m_fCurrentTime;
            // The clock follows Time.time, so it runs on scaled game time rather than on the audio
            // playback position.
            m_fCurrentTime = Time.time - m_fStartTime;
            m_fDeltaTime = m_fCurrentTime - prev_time;
            // Only a local dancer runs OnDoUpdate; the time display and queued events advance for
            // everyone.
            if(WaitRoomLogic.waitRoomlogic.MyInfo.IsStatus(EDanceScenePlayerStatus.Dancer))
                OnDoUpdate();

			UpdateTimeInfo();
			UpdateMatchEvent();

            // The match ends on the first frame the clock passes the clip length; m_bHasEnd is set
            // before EndMatch so it runs only once from here.
            if (m_fMatchTime < m_fCurrentTime)
            {
                m_bHasEnd = true;
                EndMatch();
            }
        }
    }

	public void PrepareMatch()
	{
		// Stage data is parsed before the marks are initialised and the info panel is filled,
		// since SetBasicInfo reads MatchStageDetail.BPM.
		MatchStageDetail.ParseStageData(MatchLogic.matchlogic.MatchStageData);
		DanceSceneMutableInfo mutable_info = WaitRoomLogic.waitRoomlogic.BriefInfo.info;
		MatchMarkData.InitMatchMark(mutable_info.playCheckCode, mutable_info.difficulty, mutable_info.playWay, mutable_info.musicId);

		if (m_MatchBasic != null)
		{
			m_MatchBasic.SetBasicInfo(MatchLogic.matchlogic.MatchMusicInfo.MusicName, MatchLogic.matchlogic.MatchMusicInfo.SongerName, MatchStageDetail.BPM);
		}
        if (m_MarkBasic != null)
        {
		    m_MarkBasic.RefreshBasicMark(MatchMarkData.RoundMarks);
        }

        if (m_TeamMarkBasic != null)
        {
            m_TeamMarkBasic.RefreshTeamMark(MatchMarkData.TeamMarks, MatchMarkData.RoundMarks);
        }

        OnPrepareMatch();

        // OnPrepareOperator runs only when the local player is a dancer, after OnPrepareMatch.
        if(WaitRoomLogic.waitRoomlogic.MyInfo.IsStatus(EDanceScenePlayerStatus.Dancer))
            OnPrepareOperator();
	}

	public void StartMatch()
	{
		// Reuses an AudioSource already on the object or adds one, so repeated calls do not stack
		// sources.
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
		// Needs MatchStageDetail parsed, which PrepareMatch does, so StartMatch must follow it.
		AddPlayDanceAnimation();

        if (MSceneBehaviour.Current != null && MSceneBehaviour.Current.SceneCameraCtrl != null)
        {
            MSceneBehaviour.Current.SceneCameraCtrl.ChangeState(
                ESceneCameraState.Random, MSceneBehaviour.Current.SceneCameraCtrl.PlayerCount);
        }

		OnStartMatch();
        // The background music manager receives the match source after OnStartMatch; EndMatch sets
        // it back to null.
        BgMusicManager.Instance.MatchAudioSource = m_MatchAudio;
	}

	public void EndMatch()
	{
        OnEndMatch();
        BgMusicManager.Instance.MatchAudioSource = null;

        // The waiting tip shows only in non-standalone rooms with more than one dancer;
        // OnHandleEndStageNtf and OnHandleGuildBattleResultNtf hide it again.
        m_WaittingTip.SetActive(
            !WaitRoomLogic.waitRoomlogic.IsStandalone 
            && WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer).Count > 1);

        // Standalone play returns to the lobby at once; otherwise the player asks the scene to
        // move to the ToEnd state.
        if (WaitRoomLogic.waitRoomlogic.IsStandalone)
        {
            WaitRoomLogic.waitRoomlogic.EnterLobby();
        }
        else
        {
            SceneLogic.Instance.PlayerChangeStateInSceneReq(EDanceScenePlayerState.ToEnd);
        }
	}

	public void OnQuitClick()
	{
		CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Sure you want to leave the current mode?", string.Empty, null),
			new TipsBoxControl.CallBKNoData(QuitMatchConfirm), null, true);
	}

    public void OnClickSkip()
    {
        // Marking the end first stops Update from also calling EndMatch on a later frame.
        m_bHasEnd = true;
        EndMatch();
    }

	private void QuitMatchConfirm()
	{
        SceneLogic.Instance.PlayerLeaveSceneReq(false);
	}

    protected void ShowTimeClipPlay()
    {
        // Plays through m_MatchAudio, which exists only once StartMatch has run.
        m_MatchAudio.PlayOneShot(m_ShowTimeClip);
    }

	protected void AddMatchEvent(TimeEventElement matchEvent)
	{
		m_MatchEvent.Enqueue(matchEvent);
	}

	protected void ClearMatchEvent()
	{
		m_MatchEvent.Clear();
	}

	private void UpdateMatchEvent()
	{
		// A NextEventTime of -1 is treated as an empty queue. Every event already due fires in the
		// same frame, so with events at 1.0 and 1.2 and the clock at 1.25, both run before Update
		// continues.
		while (m_MatchEvent.NextEventTime() != -1 && m_fCurrentTime >= m_MatchEvent.NextEventTime())
		{
			TimeEventElement eventEle = m_MatchEvent.Dequeue();
			if (eventEle != null)
			{
				eventEle.EventHandler(eventEle);
			}
		}
	}

	/// <summary>
	/// Queues one event per dance state for every dancer, timed at the state's Postion plus
	/// MatchStageDetail.Dance; a Postion of 2.0 with Dance 8.0 fires 10.0 seconds into the match.
	/// </summary>
	protected void AddPlayDanceAnimation()
	{
		List<WaitRoomPlayerInfo> pList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
		for (int i = 0; i < pList.Count; i++)
		{
			GamePlayer player = pList[i].PlayerBody;
			bool isBoy = player.PlayerAttr.AttrData.Sex == ESex.Male;
			List<AniState> aniStateList = isBoy ? PlayerAni.s_BoyDanceStates : PlayerAni.s_GirlDanceStates;
			for (int ani_i = 0; ani_i < aniStateList.Count; ++ani_i)
			{
				float eventTime = aniStateList[ani_i].Postion + MatchStageDetail.Dance;
				TimeEventElement tEvent = new TimeEventElement(eventTime, new TimeEventHandler(OnPlayDanceAni));
				// Parameters are pushed as state index, BPM, isBoy and RoleId; OnPlayDanceAni
				// reads index 3 as the role id, so this order must be kept.
				tEvent.PushParam(ani_i);
				tEvent.PushParam(MatchStageDetail.BPM);
				tEvent.PushParam(isBoy);
				tEvent.PushParam(player.PlayerAttr.AttrData.RoleId);

				AddMatchEvent(tEvent);
			}
		}
	}

	protected void OnPlayDanceAni(TimeEventElement eventEle)
	{
		List<WaitRoomPlayerInfo> players = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
		for (int i = 0; i < players.Count; i++)
		{
			GamePlayer player = players[i].PlayerBody;
			// The boxed RoleId is unboxed as ulong, so it must have been pushed as a ulong. If the
			// dancer has left, no player matches and the event is dropped.
			if ((ulong)eventEle.EventParam[3] == player.PlayerAttr.AttrData.RoleId)
			{
				player.RoleAni.OnPlayDanceAni(eventEle);
				break;
			}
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

	protected void UpdateMarkInfo()
	{
		if (m_MarkBasic != null)
		{
			m_MarkBasic.RefreshBasicMark(MatchMarkData.RoundMarks);
		}

        if (m_TeamMarkBasic != null)
        {
            m_TeamMarkBasic.RefreshTeamMark(MatchMarkData.TeamMarks, MatchMarkData.RoundMarks);
        }

		if (m_MarkExtera != null)
		{
			m_MarkExtera.RefreshMarkExtra(MatchMarkData.ComboCount, MatchMarkData.ContinuousPCount);
		}
	}

	protected void UpdateDanceAni(EMatchBeatRank eBeatRank)
	{
		// Only ranks below Normal change animation, and only for the main player: Miss plays the
		// miss animation, any other low rank undoes it unless the role is dancing. This relies on
		// the order of the EMatchBeatRank values.
		if (eBeatRank < EMatchBeatRank.Normal)
		{
			GamePlayer player = GamePlayer.MainPlayer;
			if (eBeatRank == EMatchBeatRank.Miss)
				player.RoleAni.PlayDanceMiss();
			else
			{
				if(!player.RoleAni.IsDancing)
					player.RoleAni.UndoPlayDanceMiss();
			}
		}
	}

    private void OnHandleEndStageNtf(EndStageNtf ntf)
    {
        // Both result notifications open the summary window with the notification and this
        // window's id, then hide the waiting tip.
        UIManager.ShowUISync(EWndID.UI_Summarize, ntf, WndID);
        m_WaittingTip.SetActive(false);
    }

    private void OnHandleGuildBattleResultNtf(DanceGroupWarChallengeResultNtf ntf)
    {
        UIManager.ShowUISync(EWndID.UI_Summarize, ntf, WndID);
        m_WaittingTip.SetActive(false);
    }

    private void OnHandlePlayerSettingRsp(EPlayerSettingType settingType)
    {
        // A response reapplies only the setting it names; OnHandlePlayerSettingNtf reapplies both
        // settings.
        if (settingType == EPlayerSettingType.CloseScene)
        {
            SetEmptyScene(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.CloseScene));
        }
        else if (settingType == EPlayerSettingType.DancePerspective)
        {
            FixCamera(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.DancePerspective));
        }
    }

    private void OnHandlePlayerSettingNtf()
    {
        SetEmptyScene(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.CloseScene));
        FixCamera(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.DancePerspective));
    }

    private void OnHandlePlayerLeaveNTF(ulong id)
    {
        // Refreshes the mark panels from the current mark data; the leaving player's id is not
        // used.
        if (m_MarkBasic != null)
        {
            m_MarkBasic.RefreshBasicMark(MatchMarkData.RoundMarks);
        }

        if (m_TeamMarkBasic != null)
        {
            m_TeamMarkBasic.RefreshTeamMark(MatchMarkData.TeamMarks, MatchMarkData.RoundMarks);
        }
    }

    private void SetEmptyScene(bool isEmpty)
    {
        // Does nothing when no scene is current; FixCamera below follows the same rule.
        if (MSceneBehaviour.Current != null)
        {
            MSceneBehaviour.Current.EmptyScene(isEmpty);
        }
    }

    private void FixCamera(bool isFix)
    {
        if (MSceneBehaviour.Current != null)
        {
            MSceneBehaviour.Current.FixCamera(isFix);
        }
    }

    /// <summary>
    /// Subclass hooks run in this order: OnInitDance in awake, OnPrepareMatch, OnPrepareOperator
    /// for dancers, OnStartMatch, OnDoUpdate each frame for dancers, then OnEndMatch.
    /// </summary>
    protected virtual void OnDoUpdate() { }
    protected abstract void OnPrepareMatch();
    protected abstract void OnPrepareOperator();
    protected virtual void OnInitDance() { }
    protected virtual void OnStartMatch() { }
    protected virtual void OnEndMatch() { }
}
