using System;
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
    private static GuildBattleModule Battle
    {
        get { return GuildBattleModule.Instance; }
    }

    /// Enters the world, creates a group in the lobby, opens My Guild and sets the battle's phase; returns the group.
    private static DanceGroupData OpenMyGuild(DanceGroupWarPhase phase)
    {
        string name = EnterWorld();
        MSceneBehaviour.Current.gameObject.SendMessage("OnEnterDanceGroupLobby");
        Assert.True(RunUntil(() => Window<GuildLobbyView>() != null));
        GuildLobbyView lobby = Window<GuildLobbyView>();
        lobby.OnCreateBtnClick();
        CreateGuildView create = Window<CreateGuildView>();
        UnityHost.SetInputText(Field<InputField>(create, "m_GuildNameInput"), "B" + name);
        create.OnCreateBtnClick();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId != 0));
        lobby.OnMyGuildBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildControl>() != null));
        SetPhase(phase);
        return DanceGroupModule.Instance.Find(GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId);
    }

    private static void SetPhase(DanceGroupWarPhase phase)
    {
        Battle.EnrollEndTime = Battle.PrepareBeginTime = Battle.PrepareEndTime = Battle.StartEndTime = DateTime.Now.AddHours(1);
        Battle.SetPhase(phase);
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.State == phase));
    }

    [Fact]
    public void TheBoxInTheEnrollPhaseLetsTheLeaderEnrol()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        GBEnrollView enroll = Window<GBEnrollView>();
        Assert.True(Field<Button>(enroll, "m_SignUpButton").interactable);
        enroll.OnClickEnrollBtn();
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        Assert.True(Battle.BattleOf(group.Info.id).Enrolled);
        Assert.False(Field<Button>(enroll, "m_SignUpButton").interactable);
    }

    /// A raw member approved into the group by the GUI leader.
    private static RawClient Member(DanceGroupData group)
    {
        RawClient member = new RawClient();
        member.Send(new PlayerApplyJoinDanceGroupReq { id = group.Info.id });
        Assert.Equal(ErrorID.Success, member.Wait<PlayerApplyJoinDanceGroupRsp>().Error);
        ClientNet.SendMessage(new ApproveJoinDanceGroupApplyReq { GroupId = group.Info.id, RoleId = member.RoleId });
        Assert.True(RunUntil(() => group.Members.ContainsKey(member.RoleId)));
        return member;
    }

    [Fact]
    public void TheLeaderPicksParticipantsFromTheDispatchList()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        RawClient member = Member(group);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        Window<GBEnrollView>().OnClickEnrollBtn();
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        Window<GBEnrollView>().OnClickUgreBtn();
        Assert.True(RunUntil(() => Window<GBDispatchView>() != null));
        Assert.Equal("1/" + Battle.MaxParticipants, Field<Text>(Window<GBDispatchView>(), "m_AppointMemberCount").text);
        GBMemberElem row = UnityHost.ActiveComponents<GBMemberElem>().Single(e => Field<ulong>(e, "m_RoleId") == member.RoleId);
        Assert.True(Field<Button>(row, "m_AppointBtn").gameObject.activeSelf);
        row.OnClickAppointBtn();
        Assert.True(RunUntil(() => Field<Text>(Window<GBDispatchView>(), "m_AppointMemberCount").text == "2/" + Battle.MaxParticipants));
        Assert.Contains(member.RoleId, Battle.BattleOf(group.Info.id).Participants);
        row.OnClickCancleBtn();
        Assert.True(RunUntil(() => !Battle.BattleOf(group.Info.id).Participants.Contains(member.RoleId)));
        member.Close();
    }

    [Fact]
    public void ThePreparePhaseShowsProgressAndRewards()
    {
        DanceGroupData group = OpenMyGuild(DanceGroupWarPhase.Enroll);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBEnrollView>() != null));
        Window<GBEnrollView>().OnClickEnrollBtn();
        Assert.True(RunUntil(() => GuildBattleLogic.Instance.IsEnroll));
        Battle.Contribute(group.Info.id, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, 12);
        SetPhase(DanceGroupWarPhase.Prepare);
        Window<MyGuildControl>().ShowGBWar();
        Assert.True(RunUntil(() => Window<GBPrepare>() != null));
        Assert.Equal("120/600", Field<Text>(Window<GBPrepare>(), "m_ResourcePersentText").text);
        Assert.Equal("12/60", Field<Text>(Window<GBPrepare>(), "m_ContriButionPersentText").text);
        Window<GBPrepare>().OnClickRewardBtn();
        Assert.True(RunUntil(() => Window<GBRewardView>() != null));
    }
}
