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
}
