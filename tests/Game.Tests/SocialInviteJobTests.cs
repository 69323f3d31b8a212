/*
 * Helper players that talk to the test server send invitations to the main player, who ignores,
 * accepts or is refused them. Room invitations are checked from the lobby, after the room is gone,
 * and from the world. A couple date invitation goes out through the world window's top-right
 * button, and an ignored dance group invitation is reported back to its leader. Each helper is
 * disposed by its using block.
 */
using Protocols;
using Protocols.Error;
using UnityEngine;
using Xunit;
using static GameHarness;

/// Incoming invitations: to another player's room (shown only where the player is free to go) and to a dance group.
[Collection("Game")]
public class SocialInviteJobTests
{
    /// <summary>
    /// The invitee is the main player's role id, so the invitation reaches the client under test.
    /// </summary>
    private static void Invite(OtherPlayer host)
    {
        host.Send(new PlayerInvitePlayerJoinSceneReq { inviteePlayerId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId });
    }

    /// <summary>
    /// Returns a fresh helper already hosting a room with the given name and no password. The
    /// caller owns it and must dispose it.
    /// </summary>
    private static OtherPlayer HostOfARoom(string name)
    {
        OtherPlayer host = new OtherPlayer();
        host.Send(new PlayerCreateSceneReq { sceneName = name, password = string.Empty });
        Assert.Equal(ErrorID.Success, host.WaitFor<PlayerCreateSceneRsp>().errorCode);
        return host;
    }

    [Fact]
    public void RoomInvitationIgnoredThenAccepted()
    {
        // In the lobby the invitation view is shown, unlike in the world, where the same
        // invitation is refused unseen.
        RoomJobTests.EnterLobby();
        ulong me = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        using (OtherPlayer host = HostOfARoom("Party"))
        {
            BeInvitedSceneControl view = CommonUI.Instance.BeInvitedSceneView;
            Invite(host);
            Assert.True(RunUntil(() => view.IsShowing() && Shows(host.Role.Name)));
            BusinessCardItem card = Field<BusinessCardItem>(view, "m_CardItem");
            Assert.Equal("Lv.1", Field<UnityEngine.UI.Text>(card, "m_PlayerLvText").text);
            // The card's player button opens the operate panel on the inviter, and that panel is
            // hidden again before the view is used.
            card.OnClickPlayerInfo();
            Assert.True(RunUntil(() => Window<OperatePanel>() != null && CommonUI.Instance.OperatePanel.CurPlayerId == host.Role.RoleId));
            CommonUI.Instance.OperatePanel.SetViewVisible(false);
            // Ignoring sends a refusal to the host and hides the view. The second invitation below
            // is shown again, so ignoring does not block later ones.
            view.OnIgnoreBtnClick();
            Assert.NotNull(host.WaitFor<PlayerRefuseInvitedJoinSceneReqRsp>());
            Assert.False(view.IsShowing());
            Invite(host);
            Assert.True(RunUntil(() => view.IsShowing()));
            view.OnAcceptBtnClick();
            // Accepting joins the host's room, and the host is told of a new member with the main
            // player's id.
            Assert.NotNull(host.WaitFor<PlayerJoinSceneNtf>(n => n.playerInfo.playerId == me));
            Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && Shows("Party") && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom));
            Assert.False(card.gameObject.activeInHierarchy || Field<UnityEngine.UI.Text>(view, "m_TipText").gameObject.activeInHierarchy
                || Field<UnityEngine.UI.Text>(view, "m_TimeText").gameObject.activeInHierarchy);
        }
    }

    [Fact]
    public void AcceptingAfterTheHostLeftIsRefused()
    {
        RoomJobTests.EnterLobby();
        BeInvitedSceneControl view = CommonUI.Instance.BeInvitedSceneView;
        using (OtherPlayer host = HostOfARoom("Gone"))
        {
            Invite(host);
            Assert.True(RunUntil(() => view.IsShowing()));
            // The host leaves before the answer arrives. Waiting for the room list to empty makes
            // sure the room is gone before accepting.
            host.Send(new PlayerLeaveSceneReq());
            Assert.True(RunUntil(() => RoomJobTests.Rooms.Rooms.Count == 0));
            view.OnAcceptBtnClick();
            // Accepting then gives the SceneDontExist tip and leaves the player in the lobby.
            Assert.True(RunUntil(() => Shows(Tip(ErrorID.SceneDontExist.ToString()))));
            Assert.NotNull(Window<DanceLobbyControl>());
        }
    }

    [Fact]
    public void RoomInvitationWhileBusyInTheWorldIsRefusedUnseen()
    {
        EnterWorld();
        using (OtherPlayer host = HostOfARoom("Busy"))
        {
            Invite(host);
            // In the world the client answers with a refusal at once, and the view never shows.
            Assert.NotNull(host.WaitFor<PlayerRefuseInvitedJoinSceneReqRsp>());
            Assert.False(CommonUI.Instance.BeInvitedSceneView.IsShowing());
        }
    }

    [Fact]
    public void CoupleDateInvitationIsSentFromTheDateWindow()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            Field<RightTopUI>(Window<WorldUIControl>(), "m_TopRightUI").OnClickCoupleDateBtn();
            Assert.True(RunUntil(() => Window<InviteView>() != null));
            InviteView invite = Window<InviteView>();
            UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(invite, "m_InviteInputField"), "picnic?");
            invite.OnSendBtn();
            // The partner is told it is invited, along with the typed word, and the sender's own
            // date status turns to Invited.
            Assert.NotNull(partner.WaitFor<CoupleDateActivityStatusNtf>(n => n.status == EDateStatus.DateStatusBeInvited && n.word == "picnic?"));
            Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().CoupleDateData.Status == EDateStatus.DateStatusInvited));
        }
    }

    [Fact]
    public void DanceGroupInvitationIgnoredTellsTheInviter()
    {
        EnterWorld();
        using (OtherPlayer leader = new OtherPlayer())
        {
            DanceGroupTests.GiveCharter(leader.Role.RoleId);
            // The group name ends with the leader's role id, so each helper's group gets its own
            // name.
            leader.Send(new PlayerCreateDanceGroupReq { name = "Crew" + leader.Role.RoleId, badge = 2 });
            Assert.Equal(ErrorID.Success, leader.WaitFor<PlayerCreateDanceGroupRsp>().Error);
            uint groupId = Server.Data.Roles[leader.Role.RoleId].DanceGroupId;
            leader.Send(new InviteFriendJoinDanceGroupReq { GroupId = groupId, InviteeId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId });
            DanceGroupInviteControl invite = CommonUI.Instance.DGInviteControl;
            Assert.True(RunUntil(() => invite.DGId == groupId && Shows(leader.Role.Name)));
            // Cancel answers the leader with DG_RejectInvitation, hides the control and leaves the
            // main player in no group.
            invite.OnClickCancle();
            Assert.Equal(ErrorID.DG_RejectInvitation, leader.WaitFor<ConfirmFriendJoinDanceGroupInvitingRsp>().Error);
            Assert.False(invite.gameObject.activeSelf);
            Assert.Equal(0u, GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId);
        }
    }
}
