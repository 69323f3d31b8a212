/*
 * Tests the dance group battle on both sides: the server's GuildBattleModule, reached as Battle,
 * and the client's GuildBattleLogic with its GB views. Phases are driven by rewriting the module's
 * schedule. Schedule sets every phase to an hour and back-dates ScheduleStart so that the server's
 * timer lands in the middle of the wanted phase. SetPhase does the same and also waits until the
 * client has been told. Tests build a group with DanceGroupTests helpers, add raw members through
 * Member, then click through the guild and battle views or send protocol messages to check server
 * rules. The module is a static instance, so its settings carry across tests, and the three-second
 * test restores hour-long phases in its finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;
using DanceGroupData = GameServer.DanceGroupData;
using DanceGroupModule = GameServer.DanceGroupModule;
using GuildBattleModule = GameServer.GuildBattleModule;

[Collection("Game")]
public class GuildBattleTests
{
    /// <summary>
    /// The server's battle module, whose settings and per-group battles the tests read and set
    /// directly.
    /// </summary>
    private static GuildBattleModule Battle
    {
        get { return GuildBattleModule.Instance; }
    }

    /// Enters the world, creates a group in the lobby, opens My Guild and sets the battle's phase; returns the group.
    private static DanceGroupData OpenMyGuild(DanceGroupWarPhase phase)
    {
        DanceGroupData group = DanceGroupTests.CreateAndOpen(DanceGroupTests.UniqueName("B"));
        SetPhase(phase);
        return group;
    }

    /// The schedule's settings put the battle half way through a phase an hour long; the server's timer moves it there.
    private static void Schedule(DanceGroupWarPhase phase)
    {
        // Every phase lasts an hour, so a start half way into a phase leaves half an hour before
        // the next one.
        Battle.EnrollSeconds = Battle.PrepareSeconds = Battle.BattleSeconds = Battle.EndSeconds = 3600;
        // For UnOpened, which is not in the list, IndexOf gives -1.
        int index = new[] { DanceGroupWarPhase.Enroll, DanceGroupWarPhase.Prepare, DanceGroupWarPhase.Start, DanceGroupWarPhase.Closed }.ToList().IndexOf(phase);
        // Worked example: Enroll (index 0) starts 1800 s ago; Closed (index 3) starts 12600 s ago,
        // in the fourth hour; UnOpened (-1) starts 1800 s from now, so no phase has begun yet.
        Battle.ScheduleStart = DateTime.Now.AddSeconds(-3600 * index - 1800);
        // The battle ends three phases after the start, so a matching StartEndTime shows that the
        // server took the new durations as well as the phase.
        Assert.True(RunUntil(() => Battle.Phase == phase && Battle.StartEndTime == Battle.ScheduleStart.AddSeconds(3 * 3600)));
    }

    private static void SetPhase(DanceGroupWarPhase phase)
    {
        Schedule(phase);
        // The server's phase is not enough; the client's GuildBattleLogic must have received it
        // too.
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.State == phase));
    }

    [Fact]
    public void TheBoxInTheEnrollPhaseLetsTheLeaderEnrol()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        GBEnrollView enroll = Window<GBEnrollView>();
        // In the Enroll phase the leader's sign-up button is enabled.
        Assert.True(Field<Button>(enroll, "m_SignUpButton").interactable);
        enroll.OnClickEnrollBtn();
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        // Enrolment is set on the client and on the server's battle for the group.
        Assert.True(Battle.BattleOf(group.Info.id).Enrolled);
        // The button turns off once the group is enrolled.
        Assert.False(Field<Button>(enroll, "m_SignUpButton").interactable);
        Assert.True(RunUntil(() => Shows(Tip("GuildBattle_MenuButtonText_Enrolled")) && Shows(Tip("GuildBattle_DispatchList"))));

        // the next round, which the group does not enrol in: past its enrolment the view shows none of the labels
        SetPhase(DanceGroupWarPhase.Prepare);
        SetPhase(DanceGroupWarPhase.Enroll);
        SetPhase(DanceGroupWarPhase.Prepare);
        Window<MyGuildControl>().ShowGBWar();
        // The expired mark is read on the instance taken earlier, so the box reuses that same
        // enroll view.
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null && Field<GameObject>(enroll, "m_ExpiredObj").activeSelf));
        Assert.False(Shows(Tip("GuildBattle_MenuButtonText_Enrolled")) || Shows(Tip("GuildBattle_DispatchList")));
        // The time text is hidden as well.
        Assert.False(Field<Text>(enroll, "m_Time").gameObject.activeInHierarchy);
    }

    /// A raw member approved into the group by the GUI leader.
    private static OtherPlayer Member(DanceGroupData group)
    {
        // The caller owns the returned player and must dispose of it.
        OtherPlayer member = new OtherPlayer();
        member.Send(new PlayerApplyJoinDanceGroupReq { id = group.Info.id });
        Assert.Equal(ErrorID.Success, member.WaitFor<PlayerApplyJoinDanceGroupRsp>().Error);
        // The GUI client, as leader, approves the application; the server's member list shows when
        // it has gone through.
        ClientNet.SendMessage(new ApproveJoinDanceGroupApplyReq { GroupId = group.Info.id, RoleId = member.Role.RoleId });
        Assert.True(RunUntil(() => group.Members.ContainsKey(member.Role.RoleId)));
        return member;
    }

    [Fact]
    public void TheLeaderPicksParticipantsFromTheDispatchList()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        OtherPlayer member = Member(group);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        Window<GBEnrollView>().OnClickEnrollBtn();
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        Window<GBEnrollView>().OnClickUgreBtn();
        Assert.True(RunUntil(() => Window<GBDispatchView>() != null));
        // Before any pick the count is already 1: the member is not yet picked, so the one counted
        // participant is the leader.
        Assert.Equal("1/" + Battle.MaxParticipants, Field<Text>(Window<GBDispatchView>(), "m_AppointMemberCount").text);
        // Single requires exactly one row for the member.
        GBMemberElem row = UnityHost.ActiveComponents<GBMemberElem>().Single(e => Field<ulong>(e, "m_RoleId") == member.Role.RoleId);
        Assert.True(Field<Button>(row, "m_AppointBtn").gameObject.activeSelf);
        row.OnClickAppointBtn();
        // Appointing raises the count to 2 and adds the member to the server's participants.
        Assert.True(RunUntil(() => Field<Text>(Window<GBDispatchView>(), "m_AppointMemberCount").text == "2/" + Battle.MaxParticipants));
        Assert.Contains(member.Role.RoleId, Battle.BattleOf(group.Info.id).Participants);
        // Cancelling takes the member off the server's list again.
        row.OnClickCancleBtn();
        Assert.True(RunUntil(() => !Battle.BattleOf(group.Info.id).Participants.Contains(member.Role.RoleId)));
        member.Dispose();
    }

    /// The schedule runs the phases in turn, each with the round's times, as its settings say.
    [Fact]
    public void TheScheduleRunsThePhasesInTurnWithTheirTimes()
    {
        // Starts with the battle not yet opened, so the schedule below drives every phase from the
        // beginning.
        OpenMyGuild(DanceGroupWarPhase.UnOpened);
        GuildBattleLogic logic = GuildBattleLogic.Instance;
        List<DanceGroupWarPhase> phases = new List<DanceGroupWarPhase>();
        List<DateTime[]> times = new List<DateTime[]>();
        // At each phase notice, records the client's state and its four times.
        Callback listener = () =>
        {
            phases.Add(logic.State);
            times.Add(new[] { logic.EnrollEndTime, logic.PrepareBeginTime, logic.PrepareEndTime, logic.StartEndTime });
        };
        EventManager.AddL2UEventListener("L2U_GuildBattle_WarPhaseNtf", listener);
        try
        {
            // Three-second phases that start one second from now let a whole round pass within the
            // test.
            Battle.EnrollSeconds = Battle.PrepareSeconds = Battle.BattleSeconds = Battle.EndSeconds = 3;
            DateTime start = DateTime.Now.AddSeconds(1);
            Battle.ScheduleStart = start;
            // A full round takes about 13 s, hence the large frame limit.
            Assert.True(RunUntil(() => phases.Contains(DanceGroupWarPhase.Closed), 20000));
            // Notices from before the round may come first, so the check starts at the first
            // Enroll.
            int first = phases.IndexOf(DanceGroupWarPhase.Enroll);
            Assert.Equal(new[] { DanceGroupWarPhase.Enroll, DanceGroupWarPhase.Prepare, DanceGroupWarPhase.Start, DanceGroupWarPhase.Closed }, phases.Skip(first).Take(4));
            // Every notice carries the same times; for example, enrolment ends at start+3, which
            // is also when prepare begins, prepare ends at start+6 and the battle at start+9.
            Assert.All(times.Skip(first).Take(4), t => Assert.Equal(new[] { start.AddSeconds(3), start.AddSeconds(3), start.AddSeconds(6), start.AddSeconds(9) }, t));
        }
        finally
        {
            EventManager.RemoveL2UEventListener("L2U_GuildBattle_WarPhaseNtf", listener);
            // Restores hour-long phases with the start half an hour ahead, so later tests do not
            // see the fast timer running.
            Schedule(DanceGroupWarPhase.UnOpened);
        }
    }

    /// Donations in the prepare phase count for the group's prepare progress.
    [Fact]
    public void ThePreparePhaseShowsProgressAndRewards()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        Window<GBEnrollView>().OnClickEnrollBtn();
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        SetPhase(DanceGroupWarPhase.Prepare);
        // Gives 12 of item 5102, the resource that the donation box takes here.
        GiveMe(5102, 12);
        Window<MyGuildControl>().OnActivityBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildActivityView>() != null));
        Window<MyGuildActivityView>().OnDonateBtnClick();
        Window<PlayerDGDonateResBox>().OnMaxResCount(1);
        Window<PlayerDGDonateResBox>().OnAffirmDonateRes();
        // An empty bag shows all 12 were donated.
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5102) == 0));
        Window<MyGuildActivityView>().OnShowGBWar();
        Assert.True(RunUntil(() => Window<GBPrepare>() != null));
        // Twelve donated items count as 120 of 600 prepare resource and 12 of 60 contribution.
        Assert.Equal("120/600", Field<Text>(Window<GBPrepare>(), "m_ResourcePersentText").text);
        Assert.Equal("12/60", Field<Text>(Window<GBPrepare>(), "m_ContriButionPersentText").text);
        Window<GBPrepare>().OnClickRewardBtn();
        // The reward view lists six item briefs.
        Assert.True(RunUntil(() => Window<GBRewardView>() != null && Window<GBRewardView>().GetComponentsInChildren<CommonItemBrief>().Length == 6));
        // the group's and the member's rewards of each level are items of the item table
        Assert.All(Window<GBRewardView>().GetComponentsInChildren<CommonItemBrief>(), i => Assert.NotNull(i.ItemStaticData));
        Window<GBPrepare>().OnClickDonateBtn();
        // Donating from the prepare view closes it and opens the donation box.
        Assert.True(RunUntil(() => Window<PlayerDGDonateResBox>() != null && Window<GBPrepare>() == null));
        Window<MyGuildActivityView>().OnShowGBWar();
        Assert.True(RunUntil(() => Window<GBPrepare>() != null));
    }

    [Fact]
    public void AChallengeFromTheStageMapCountsAndShowsInTheRankingAndRecords()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        // Enrols by message instead of through the view.
        ClientNet.SendMessage(new DanceGroupWarEnrollReq());
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        SetPhase(DanceGroupWarPhase.Start);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GuildBattleControl>() != null));
        GuildBattleControl battle = Window<GuildBattleControl>();
        // The map has one icon per stage.
        GBStageInfoControl[] stageIcons = Field<GBStageInfoControl[]>(battle, "m_StageInfoControls");
        Assert.Equal(Battle.StageCount, stageIcons.Length);
        GBStageInfoControl stageIcon = stageIcons[1];
        // Stage names run "Stage1" upwards, so the icon at index 1 is Stage2; the name can arrive
        // after the view opens.
        Assert.True(RunUntil(() => Field<Text>(stageIcon, "m_StageName").text == "Stage2"));
        Assert.Equal("Stage" + Battle.StageCount, Field<Text>(stageIcons[Battle.StageCount - 1], "m_StageName").text);
        // No challenge is used yet, so the count shows ChallengeTimes out of ChallengeTimes.
        Assert.Equal(Battle.ChallengeTimes + "/" + Battle.ChallengeTimes, Field<Text>(Field<GBChallengeInfo>(battle, "m_ChallengeInfo"), "m_ChallengeTimes").text);
        stageIcon.OnClickStage();
        GBStageInfoView stage = Field<GBStageInfoView>(battle, "m_StageInfoView");
        Assert.True(RunUntil(() => stage.gameObject.activeSelf));
        // The icon at index 1 opens stage id 2.
        Assert.Equal(2, Field<int>(stage, "m_StageId"));
        stage.OnChallengeBtnClick();
        stage.ConfirmView.OnConfirmBtnClick();
        Assert.True(RunUntil(() => Window<AuditionMatchControl>() != null, 600));
        MatchJobTests.PlayPerfectRound(Window<AuditionMatchControl>()); // combo and Perfect streak 1
        Assert.True(RunUntil(() => Window<SummarizeWnd>() != null, 3600)); // the stage's song lasts 60 s (1800 frames)
        MyScoresInfo mine = Field<MyScoresInfo>(Window<SummarizeWnd>(), "m_MyScoreInfo");
        string[] results = { Field<Text>(mine, "m_ComboCount").text, Field<Text>(mine, "m_Combo_P_Count").text };
        Assert.Equal(new[] { "1", "1" }, results);
        // One challenge is spent by this round.
        Assert.Equal(Battle.ChallengeTimes - 1, GuildBattleLogic.Instance.LeftChallengeTimes);
        Window<SummarizeWnd>().OnLeaveDanceRoom();
        // Leaving the dance room leads to the challenge result view and closes the summary.
        Assert.True(RunUntil(() => Window<GBChallengeResultView>() != null));
        Assert.Null(Window<SummarizeWnd>());
        // The occupy label shows, so the challenge took the stage.
        Assert.True(Field<Text>(Window<GBChallengeResultView>(), "m_OccupyLabel").gameObject.activeSelf);
        // The battle window is read again after the dance room, and the checks below use the new
        // read.
        battle = Window<GuildBattleControl>();
        Assert.True(RunUntil(() => Field<Text>(Field<GBChallengeInfo>(battle, "m_ChallengeInfo"), "m_ChallengeTimes").text == (Battle.ChallengeTimes - 1) + "/" + Battle.ChallengeTimes));
        GBStageInfoBrief holder = Field<GBStageInfoBrief>(Field<GBStageInfoControl[]>(battle, "m_StageInfoControls")[1], "m_OccupyInfo");
        // Stage2's holder now shows the main player's name.
        Assert.True(RunUntil(() => holder.gameObject.activeInHierarchy && Field<Text>(holder, "m_PlayerName").text == GamePlayer.MainPlayer.PlayerAttr.AttrData.Name));
        battle.OnClickRankBtn();
        GBRankRecordView rank = Field<GBRankRecordView>(battle, "m_RankRecordView");
        Assert.True(RunUntil(() => rank.gameObject.activeSelf));
        Assert.Contains(Field<System.Collections.Generic.List<DanceGroupWarGroupRankingInfo>>(Field<GBRankView>(rank, "m_RankView"), "groupRankingList"), r => r.groupId == group.Info.id);
        // The ranking lists the group, and the records hold its attack on Stage2.
        Assert.Contains(Field<System.Collections.Generic.List<ChallengeRecord>>(Field<GBRealTimeRecordView>(rank, "m_RecordView"), "challengeRecords"), r => r.attacker.groupId == group.Info.id && r.stageName == "Stage2");
        rank.OnClickRecordBtn();
        Assert.True(RunUntil(() => Shows("All attacks") && UnityHost.ActiveComponents<GBRealTimeRecordItem>().Count == 1));
        // The record line names the player, the group, the stage and the group's current stars.
        Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.Name + " of " + group.Info.name + " took Stage2 and won " + Battle.BattleOf(group.Info.id).Scores + " stars",
            Field<Text>(UnityHost.ActiveComponents<GBRealTimeRecordItem>()[0], "m_TopTxt").text);
        UnityHost.ActiveComponents<GBRealTimeRecordItem>()[0].OnClickDetail();
        GBRecordDetail detail = Field<GBRealTimeRecordView>(rank, "m_RecordView").RecordDetailView;
        // The record's detail repeats the combo and Perfect streak shown in the summary.
        Assert.Equal(results, new[] { Field<Text>(detail, "m_ChallengerComboTxt").text, Field<Text>(detail, "m_ChallengerConPTxt").text });
        rank.OnClickClose();
        // Closing is checked after a fixed few frames, since there is no condition to wait on.
        RunFrames(5);
        Assert.False(rank.gameObject.activeSelf);
        // The battle is still on its own scene, not the world map.
        Assert.NotEqual("NewWorldMap", MSceneBehaviour.Current.name);
        battle.OnClickCloseBtn();
        // Closing the battle returns to the world map scene with the main player present.
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null && Window<GuildBattleControl>() == null && MSceneBehaviour.Current.name == "NewWorldMap" && GamePlayer.MainPlayer != null));
    }

    [Fact]
    public void ThePhaseComesOnLogin()
    {
        Start();
        // A raw leader enrols in the Enroll phase, then the phase moves to Prepare before the
        // client logs in with that account.
        OtherPlayer leader = new OtherPlayer();
        DanceGroupTests.GiveCharter(leader.Role.RoleId);
        leader.Send(new PlayerCreateDanceGroupReq { name = "L" + leader.Role.Name, badge = 1 });
        Assert.Equal(ErrorID.Success, leader.WaitFor<PlayerCreateDanceGroupRsp>().Error);
        Schedule(DanceGroupWarPhase.Enroll);
        leader.Send(new DanceGroupWarEnrollReq());
        Assert.Equal(ErrorID.Success, leader.WaitFor<DanceGroupWarEnrollRsp>().error);
        Schedule(DanceGroupWarPhase.Prepare);
        // Disconnects every raw player, the leader too, before the client logs in with the
        // leader's account.
        OtherPlayer.CloseAll();
        EnterServer();
        // Before login the client has not been told the phase.
        Assert.Equal(DanceGroupWarPhase.UnOpened, GuildBattleLogic.Instance.State);
        Login(leader.Role.Account, "pw");
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        // Login brings the current phase, the group's enrolment and the leader's job.
        Assert.Equal(DanceGroupWarPhase.Prepare, GuildBattleLogic.Instance.State);
        Assert.True(GuildBattleLogic.Instance.IsEnroll);
        Assert.Equal(EDGJob.Leader, GuildBattleLogic.Instance.Job);
        Assert.True(RunUntil(() => Window<GuildBattleMenuButton>() != null));
        // In the Prepare phase the menu button opens the prepare view.
        Window<GuildBattleMenuButton>().OnClick();
        Assert.True(RunUntil(() => Window<GBPrepare>() != null));
        Window<GBPrepare>().OnClickDonateBtn();
        Assert.True(RunUntil(() => Window<MyGuildActivityView>() != null && Window<PlayerDGDonateResBox>() != null));
    }

    [Fact]
    public void ThePhaseDecidesTheScreen()
    {
        OpenMyGuild(DanceGroupWarPhase.UnOpened);
        MyGuildControl guild = Window<MyGuildControl>();
        guild.ShowGBWar();
        // Nothing is expected to open, so a fixed few frames run instead of waiting.
        RunFrames(5);
        // In the UnOpened phase the battle box does not open at all.
        Assert.Null(Window<GBBox>());
        SetPhase(DanceGroupWarPhase.Enroll);
        guild.ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        // In the Enroll phase the enroll view opens without the expired mark.
        Assert.False(Field<GameObject>(Window<GBEnrollView>(), "m_ExpiredObj").activeSelf);
        SetPhase(DanceGroupWarPhase.Prepare);
        guild.ShowGBWar();
        // Only waits; the assert below checks the result.
        RunUntil(() => Field<GameObject>(Window<GBEnrollView>(), "m_ExpiredObj").activeSelf);
        Assert.True(Field<GameObject>(Window<GBEnrollView>(), "m_ExpiredObj").activeSelf);
        // This group never enrolled, so Prepare shows the expired enroll view instead of the
        // prepare view.
        Assert.Null(Window<GBPrepare>());
        // The box is hidden so the Start phase reopens it.
        Window<GBBox>().HideView();
        SetPhase(DanceGroupWarPhase.Start);
        guild.ShowGBWar();
        // In the Start phase as well, the unenrolled group sees the expired enroll view.
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null && Field<GameObject>(Window<GBEnrollView>(), "m_ExpiredObj").activeSelf));
    }

    [Fact]
    public void OnlyTheLeaderEnrolsAndPicks()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        OtherPlayer member = Member(group);
        member.Send(new DanceGroupWarEnrollReq());
        // A member cannot enrol the group, and nothing changes on the server.
        Assert.Equal(ErrorID.DG_NotEnoughQualification, member.WaitFor<DanceGroupWarEnrollRsp>().error);
        Assert.False(Battle.BattleOf(group.Info.id).Enrolled);
        ClientNet.SendMessage(new DanceGroupWarEnrollReq());
        // Once the leader enrols, the member's phase notice says the group is enrolled and gives
        // the member's job as Member.
        Assert.True(member.WaitFor<DanceGroupWarPhaseNtf>(n => n.isEnroll).job == EDGJob.Member);
        member.Send(new DanceGroupWarEditParticipateMemberReq { roleId = member.Role.RoleId, participate = true });
        // A member picking themselves is answered with participate false and is left off the list.
        Assert.False(member.WaitFor<DanceGroupWarEditParticipateMemberRsp>().participate);
        Assert.DoesNotContain(member.Role.RoleId, Battle.BattleOf(group.Info.id).Participants);
        member.Dispose();
    }

    [Fact]
    public void ChallengesStopAtTheirCount()
    {
        Start();
        // The phase is set before the group exists, so the group is created in the Enroll phase.
        Schedule(DanceGroupWarPhase.Enroll);
        OtherPlayer leader = new OtherPlayer();
        DanceGroupTests.GiveCharter(leader.Role.RoleId);
        leader.Send(new PlayerCreateDanceGroupReq { name = "C" + leader.Role.Name, badge = 1 });
        Assert.Equal(ErrorID.Success, leader.WaitFor<PlayerCreateDanceGroupRsp>().Error);
        leader.Send(new DanceGroupWarStartChallengeReq { StageId = 1 });
        // A challenge before the Start phase fails with War_FightNotReady.
        Assert.Equal(ErrorID.War_FightNotReady, leader.WaitFor<DanceGroupWarStartChallengeRsp>().error);
        leader.Send(new DanceGroupWarEnrollReq());
        Assert.Equal(ErrorID.Success, leader.WaitFor<DanceGroupWarEnrollRsp>().error);
        Schedule(DanceGroupWarPhase.Start);
        // The Start notice gives the full challenge count.
        Assert.Equal(Battle.ChallengeTimes, leader.WaitFor<DanceGroupWarPhaseNtf>(n => n.phase == DanceGroupWarPhase.Start).leftChallengeTimes);
        for (int i = 1; i <= Battle.ChallengeTimes; i++)
        {
            // Stages are taken from the last one down: for i = 1, stage StageCount; the notice
            // then shows ChallengeTimes - 1 left.
            leader.Send(new DanceGroupWarStartChallengeReq { StageId = Battle.StageCount + 1 - i });
            Assert.Equal(ErrorID.Success, leader.WaitFor<DanceGroupWarStartChallengeRsp>().error);
            Assert.NotNull(leader.WaitFor<DanceGroupWarPhaseNtf>(n => n.leftChallengeTimes == Battle.ChallengeTimes - i));
            // Each challenge puts the leader into a group-war dance scene, which the leader leaves
            // before the next one.
            Assert.Equal((int)ESceneTypeDef.GroupWarDance, leader.WaitFor<PlayerJoinSceneRsp>().sceneType);
            leader.Send(new PlayerLeaveSceneReq());
        }
        leader.Send(new DanceGroupWarStartChallengeReq { StageId = 1 });
        // One more challenge after the count is spent fails with War_NoChallengeTime.
        Assert.Equal(ErrorID.War_NoChallengeTime, leader.WaitFor<DanceGroupWarStartChallengeRsp>().error);
        leader.Dispose();
    }

    [Fact]
    public void AMemberUrgesTheLeaderInsteadOfEnrolling()
    {
        Start();
        OtherPlayer leader = new OtherPlayer();
        DanceGroupTests.GiveCharter(leader.Role.RoleId);
        leader.Send(new PlayerCreateDanceGroupReq { name = "U" + leader.Role.Name, badge = 1 });
        Assert.Equal(ErrorID.Success, leader.WaitFor<PlayerCreateDanceGroupRsp>().Error);
        // The group's id is read from the server's data for the leader's role.
        uint groupId = Server.Data.Roles[leader.Role.RoleId].DanceGroupId;
        // The GUI player enters the world as a new role to join the raw leader's group.
        EnterWorld();
        ClientNet.SendMessage(new PlayerApplyJoinDanceGroupReq { id = groupId });
        Assert.True(RunUntil(() => DanceGroupModule.Instance.Find(groupId).Applicants.Contains(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)));
        leader.Send(new ApproveJoinDanceGroupApplyReq { GroupId = groupId, RoleId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId });
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId == groupId));
        // Sending the message to the scene's game object enters the group lobby directly.
        MSceneBehaviour.Current.gameObject.SendMessage("OnEnterDanceGroupLobby");
        Assert.True(RunUntil(() => Window<GuildLobbyView>() != null));
        Window<GuildLobbyView>().OnMyGuildBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildControl>() != null));
        SetPhase(DanceGroupWarPhase.Enroll);
        // The client knows the main player is only a member.
        Assert.Equal(EDGJob.Member, GuildBattleLogic.Instance.Job);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        GBEnrollView enroll = Window<GBEnrollView>();
        // A member's sign-up button is disabled, and the urge button is shown instead.
        Assert.False(Field<Button>(enroll, "m_SignUpButton").interactable);
        Assert.True(Field<Button>(enroll, "m_UrgeButton").gameObject.activeSelf);
        enroll.OnClickUgreBtn();
        Assert.True(RunUntil(() => Window<TipsBoxControl>() != null));
        // The urge reaches the leader as a chat notice from the main player that contains the urge
        // tip's text.
        Assert.Contains(Tip("GuildBattle_UrgeLeaderEnrollTip"), leader.WaitFor<PlayerChatNtf>(n => n.info.id == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId).req.message);
        leader.Dispose();
    }
}
