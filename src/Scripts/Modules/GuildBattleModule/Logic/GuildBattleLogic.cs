/*
 * Keeps the client-side state of the dance group war and passes server messages on to the UI.
 * RegistLogicMsg binds each protocol id to a handler. Each handler casts the message body and
 * drops the message if the cast fails. It then does one of three things: stores fields (phase,
 * enroll flag, job, challenge counts, phase times), writes into a view that UIManager currently
 * finds, or broadcasts an L2U event for UI listeners. The main UI notification fills a stage
 * name-to-id map, and GetStageIconNameByStageName reads that map later, so icon lookups return
 * empty until that notification has arrived. EnterGBScene opens the battle window and then sends a
 * main UI request with opCode 1.
 */
using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

public class GuildBattleLogic : LogicModule
{
    /// <summary>
    /// Single shared instance, created the first time Instance is read and returned by every later
    /// read.
    /// </summary>
    private static GuildBattleLogic s_GuildBattleLogic = null;

    /// <summary>
    /// Stage name to stage id. Rebuilt from each main UI notification that carries stage icon infos
    /// and emptied by ClearLogicData; entries with null or empty names are never stored.
    /// </summary>
    private Dictionary<string, int> m_StageIdByName = new Dictionary<string, int>();

    public static GuildBattleLogic Instance
    {
        get
        {
            if (s_GuildBattleLogic == null)
            {
                s_GuildBattleLogic = new GuildBattleLogic();
            }
            return s_GuildBattleLogic;
        }
    }

    /// <summary>
    /// Current war phase. Overwritten by each phase notification and reset to UnOpened by
    /// ClearLogicData.
    /// </summary>
    public DanceGroupWarPhase State { get; set; }

    public bool IsEnroll { get; private set; }

    public EDGJob Job { get; private set; }

    /// <summary>
    /// Replaced by each phase notification, and lowered locally by one, never below zero, after
    /// each start-challenge response that passes CheckError.
    /// </summary>
    public int LeftChallengeTimes { get; private set; }

    public int TotalChallengeTimes { get; private set; }

    /// <summary>
    /// The four phase times below come only from the phase notification and are never changed
    /// locally.
    /// </summary>
    public DateTime EnrollEndTime { get; private set; }

    public DateTime PrepareBeginTime { get; private set; }

    public DateTime PrepareEndTime { get; private set; }

    public DateTime StartEndTime { get; private set; }

