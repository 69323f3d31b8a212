/*
 * Drives the client's wait-room UI and a scripted second player against the harness server, and
 * checks the result on both sides: the client's WaitRoomLogic lists and the server's RoomData. In
 * most tests the client enters the lobby first. The other player then creates a dance room, and
 * the client joins it by typing the room's index into the lobby's room-number field. Each action
 * is followed by RunUntil, which polls until the client reflects what the server pushed, so the
 * next step starts from settled state. The tests share the "Game" xUnit collection, so they do not
 * run in parallel with each other.
 */
using System.Linq;
using GameServer;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// Roles in the wait room: a guest moves to the audience and back to a free seat, the host makes it judge (a
/// dancer made judge leaves its team) and hands it the host; a guest can't make itself judge, nor dance with every
/// seat taken or closed.
[Collection("Game")]
public class WaitRoomRoleTests
{
    /// <summary>
    /// Reads only the client's WaitRoomLogic. Callers therefore wrap it in RunUntil to wait for the
    /// server's status notification to arrive.
    /// </summary>
    private static bool Is(ulong id, EDanceScenePlayerStatus status)
    {
        return WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(status).Exists(p => p.PlayerInfo.playerId == id);
    }

    [Fact]
    public void GuestSpectatesDancesJudgesAndBecomesHost()
    {
        // The other player creates the room, so it is the host and the main player comes in as a
        // guest.
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        OtherPlayer other = new OtherPlayer();
        other.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Roles" });
        other.WaitFor<PlayerJoinSceneRsp>();
        // Single throws unless the server holds exactly this one room.
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        UnityHost.SetInputText(Field<InputField>(lobby, "m_RoomNo"), room.Index.ToString());
        lobby.OnClickJoinByRoomNo();
        // The room-creation flag must clear as well as the window appear. Only then is the
        // client's player list ready to read.
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        // This is the main player's role id. The checks below use it to find its own entry in the
        // client's lists.
        ulong me = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        StateBtnManager state = Field<StateBtnManager>(Window<WaitRoomControl>(), "m_StateBtnManger");

        state.OnAudianceButton();
        Assert.True(RunUntil(() => Is(me, EDanceScenePlayerStatus.Audiance)));
        // Once the guest is in the audience, the attend-dance button shows and the seat at index 1
        // reads None.
        Assert.True(Field<Button>(state, "m_AttenedDanceFromAudiance").gameObject.activeSelf);
        Assert.Equal(EPositionState.None, WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(1));
        // The host closes seats 1 to SeatCount-1 and leaves seat 0 alone. After this, the attend
        // click below is expected to fail with the SceneIsFullOfStatus tip.
        for (int pos = 1; pos < RoomData.SeatCount; pos++)
        {
            other.Send(new CloseDancePositionReq { pos = pos });
        }
        // Only seat 3 is polled before the test goes on.
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(3) == EPositionState.Closed));
        state.OnAttendDanceButton();
        Assert.True(RunUntil(() => Shows(Tip("SceneIsFullOfStatus"))));
        // Reopening seat 2 means the second attend click is expected to seat the guest at position
        // 2.
        other.Send(new OpenDancePositionReq { pos = 2 });
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(2) == EPositionState.None));
        state.OnAttendDanceButton();
        Assert.True(RunUntil(() => Is(me, EDanceScenePlayerStatus.Dancer) && WaitRoomLogic.waitRoomlogic.GetPlayerById(me).PlayerInfo.position == 2));
        // Once taken, seat 2 no longer reads None.
        Assert.NotEqual(EPositionState.None, WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(2));

        // A guest asking to make itself judge is refused with the TransStatusFail tip.
        state.OnJudgeButton();
        Assert.True(RunUntil(() => Shows(Tip("TransStatusFail"))));
        // The host first puts the guest in Team1. This lets the judge change below be checked to
        // clear the team.
        other.Send(new TeamOperationReq { roleId = me, opCode = TeamOpCode.JoinTeam1, teamId = TeamId.Team1 });
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetTeamIdById(me) == TeamId.Team1));
        other.Send(new PlayerChangeStatusReq { targetPlayerId = me, status = (int)EDanceScenePlayerStatus.Judge });
        // Becoming judge also takes the guest out of Team1, leaving TeamId.None.
        Assert.True(RunUntil(() => Is(me, EDanceScenePlayerStatus.Judge) && WaitRoomLogic.waitRoomlogic.GetTeamIdById(me) == TeamId.None));
        // The guest is now judge, so the host's request to make itself judge as well fails with
        // OverMaxStatusCount.
        other.Send(new PlayerChangeStatusReq { targetPlayerId = other.Role.RoleId, status = (int)EDanceScenePlayerStatus.Judge });
        Assert.Equal(ErrorID.OverMaxStatusCount, other.WaitFor<PlayerChangeStatusFailRsp>().error);

        // Setting Host status on the guest hands the host over. The flag moves on the client, and
        // the server's RoomData.Host becomes the main player.
        other.Send(new PlayerChangeStatusReq { targetPlayerId = me, status = (int)EDanceScenePlayerStatus.Host });
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost && !WaitRoomLogic.waitRoomlogic.GetPlayerById(other.Role.RoleId).PlayerInfo.bHost));
        Assert.Equal(me, room.Host.RoleId);
        other.Dispose();
    }

    [Fact]
    public void HostLeavingPassesTheHostWhoKicks()
    {
        DanceLobbyControl lobby = RoomJobTests.EnterLobby();
        OtherPlayer host = new OtherPlayer();
        host.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneName = "Hosts" });
        host.WaitFor<PlayerJoinSceneRsp>();
        RoomData room = RoomJobTests.Rooms.Rooms.Single();
        UnityHost.SetInputText(Field<InputField>(lobby, "m_RoomNo"), room.Index.ToString());
        lobby.OnClickJoinByRoomNo();
        Assert.True(RunUntil(() => Window<WaitRoomControl>() != null && !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 600));
        OtherPlayer guest = new OtherPlayer();
        // A third party joins by the same index. It gives the kick checks a target that is not the
        // host.
        guest.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
        guest.WaitFor<PlayerJoinSceneRsp>();
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerById(guest.Role.RoleId) != null));

        // The main player is still a guest, so its kick is refused with the CantKickInCurState
        // tip.
        ClientNet.SendMessage(new PlayerKickPlayerInSceneReq { kickedPlayerId = guest.Role.RoleId });
        Assert.True(RunUntil(() => Shows(Tip("CantKickInCurState"))));
        // When the host leaves, the host role passes to the main player. The wait room's m_BtnSeat
        // button becomes visible.
        host.Send(new PlayerLeaveSceneReq());
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.bHost && Field<Button>(Window<WaitRoomControl>(), "m_BtnSeat").gameObject.activeSelf));
        Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, room.Host.RoleId);

        // As host, the same kick now goes through. The guest is notified and leaves the client
        // list, and the server keeps only the main player as a member.
        ClientNet.SendMessage(new PlayerKickPlayerInSceneReq { kickedPlayerId = guest.Role.RoleId });
        guest.WaitFor<PlayerIsKickedInSceneNtf>();
        Assert.True(RunUntil(() => WaitRoomLogic.waitRoomlogic.GetPlayerById(guest.Role.RoleId) == null));
        Assert.Single(room.Members);
        host.Dispose();
        guest.Dispose();
    }

    /// The host opens the spectators' cards and, from a card's operate panel, makes the spectator the judge.
    [Fact]
    public void HostMakesASpectatorJudgeFromItsCard()
    {
        OtherPlayer other;
        // HostWithOther returns the room and hands back the other player through the out
        // parameter. The main player is the host here.
        RoomData room = WaitRoomJobTests.HostWithOther(out other);
        // The other player moves itself to the audience, so its card is among the spectators'
        // cards.
        other.Send(new PlayerChangeStatusReq { targetPlayerId = other.Role.RoleId, status = (int)EDanceScenePlayerStatus.Audiance });
        Assert.True(RunUntil(() => Is(other.Role.RoleId, EDanceScenePlayerStatus.Audiance)));

        Field<PlayerCardManager>(Window<WaitRoomControl>(), "m_PlayerInfoManger").OnClickShowCards();
        // m_CardInfo is a non-public instance property, read by reflection to find the other
        // player's card. Cards whose info is still null are skipped.
        System.Reflection.PropertyInfo info = typeof(BusinessCardItem).GetProperty("m_CardInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        BusinessCardItem card = UnityHost.ActiveComponents<BusinessCardItem>().Single(c => info.GetValue(c) != null && ((BusinessCardInfo)info.GetValue(c)).RoleId == other.Role.RoleId);
        // Opening a card's player info brings up the shared operate panel. Its appoint-judge
        // button sends the status change.
        card.OnClickPlayerInfo();
        CommonUI.Instance.OperatePanel.OnClickAppintJudge();
        // The wait is filtered to a Judge notification for the other player's own id. The client
        // list and the server's RoomData are then checked as well.
        Assert.Equal((int)EDanceScenePlayerStatus.Judge, other.WaitFor<PlayerChangeStatusNtf>(n => n.playerId == other.Role.RoleId && n.status == (int)EDanceScenePlayerStatus.Judge).status);
        Assert.True(RunUntil(() => Is(other.Role.RoleId, EDanceScenePlayerStatus.Judge)));
        Assert.Equal(EDanceScenePlayerStatus.Judge, room.Find(other.Role.RoleId).Status);
        other.Dispose();
    }
}
