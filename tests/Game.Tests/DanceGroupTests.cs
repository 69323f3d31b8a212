using System.Linq;
using DanceGroupData = GameServer.DanceGroupData;
using DanceGroupModule = GameServer.DanceGroupModule;
using RoleData = GameServer.RoleData;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class DanceGroupTests
{
    private static DanceGroupModule Groups
    {
        get { return DanceGroupModule.Instance; }
    }

    private static GuildLobbyView OpenLobby()
    {
        MSceneBehaviour.Current.gameObject.SendMessage("OnEnterDanceGroupLobby");
        Assert.True(RunUntil(() => Window<GuildLobbyView>() != null));
        return Window<GuildLobbyView>();
    }

    /// Enters the world, creates a group in the lobby and opens My Guild; returns the group.
    private static DanceGroupData CreateAndOpen(string groupName)
    {
        string name = EnterWorld();
        RoleData role = Server.Data.FindRoleByName(name);
        GuildLobbyView lobby = OpenLobby();
        lobby.OnCreateBtnClick();
        CreateGuildView create = Window<CreateGuildView>();
        UnityHost.SetInputText(Field<InputField>(create, "m_GuildNameInput"), groupName);
        create.OnCreateBtnClick();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId != 0));
        Assert.True(Field<GameObject>(lobby, "m_MyGuildBtn").activeSelf);
        lobby.OnMyGuildBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildControl>() != null && Shows(groupName)));
        return Groups.Find(role.DanceGroupId);
    }

    private static string UniqueName(string prefix)
    {
        return prefix + NewAccount().Split('_')[1];
    }

    [Fact]
    public void CreateInTheLobbyThenMyGuildShowsItsInfoAndMembers()
    {
        string groupName = UniqueName("Crew");
        DanceGroupData group = CreateAndOpen(groupName);
        Assert.Equal(groupName, group.Info.name);
        Assert.Equal(EDGJob.Leader, group.Members.Values.Single().job);
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<MyGuildMemberItem>().Any(i => i.MemberInfo != null && i.MemberInfo.id == group.Info.leaderId)));
        Assert.True(Shows(group.Info.leaderName));
    }
}
