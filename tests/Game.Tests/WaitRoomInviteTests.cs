/*
 * The main player hosts a room, and two fresh helpers log in; the server adds one of them to the
 * host's friends. The test walks the invitation window's friend and random lists and a repeated
 * invitation. It then sends direct invitation requests between the helpers as each joins the room.
 */
using System.Linq;
using GameServer;
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The host invites from the wait room: its online friend is listed, then any role in no room; the invitation
/// reaches the invitee once per few seconds; one not in a room can't invite, one in a room can't be invited.
[Collection("Game")]
public class WaitRoomInviteTests
{
    [Fact]
    public void HostInvitesAFriendAndARandomRole()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        RoomJobTests.CreateRoom(lobby, "Invite");
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        RoleData me = room.Host.Session.Role;
        // Closing earlier helpers first leaves exactly three online sessions to count: the host
        // and the two new helpers.
        OtherPlayer.CloseAll();
        OtherPlayer friend = new OtherPlayer();
        OtherPlayer stranger = new OtherPlayer();
        // The friend link is added only to the host's role, on the server.
        me.Friends.Add(friend.Role.RoleId);
        Assert.True(RunUntil(() => GameHarness.Server.Sessions().Count(s => s.Role != null && s.Role.Online) == 3)); // earlier tests' players gone: the lists come by pages

        Window<WaitRoomControl>().OnClickInvitationBtn();
        InvitationView view = Window<InvitationView>();
        Assert.True(RunUntil(() => Shows(friend.Role.Name)));
        Assert.False(Shows(stranger.Role.Name));
        InvitationItem item = UnityHost.ActiveComponents<InvitationItem>().Single();
        // A second click right after the first gives InviteSceneTimeLimit, while the friend still
        // receives an invitation naming the room's index, name and host.
        item.OnInviteBtnClick();
        item.OnInviteBtnClick();
        Assert.True(RunUntil(() => Shows(Tip("InviteSceneTimeLimit"))));
        PlayerInvitePlayerJoinSceneReqNtf invitation = friend.WaitFor<PlayerInvitePlayerJoinSceneReqNtf>();
        Assert.Equal(room.Index, invitation.targetSceneIndex);
        Assert.Equal("Invite", invitation.targetSceneName);
        Assert.Equal(me.Name, invitation.inviterInfo.name);

        // The random toggle turns the friend toggle off and lists every role that is in no room,
        // the friend included.
        UnityHost.Click(Field<Toggle>(view, "m_RandomToggle").gameObject);
        Assert.False(Field<Toggle>(view, "m_FriendToggle").isOn);
        Assert.True(RunUntil(() => Shows(stranger.Role.Name) && Shows(friend.Role.Name)));

        stranger.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
        stranger.WaitFor<PlayerJoinSceneRsp>();
        // Once the stranger has joined, a refresh drops it from the random list.
        view.OnRefreshBtnClick();
        Assert.True(RunUntil(() => !Shows(stranger.Role.Name) && Shows(friend.Role.Name)));
        friend.Send(new PlayerInvitePlayerJoinSceneReq { inviteePlayerId = stranger.Role.RoleId });
        friend.WaitFor<PlayerInvitePlayerJoinSceneFailRsp>();
        stranger.Send(new PlayerInvitePlayerJoinSceneReq { inviteePlayerId = friend.Role.RoleId });
        Assert.Equal(room.Index, friend.WaitFor<PlayerInvitePlayerJoinSceneReqNtf>().targetSceneIndex);
        friend.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
        friend.WaitFor<PlayerJoinSceneRsp>();
        stranger.Send(new PlayerInvitePlayerJoinSceneReq { inviteePlayerId = friend.Role.RoleId });
        stranger.WaitFor<PlayerInvitePlayerJoinSceneFailRsp>();
        // The helpers are not in using blocks, so they are disposed here.
        friend.Dispose();
        stranger.Dispose();
    }
}
