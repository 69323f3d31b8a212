/*
 * Exercises the dance group features end to end. The game client is driven through its own
 * windows, while extra raw clients (OtherPlayer) send protocol requests directly and wait for
 * replies and notices. Each test checks both what the client shows and the server's DanceGroupData
 * reached through the shared DanceGroupModule singleton. Helpers build state in layers:
 * EnterWorld, then GiveCharter, then a group from CreateAndOpen or RawGroup, then Applicant or
 * Member on top of that group. Some tests change the module's tunables or edit server data
 * directly to reach a case quickly, and Dispose closes the raw clients after every test.
 */
using System.Collections.Generic;
using System.Linq;
using DanceGroupData = GameServer.DanceGroupData;
using DanceGroupModule = GameServer.DanceGroupModule;
using ItemModule = GameServer.ItemModule;
using RoleData = GameServer.RoleData;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// <summary>
/// xUnit runs tests that share a collection name one at a time. That matters here because every
/// test shares the module singleton and the game harness.
/// </summary>
[Collection("Game")]
public class DanceGroupTests : System.IDisposable
{
    /// <summary>
    /// xUnit disposes the test class instance after each test, so raw clients opened by one test,
    /// including leaders returned through out parameters and never used again, are closed before
    /// the next test starts.
    /// </summary>
    public void Dispose()
    {
        OtherPlayer.CloseAll();
    }

    /// <summary>
    /// Points to the server module itself, not a copy. Tunables set through it (PageSize,
    /// ApplySeconds, MemberPageSize) stay changed for later tests unless a test sets them back.
    /// </summary>
    internal static DanceGroupModule Groups
    {
        get { return DanceGroupModule.Instance; }
    }

    internal static GuildLobbyView OpenLobby()
    {
        // Raises lobby entry through SendMessage on the current scene's GameObject rather than by
        // clicking a building.
        MSceneBehaviour.Current.gameObject.SendMessage("OnEnterDanceGroupLobby");
        // RunUntil polls a condition and yields a bool. Wrapping it in Assert.True fails the test
        // on a timeout instead of returning a null window.
        Assert.True(RunUntil(() => Window<GuildLobbyView>() != null));
        return Window<GuildLobbyView>();
    }