    /// <summary>
    /// A handler whose message body does not cast to the expected type ignores that message, so an
    /// unexpected body type is silently dropped.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarPhaseStateNtf, OnHandlePhaseNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarOpenEnrollUIRsp, OnHandleOpenEnrollUIRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarEnrollRsp, OnHandleEnrollRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarParticipateMemberListStateNtf, OnHandleParticipateMemberListStateNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarEditParticipateMemberRsp, OnHandleEditParticipateMemberRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarPrepareUIStateNtf, OnHandlePrepareUIStateNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarOpenRewardUIRsp, OnHandleOpenRewardUIRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarMainUIStateNtf, OnHandleMainUIStateNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarStageInfoUIStateNtf, OnHandleStageInfoUIStateNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarStartChallengeRsp, OnHandleStartChallengeRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WarRankingListUIStateNtf, OnHandleRankingListUIStateNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_DANCEGROUP_WAR_CHALLENGE_RESULT_NTF, OnHandleChallengeResultNtf);
    }

    /// <summary>
    /// Resets only the phase, the enroll flag and the stage map. Job, challenge counts and phase
    /// times keep their last values until the next phase notification replaces them.
    /// </summary>
    public override void ClearLogicData()
    {
        State = DanceGroupWarPhase.UnOpened;
        IsEnroll = false;
        m_StageIdByName.Clear();
    }

    /// <summary>
    /// Shows the guild battle window with the challenge result, passing the current scene window id
    /// and the summarize window id, and only then sends the main UI request.
    /// </summary>
    public void EnterGBScene(DanceGroupWarChallengeResultNtf result)
    {
        UIManager.ShowUISync(EWndID.UI_GuildBattle, result, GlobalFunc.GetCurSceneWndID(), EWndID.UI_Summarize);
        DanceGroupWarMainUIReq req = new DanceGroupWarMainUIReq();
        req.opCode = 1;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// Resolves a stage name through the map from the last main UI notification. For example, a
    /// stage stored with id 3 gives "GB_Stage_3", while a null or unknown name gives an empty
    /// string.
    /// </summary>
    public string GetStageIconNameByStageName(string stageName)
    {
        int stageId;
        // The null check comes first because Dictionary.TryGetValue throws on a null key.
        if (stageName != null && m_StageIdByName.TryGetValue(stageName, out stageId))
        {
            return GetStageIconName(stageId);
        }
        return string.Empty;
    }

    private string GetStageIconName(int stageId)
    {
        return "GB_Stage_" + stageId;
    }

    /// <summary>
    /// Overwrites every stored war field in one step, then broadcasts an event with no payload, so
    /// listeners must read the values from this object's properties.
    /// </summary>
    private void OnHandlePhaseNtf(Protocol protocol)
    {
        DanceGroupWarPhaseNtf ntf = protocol.GetBody() as DanceGroupWarPhaseNtf;
        if (ntf == null)
            return;
        State = ntf.phase;
        IsEnroll = ntf.isEnroll;
        Job = ntf.job;
        LeftChallengeTimes = ntf.leftChallengeTimes;
        TotalChallengeTimes = ntf.totalChallengeTimes;
        EnrollEndTime = ntf.enrollEndTime;
        PrepareBeginTime = ntf.prepareBeginTime;
        PrepareEndTime = ntf.prepareEndTime;
        StartEndTime = ntf.startEndTime;
        EventManager.BroadcastL2UEvent("L2U_GuildBattle_WarPhaseNtf", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnHandleOpenEnrollUIRsp(Protocol protocol)
    {
        DanceGroupWarOpenEnrollUIRsp rsp = protocol.GetBody() as DanceGroupWarOpenEnrollUIRsp;
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent<DanceGroupWarOpenEnrollUIRsp>("L2U_GuildBattle_WarOpenEnrollUIRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Only when the body casts and CheckError accepts its error code is the enroll flag set
    /// locally. The phase event is then raised again, so phase listeners refresh without waiting
    /// for a new phase notification.
    /// </summary>
    private void OnHandleEnrollRsp(Protocol protocol)
    {
        DanceGroupWarEnrollRsp rsp = protocol.GetBody() as DanceGroupWarEnrollRsp;
        if (rsp != null && CheckError(rsp.error))
        {
            IsEnroll = true;
            EventManager.BroadcastL2UEvent("L2U_GuildBattle_WarPhaseNtf", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleParticipateMemberListStateNtf(Protocol protocol)
    {
        DanceGroupWarParticipateMemberListStateNtf ntf = protocol.GetBody() as DanceGroupWarParticipateMemberListStateNtf;
        if (ntf != null)
        {
            EventManager.BroadcastL2UEvent<DanceGroupWarParticipateMemberListStateNtf>("L2U_GuildBattle_WarParticipateMemberListStateNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleEditParticipateMemberRsp(Protocol protocol)
    {
        DanceGroupWarEditParticipateMemberRsp rsp = protocol.GetBody() as DanceGroupWarEditParticipateMemberRsp;
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent<DanceGroupWarEditParticipateMemberRsp>("L2U_GuildBattle_WarEditParticipateMemberRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandlePrepareUIStateNtf(Protocol protocol)
    {
        DanceGroupWarPrepareUIStateNtf ntf = protocol.GetBody() as DanceGroupWarPrepareUIStateNtf;
        if (ntf != null)
        {
            EventManager.BroadcastL2UEvent<DanceGroupWarPrepareUIStateNtf>("L2U_GuildBattle_WarPrepareUIStateNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleOpenRewardUIRsp(Protocol protocol)
    {
        DanceGroupWarOpenRewardUIRsp rsp = protocol.GetBody() as DanceGroupWarOpenRewardUIRsp;
        if (rsp != null)
        {
            EventManager.BroadcastL2UEvent<DanceGroupWarOpenRewardUIRsp>("L2U_GuildBattle_DanceGroupWarOpenRewardUIRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The stage map is rebuilt only when stage icon infos are present; a notification without them
    /// keeps the previous map. The broadcast happens in both cases.
    /// </summary>
    private void OnHandleMainUIStateNtf(Protocol protocol)
    {
        DanceGroupWarMainUIStateNtf ntf = protocol.GetBody() as DanceGroupWarMainUIStateNtf;
        if (ntf == null)
            return;
        if (ntf.stageIconInfos != null)
        {
            // Clearing first stops stages that were dropped from the new list from still
            // resolving. If a name appears twice, the later entry's id wins.
            m_StageIdByName.Clear();
            for (int i = 0; i < ntf.stageIconInfos.Count; i++)
            {
                StageIconInfo info = ntf.stageIconInfos[i];
                if (!string.IsNullOrEmpty(info.stageName))
                    m_StageIdByName[info.stageName] = info.stageId;
            }
        }
        EventManager.BroadcastL2UEvent<DanceGroupWarMainUIStateNtf>("L2U_GuildBattle_WarMainUIStateNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// The notification goes straight into the stage info view only if that view is found right
    /// now; otherwise it is dropped and nothing is stored.
    /// </summary>
    private void OnHandleStageInfoUIStateNtf(Protocol protocol)
    {
        DanceGroupWarStageInfoUIStateNtf ntf = protocol.GetBody() as DanceGroupWarStageInfoUIStateNtf;
        GBStageInfoView view = UIManager.FindView<GBStageInfoView>();
        if (ntf != null && view != null)
        {
            // The icon name is built from the notification's stage id directly, not through the
            // name map, so this works even before any main UI notification.
            view.ShowView(ntf, GetStageIconName(ntf.stageId));
        }
    }

    private void OnHandleStartChallengeRsp(Protocol protocol)
    {
        DanceGroupWarStartChallengeRsp rsp = protocol.GetBody() as DanceGroupWarStartChallengeRsp;
        if (rsp != null && CheckError(rsp.error))
        {
            // Math.Max keeps the count from going negative: 0 left stays 0 instead of becoming -1.
            // The next phase notification overwrites this local value anyway.
            LeftChallengeTimes = Math.Max(LeftChallengeTimes - 1, 0);
        }
    }

    /// <summary>
    /// Like the stage info handler, this only fills the ranking view when it is currently found;
    /// otherwise the data is lost.
    /// </summary>
    private void OnHandleRankingListUIStateNtf(Protocol protocol)
    {
        DanceGroupWarRankingListUIStateNtf ntf = protocol.GetBody() as DanceGroupWarRankingListUIStateNtf;
        GBRankRecordView view = UIManager.FindView<GBRankRecordView>();
        if (ntf != null && view != null)
        {
            view.ShowView(ntf);
        }
    }

    private void OnHandleChallengeResultNtf(Protocol protocol)
    {
        DanceGroupWarChallengeResultNtf ntf = protocol.GetBody() as DanceGroupWarChallengeResultNtf;
        if (ntf != null)
        {
            EventManager.BroadcastL2UEvent<DanceGroupWarChallengeResultNtf>("L2U_GuildBattle_DanceGroupWarChallengeResultNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
