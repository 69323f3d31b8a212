using System.Collections.Generic;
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

    /// The applicant's row as the prefab's list would hold it (the placeholder list has no rows of its own).
    private static DGAppliedInfoElem Row(DGAppliedPagination pages, ulong roleId)
    {
        DGAppliedInfoElem row = Field<GameObject>(pages, "m_DGInfoGroup").transform.Find("Row" + roleId).GetComponent<DGAppliedInfoElem>();
        row.InitDgAppliedInfo(Field<List<JoinDanceGroupApplicantBody>>(pages, "m_DGInfoList").Single(a => a.roleId == roleId));
        return row;
    }

    /// A raw second client that creates a group of its own; returns the group.
    private static DanceGroupData RawGroup(out RawClient leader)
    {
        leader = new RawClient();
        string name = UniqueName("Raw");
        leader.Send(new PlayerCreateDanceGroupReq { name = name, badge = 2 });
        Assert.Equal(ErrorID.Success, leader.Wait<PlayerCreateDanceGroupRsp>().Error);
        return Groups.Find(Server.Data.Roles[leader.RoleId].DanceGroupId);
    }

    private static RawClient Applicant(DanceGroupData group)
    {
        RawClient client = new RawClient();
        client.Send(new PlayerApplyJoinDanceGroupReq { id = group.Info.id });
        Assert.Equal(ErrorID.Success, client.Wait<PlayerApplyJoinDanceGroupRsp>().Error);
        return client;
    }

    [Fact]
    public void LobbyBrowsesSearchesAppliesAndCancels()
    {
        Groups.PageSize = 3;
        EnterWorld();
        RawClient leader;
        DanceGroupData group = RawGroup(out leader);
        GuildLobbyView lobby = OpenLobby();
        Assert.True(RunUntil(() => Field<Text>(lobby, "m_PageTxt").text.StartsWith("1/")));
        UnityHost.SetInputText(Field<InputField>(lobby, "m_SearchInput"), group.Info.id.ToString());
        lobby.OnSearchBtnClick();
        Assert.True(RunUntil(() => Field<Text>(lobby, "m_GuildNameTxt").text == group.Info.name));
        Assert.Equal("0/5", Field<Text>(lobby, "m_AppliedCountTxt").text);
        GuildListItem item = UnityHost.ActiveComponents<GuildListItem>().Single(i => i.GuildId == group.Info.id);
        item.OnApplyBtnClick();
        Assert.True(RunUntil(() => item.HasApplied));
        Assert.Equal("1/5", Field<Text>(lobby, "m_AppliedCountTxt").text);
        Assert.Contains(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, group.Applicants);
        item.OnApplyBtnClick();
        Assert.True(RunUntil(() => !item.HasApplied));
        Assert.Equal("0/5", Field<Text>(lobby, "m_AppliedCountTxt").text);
        Assert.Empty(group.Applicants);
        leader.Close();
    }

    [Fact]
    public void ApplicationsStopAtTheLimitAndTwiceIsRefused()
    {
        Start();
        RawClient player = new RawClient();
        RawClient leader;
        for (int i = 0; i < Groups.MaxApplications; i++)
        {
            player.Send(new PlayerApplyJoinDanceGroupReq { id = RawGroup(out leader).Info.id });
            Assert.Equal(ErrorID.Success, player.Wait<PlayerApplyJoinDanceGroupRsp>().Error);
        }
        DanceGroupData last = RawGroup(out leader);
        player.Send(new PlayerApplyJoinDanceGroupReq { id = last.Info.id });
        Assert.Equal(ErrorID.DG_ApplyingOutOfRange, player.Wait<PlayerApplyJoinDanceGroupRsp>().Error);
        player.Send(new PlayerCancelApplyJoinDanceGroupReq { id = last.Info.id });
        Assert.Equal(ErrorID.DG_NotAppliedYet, player.Wait<PlayerCancelApplyJoinDanceGroupRsp>().Error);
        RawClient other = Applicant(last);
        other.Send(new PlayerApplyJoinDanceGroupReq { id = last.Info.id });
        Assert.Equal(ErrorID.DG_DeplicatedApplying, other.Wait<PlayerApplyJoinDanceGroupRsp>().Error);
        player.Send(new PlayerGetDanceGroupInfoAppliedListReq());
        Assert.Equal(Groups.MaxApplications, player.Wait<PlayerGetDanceGroupInfoAppliedListRsp>().AppliedCount);
    }

    [Fact]
    public void ApplicantsAreAgreedOrRefused()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        RawClient agreed = Applicant(group);
        RawClient refused = Applicant(group);
        Window<MyGuildControl>().OnApplicationBtnClick();
        DGAppliedPagination pages = Field<DGAppliedPagination>(Window<MyGuildControl>(), "m_AppliedPagination");
        Assert.True(RunUntil(() => Field<List<JoinDanceGroupApplicantBody>>(pages, "m_DGInfoList").Count == 2));
        Row(pages, agreed.RoleId).OnAgreeApplyButton();
        Assert.Equal(group.Info.id, agreed.Wait<UpdateDanceGroupInfoNtf>().GroupInfo.GroupBaseInfo.id);
        Assert.Equal(EDGJob.Member, group.Members[agreed.RoleId].job);
        Assert.True(RunUntil(() => Field<List<JoinDanceGroupApplicantBody>>(pages, "m_DGInfoList").Count == 1));
        Row(pages, refused.RoleId).OnRefuseApplyButton();
        Assert.Equal(group.Info.id, refused.Wait<RejectJoinDanceGroupApplyNtf>().GroupId);
        Assert.Empty(group.Applicants);
        Assert.False(group.Members.ContainsKey(refused.RoleId));
    }
}