    /// Gives a role the charter that founding a group takes, as the server gives items; the game's own player has it in its bag on return.
    internal static void GiveCharter(ulong roleId)
    {
        // The item is granted through the server session of the given role, so this works for raw
        // clients and for the game's own player alike.
        ItemModule.Give(Server.SessionOf(roleId), DanceGroupModule.CharterItemId, 1);
        // Only the game's own player has a bag in this process, so the bag is polled only for that
        // player. The null check covers tests that never entered the world, and the wait ensures a
        // following create click already sees the charter.
        if (GamePlayer.MainPlayer != null && GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == roleId)
        {
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(DanceGroupModule.CharterItemId) > 0));
        }
    }

    /// Enters the world, creates a group in the lobby and opens My Guild; returns the group.
    internal static DanceGroupData CreateAndOpen(string groupName)
    {
        string name = EnterWorld();
        // Takes the server's record of the role that EnterWorld created. That same object is read
        // again at the end, after creation has set its DanceGroupId.
        RoleData role = Server.Data.FindRoleByName(name);
        GiveCharter(role.RoleId);
        GuildLobbyView lobby = OpenLobby();
        lobby.OnCreateBtnClick();
        CreateGuildView create = Window<CreateGuildView>();
        UnityHost.SetInputText(Field<InputField>(create, "m_GuildNameInput"), groupName);
        create.OnCreateBtnClick();
        // A nonzero DanceGroupId on the client shows that the server's create reply has arrived.
        // The lobby button check that follows depends on this.
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId != 0));
        // Checked right away, without polling: once the client knows its group, the lobby must
        // already show the My Guild entry.
        Assert.True(Field<GameObject>(lobby, "m_MyGuildBtn").activeSelf);
        lobby.OnMyGuildBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildControl>() != null && Shows(groupName)));
        // Reads role.DanceGroupId after creation, which by now holds the new group's id, so Find
        // returns the live server group.
        return Groups.Find(role.DanceGroupId);
    }

    internal static string UniqueName(string prefix)
    {
        // Builds a unique name by creating a new account and keeping only the segment after its
        // first underscore. For example, an account name "acct_42" makes UniqueName("Crew") return
        // "Crew42".
        return prefix + NewAccount().Split('_')[1];
    }

    [Fact]
    public void CreateInTheLobbyThenMyGuildShowsItsInfoAndMembers()
    {
        string groupName = UniqueName("Crew");
        DanceGroupData group = CreateAndOpen(groupName);
        Assert.Equal(groupName, group.Info.name);
        // Single() requires exactly one member, the creator, who must hold the Leader job.
        Assert.Equal(EDGJob.Leader, group.Members.Values.Single().job);
        // Waits for a member-list row bound to the leader's id; rows whose MemberInfo is not yet
        // set are skipped.
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<MyGuildMemberItem>().Any(i => i.MemberInfo != null && i.MemberInfo.id == group.Info.leaderId)));
        Assert.True(Shows(group.Info.leaderName));
    }

    [Fact]
    public void TheLobbyClosesBackToTheWorldWhoseBuildingsWorkAgain()
    {
        EnterWorld();
        GuildLobbyView lobby = OpenLobby();
        // Click yields whether the click reached the object, so a missing or inactive close button
        // fails here.
        Assert.True(UnityHost.Click(lobby.transform.Find("m_CloseBtn").gameObject));
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null && Window<GuildLobbyView>() == null));
        // Sending a scene message after the lobby closes, and seeing the rank window open, shows
        // that scene handlers respond again.
        MSceneBehaviour.Current.gameObject.SendMessage("OnShowRank");
        Assert.True(RunUntil(() => Window<RankUIControl>() != null));
    }

    /// The applicant's row that the applicant list shows.
    private static DGAppliedInfoElem Row(ulong roleId)
    {
        DGAppliedInfoElem row = null;
        // The assignment inside the lambda keeps the matching row found on the successful poll, so
        // no second search is needed.
        Assert.True(RunUntil(() => (row = UnityHost.ActiveComponents<DGAppliedInfoElem>().FirstOrDefault(e => e.DgApplyInfo != null && e.DgApplyInfo.roleId == roleId)) != null));
        return row;
    }

    /// A raw second client that creates a group of its own; returns the group.
    private static DanceGroupData RawGroup(out OtherPlayer leader)
    {
        // A new raw client is its own role, which leads the group created below.
        leader = new OtherPlayer();
        GiveCharter(leader.Role.RoleId);
        string name = UniqueName("Raw");
        // Sent directly, bypassing any UI, with badge 2. The following assert requires a Success
        // reply before the group is looked up.
        leader.Send(new PlayerCreateDanceGroupReq { name = name, badge = 2 });
        Assert.Equal(ErrorID.Success, leader.WaitFor<PlayerCreateDanceGroupRsp>().Error);
        // Reads the group id from the server's role table rather than from the reply.
        return Groups.Find(Server.Data.Roles[leader.Role.RoleId].DanceGroupId);
    }

    private static OtherPlayer Applicant(DanceGroupData group)
    {
        OtherPlayer client = new OtherPlayer();
        // The applicant is a fresh raw client, so each call adds a separate role to the group's
        // applicants.
        client.Send(new PlayerApplyJoinDanceGroupReq { id = group.Info.id });
        Assert.Equal(ErrorID.Success, client.WaitFor<PlayerApplyJoinDanceGroupRsp>().Error);
        return client;
    }

    [Fact]
    public void LobbyBrowsesSearchesAppliesAndCancels()
    {
        // With one group per page, the two raw groups below span two pages, which gives the drag
        // something to page through. This value is not set back at the end.
        Groups.PageSize = 1;
        EnterWorld();
        OtherPlayer leader, other;
        DanceGroupData group = RawGroup(out leader);
        RawGroup(out other);
        CommonUI.Instance.MenuBar.OnDanceGroupBtnClick();
        Assert.True(RunUntil(() => Window<GuildLobbyView>() != null));
        GuildLobbyView lobby = Window<GuildLobbyView>();
        Assert.True(RunUntil(() => Field<Text>(lobby, "m_PageTxt").text.StartsWith("1/")));
        // An upward drag of 100 units on the page scroll rect turns to the next page, which the
        // page text then shows as "2/".
        Assert.True(UnityHost.Drag(Field<PageScrollRect>(lobby, "m_PageScrollRect").gameObject, new Vector2(0f, 100f)));
        Assert.True(RunUntil(() => Field<Text>(lobby, "m_PageTxt").text.StartsWith("2/")));
        // A non-numeric search is rejected on the client with the DG_OnlyNumberId tip. That tip is
        // checked without polling, and its OK button is pressed before the next search.
        UnityHost.SetInputText(Field<InputField>(lobby, "m_SearchInput"), "舞");
        lobby.OnSearchBtnClick();
        Assert.True(Shows(Tip("DG_OnlyNumberId")));
        CommonUI.Instance.TipsBox.OnClickOK();
        // An id 1000 above a real group is used as one that does not exist, so the server answers
        // with DG_InvalidGroup.
        UnityHost.SetInputText(Field<InputField>(lobby, "m_SearchInput"), (group.Info.id + 1000).ToString());
        lobby.OnSearchBtnClick();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.DG_InvalidGroup.ToString()))));
        UnityHost.SetInputText(Field<InputField>(lobby, "m_SearchInput"), group.Info.id.ToString());
        lobby.OnSearchBtnClick();
        Assert.True(RunUntil(() => Field<Text>(lobby, "m_GuildNameTxt").text == group.Info.name));
        // The lobby shows how many applications the player has out of five: none before applying
        // and one after.
        Assert.Equal("0/5", Field<Text>(lobby, "m_AppliedCountTxt").text);
        GuildListItem item = UnityHost.ActiveComponents<GuildListItem>().Single(i => i.GuildId == group.Info.id);
        item.OnApplyBtnClick();
        Assert.True(RunUntil(() => item.HasApplied));
        Assert.Equal("1/5", Field<Text>(lobby, "m_AppliedCountTxt").text);
        Assert.Contains(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, group.Applicants);
        // The same apply button on an already applied row cancels the application, which empties
        // the server's applicant set again.
        item.OnApplyBtnClick();
        Assert.True(RunUntil(() => !item.HasApplied));
        Assert.Equal("0/5", Field<Text>(lobby, "m_AppliedCountTxt").text);
        Assert.Empty(group.Applicants);
        leader.Dispose();
    }

    [Fact]
    public void ApplicationsStopAtTheLimitAndTwiceIsRefused()
    {
        // Start is used instead of EnterWorld because this test drives only raw clients.
        Start();
        OtherPlayer player = new OtherPlayer();
        OtherPlayer leader;
        // Applies to MaxApplications distinct groups, each with its own new raw leader. With a
        // limit of N, all N succeed and the next one is refused.
        for (int i = 0; i < Groups.MaxApplications; i++)
        {
            player.Send(new PlayerApplyJoinDanceGroupReq { id = RawGroup(out leader).Info.id });
            Assert.Equal(ErrorID.Success, player.WaitFor<PlayerApplyJoinDanceGroupRsp>().Error);
        }
        DanceGroupData last = RawGroup(out leader);
        player.Send(new PlayerApplyJoinDanceGroupReq { id = last.Info.id });
        Assert.Equal(ErrorID.DG_ApplyingOutOfRange, player.WaitFor<PlayerApplyJoinDanceGroupRsp>().Error);
        // Cancelling at a group the player never got into is refused with DG_NotAppliedYet, not
        // treated as a no-op.
        player.Send(new PlayerCancelApplyJoinDanceGroupReq { id = last.Info.id });
        Assert.Equal(ErrorID.DG_NotAppliedYet, player.WaitFor<PlayerCancelApplyJoinDanceGroupRsp>().Error);
        // A second raw client has room to apply to the last group once; applying a second time is
        // refused as a duplicate.
        OtherPlayer other = Applicant(last);
        other.Send(new PlayerApplyJoinDanceGroupReq { id = last.Info.id });
        Assert.Equal(ErrorID.DG_DeplicatedApplying, other.WaitFor<PlayerApplyJoinDanceGroupRsp>().Error);
        player.Send(new PlayerGetDanceGroupInfoAppliedListReq());
        // The refused application is not counted, so the count stays at the limit.
        Assert.Equal(Groups.MaxApplications, player.WaitFor<PlayerGetDanceGroupInfoAppliedListRsp>().AppliedCount);
    }

    [Fact]
    public void ApplicantsAreAgreedOrRefused()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        OtherPlayer agreed = Applicant(group);
        OtherPlayer refused = Applicant(group);
        Window<MyGuildControl>().OnApplicationBtnClick();
        DGAppliedPagination pages = Field<DGAppliedPagination>(Window<MyGuildControl>(), "m_AppliedPagination");
        // Polls the pagination's private list until both applicants have been loaded from the
        // server.
        Assert.True(RunUntil(() => Field<List<JoinDanceGroupApplicantBody>>(pages, "m_DGInfoList").Count == 2));
        // A new application's countdown starts close to the full ApplySeconds; up to sixty seconds
        // of slack are allowed.
        Assert.True(Row(refused.Role.RoleId).DgApplyInfo.leftTime > Groups.ApplySeconds - 60);
        Row(agreed.Role.RoleId).OnAgreeApplyButton();
        // Approval notifies the accepted client with the group's info, and the server then lists
        // that client as a Member.
        Assert.Equal(group.Info.id, agreed.WaitFor<UpdateDanceGroupInfoNtf>().GroupInfo.GroupBaseInfo.id);
        Assert.Equal(EDGJob.Member, group.Members[agreed.Role.RoleId].job);
        // The agreed applicant drops out of the leader's list, leaving only the other one.
        Assert.True(RunUntil(() => Field<List<JoinDanceGroupApplicantBody>>(pages, "m_DGInfoList").Count == 1));
        Row(refused.Role.RoleId).OnRefuseApplyButton();
        // Refusal sends the refused client a notice naming the group, removes it from the
        // applicants and does not add it as a member.
        Assert.Equal(group.Info.id, refused.WaitFor<RejectJoinDanceGroupApplyNtf>().GroupId);
        Assert.Empty(group.Applicants);
        Assert.False(group.Members.ContainsKey(refused.Role.RoleId));
    }

    [Fact]
    public void AnApplicationLapsesAtTheEndOfItsCountdown()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        int seconds = Groups.ApplySeconds;
        // Shortens the application window to two seconds for this test only. The finally block
        // restores the shared value even if an assert throws.
        Groups.ApplySeconds = 2;
        try
        {
            OtherPlayer applicant = Applicant(group);
            Window<MyGuildControl>().OnApplicationBtnClick();
            // Waits for the row to appear first, so the later empty list reflects a lapse and not
            // a row that never loaded.
            Row(applicant.Role.RoleId);
            // Both the leader's rows and the server's applicant set must empty on their own, with
            // no agree or refuse action.
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<DGAppliedInfoElem>().Count == 0 && group.Applicants.Count == 0));
            // A lapse must not show the invalid-group tip.
            Assert.False(Shows(Tip(ErrorID.DG_InvalidGroup.ToString())));
        }
        finally
        {
            Groups.ApplySeconds = seconds;
        }
    }

    /// A raw client that applies and is approved by the leader playing in the game; returns it.
    internal static OtherPlayer Member(DanceGroupData group)
    {
        OtherPlayer member = Applicant(group);
        // Keeps a reference to the client's current applicant list. The wait below compares by
        // reference, so it passes only once the client has replaced the list with a new one after
        // the approval.
        List<JoinDanceGroupApplicantBody> applicants = MyDanceGroupData.s_MyDanceGroupData.m_ListBeApplyInfo;
        // The game's own player must already lead the group, as after CreateAndOpen. The approval
        // is sent directly on its network connection rather than through the applicant view.
        ClientNet.SendMessage(new ApproveJoinDanceGroupApplyReq { GroupId = group.Info.id, RoleId = member.Role.RoleId });
        member.WaitFor<UpdateDanceGroupInfoNtf>();
        Assert.True(RunUntil(() => MyDanceGroupData.s_MyDanceGroupData.m_ListBeApplyInfo != applicants));
        return member;
    }

    private static MyGuildMemberItem MemberRow(ulong roleId)
    {
        // Switches to the members tab on every call, so the row can be looked up again after other
        // views were shown.
        Window<MyGuildControl>().OnMembersBtnClick();
        MyGuildMemberItem item = null;
        Assert.True(RunUntil(() => (item = UnityHost.ActiveComponents<MyGuildMemberItem>().FirstOrDefault(i => i.MemberInfo != null && i.MemberInfo.id == roleId)) != null));
        return item;
    }

    [Fact]
    public void JobsGiveAuthorityToAppointAndKick()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        OtherPlayer member = Member(group);
        MyGuildControl guild = Window<MyGuildControl>();
        // Clicking a member row opens the operate panel, whose appoint entry opens the job box.
        Assert.True(UnityHost.Click(MemberRow(member.Role.RoleId).gameObject));
        CommonUI.Instance.OperatePanel.OnClickAppintJob();
        AppointJobBox box = Window<AppointJobBox>();
        Assert.True(Shows("Vice Leader"));
        // Selects the Manager button among the box's job buttons; Single requires exactly one of
        // them to be Manager.
        Assert.True(UnityHost.Click(Field<JobButtonElem[]>(box, "m_JobButtonElems").Single(j => j.m_DGJob == EDGJob.Manager).gameObject));
        box.OnAffirmModify();
        // The appointed member receives the job change and then a separate authority notice, which
        // must include MangerApply.
        Assert.Equal(EDGJob.Manager, member.WaitFor<RoleMemberChangedNtf>().MemberInfo.job);
        Assert.Contains(EDGJobAuthority.MangerApply, member.WaitFor<MemberAuthorityChangedNtf>().AuthorityList);
        Assert.True(RunUntil(() => MyDanceGroupData.s_MyDanceGroupData.GetCurMemberInfoList().Any(m => m.id == member.Role.RoleId && m.job == EDGJob.Manager)));

        // As Manager, the member is refused when kicking the leader, editing the summary or
        // changing the leader's job, but may edit the announcement. Each reply is awaited before
        // the next request is sent.
        member.Send(new PlayerKickDanceGroupMemberReq { GroupId = group.Info.id, id = group.Info.leaderId });
        Assert.Equal(ErrorID.DG_NotEnoughQualification, member.WaitFor<PlayerKickDanceGroupMemberRsp>().Error);
        member.Send(new EditDanceGroupSummaryReq { GroupId = group.Info.id, NewContents = "ours" });
        Assert.Equal(ErrorID.DG_NotEnoughQualification, member.WaitFor<EditDanceGroupSummaryRsp>().Error);
        member.Send(new EditDanceGroupAnnouncementReq { GroupId = group.Info.id, NewContents = "practice at nine" });
        Assert.Equal(ErrorID.Success, member.WaitFor<EditDanceGroupAnnouncementRsp>().Error);
        member.Send(new PlayerChangeMemberJobReq { GroupId = group.Info.id, id = group.Info.leaderId, job = EDGJob.Member });
        Assert.Equal(ErrorID.DG_NotEnoughQualification, member.WaitFor<PlayerChangeMemberJobRsp>().Error);

        // Reopens the member row and selects it through OnMemberClick, then kicks through the
        // panel and confirms with Yes.
        guild.OnMemberClick(MemberRow(member.Role.RoleId));
        CommonUI.Instance.OperatePanel.OnClickKickDG();
        CommonUI.Instance.TipsBox.OnClickYes();
        member.WaitFor<PlayerKickDanceGroupMemberNtf>();
        Assert.False(group.Members.ContainsKey(member.Role.RoleId));
        // The kick also clears the role's group id in the server's role table, not only the
        // group's member map.
        Assert.Equal(0u, Server.Data.Roles[member.Role.RoleId].DanceGroupId);
    }

    [Fact]
    public void LeaderRenamesJobsEditsTextsAndBadge()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        MyGuildControl guild = Window<MyGuildControl>();
        guild.OnShowModifyJobName();
        ModifyJobNameBox names = Window<ModifyJobNameBox>();
        UnityHost.SetInputText(Field<InputField>(names, "m_EliteText"), "Star");
        names.OnAffirmModify();
        // The renamed Elite job shows on the client and is stored in the server group's job names.
        Assert.True(RunUntil(() => MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(EDGJob.Elite) == "Star"));
        Assert.Equal("Star", group.JobNames[EDGJob.Elite]);
        guild.OnShowModifyJobName();
        // Reopens the job name box and reuses the same ModifyJobNameBox reference. The default
        // button resets Elite to its built-in name.
        names.OnDefaultButton();
        Assert.True(RunUntil(() => group.JobNames[EDGJob.Elite] == "Elite"));

        MyGuildInfoView info = Field<MyGuildInfoView>(guild, "m_MyGuildInfoView");
        info.OnClickModifySummary();
        // The summary and the announcement share one ModifyTextView; which field it edits depends
        // on which modify button opened it.
        ModifyTextView text = Field<ModifyTextView>(info, "m_ModifyTextView");
        UnityHost.SetInputText(Field<InputField>(text, "m_InputField"), "We dance");
        text.OnClickConfirm();
        Assert.True(RunUntil(() => Shows("We dance")));
        info.OnClickModifyAnnouncement();
        UnityHost.SetInputText(Field<InputField>(text, "m_InputField"), "Practice at nine");
        text.OnClickConfirm();
        Assert.True(RunUntil(() => Shows("Practice at nine")));
        // Checked after the announcement edit to show that the second edit did not overwrite the
        // summary.
        Assert.Equal("We dance", group.Info.summary);

        guild.OnButtonModifyBadge();
        ModifyBadgeBox badge = Window<ModifyBadgeBox>();
        // Badge3 is chosen, and confirming with Yes asks the server to change the badge.
        UnityHost.Click(badge.transform.Find("m_BadgeGroup/Badge3").gameObject);
        badge.OnAffirmModifyButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        // A new group has no resource, so the change is refused with DG_NotEnoughResource.
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.DG_NotEnoughResource.ToString()))));
        // Sets the server group's resource to exactly the cost. After the change succeeds, 0 is
        // left: cost minus cost.
        group.Info.resource = Groups.BadgeChangeResource;
        badge.OnAffirmModifyButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => MyDanceGroupData.s_MyDanceGroupData.GetMyDanceGroupBadgeID() == 3));
        Assert.Equal(0, group.Info.resource);
    }

    [Fact]
    public void DismissCountsDownCancelsAndEnds()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        OtherPlayer member = Member(group);
        MyGuildControl guild = Window<MyGuildControl>();
        GameObject notify = Field<DisMissDGNotify>(guild, "m_DismissDGNotify").gameObject;
        guild.OnDismissDGButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        // The member's first countdown notice carries the full DismissSeconds.
        Assert.Equal(Groups.DismissSeconds, member.WaitFor<DismissDanceGroupCountDownNtf>().LeftTime);
        Assert.True(RunUntil(() => notify.activeSelf));
        // Cancelling needs Yes in the tips box. The member is told, and the leader's notice object
        // hides again.
        guild.OnCancelDismissDGButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        member.WaitFor<CancelDismissDanceGroupCountDownNtf>();
        Assert.True(RunUntil(() => !notify.activeSelf));

        // An ordinary member is refused the dismissal request.
        member.Send(new PlayerDismissDanceGroupReq { GroupId = group.Info.id });
        Assert.Equal(ErrorID.DG_NotEnoughQualification, member.WaitFor<PlayerDismissDanceGroupRsp>().Error);
        guild.OnDismissDGButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        member.WaitFor<DismissDanceGroupCountDownNtf>();
        // The operator console command ends the running countdown at once and reports "dismissed"
        // with the group name.
        Assert.Equal("dismissed " + group.Info.name, new GameServer.OperatorConsole(Server).Run("end " + group.Info.name));
        member.WaitFor<DanceGroupDismissedNtf>();
        Assert.Null(Groups.Find(group.Info.id));
        // On dismissal the group is gone from the module, the game player's group id returns to 0
        // and My Guild closes.
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId == 0 && Window<MyGuildControl>() == null));
    }

    [Fact]
    public void MemberLeavesLeaderCannotAndTheRecordTellsIt()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        OtherPlayer member = Member(group);
        // Member count text in the form count slash capacity, checked only by its prefix.
        Text count = Field<Text>(Field<MyGuildInfoView>(Window<MyGuildControl>(), "m_MyGuildInfoView"), "m_GuildMemberCount");
        Assert.True(RunUntil(() => count.text.StartsWith("2/")));
        member.Send(new PlayerLeaveDanceGroupReq { GroupId = group.Info.id });
        Assert.Equal(ErrorID.Success, member.WaitFor<PlayerLeaveDanceGroupRsp>().Error);
        Assert.Equal(0u, Server.Data.Roles[member.Role.RoleId].DanceGroupId);
        Assert.True(RunUntil(() => count.text.StartsWith("1/"))); // the open My Guild is told of the leave
        // The leader sends a leave request straight over the client connection; the group still
        // has its leader at the end.
        ClientNet.SendMessage(new PlayerLeaveDanceGroupReq { GroupId = group.Info.id });
        Window<MyGuildControl>().OnNotesBtnClick();
        // Waits for the notes list to hold three entries.
        Assert.True(RunUntil(() => MyDanceGroupData.s_MyDanceGroupData.m_DGNoteList.Count == 3));
        // The member's leave is the first entry of the notes list, and it is also shown on screen.
        Assert.Contains(member.Role.Name + " left", MyDanceGroupData.s_MyDanceGroupData.m_DGNoteList[0].Message);
        Assert.True(RunUntil(() => Shows(member.Role.Name + " left")));
        // The first notes pagination component keeps its m_ChText hidden.
        Assert.False(Field<Text>(UnityHost.ActiveComponents<DGNotesPagination>()[0], "m_ChText").gameObject.activeInHierarchy);
        Assert.True(group.Members.ContainsKey(group.Info.leaderId));
    }

    [Fact]
    public void InvitationsAreSentAndAnswered()
    {
        EnterWorld();
        ulong me = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        OtherPlayer leader;
        DanceGroupData group = RawGroup(out leader);
        // A raw leader invites the game's own player by role id, and the invitation must be
        // accepted by the server.
        leader.Send(new InviteFriendJoinDanceGroupReq { GroupId = group.Info.id, InviteeId = me });
        Assert.Equal(ErrorID.Success, leader.WaitFor<InviteFriendJoinDanceGroupRsp>().Error);
        DanceGroupInviteControl invite = CommonUI.Instance.DGInviteControl;
        // The invite box must carry the group's id and show the inviter's name before it is
        // confirmed.
        Assert.True(RunUntil(() => invite.DGId == group.Info.id && Shows(leader.Role.Name)));
        invite.OnClickConfirm();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId == group.Info.id));
        Assert.Equal(EDGJob.Member, group.Members[me].job);

        OtherPlayer friend = new OtherPlayer();
        // The player is now a plain Member, so inviting a friend is refused with
        // DG_NotEnoughQualification.
        GuildLogic.Instance.InviteJoinDanceGroup(friend.Role.RoleId);
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.DG_NotEnoughQualification.ToString()))));
        // Promotes the player to Elite directly in server data; the same invite then gets through
        // to the friend.
        group.Members[me].job = EDGJob.Elite;
        GuildLogic.Instance.InviteJoinDanceGroup(friend.Role.RoleId);
        ConfirmFriendJoinDanceGroupInvitingNtf ntf = friend.WaitFor<ConfirmFriendJoinDanceGroupInvitingNtf>();
        Assert.Equal(group.Info.name, ntf.GroupName);
        // The friend declines using the ids from the notice. The inviter sees the rejection tip,
        // and the friend never joins.
        friend.Send(new ConfirmFriendJoinDanceGroupInvitingReq { InviterId = ntf.InviterId, JoiningDanceGroupId = ntf.GroupId, Accepted = false });
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.DG_RejectInvitation.ToString()))));
        Assert.False(group.Members.ContainsKey(friend.Role.RoleId));
    }

    [Fact]
    public void ActivityOverviewAndSignInOnceADay()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        MyDanceGroupData data = MyDanceGroupData.s_MyDanceGroupData;
        Window<MyGuildControl>().OnActivityBtnClick();
        // Opening the activity tab loads the sign-in state; nothing is signed yet.
        Assert.True(RunUntil(() => data.GetDGSignInBody() != null && Window<MyGuildActivityView>() != null));
        Assert.False(data.GetDGSignInBody().IsRoleSignIn);
        Window<MyGuildActivityView>().OnShowSignInBox();
        Assert.True(RunUntil(() => data.GetDGSignInInfo() != null && data.GetDGSignInInfo().TotalMemberCount == 1));
        // Looks for the box among active components and falls back to searching My Guild's
        // children, where GetComponentInChildren(true) also finds inactive objects.
        DanceGroupSignInBox box = UnityHost.ActiveComponents<DanceGroupSignInBox>().FirstOrDefault() ?? Window<MyGuildControl>().GetComponentInChildren<DanceGroupSignInBox>(true);
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<SignMemberElem>().Count == 1));
        box.OnSignInButtonClick();
        Assert.True(RunUntil(() => data.GetDGSignInBody().IsRoleSignIn && data.GetDGSignInInfo().SignedInMemberCount == 1));
        // The new group and its leader start at zero, so one sign-in adds SignInReward to both the
        // group resource and the leader's contribution.
        Assert.Equal(Groups.SignInReward, group.Info.resource);
        Assert.Equal(Groups.SignInReward, group.Members[group.Info.leaderId].contribution);
        // A second sign-in the same day is refused with a tip, and the resource stays at one
        // reward.
        box.OnSignInButtonClick();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.DG_ActivitySignInAlreadySignIn.ToString()))));
        Assert.Equal(Groups.SignInReward, group.Info.resource);
    }

    [Fact]
    public void ProsperityRewardsAreDrawnOnceWhenReached()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        // Sets this week's prosperity to 60 in server data, which reaches the reward whose target
        // is 50.
        group.WeeklyBoom = 60;
        Window<MyGuildControl>().OnActivityBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildActivityView>() != null));
        Window<MyGuildActivityView>().OnShowActivityBox();
        Assert.True(RunUntil(() => UnityHost.ActiveComponents<ProsperousRewardElem>().Any(e => Field<int>(e, "m_TargetProsperous") == 50)));
        ProsperousRewardElem first = UnityHost.ActiveComponents<ProsperousRewardElem>().First(e => Field<int>(e, "m_TargetProsperous") == 50);
        // The claim button is shown only because 60 is at least 50.
        Assert.True(Field<Button>(first, "m_GetReward").gameObject.activeSelf);
        first.OnGetReward();
        // Claiming adds 20 contribution to the leader and hides the button; a second claim is
        // refused with DG_InvalidReward and adds nothing.
        Assert.True(RunUntil(() => group.Members[group.Info.leaderId].contribution == 20));
        Assert.True(RunUntil(() => !Field<Button>(first, "m_GetReward").gameObject.activeSelf));
        first.OnGetReward();
        Assert.True(RunUntil(() => Shows(Tip(ErrorID.DG_InvalidReward.ToString()))));
        Assert.Equal(20, group.Members[group.Info.leaderId].contribution);
    }

    [Fact]
    public void MyApplicationsListTheGroupToContactItsLeaderOrCancel()
    {
        EnterWorld();
        OtherPlayer leader;
        DanceGroupData group = RawGroup(out leader);
        List<DanceGroupData> groups = new List<DanceGroupData> { group };
        // Adds raw groups until there are MaxApplications of them, counting the first.
        while (groups.Count < Groups.MaxApplications)
        {
            OtherPlayer other;
            groups.Add(RawGroup(out other));
        }
        // Sends every application without waiting for the replies, then polls the server's
        // applicant sets until all of them hold the player.
        groups.ForEach(g => ClientNet.SendMessage(new PlayerApplyJoinDanceGroupReq { id = g.Info.id }));
        Assert.True(RunUntil(() => groups.All(g => g.Applicants.Contains(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId))));
        GuildLobbyView lobby = OpenLobby();
        lobby.OnAppliedListBtnClick();
        // Finds a group's row by its "ID:" text followed by the group id.
        System.Func<DanceGroupData, AppliedGuildListItem> row = g => UnityHost.ActiveComponents<AppliedGuildListItem>().FirstOrDefault(i => Field<Text>(i, "m_GuildIdTxt").text == "ID:" + g.Info.id);
        Assert.True(RunUntil(() => groups.All(g => row(g) != null)));
        AppliedGuildListItem item = row(group);
        // The applied list's count text shows the limit reached, as limit slash limit.
        Assert.Equal(Groups.MaxApplications + "/" + Groups.MaxApplications, Field<Text>(Window<AppliedGuildView>(), "m_CountTxt").text);
        // The contact button opens the friend window focused on that group's leader.
        item.OnContractBtnClick();
        Assert.True(RunUntil(() => Window<FriendControl>() != null && Window<FriendControl>().CurId == leader.Role.RoleId));
        // On an applied row, the apply button cancels the application.
        item.OnApplyBtnClick();
        Assert.True(RunUntil(() => group.Applicants.Count == 0));
    }

    [Fact]
    public void AMemberLeavesFromMyGuild()
    {
        EnterWorld();
        OtherPlayer leader;
        DanceGroupData group = RawGroup(out leader);
        ulong me = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        // The player applies, and the raw leader approves on the server once the application is
        // recorded.
        ClientNet.SendMessage(new PlayerApplyJoinDanceGroupReq { id = group.Info.id });
        Assert.True(RunUntil(() => group.Applicants.Contains(me)));
        leader.Send(new ApproveJoinDanceGroupApplyReq { GroupId = group.Info.id, RoleId = me });
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId == group.Info.id));
        // For a player already in a group, the menu bar's dance group button opens My Guild.
        CommonUI.Instance.MenuBar.OnDanceGroupBtnClick();
        Assert.True(RunUntil(() => Window<MyGuildControl>() != null && Shows(group.Info.name)));
        Window<MyGuildControl>().OnExitDGButton();
        CommonUI.Instance.TipsBox.OnClickYes();
        // Leaving needs Yes in the tips box, then closes My Guild back to the world.
        Assert.True(RunUntil(() => Window<MyGuildControl>() == null && Window<WorldUIControl>() != null));
        Assert.Equal(0u, GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId);
        Assert.False(group.Members.ContainsKey(me));
    }

    private static bool MemberShown(ulong roleId)
    {
        // Checks once without waiting, so callers poll it inside RunUntil.
        return UnityHost.ActiveComponents<MyGuildMemberItem>().Any(i => i.MemberInfo != null && i.MemberInfo.id == roleId);
    }

    [Fact]
    public void MembersComePageByPage()
    {
        DanceGroupData group = CreateAndOpen(UniqueName("Crew"));
        OtherPlayer member = Member(group);
        int size = Groups.MemberPageSize;
        // Set after the member has joined and before the members tab is opened, so the list is
        // requested one member per page. The finally block restores the shared value.
        Groups.MemberPageSize = 1;
        try
        {
            Window<MyGuildControl>().OnMembersBtnClick();
            // The leader is on the first page and the member on the second. Next and previous must
            // each replace the one row shown.
            Assert.True(RunUntil(() => MemberShown(group.Info.leaderId) && Window<MyGuildMemberView>() != null));
            Assert.True(UnityHost.Click(Field<Button>(Window<MyGuildMemberView>(), "m_NextBtn").gameObject));
            Assert.True(RunUntil(() => MemberShown(member.Role.RoleId) && !MemberShown(group.Info.leaderId)));
            Assert.True(UnityHost.Click(Field<Button>(Window<MyGuildMemberView>(), "m_PreBtn").gameObject));
            Assert.True(RunUntil(() => MemberShown(group.Info.leaderId) && !MemberShown(member.Role.RoleId)));
        }
        finally
        {
            Groups.MemberPageSize = size;
        }
    }
}
