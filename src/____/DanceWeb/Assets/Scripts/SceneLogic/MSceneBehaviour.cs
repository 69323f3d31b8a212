/*
 * Runs the dance scene's stage for a single active instance, which is exposed through a static
 * accessor. It switches show-time visuals on and off and places dancers on the scene's stand-point
 * transforms when they enter. When score notifications arrive, it moves dancers to new spots with
 * tweens. OnEnable routes player and team score events to PlayerScoreChanged and TeamScoreChanged,
 * and OnDisable removes them. TeamScoreChanged reads the start and win slot lists that
 * TeamEnterDanceRoomScene fills, so team entry has to run before team score updates can place
 * anyone. After most moves, the camera state is picked from the player's DancePerspective setting.
 */
using Protocols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MSceneBehaviour : MonoBehaviour
{
    /// <summary>
    /// Used three ways: element 0 holds the wait-room spots, element 1 the wait-table spots, and
    /// element n-1 the dance layout for n dancers. The array therefore needs one element for each
    /// dancer count that can occur.
    /// </summary>
    [SerializeField] private StandPlayerPosition[] m_StandPlayerPosition;

    /// <summary>
    /// Indexed by dancer count / 3. Each element's positions are split into four equal quarters:
    /// blue start, red start, blue win and red win.
    /// </summary>
    [SerializeField] private StandPlayerPosition[] m_TeamStandPosition;

    [SerializeField] private Transform m_CameraRotationPointTran;

    /// <summary>
    /// Hidden in Awake and shown only between OnBeginShowTime and OnEndShowTime.
    /// </summary>
    [SerializeField] private GameObject[] m_ShowTimeEffectList;

    [SerializeField] private Camera m_CurSceneCamera;

    [SerializeField] private MSceneCamera m_SceneCamera;

    [SerializeField] private GVGCamera m_GVGCamera;

    [SerializeField] private SpringCameraControl m_SpringCameraControl;

    [SerializeField] private AniEventDispatcher m_AniEventDisPatcher;

    [SerializeField] private GameObject m_Effect;

    [SerializeField] private Animator m_Animator;

    [SerializeField] private Animation[] m_AnimationList;

    /// <summary>
    /// ScreenChangeFuc indexes elements 0 to 3 directly, so it needs at least four entries.
    /// </summary>
    [SerializeField] private GameObject[] m_ScreenChange;

    [SerializeField] private GameObject[] m_GVGStages;

    /// <summary>
    /// Indexed directly by the caller of SetGVGSuccessEffect, with no range check.
    /// </summary>
    [SerializeField] private GameObject[] m_GVGSuccessEffect;

    [SerializeField] private GameObject[] m_GVGBattleEffect;

    /// <summary>
    /// The four slot lists are filled by TeamEnterDanceRoomScene and read by TeamScoreChanged.
    /// Start slots are for teams that are not ahead, and win slots are for the leading team.
    /// </summary>
    private List<Transform> m_BlueTeamOriTrans = new List<Transform>();
    private List<Transform> m_RedTeamOriTrans = new List<Transform>();
    private List<Transform> m_BlueTeamWinTrans = new List<Transform>();
    private List<Transform> m_RedTeamWinTrans = new List<Transform>();

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the most recently awakened instance is the one
    /// returned.
    /// </summary>
    private static MSceneBehaviour s_Current;
    public static MSceneBehaviour Current
    {
        get { return s_Current; }
    }

    public Camera CurSceneCamera
    {
        get { return m_CurSceneCamera; }
    }

    private TeamId m_LastWinTeamId = TeamId.None;


    public Transform CameraRotationPointTran
    {
        get { return m_CameraRotationPointTran; }
    }

    public StandPlayerPosition[] StandPlayerPosition
    {
        get { return m_StandPlayerPosition; }
    }

    public GameObject[] GVGStages
    {
        get { return m_GVGStages; }
    }

    public SpringCameraControl SpringCameraControl
    {
        get { return m_SpringCameraControl; }
    }

    public GameObject Effect
    {
        get { return m_Effect; }
        set { m_Effect = value; }
    }

    public AniEventDispatcher AniEventDisPatcher
    {
        get { return m_AniEventDisPatcher; }
    }

    public MSceneCamera SceneCameraCtrl
    {
        get { return m_SceneCamera; }
        set { m_SceneCamera = value; }
    }

    public GVGCamera GVGCamera
    {
        get { return m_GVGCamera; }
        set { m_GVGCamera = value; }
    }

    /// <summary>
    /// Sets the show-time visuals to their idle state. Effects are hidden, and the Animator and
    /// Animation components are disabled so nothing plays until OnBeginShowTime turns them on. Null
    /// arrays and null entries are skipped.
    /// </summary>
    void Awake()
    {
        s_Current = this;
        if (m_ShowTimeEffectList != null)
        {
            for (int i = 0; i < m_ShowTimeEffectList.Length; i++)
            {
                if (m_ShowTimeEffectList[i] != null)
                {
                    m_ShowTimeEffectList[i].gameObject.SetActive(false);
                }
            }
        }

        if (m_Effect != null)
        {
            m_Effect.SetActive(false);
        }


        if (m_Animator != null)
        {
            m_Animator.enabled = false;

        }


        if (m_AnimationList != null)
        {
            for (int i = 0; i < m_AnimationList.Length; i++)
            {
                if (m_AnimationList[i] != null)
                {
                    m_AnimationList[i].enabled = false;
                }
            }
        }
    }

    void OnDestroy()
    {
        s_Current = null;
    }

    /// <summary>
    /// Each subscription here is paired in OnDisable with the same event name and generic
    /// signature. A change to one has to be copied to the other, or the handler stays registered.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddL2UEventListener<List<SyncRoundMarkNtf>>("L2U_MatchMark_ScoreChanged", new Callback<List<SyncRoundMarkNtf>>(PlayerScoreChanged));
        EventManager.AddL2UEventListener<Dictionary<TeamId, int>, List<SyncRoundMarkNtf>>("L2U_MatchMark_TeamScoreChanged", new Callback<Dictionary<TeamId, int>, List<SyncRoundMarkNtf>>(TeamScoreChanged));
        EventManager.AddU2UEventListener("U2U_Scene_HideUIShowSceneUI", new Callback(HideUIShowSceneUI));
        EventManager.AddU2UEventListener("U2U_Scene_ShowUIHideSceneUI", new Callback(ShowUIHideSceneUI));
        EventManager.AddU2UEventListener<ulong>("U2U_DanceScene_PlayerLeave", new Callback<ulong>(OnHandlePlayerLeave));
    }

    void OnDisable()
    {
        EventManager.RemoveL2UEventListener<List<SyncRoundMarkNtf>>("L2U_MatchMark_ScoreChanged", new Callback<List<SyncRoundMarkNtf>>(PlayerScoreChanged));
        EventManager.RemoveL2UEventListener<Dictionary<TeamId, int>, List<SyncRoundMarkNtf>>("L2U_MatchMark_TeamScoreChanged", new Callback<Dictionary<TeamId, int>, List<SyncRoundMarkNtf>>(TeamScoreChanged));
        EventManager.RemoveU2UEventListener("U2U_Scene_HideUIShowSceneUI", new Callback(HideUIShowSceneUI));
        EventManager.RemoveU2UEventListener("U2U_Scene_ShowUIHideSceneUI", new Callback(ShowUIHideSceneUI));
        EventManager.RemoveU2UEventListener<ulong>("U2U_DanceScene_PlayerLeave", new Callback<ulong>(OnHandlePlayerLeave));
    }

    /// <summary>
    /// m_Effect may have been parented to a dancer's pivot by PlayerScoreChanged. On any player
    /// leaving, whichever id it is, it is reparented to the first wait-room stand point. This
    /// happens only while the player is in the dance scene, and afterwards the effect no longer
    /// follows a player.
    /// </summary>
    private void OnHandlePlayerLeave(ulong playerId)
    {
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
        {
            if (m_Effect != null)
            {
                m_Effect.transform.SetParent(m_StandPlayerPosition[0].m_PlayerPosition[0]);
            }
        }
    }

    /// <summary>
    /// Turns on every show-time visual and switches the scene camera to ShowTime, keeping the
    /// camera's current player count.
    /// </summary>
    public void OnBeginShowTime()
    {
        if (m_ShowTimeEffectList != null)
        {
            for (int i = 0; i < m_ShowTimeEffectList.Length; i++)
            {
                if (m_ShowTimeEffectList[i] != null)
                {
                    m_ShowTimeEffectList[i].gameObject.SetActive(true);
                }
            }
        }


        if (m_Effect != null)
        {
            m_Effect.SetActive(true);
        }


        if (m_SceneCamera != null)
        {
            m_SceneCamera.ChangeState(ESceneCameraState.ShowTime, m_SceneCamera.PlayerCount);
        }




        if (m_Animator != null)
        {
            m_Animator.enabled = true;

        }

        if (m_AnimationList != null)
        {
            for (int i = 0; i < m_AnimationList.Length; i++)
            {
                if (m_AnimationList[i] != null)
                {
                    m_AnimationList[i].enabled = true;
                }
            }
        }
    }


    /// <summary>
    /// Mirrors OnBeginShowTime. The camera goes back to the state derived from the DancePerspective
    /// setting, not to whatever state it had before show time.
    /// </summary>
    public void OnEndShowTime()
    {
        if (m_ShowTimeEffectList != null)
        {
            for (int i = 0; i < m_ShowTimeEffectList.Length; i++)
            {
                if (m_ShowTimeEffectList[i] != null)
                {
                    m_ShowTimeEffectList[i].gameObject.SetActive(false);
                }
            }
        }


        if (m_Effect != null)
        {
            m_Effect.SetActive(false);
        }


        if (m_SceneCamera != null)
        {
            m_SceneCamera.ChangeState(GetCameraStateBySettingsData(), m_SceneCamera.PlayerCount);
        }


        if (m_Animator != null)
        {
            m_Animator.enabled = false;

        }

        if (m_AnimationList != null)
        {
            for (int i = 0; i < m_AnimationList.Length; i++)
            {
                if (m_AnimationList[i] != null)
                {
                    m_AnimationList[i].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// The slot is the player's position plus 4 for judges. For example, a judge at position 1
    /// lands on slot 5 of element 0. The index must fall within that array, and the player is moved
    /// only when both body and info are present.
    /// </summary>
    public void PlayerInWaitRoomMatchPosition(WaitRoomPlayerInfo playerData)
    {
        if (playerData.PlayerBody != null && playerData.PlayerInfo != null)
        {
            int positon = 0;
            if (playerData.IsStatus(EDanceScenePlayerStatus.Judge))
            {
                positon += 4;
            }
            positon += playerData.PlayerInfo.position;
            Transform desTransform = StandPlayerPosition[0].m_PlayerPosition[positon];
            playerData.PlayerBody.transform.position = desTransform.position;
            playerData.PlayerBody.transform.rotation = desTransform.rotation;
        }
    }

    /// <summary>
    /// Uses the same +4 judge offset as the wait-room placement, but against element 1. An index
    /// past the end falls back to slot 0 and logs an error. For example, a judge at position 3
    /// gives index 7, and if element 1 has 6 slots the result is slot 0.
    /// </summary>
    public Transform GetWaitTableTrans(DanceScenePlayerDetailInfo dancerInfo)
    {
        int index = dancerInfo.position;
        if (dancerInfo.status == (int)EDanceScenePlayerStatus.Judge)
        {
            index += 4;
        }
        Transform desTransform = null;
        if (StandPlayerPosition[1].m_PlayerPosition.Length > index)
        {
            desTransform = StandPlayerPosition[1].m_PlayerPosition[index];
        }
        else
        {
            desTransform = StandPlayerPosition[1].m_PlayerPosition[0];
            Debug.LogError("postion error:" + index);
        }
        return desTransform;
    }
    /// <summary>
    /// Background ids 1 to 4 show screen 0 to 3 and hide the other three. Any other id shows screen
    /// 2, the same as id 3.
    /// </summary>
    public void ScreenChangeFuc()
    {
        DanceSceneBriefInfoNtf danceBriefInfo = WaitRoomLogic.waitRoomlogic.BriefInfo;
        if (danceBriefInfo.info.backgroundId == 1)
        {
            m_ScreenChange[0].gameObject.SetActive(true);
            m_ScreenChange[1].gameObject.SetActive(false);
            m_ScreenChange[2].gameObject.SetActive(false);
            m_ScreenChange[3].gameObject.SetActive(false);
        }
        else if (danceBriefInfo.info.backgroundId == 2)
        {
            m_ScreenChange[1].gameObject.SetActive(true);
            m_ScreenChange[0].gameObject.SetActive(false);
            m_ScreenChange[2].gameObject.SetActive(false);
            m_ScreenChange[3].gameObject.SetActive(false);
        }
        else if (danceBriefInfo.info.backgroundId == 3)
        {
            m_ScreenChange[2].gameObject.SetActive(true);
            m_ScreenChange[0].gameObject.SetActive(false);
            m_ScreenChange[1].gameObject.SetActive(false);
            m_ScreenChange[3].gameObject.SetActive(false);

        }
        else if (danceBriefInfo.info.backgroundId == 4)
        {
            m_ScreenChange[3].gameObject.SetActive(true);
            m_ScreenChange[0].gameObject.SetActive(false);
            m_ScreenChange[1].gameObject.SetActive(false);
            m_ScreenChange[2].gameObject.SetActive(false);
        }
        else
        {
            m_ScreenChange[2].gameObject.SetActive(true);
            m_ScreenChange[1].gameObject.SetActive(false);
            m_ScreenChange[0].gameObject.SetActive(false);
            m_ScreenChange[3].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Coroutine that places team dancers. Dictionary.Add throws if two dancers share a player id.
    /// The whole placement is skipped and logged when there are more dancers than DancerMaxCount.
    /// </summary>
    public IEnumerator TeamEnterDanceRoomScene()
    {
        Dictionary<ulong, GamePlayer> dictDancer = new Dictionary<ulong, GamePlayer>();
        List<WaitRoomPlayerInfo> dancerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < dancerList.Count; i++)
        {
            dictDancer.Add(dancerList[i].PlayerInfo.playerId, dancerList[i].PlayerBody);
        }

        if (dictDancer.Count <= WaitRoomLogic.waitRoomlogic.DancerMaxCount)
        {
            // Integer division picks the layout: 2 dancers use element 0, 4 use element 1, 6 use
            // element 2.
            Transform[] teamTranss = m_TeamStandPosition[dancerList.Count / 3].m_PlayerPosition;
            for (int i = 0; i < teamTranss.Length; i++)
            {
                // The quarters use integer math. With 12 transforms, 0-2 go to blue start, 3-5 to
                // red start, 6-8 to blue win and 9-11 to red win.
                if (i < teamTranss.Length / 4)
                {
                    m_BlueTeamOriTrans.Add(teamTranss[i]);
                }
                else if (i < teamTranss.Length * 2 / 4)
                {
                    m_RedTeamOriTrans.Add(teamTranss[i]);
                }
                else if (i < teamTranss.Length * 3 / 4)
                {
                    m_BlueTeamWinTrans.Add(teamTranss[i]);
                }
                else
                {
                    m_RedTeamWinTrans.Add(teamTranss[i]);
                }
            }

            int redIndex = 0;
            int blueIndex = 0;
            foreach (var pair in dictDancer)
            {
                var player = pair.Value;
                Transform desTransform = null;
                // Team1 fills blue start slots and Team2 fills red start slots, each in turn. A
                // player with another team id, or one beyond the slots available, gets no
                // destination.
                if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(pair.Key) == TeamId.Team1 && blueIndex < m_BlueTeamOriTrans.Count)
                {
                    desTransform = m_BlueTeamOriTrans[blueIndex];
                    blueIndex++;
                }
                else if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(pair.Key) == TeamId.Team2 && redIndex < m_RedTeamOriTrans.Count)
                {
                    desTransform = m_RedTeamOriTrans[redIndex];
                    redIndex++;
                }
                if (desTransform != null)
                {
                    player.transform.position = desTransform.position;
                    player.transform.rotation = desTransform.rotation;
                    // The trail iterator is stepped once per yielded frame. The next dancer is
                    // placed only after this dancer's trail setup has run to completion.
                    player.DestroyUIFaceCamera();
                    var itor = player.AddTrailEffect();
                    while (itor.MoveNext())
                        yield return null;
                }
                else
                {
                    // Moves a player without a slot far away from the stage and logs the id.
                    player.transform.position = new Vector3(-1000, -1000, -1000);
                    Debug.LogError("error teadId, hide player " + pair.Key);
                }
            }

            // The camera gets the final dancer count. The CloseScene setting then decides whether
            // culling layer 26 is hidden.
            m_SceneCamera.ChangeState(GetCameraStateBySettingsData(), dictDancer.Count);
            EmptyScene(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.CloseScene));
        }

        else
        {
            Debug.Log("too much players");
        }
    }
    /// <summary>
    /// Coroutine for solo layouts. The layout for n dancers is element n-1, and slots are taken in
    /// enumeration order. For example, 3 dancers use element 2, slots 0, 1 and 2. With zero dancers
    /// nobody is placed, and the camera is given a count of 0.
    /// </summary>
    public IEnumerator PlayerEnterDanceRoomScene()
    {
        Dictionary<ulong, GamePlayer> dictDancer = new Dictionary<ulong, GamePlayer>();
        List<WaitRoomPlayerInfo> dancerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < dancerList.Count; i++)
        {
            dictDancer.Add(dancerList[i].PlayerInfo.playerId, dancerList[i].PlayerBody);
        }

        if (dictDancer.Count <= WaitRoomLogic.waitRoomlogic.DancerMaxCount)
        {
            int index = 0;
            foreach (var pair in dictDancer)
            {
                var player = pair.Value;
                Transform desTransform = StandPlayerPosition[dictDancer.Count - 1].m_PlayerPosition[index];
                player.transform.position = desTransform.position;
                player.transform.rotation = desTransform.rotation;
                player.DestroyUIFaceCamera();
                index++;
                var itor = player.AddTrailEffect();
                while (itor.MoveNext())
                    yield return null;
            }

            m_SceneCamera.ChangeState(GetCameraStateBySettingsData(), dictDancer.Count);
            EmptyScene(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.CloseScene));
        }

        else
        {
            Debug.Log("too much players");
        }
    }

    /// <summary>
    /// Both Team1 and Team2 keys must be present in teamMarks, or the lookup throws. Equal marks
    /// leave winTeam as None, so nobody is sent to a win slot.
    /// </summary>
    private void TeamScoreChanged(Dictionary<TeamId, int> teamMarks, List<SyncRoundMarkNtf> playerMarks)
    {
        Dictionary<ulong, GamePlayer> dictDancer = new Dictionary<ulong, GamePlayer>();
        List<WaitRoomPlayerInfo> dancerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < dancerList.Count; i++)
        {
            dictDancer.Add(dancerList[i].PlayerInfo.playerId, dancerList[i].PlayerBody);
        }
        TeamId winTeam = TeamId.None;
        if (teamMarks[TeamId.Team1] != teamMarks[TeamId.Team2])
        {
            winTeam = teamMarks[TeamId.Team1] > teamMarks[TeamId.Team2] ? TeamId.Team1 : TeamId.Team2;
        }
        // One win counter serves both teams. Only one team can equal winTeam, so in practice it
        // counts that team's players alone.
        int winIndex = 0;
        int blueIndex = 0;
        int redIndex = 0;
        // Players are placed in playerMarks order. Ids that are not current dancers are skipped
        // without using a slot.
        for (int i = 0; i < playerMarks.Count; i++)
        {
            if (!dictDancer.ContainsKey(playerMarks[i].id))
            {
                continue;
            }
            TeamId teamId = WaitRoomLogic.waitRoomlogic.GetTeamIdById(playerMarks[i].id);
            var player = dictDancer[playerMarks[i].id];
            Transform desTransform = null;
            if (teamId == winTeam)
            {
                if (teamId == TeamId.Team1 && winIndex < m_BlueTeamWinTrans.Count)
                {
                    desTransform = m_BlueTeamWinTrans[winIndex];
                    winIndex++;
                }
                else if (teamId == TeamId.Team2 && winIndex < m_RedTeamWinTrans.Count)
                {
                    desTransform = m_RedTeamWinTrans[winIndex];
                    winIndex++;
                }
            }
            else
            {
                if (teamId == TeamId.Team1 && blueIndex < m_BlueTeamOriTrans.Count)
                {
                    desTransform = m_BlueTeamOriTrans[blueIndex];
                    blueIndex++;
                }
                else if (teamId == TeamId.Team2 && redIndex < m_RedTeamOriTrans.Count)
                {
                    desTransform = m_RedTeamOriTrans[redIndex];
                    redIndex++;
                }
            }

            // Moves a player only when the target differs from the current position. The trail is
            // hidden, existing tweens are stopped and new 0.8 s tweens start. The trail returns
            // when the position tween completes.
            if (desTransform != null && player.transform.position != desTransform.position)
            {
                player.ShowEffectTrail(false);
                TweenPosition.Deactive(player.gameObject);
                TweenRotation.Deactive(player.gameObject);
                TweenPosition.Tween(player.gameObject, desTransform.position, false, EaseType.Spring, LoopType.None, 0.8f, ()=> { player.ShowEffectTrail(true); });
                TweenRotation.Tween(player.gameObject, desTransform.rotation.eulerAngles, false, EaseType.Linear, LoopType.None, 0.8f, null);
                // The destination is also written straight to the transform. That way the next
                // notification's position check sees the destination and leaves an unchanged slot
                // alone.
                player.transform.position = desTransform.position;
                player.transform.rotation = desTransform.rotation;
                player.DestroyUIFaceCamera();
            }
        }

        m_SceneCamera.ChangeState(GetCameraStateBySettingsData(), dictDancer.Count);
    }

    /// <summary>
    /// Treats notification order as rank order. The k-th notification that matches a dancer goes to
    /// slot k of the layout for the current dancer count. For example, with 4 dancers and ids
    /// [A,B,C,D], A takes slot 0 of element 3 and D takes slot 3.
    /// </summary>
    private void PlayerScoreChanged(List<SyncRoundMarkNtf> ntfList)
    {
        Dictionary<ulong, GamePlayer> dictDancer = new Dictionary<ulong, GamePlayer>();
        List<WaitRoomPlayerInfo> dancerList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < dancerList.Count; i++)
        {
            dictDancer.Add(dancerList[i].PlayerInfo.playerId, dancerList[i].PlayerBody);
        }
        int startIndex = 0;
        for (int i = 0; i < ntfList.Count; i++)
        {
            if (dictDancer.ContainsKey(ntfList[i].id))
            {
                var player = dictDancer[ntfList[i].id];
                // The effect follows only the first entry in the list, and only if that entry is a
                // current dancer. Its local position is zeroed so it sits on the pivot. If it is
                // already parented there, it is left as it is.
                if (m_Effect != null && i == 0)
                {
                    if (m_Effect.transform.parent != player.RolePivot.PlayerToZ)
                    {
                        m_Effect.transform.SetParent(player.RolePivot.PlayerToZ);
                        m_Effect.transform.localPosition = Vector3.zero;
                    }
                }
                Transform desTransform = StandPlayerPosition[dictDancer.Count - 1].m_PlayerPosition[startIndex];
                // Same tween sequence as in TeamScoreChanged. The direct assignment afterwards
                // keeps a repeated notification from restarting the move.
                if (player.transform.position != desTransform.position)
                {
                    player.ShowEffectTrail(false);
                    TweenPosition.Deactive(player.gameObject);
                    TweenRotation.Deactive(player.gameObject);
                    TweenPosition.Tween(player.gameObject, desTransform.position, false, EaseType.Spring, LoopType.None, 0.8f, () => { player.ShowEffectTrail(true); });
                    TweenRotation.Tween(player.gameObject, desTransform.rotation.eulerAngles, false, EaseType.Linear, LoopType.None, 0.8f, null);
                    player.transform.position = desTransform.position;
                    player.transform.rotation = desTransform.rotation;
                    player.DestroyUIFaceCamera();
                }
                startIndex++;
            }
        }
        m_SceneCamera.ChangeState(GetCameraStateBySettingsData(), dictDancer.Count);
    }
    /// <summary>
    /// Clears bit 26 of the scene camera's culling mask when bEmpty is true and sets it when false.
    /// Other layers are left untouched.
    /// </summary>
    public void EmptyScene(bool bEmpty)
    {
        if (m_SceneCamera != null)
        {
            int layer = 1 << 26;
            if (bEmpty)
            {
                m_SceneCamera.TargetCamera.cullingMask &= ~layer;
            }
            else
            {
                m_SceneCamera.TargetCamera.cullingMask |= layer;
            }
        }
    }

    public int MoveGVGCamera(float moveValue)
    {
        return m_GVGCamera.Move(moveValue);
    }

    /// <summary>
    /// Calls SetActive only when the active state actually differs from isPlay.
    /// </summary>
    public void SetGVGSuccessEffect(int index,bool isPlay)
    {
        if (m_GVGSuccessEffect[index].activeSelf != isPlay)
        {
            m_GVGSuccessEffect[index].SetActive(isPlay);
        }
    }

    public void SetGVGBattleEffect(int index, bool isPlay)
    {
        if (m_GVGBattleEffect[index].activeSelf != isPlay)
        {
            m_GVGBattleEffect[index].SetActive(isPlay);
        }
    }

    /// <summary>
    /// true forces Custom and false forces Normal, whatever the DancePerspective setting says. The
    /// camera's current player count is kept.
    /// </summary>
    public void FixCamera(bool isFix)
    {
        if (m_SceneCamera != null)
        {
            m_SceneCamera.ChangeState(isFix ? ESceneCameraState.Custom :ESceneCameraState.Normal, m_SceneCamera.PlayerCount);
        }
    }

    /// <summary>
    /// Unity draws cameras in ascending depth order. Depth -1 makes the scene render first, so
    /// cameras with higher depth, such as the UI camera, draw over it.
    /// </summary>
    private void ShowUIHideSceneUI()
    {
        if (m_CurSceneCamera != null)
        {
            m_CurSceneCamera.depth = -1f;
        }
        else
        {
            Debug.LogError("current scene camera is missing");
        }
    }

    /// <summary>
    /// A depth one above the UI camera's makes the scene render after the UI camera, on top of it.
    /// If either camera is missing, it only logs an error.
    /// </summary>
    private void HideUIShowSceneUI()
    {
        if (m_CurSceneCamera != null && UIManager.GetUICamera() != null)
        {
            m_CurSceneCamera.depth = UIManager.GetUICamera().depth + 1f;
        }
        else
        {
            Debug.LogError("current scenecamera or uicamera is missing");
        }
    }

    /// <summary>
    /// If the DancePerspective setting is on, the state is Custom; otherwise it is Normal. Every
    /// score- and entry-driven camera update uses this method.
    /// </summary>
    private ESceneCameraState GetCameraStateBySettingsData()
    {
        return PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(EPlayerSettingType.DancePerspective)
                    ? ESceneCameraState.Custom
                    : ESceneCameraState.Normal;
    }
}
